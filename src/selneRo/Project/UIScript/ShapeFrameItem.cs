/*
 * One head-frame entry in the frame list. UpdateItemInfo receives a frame ID, draws the frame and
 * its effect through ShapeFrameDisplay, shows remaining time when a TimeLimitItemDisplay is
 * attached, and ticks the check mark when this ID is the one in use. The item listens to
 * UserData's UsingHeadFrame value, so the check mark follows changes made anywhere. A click asks
 * ShapeFrameSystem to equip this frame or, when it is already equipped, to set frame 0.
 */
using System;
using UnityEngine;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.ShapeFrameSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class ShapeFrameItem : global::DragPanelItem
    {
        public GameObject objCheckMark;

        public global::UITexture texHeadFrame;

        public GameObject objFrameEffect;

        private ShapeFrameDisplay.Param mShapeFrameParam;

        private int mCurFrameID;

        private PropSubClass_Decoration mCurFrameType = PropSubClass_Decoration.ShapeFrame;

        private void Awake()
        {
            XDataShapeFrameItem component = base.GetComponent<XDataShapeFrameItem>();
            if (component != null)
            {
                base.enabled = component.enabled;
                this.objCheckMark = component.objCheckMark;
                this.texHeadFrame = component.texHeadFrame;
                this.objFrameEffect = component.objFrameEffect;
            }
            // The display parameter bundles the copied widgets, so it must be built after the
            // XData copy above.
            this.mShapeFrameParam = new ShapeFrameDisplay.Param
            {
                texHeadFrame = this.texHeadFrame,
                objEffectRoot = this.objFrameEffect
            };
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.AddListener(this.OnUsingHeadFrameChanged);
        }

        private void OnDestroy()
        {
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.RemoveListener(this.OnUsingHeadFrameChanged);
        }

        private void OnClick()
        {
            MonoBehaviour.print("OnClick  mCurFrameID = " + this.mCurFrameID + ", mCurFrameType = " + this.mCurFrameType);
            bool isUsing = this.mCurFrameID == TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
            // The click toggles: with frame 5 in use, clicking item 5 sends 0 and clicking item 7
            // sends 7.
            TSingleton<ShapeFrameSystem>.GetInstance().SetUsingFrame(this.mCurFrameType, isUsing ? 0 : this.mCurFrameID);
        }

        public override string GetItemType()
        {
            return "ShapeFrameItem";
        }

        public override void UpdateItemInfo(object data)
        {
            int frameID;
            try
            {
                // The data must be a boxed int. Any other type, or null, throws here and is
                // logged, leaving the previous frame on display.
                frameID = (int)data;
            }
            catch (Exception ex)
            {
                Debug.LogError("UpdateItemInfo error :" + ex);
                return;
            }
            this.mCurFrameID = frameID;
            ShapeFrameDisplay.ShowFrameInfo(this.mShapeFrameParam, this.mCurFrameID);
            this.UpdateCheckMark();
            // Looked up on each update, so the component is optional.
            TimeLimitItemDisplay timeDisplay = base.GetComponent<TimeLimitItemDisplay>();
            if (timeDisplay)
            {
                timeDisplay.ShowItemTime(StoreItem.BelongingType.HeadFrame, frameID);
            }
        }

        private void UpdateCheckMark()
        {
            bool isUsing = this.mCurFrameID == TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
            if (this.objCheckMark)
            {
                this.objCheckMark.SetActive(isUsing);
            }
        }

        private void OnUsingHeadFrameChanged(int cur, int last)
        {
            // mCurFrameType keeps its ShapeFrame initializer within this class, so the check mark
            // refreshes on every change of the frame in use.
            if (this.mCurFrameType != PropSubClass_Decoration.ShapeFrame)
            {
                return;
            }
            this.UpdateCheckMark();
        }
    }
}
