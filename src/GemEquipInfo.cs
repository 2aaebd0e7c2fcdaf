/*
 * Draws one rune page's equipped gems into a row of slot objects. Awake takes the slot root and
 * the enabled flag from a sibling XDataGemEquipInfo component. ShowGemPageInfo then records the
 * page id and walks the root's children in order. For each child it uses the first grandchild as
 * the icon and fills it from the inscription system, using the gem instance id at the same index
 * in the page's array.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Helper;
using selneRo.GameLogic.Others.InscriptionSystem;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

/// <summary>
/// 游戏装备信息
/// </summary>
public class GemEquipInfo : MonoBehaviour
{
    /// <summary>
    /// 当前符文页ID
    /// </summary>
    public int CurrentGemPageID { get; private set; }

    #region Gem Root
    private Transform mGemRoot = null;
    #endregion

    void Awake()
    {
        // Without the data component, mGemRoot stays null and ShowGemPageInfo records the page id
        // but draws nothing.
        XDataGemEquipInfo mData = GetComponent<XDataGemEquipInfo>();
        if (mData != null)
        {
            this.enabled = mData.enabled;
            this.mGemRoot = mData.GemRoot;
        }
    }

    #region WhenShow
    /// <summary>
    /// 显示符文页信息
    /// </summary>
    /// <param name="gemPage">符文页</param>
    public void ShowGemPageInfo(InscriptionPage gemPage)
    {
        // A null page leaves both the stored id and the slots unchanged.
        if (gemPage == null)
        {
            Debug.LogError("The Gem Page is Null!");
            return;
        }
        // The id is stored before the null check on the slots, so it changes even when nothing is
        // drawn.
        CurrentGemPageID = gemPage.PageID;
        // A page with no equip array leaves every slot as it was.
        int[] pageArray = gemPage.EquipInscriptions;
        if (pageArray == null)
        {
            return;
        }
        if (mGemRoot != null)
        {
            for (int i = 0, max = mGemRoot.childCount; i < max; i++)
            {
                Transform child = mGemRoot.GetChild(i);
                // A slot with no child is skipped, but i still counts it, so the third child
                // always reads pageArray[2].
                if (child.childCount > 0)
                {
                    Transform icon = child.GetChild(0);
                    // Slots beyond the page's array keep their previous icons; a zero or negative
                    // entry hides the slot icon.
                    if (i >= pageArray.Length)
                    {
                        break;
                    }
                    if (icon != null)
                    {
                        if (pageArray[i] > 0)
                        {
                            // If the id finds no item, or the item has no prop, the icon keeps its
                            // previous state and is not hidden.
                            InscriptionItem InscriptionItemData = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(pageArray[i]);
                            if (InscriptionItemData != null)
                            {
                                BattleProp InscriptionProp = InscriptionItemData.PropItem;
                                if (InscriptionProp != null)
                                {
                                    icon.gameObject.SetActive(true);
                                    InscriptionIcon gemIcon = icon.GetComponent<InscriptionIcon>();
                                    if (gemIcon != null)
                                    {
                                        gemIcon.UpdataInscriptionIconInfo(InscriptionProp);
                                    }
                                }
                            }
                        }
                        else
                        {
                            icon.gameObject.SetActive(false);
                        }
                    }
                }

            }
        }
    }


    #endregion
}
