/*
 * Switches a gem screen between two child panels, check and equip, through a three-value state.
 * Awake takes GemCheckPanel and GemEquipPanel from the objects referenced by XDataGemManagePanel,
 * adding them where missing, and subscribes to the check panel's equip click. Show enters Check.
 * An equip click stores the page ID and moves to Equip, which shows the equip panel for that page.
 * SetState hides the old child before it shows the new one. OnReturn steps back from Equip to
 * Check and from Check to None, and Hide forces None so that the child in use is hidden.
 */
using selneRo.Project.Helper;

namespace selneRo.Project.UIScript
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
    using selneRo.GameLogic.Others.InscriptionSystem;
    using selneRo.Project.Assets.Scripts.Prop.GameProp;
    using PlayerUIManager;

    public class GemManagePanel : NGUIBasePanel
    {
        /// <summary>
        /// Set from the check panel's equip click before SetState(Equip), so _OnEnter passes it to
        /// equipPanel.Show. It keeps its value after leaving Equip.
        /// </summary>
        public int CurrentGemPageID
        {
            get;
            private set;
        }

        private GemCheckPanel checkPanel;
        private GemEquipPanel equipPanel;
        private bool bInit = false;

        public enum PanelUIState
        {
            None = 0,
            Check = 1,
            Equip = 2,
        }
        /// <summary>
        /// Starts at None, so the first SetState(Check) runs _OnExit(None), which does nothing.
        /// </summary>
        PanelUIState CurrentState = PanelUIState.None;

        protected override void Awake()
        {
            XDataGemManagePanel resContext = GetComponent<XDataGemManagePanel>();
            if (resContext != null)
            {
                enabled = resContext.enabled;
                // Reuses the component already on the child object and adds one only when there is
                // none.
                checkPanel = resContext.checkPanel.gameObject.GetComponent<GemCheckPanel>();
                if (checkPanel == null)
                {
                    checkPanel = resContext.checkPanel.gameObject.AddComponent<GemCheckPanel>();
                }
                equipPanel = resContext.equipPanel.gameObject.GetComponent<GemEquipPanel>();
                if (equipPanel == null)
                {
                    equipPanel = resContext.equipPanel.gameObject.AddComponent<GemEquipPanel>();
                }
            }
            // _Init runs even when resContext is missing; with a null checkPanel, the listener
            // step is skipped.
            _Init();
            base.Awake();
        }

        public override void Show()
        {
            base.Show();
            // bInit is set in Awake, so the coroutine normally goes straight to SetState(Check);
            // it waits for the end of the frame only when bInit is false.
            StartCoroutine("_InitWhenShow");
        }

        public override bool Hide()
        {
            // Switching to None first hides the active child through _OnExit before the base hide.
            SetState(PanelUIState.None);
            return base.Hide();
        }

        protected override void OnDestroy()
        {
            _RemoveListener();
            base.OnDestroy();
        }

        void _Init()
        {
            _InitComponent();
            _InitListener();

            bInit = true;
        }

        void _InitComponent()
        {
        }

        void _InitListener()
        {
            if (checkPanel != null)
            {
                checkPanel.AddOnClickEquipCallback(_OnNotifyEnterEquip);
            }
        }

        void _RemoveListener()
        {
            if (checkPanel != null)
            {
                checkPanel.RemoveOnClickEquipCallback(_OnNotifyEnterEquip);
            }
        }

        IEnumerator _InitWhenShow()
        {
            if (!bInit)
            {
                yield return new WaitForEndOfFrame();
            }

            SetState(PanelUIState.Check);
        }

        void _OnNotifyEnterEquip(int pageId)
        {
            CurrentGemPageID = pageId;
            // From Check, this hides the check panel and shows the equip panel with the page ID
            // just stored.
            SetState(PanelUIState.Equip);
        }

        //current status is equip Gem
        public bool IsEquipGem()
        {
            if (CurrentState == PanelUIState.Equip)
            {
                return true;
            }
            return false;
        }

        public void OnReturn()
        {
            // From None, nothing happens. From Check, the state becomes None, which hides the
            // check panel, but this panel itself stays shown. From Equip, the check panel is shown
            // again.
            if (CurrentState == PanelUIState.Check)
            {
                SetState(PanelUIState.None);
            }
            else if (CurrentState == PanelUIState.Equip)
            {
                SetState(PanelUIState.Check);
            }
        }

        public void SetState(PanelUIState type)
        {
            // Asking for the current state does nothing, so a second SetState(Check) does not show
            // the check panel again. CurrentState changes only after _OnEnter, so during enter it
            // still holds the old state.
            if (CurrentState == type)
                return;
            var newState = type;
            _OnExit(CurrentState);
            _OnEnter(newState);
            CurrentState = newState;
        }

        private void _OnEnter(PanelUIState state)
        {
            switch (state)
            {
                // None has no child panel to show.
                case PanelUIState.None:
                    {
                        break;
                    }
                case PanelUIState.Check:
                    {
                        if (checkPanel != null)
                        {
                            checkPanel.Show();
                        }
                        break;
                    }
                case PanelUIState.Equip:
                    {
                        if (equipPanel != null)
                        {
                            equipPanel.Show(CurrentGemPageID);
                        }
                        break;
                    }
            }
        }

        private void _OnExit(PanelUIState state)
        {
            // None has no case here, so leaving None does not touch either child.
            switch (state)
            {
                case PanelUIState.Check:
                    {
                        if (checkPanel != null)
                        {
                            checkPanel.Hide();
                        }
                        break;
                    }
                case PanelUIState.Equip:
                    {
                        if (equipPanel != null)
                        {
                            equipPanel.Hide();
                        }
                        break;
                    }
            }
        }
    }
}
