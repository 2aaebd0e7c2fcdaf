/*
 * Shows a panel listing the contents of a box. Show opens the panel, then turns each item's
 * template ID and count into "NamexCount" text, with a full-width comma between entries. The label
 * is looked up once, on the first call. A click on the panel hides it again.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.Project.UIScript
{
    public class ShowBoxContentPanel : NGUIBasePanel
    {
        private bool _init = false;
        private UILabel _boxContent = null;

        public ShowBoxContentPanel() { }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// A null list returns before the panel is shown. The label is looked up lazily because it
        /// is only needed once the panel is visible. Example: items named A (count 2) and B (count
        /// 3) give "Ax2，Bx3".
        /// </summary>
        public void Show(System.Collections.Generic.List<BoxItemParam> itemList)
        {
            if (itemList == null)
            {
                return;
            }

            this.Show();

            if (!_init) InitComponent();

            if (_boxContent == null)
            {
                return;
            }
            string content = string.Empty;
            for (int i = 0; i < itemList.Count; i++)
            {
                if (content != string.Empty)
                {
                    content = content + "，";
                }

                // Template IDs with no matching prop add no "NamexCount" text.
                BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(itemList[i].ItemTemplateID);
                if (prop == null)
                {
                    continue;
                }

                content = content + string.Format("{0}x{1}", prop.Name, itemList[i].ItemCount);
            }

            _boxContent.text = content;
        }

        void InitComponent()
        {
            _boxContent = GetComponent<UILabel>("BoxInfo");
            _init = true;
        }

        /// <summary>
        /// Any click on the panel's own collider closes it.
        /// </summary>
        void OnClick()
        {

            Hide();
        }
    }

}
