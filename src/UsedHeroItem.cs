/*
 * Fills one row of a used-hero list from a usage record. It looks up the hero's data by ID, loads
 * the head texture asynchronously, and writes the name, use count and win rate into NGUI widgets.
 * Awake first copies the widget references from a sibling XDataUsedHeroItem when one is present,
 * so those fields are set before the update method runs.
 */
using UnityEngine;
using CharactorInfoSystem = selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using xGameUtility;

public class UsedHeroItem : MonoBehaviour
{
    private void UpdateUsualHeroItem(CharactorInfoSystem.UsedHeroData data)
    {
        if (data == null)
        {
            return;
        }
        // The record carries only the hero ID, so the name and role ID come from the character
        // data manager. A null result leaves the head and name untouched, while the counts still
        // show.
        DynamicCharactorData heroData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(data.HeroID);
        if (heroData != null)
        {
            // The texture arrives in a callback, so HeroHead is checked again when the callback
            // fires.
            HeroPictureManager.Instance.GetHeroHeadTexture2(heroData.RoleID, delegate(Texture2D tex)
            {
                if (this.HeroHead != null)
                {
                    this.HeroHead.mainTexture = tex;
                }
            });
        }
        if (this.HeroName != null && heroData != null)
        {
            this.HeroName.text = string.Format("{0}", heroData.Name);
        }
        int heroUseTime = data.HeroUseTime;
        int heroWinTimes = data.HeroWinTimes;
        if (this.UsedTimes != null)
        {
            this.UsedTimes.text = string.Format("{0}", heroUseTime);
        }
        if (this.WinRate != null)
        {
            // Win rate is wins divided by uses as a percentage with one decimal; for example, 3
            // wins in 4 uses gives 75.0%. Zero uses skips the division and shows 0.0%.
            if (heroUseTime > 0)
            {
                this.WinRate.text = string.Format("{0}%", ((float)heroWinTimes * 1f / (float)heroUseTime * 100f).ToString("0.0"));
            }
            else
            {
                this.WinRate.text = string.Format("{0}.0%", 0);
            }
        }
    }

    private void Awake()
    {
        XDataUsedHeroItem component = base.GetComponent<XDataUsedHeroItem>();
        if (component != null)
        {
            base.enabled = component.enabled;
            this.HeroHead = component.HeroHead;
            this.HeroName = component.HeroName;
            this.UsedTimes = component.UsedTimes;
            this.WinRate = component.WinRate;
            this.Bg1 = component.Bg1;
        }
    }

    public UITexture HeroHead;

    public UILabel HeroName;

    public UILabel UsedTimes;

    public UILabel WinRate;

    public GameObject Bg1;
}
