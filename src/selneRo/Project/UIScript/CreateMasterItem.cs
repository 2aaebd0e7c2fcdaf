/*
 * Shows one selectable head icon in a picker. It displays either a sprite named by CharData.icon
 * or a supplied texture, and records the matching head icon id. When this item is the selected
 * one, it shows its highlight object placed over the bk_Choose2 sprite; otherwise it hides the
 * highlight. Selection can be given either as the item's GameObject or as a head icon id.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using PlayerUIManager;

namespace selneRo.Project.UIScript
{
    public class CreateMasterItem : MonoBehaviour
    {
        public UISprite charIcon;
        public UITexture userTexture;
        public GameObject highLight;
        public UISprite bkChoose2;
        /// <summary>
        /// Stays -1 until one of the UpdateItemInfo overloads stores an id, so id-based selection
        /// with a non-negative id never matches an unfilled item.
        /// </summary>
        private int _headIconId = -1;

        public int HeadIconID
        {
            get { return _headIconId; }
        }

        void Awake()
        {
            XDataCreateMasterItem dataIcon = this.GetComponent<XDataCreateMasterItem>();
            if (dataIcon!=null)
            {
                this.enabled = dataIcon.enabled;
                charIcon = dataIcon.charIcon;
                userTexture = dataIcon.userTexture;
                highLight = dataIcon.highLight;
                // bk_Choose2 is looked up only when the data component exists; otherwise the
                // inspector value stays.
                bkChoose2 = this.transform.Find("bk_Choose2").GetComponent<UISprite>();
            }

            UIHelper.CheckComponent(charIcon);
            UIHelper.CheckComponent(userTexture);
            UIHelper.CheckComponent(highLight);
        }

        private void UpdateItemInfo(object data)
        {
            // The sprite view is switched on before the type check. A non-CharData argument
            // therefore still shows the sprite but keeps the old id and icon.
            charIcon.gameObject.SetActive(true);
            userTexture.gameObject.SetActive(false);

            CharData charData = data as CharData;
            if (charData == null)
            {
                return;
            }

            _headIconId = charData.id;

            if (charIcon != null)
            {
                charIcon.spriteName = charData.icon;
            }
        }

        public void UpdateItemInfo(int headIconID, Texture2D headIcon)
        {
            // A negative id or a missing texture returns before anything changes, so the previous
            // view stays.
            if (headIconID < 0 || null == headIcon)
            {
                return;
            }

            charIcon.gameObject.SetActive(false);
            userTexture.gameObject.SetActive(true);

            _headIconId = headIconID;
            userTexture.mainTexture = headIcon;
        }

        private void OnItemSelected(GameObject selectedItem)
        {
            if (null == highLight)
            {
                return;
            }

            // The highlight is moved to bk_Choose2 only when it turns on; an already visible
            // highlight keeps its position.
            if (selectedItem == this.gameObject)
            {
                if (!highLight.activeSelf)
                {
                    highLight.SetActive(true);
                    highLight.GetComponent<Transform>().position = bkChoose2.GetComponent<Transform>().position;
                }
            }
            else
            {
                if (highLight.activeSelf)
                {
                    highLight.SetActive(false);
                }
            }
        }

        private void OnItemSelected(int headIconID)
        {
            if (null == highLight)
            {
                return;
            }

            // Follows the same rule as the GameObject overload, but matches on the stored head
            // icon id.
            if (headIconID == HeadIconID)
            {
                if (!highLight.activeSelf)
                {
                    highLight.SetActive(true);
                    highLight.GetComponent<Transform>().position = bkChoose2.GetComponent<Transform>().position;
                }
            }
            else
            {
                if (highLight.activeSelf)
                {
                    highLight.SetActive(false);
                }
            }
        }
    }
}
