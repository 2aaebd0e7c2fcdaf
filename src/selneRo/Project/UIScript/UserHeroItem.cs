/*
 * Shows one hero icon in a selection row. Awake copies its references from XDataUserHeroItem and
 * finds the "Icon" child along with its scale and position tweens. UpdateHeroItem looks the hero
 * up in DynamicCharactorDataMgr and loads its head texture through a HeroPictureManager callback.
 * OnItemSelected brightens the chosen item and plays its tweens forward, while every other item
 * dims and plays them in reverse. ResetHeroItem snaps the icon to its resting state without
 * tweening.
 */
using xGameUtility;
using UnityEngine;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;

namespace selneRo.Project.UIScript
{
    public class UserHeroItem : MonoBehaviour
    {
        public UITexture HeroIcon;
        public GameObject IsChoose;
        public int CurrentHeroID;
        
        /// <summary>
        /// Half-grey tint for unselected heroes; selected heroes use white, which leaves the
        /// texture untinted.
        /// </summary>
        private Color _clrNoSelect = new Color(0.5f, 0.5f, 0.5f);
        private Color _clrSelect = Color.white;

        private TweenScale _tweenScale;
        private TweenPosition _tweenPosition;
        private Transform mTransIcon;

        void Awake()
        {
            XDataUserHeroItem dataUerHero = GetComponent<XDataUserHeroItem>();
            if (dataUerHero != null)
            {
                this.enabled = dataUerHero.enabled;
                HeroIcon = dataUerHero.HeroIcon;
                IsChoose = dataUerHero.IsChoose;
                CurrentHeroID = dataUerHero.CurrentHeroID;
            }
            
            mTransIcon = this.transform.Find("Icon");
            // Either tween may be missing, and OnItemSelected checks both before playing them.
            _tweenScale= mTransIcon.GetComponent<TweenScale>();
            _tweenPosition = mTransIcon.GetComponent<TweenPosition>();
        }

        private void UpdateHeroItem(int heroID)
        {
            // Ids of zero or below are ignored. CurrentHeroID is updated before the data lookup,
            // so an unknown id still changes it while the old texture stays.
            if (heroID <= 0)
            {
                return;
            }
            CurrentHeroID = heroID;
            DynamicCharactorData heroData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroID);
            if (heroData == null)
            {
                return;
            }

            // The texture arrives through a callback, possibly later, so HeroIcon is checked again
            // inside it.
            HeroPictureManager.Instance.GetHeroHeadTexture2(heroData.RoleID, (Texture2D tex)=>{
                if (HeroIcon != null)
                {
                    HeroIcon.mainTexture = tex;
                }
            });
        }    

        public void OnItemSelected(GameObject selectedItem)
        {
            if (HeroIcon == null)
            {
                return;
            }
            // Every item receives the same call, and only the one whose GameObject matches plays
            // forward.
            if (selectedItem == this.gameObject)
            {
                HeroIcon.color = _clrSelect;
                if (_tweenScale != null)
                {
                    _tweenScale.PlayForward();
                }

                if (_tweenPosition != null)
                {
                    _tweenPosition.PlayForward();
                }
            }
            else
            {
                HeroIcon.color = _clrNoSelect;
                if (_tweenScale != null)
                {
                    _tweenScale.PlayReverse();
                }

                if (_tweenPosition != null)
                {
                    _tweenPosition.PlayReverse();
                }
            }
        }

        public void OnSelectFrist()
        {
            
        }

        void ResetHeroItem()
        {
            if (mTransIcon != null)
            {
                // Sets scale and position directly, bypassing the tweens, and tints the icon as
                // unselected.
                mTransIcon.localScale = Vector3.one;
mTransIcon.localPosition = Vector3.zero;
HeroIcon.color = _clrNoSelect;
            }
            
        }
    }


}
