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
    // Token: 0x02000FA0 RID: 4000
    public class ChangeHeadPanel : global::NGUIBasePanel
    {
        // Token: 0x06014EAA RID: 85674 RVA: 0x006D4DFC File Offset: 0x006D2FFC
        public override void Show()
        {
            // The list is rebuilt on every show so frames gained while hidden appear.
            base.Show();
            this.UpdateFrameListByType(PropSubClass_Decoration.ShapeFrame);
        }

        // Token: 0x06014EAB RID: 85675 RVA: 0x006D4E0C File Offset: 0x006D300C
        public override bool Hide()
        {
            // Hiding saves the chosen frame; quitting the app saves it too, since Hide may not run
            // then.
            TSingleton<ShapeFrameSystem>.GetInstance().RequestSaveFrameSetting();
            return base.Hide();
        }

        // Token: 0x06014EAC RID: 85676 RVA: 0x006D4E20 File Offset: 0x006D3020
        protected override void Awake()
        {
            // References must be copied before base.Awake and InitComponent, which use
            // headFrameItemRoot.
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

        // Token: 0x06014EAD RID: 85677 RVA: 0x006D4E70 File Offset: 0x006D3070
        private void InitComponent()
        {
            this.mHeadFrameDragPanel = new DragPanelManager(this.headFrameItemRoot);
        }

        // Token: 0x06014EAE RID: 85678 RVA: 0x006D4E84 File Offset: 0x006D3084
        private void InitButtonEvent()
        {
            Transform transform = this._cachedTransform.Find("Animaion/Btn_Return/Btn_Return");
            // Assigned with "=", replacing any other click handler on the return button.
            UIHelper.Register(transform.gameObject).onClick = new global::UIEventListener.VoidDelegate(this.OnClickReturn);
            transform = this._cachedTransform.Find("Animaion/Move/ChangeName");
            // Added with "+=", so OnDestroy must remove this same handler.
            UIHelper.Register(transform.gameObject).onClick += new global::UIEventListener.VoidDelegate(this.OnClickModify);
        }

        // Token: 0x06014EAF RID: 85679 RVA: 0x006D4EF8 File Offset: 0x006D30F8
        protected override void OnDestroy()
        {
            Transform transform = this._cachedTransform.Find("Animaion/Move/ChangeName");
            UIHelper.Register(transform.gameObject).onClick -= new global::UIEventListener.VoidDelegate(this.OnClickModify);
            base.OnDestroy();
        }

        // Token: 0x06014EB0 RID: 85680 RVA: 0x006D4F36 File Offset: 0x006D3136
        private void OnClickReturn(GameObject go)
        {
            Debug.Log("OnClickReturn");
            this.Hide();
        }

        // Token: 0x06014EB1 RID: 85681 RVA: 0x006D4F49 File Offset: 0x006D3149
        private void OnClickModify(GameObject go)
        {
            // Reports the head action and closes the panel, which also saves the frame setting.
            global::GameCenter.Report_head();
            this.Hide();
        }

        // Token: 0x06014EB2 RID: 85682 RVA: 0x006D4F58 File Offset: 0x006D3158
        private void UpdateFrameListByType(PropSubClass_Decoration frameType)
        {
            int[] frameListByType = TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().ShapeFrameData.GetFrameListByType(frameType);
            if (this.mHeadFrameDragPanel != null)
            {
                // The type string must match ShapeFrameItem.GetItemType for the items to be
                // created.
                this.mHeadFrameDragPanel.UpdateItems<int>("ShapeFrameItem", frameListByType);
                this.mHeadFrameDragPanel.ResetPanelPosition();
            }
            // Unity object truth test: skipped when the grid is missing or destroyed.
            if (this.pageContentTable)
            {
                this.pageContentTable.Reposition();
            }
        }

        // Token: 0x06014EB3 RID: 85683 RVA: 0x006D4FB8 File Offset: 0x006D31B8
        private void OnApplicationQuit()
        {
            TSingleton<ShapeFrameSystem>.GetInstance().RequestSaveFrameSetting();
        }

        // Token: 0x06014EB4 RID: 85684 RVA: 0x006D4FC4 File Offset: 0x006D31C4
        private void _SelectPhotoResult(string strData)
        {
            CreateMasterPanel component = this._cachedTransform.Find("Animaion").GetComponent<CreateMasterPanel>();
            if (null != component)
            {
                // The string passed in is not forwarded; the child panel always receives null.
                component._SelectPhotoResult(null);
            }
        }

        // Token: 0x04010405 RID: 66565
        public Transform headFrameItemRoot;

        // Token: 0x04010406 RID: 66566
        public new UIGrid pageContentTable;

        // Token: 0x04010407 RID: 66567
        private DragPanelManager mHeadFrameDragPanel;
    }
}
