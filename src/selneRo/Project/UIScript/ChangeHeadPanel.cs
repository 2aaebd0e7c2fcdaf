/*
 * Panel for choosing a head frame. On Show it fetches the player's frame IDs of the ShapeFrame
 * type and feeds them to a DragPanelManager that builds "ShapeFrameItem" entries. On Hide or
 * application quit it asks ShapeFrameSystem to save the frame setting. Awake copies the item root
 * and grid from a sibling XDataChangeHeadPanel before the base setup, then builds the drag panel
 * from that root and wires the return and change-name buttons, so the copy must come first.
 */
using UnityEngine;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.ShapeFrameSystem;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.UIScript
{
    public class ChangeHeadPanel : global::NGUIBasePanel
    {
        public override void Show()
        {
            base.Show();
            this.UpdateFrameListByType(PropSubClass_Decoration.ShapeFrame);
        }

        public override bool Hide()
        {
            TSingleton<ShapeFrameSystem>.GetInstance().RequestSaveFrameSetting();
            return base.Hide();
        }

        protected override void Awake()
        {
            XDataChangeHeadPanel component = base.GetComponent<XDataChangeHeadPanel>();
            if (component != null)
            {
                base.enabled = component.enabled;
                this.headFrameItemRoot = component.headFrameItemRoot;
                this.pageContentTable = component.pageContentTable;
            }
            base.Awake();
            this.InitComponent();
            this.InitButtonEvent();
        }

        private void InitComponent()
        {
            this.mHeadFrameDragPanel = new DragPanelManager(this.headFrameItemRoot);
        }

        private void InitButtonEvent()
        {
            Transform transform = this._cachedTransform.Find("Animaion/Btn_Return/Btn_Return");
            // The return button's onClick is assigned with =, which replaces any handler already
            // on that listener. The change-name button below adds its handler with += and is
            // unsubscribed in OnDestroy.
            UIHelper.Register(transform.gameObject).onClick = new global::UIEventListener.VoidDelegate(this.OnClickReturn);
            transform = this._cachedTransform.Find("Animaion/Move/ChangeName");
            UIHelper.Register(transform.gameObject).onClick += new global::UIEventListener.VoidDelegate(this.OnClickModify);
        }

        protected override void OnDestroy()
        {
            Transform transform = this._cachedTransform.Find("Animaion/Move/ChangeName");
            // A new delegate over the same instance method compares equal to the one added in
            // InitButtonEvent.
            UIHelper.Register(transform.gameObject).onClick -= new global::UIEventListener.VoidDelegate(this.OnClickModify);
            base.OnDestroy();
        }

        private void OnClickReturn(GameObject go)
        {
            Debug.Log("OnClickReturn");
            this.Hide();
        }

        private void OnClickModify(GameObject go)
        {
            // Reports through GameCenter and then closes the panel, which also runs the frame save
            // in Hide.
            global::GameCenter.Report_head();
            this.Hide();
        }

        private void UpdateFrameListByType(PropSubClass_Decoration frameType)
        {
            // Runs on every Show, so the list and its scroll position are rebuilt each time the
            // panel opens.
            int[] frameListByType = TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().ShapeFrameData.GetFrameListByType(frameType);
            if (this.mHeadFrameDragPanel != null)
            {
                // The item type string is the one ShapeFrameItem.GetItemType returns, and that
                // item's UpdateItemInfo expects an int frame ID.
                this.mHeadFrameDragPanel.UpdateItems<int>("ShapeFrameItem", frameListByType);
                this.mHeadFrameDragPanel.ResetPanelPosition();
            }
            if (this.pageContentTable)
            {
                this.pageContentTable.Reposition();
            }
        }

        private void OnApplicationQuit()
        {
            // Saving here as well means a setting changed while the panel is open is saved even
            // when the application quits without Hide being called.
            TSingleton<ShapeFrameSystem>.GetInstance().RequestSaveFrameSetting();
        }

        private void _SelectPhotoResult(string strData)
        {
            // Forwards the photo selection to a CreateMasterPanel on the "Animaion" child, if one
            // is attached.
            CreateMasterPanel component = this._cachedTransform.Find("Animaion").GetComponent<CreateMasterPanel>();
            if (null != component)
            {
                component._SelectPhotoResult(null);
            }
        }

        public Transform headFrameItemRoot;

        /// <summary>
        /// The new modifier hides an inherited member of the same name.
        /// </summary>
        public new UIGrid pageContentTable;

        private DragPanelManager mHeadFrameDragPanel;
    }
}
