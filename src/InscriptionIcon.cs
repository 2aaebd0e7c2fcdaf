/// <summary>
/// 铭文图标.
/// 用于铭文界面显示当前使用铭文的图标
/// </summary>

using UnityEngine;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.UIScript;
using PlayerUIManager;

using selneRo.GameLogic.UILogic;
using xGameUtility;

/// <summary>
/// Fills an icon, a frame and a background colour from a BattleProp. The references come from the
/// inspector, or from XDataInscriptionIcon in Awake.
/// </summary>
public class InscriptionIcon : MonoBehaviour
{
    /// <summary>
    /// 铭文的唯一识别ID
    /// </summary>
    public int CurrentInstanceID { get; set; }

    /// <summary>
    /// 铭文ID
    /// </summary>
    public int CurrentInsID { get; set; }

    public UITexture IconTexture;
    public UITexture FrameTexture;
    public UIWidget IconBackground;

	/// <summary>
	/// 更新图标信息.
	/// </summary>
	/// <param name="Item">铭文对象</param>
    public void UpdataInscriptionIconInfo(BattleProp Item)
    {
        // A null item leaves every texture, colour and ID as it was.
        if (Item == null)
        {
            return;
        }
        // Only CurrentInsID is set here, and CurrentInstanceID is left untouched.
        CurrentInsID = Item.ID;
        int spellLevel = Item.SpellLevel;

        //头像
        if (IconTexture != null)
        {
            IconTexture.mainTexture = InscriptionImageManager.Instance.GetInscriptionTexture(Item.Icon); 
        }

        if (FrameTexture != null)
        {
            // The frame texture depends on both the icon and the spell level.
            FrameTexture.mainTexture = InscriptionImageManager.Instance.GetInscriptionFrameTexture(Item.Icon, spellLevel);
        }

        //图标背景色
        if (IconBackground != null)
        {
            // SubClass values 1 to 4 each pick a colour. Any other value keeps the background's
            // current colour.
            if (Item.SubClass == 1)
            {
                IconBackground.color = Color.red; //红色
            }
            else if (Item.SubClass == 2)
            {
                IconBackground.color = Color.blue;  //蓝色
            }
            else if (Item.SubClass == 3)
            {
                IconBackground.color = Color.yellow;    //黄色
            }
            else if (Item.SubClass == 4)
            {
                // Red 174 of 255, no green, full blue and full alpha.
                IconBackground.color = new Color(174.0f / 255.0f, 0, 1, 1); //紫色
            }
        }
    }

    private void Awake()
    {
        // Without this data component the inspector-assigned references stay in place.
        XDataInscriptionIcon daInsIcon = GetComponent<XDataInscriptionIcon>();
        if (daInsIcon != null)
        {
            this.enabled = daInsIcon.enabled;
            this.IconTexture = daInsIcon.IconTexture;
            this.FrameTexture = daInsIcon.FrameTexture;
            this.IconBackground = daInsIcon.IconBackground;
        }
    }
}
