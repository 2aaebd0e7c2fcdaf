/*
 * Turns level events for joystick movement and input locking into movement commands for one
 * DynamicCharactor. Setting Context removes this controller's three listeners from the level event
 * manager and adds them again only for a character on the player's team whose role type is PLAYER.
 * A move event requests action state 0, sets MoveControl and clears the current enemy, while a
 * move-end event only clears MoveControl. An input-control event for the same character sets
 * m_bEnableInput, which both joystick handlers check first. Update, FixedUpdate, Save and Load do
 * no work, so behaviour comes only from these event handlers.
 */
using System;
using System.IO;

using UnityEngine;
using UnityEngine.Events;

using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using static selneRo.Project.Assets.Scripts.DataManager.AbnormalAction.AbnormalActionDefine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using static xGameData.Charactor.CharactorDataDefine;



namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.InputController
{
    /// <summary>
    /// Joystick input for the local player's own character; other characters never subscribe.
    /// </summary>
    public class NPCInputController : TPoolClass<NPCInputController>, IController<DynamicCharactor>
    {
        #region
        public DynamicCharactor Context
        {
            // Old listeners are always removed before the new context is checked, so switching
            // context never leaves duplicates.
            set
            {
                // Assigning the same context again, including null twice, returns early so
                // listeners are never added twice.
                if (m_context == value)
                    return;

                // event
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE, _OnJoystickMove);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE_END, _OnJoystickMoveEnd);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, _OnInputControllEvent);
                m_context = value;

                // Team and role must both match; a teammate with another role is still stored as
                // context but never gets joystick or input-control events.
                if (m_context!=null && m_context.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID&& m_context.staticData.RoleType == EACTORROLETYPE.PLAYER)
                {
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE, _OnJoystickMove);
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE_END, _OnJoystickMoveEnd);
                    TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, _OnInputControllEvent);
                }
            }
            get
            {
                return m_context;
            }
        }

        /// <summary>
        /// No per-frame work is done here; all input arrives through the event handlers.
        /// </summary>
        public int Update(float fElpaseTime)
        {
            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }
        public bool Enable { get; set; }

        public void onCVisible(bool bCVisible)
        { }

        public void Reset()
        { }

        /// <summary>
        /// Input is re-enabled so a recycled instance starts unlocked.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
            // Assigning null runs the setter, which removes all three listeners before the
            // instance can go back to the pool.
            Context = null;
            m_bEnableInput = true;
            if (bShouldRecycle)
                TPoolClass<NPCInputController>.Recycle(this);
        }
        #endregion

        public void Clear()
        { }

        /// <summary>
        /// Nothing is written and Load always reports success, so the input lock is never restored
        /// from a save.
        /// </summary>
        public void Save(BinaryWriter bw)
        { }

        public bool Load(BinaryReader br)
        { return true; }

        void _OnJoystickMove(object sender, EventArgs param)
        {
            // When input is locked the event is dropped, and no state-change request is raised.
            if (!m_bEnableInput)
                return;

            var info = param as JoystickMoveArgs;
            // Only joystick 1 moves the character.
            if (info == null || info.joystickNum != 1)
                return;

            // Dizzy, sprint, hit-down and hit-back ignore joystick movement entirely.
            if (TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID, AbnormalType.ABL_DIZZY) ||
                TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID, AbnormalType.ABL_SPRINT) ||
                TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID, AbnormalType.ABL_HITDOWN) ||
                TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_context.InstanceID, AbnormalType.ABL_HITBACK))
                return;

            bool loading;
            // GetState fills loading for BATTLE_LOADING, and that value decides whether the stick
            // only turns the character or moves it.
            m_context.GetState(GAMESTATE_NEARACTORFSM.BATTLE_LOADING, out loading);

            // While loading, the character only turns toward the stick angle, easing a tenth of
            // the way per 1/100 s of frame time.
            if (loading)
            {
                // For example, a 0.02 s frame gives a factor of 0.2; a frame longer than 0.1 s
                // gives a factor above 1, which Quaternion.Lerp clamps, so the character snaps
                // straight to the stick angle.
                m_context.RotateMove(Quaternion.Lerp(m_context.transform.rotation, Quaternion.Euler(new Vector3(0, info.angle, 0)), Time.deltaTime * 10f));
                return;
            }  

            // Asks for state 0 on every move, then drops the current enemy so manual movement
            // overrides targeting.
            var changeAct = TEventArgs<ChangeActionArgs>.AutoCreate();
            changeAct.actionStatus = 0;
            // The character is passed as sender, so listeners that compare the sender's InstanceID
            // with their own context act only for this character.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, changeAct);

            // The flag is set after the state-0 request has already been raised.
            m_context.MoveControl.Value = true;

            if (m_context.CurrentEnemy != null)
            {
                m_context.ChangeCurrentEnemy(null, true);
            }

        }

        void _OnJoystickMoveEnd(object sender, EventArgs param)
        {
            if (!m_bEnableInput)
                return;

            var info = param as JoystickMoveArgs;
            if (info == null || info.joystickNum != 1)
                return;

            // Ending a move only clears the flag; unlike a move, it raises no change-action
            // request and does not touch the enemy.
            m_context.MoveControl.Value = false;
        }

        /// <summary>
        /// Disabling input also stops any movement in progress; enabling does not resume it.
        /// </summary>
        void _OnInputControllEvent(object sender, EventArgs param)
        {
            var act = sender as DynamicCharactor;
            if (act == null)
                return;

            // Listeners are registered per event type and not per character, so this check keeps
            // one character's lock from affecting another.
            if (act.InstanceID != m_context.InstanceID)
                return;

            var info = param as InputControllEvent;
            if (info == null)
                return;

            // The event's Enable value overwrites the flag, so repeated events with the same value
            // change nothing.
            m_bEnableInput = info.Enable;

            if(!m_bEnableInput)
            {
                m_context.MoveControl.Value = false;
            }
        }
        private DynamicCharactor m_context = null;
        /// <summary>
        /// Starts true, so a new controller accepts joystick input until an input-control event
        /// turns it off.
        /// </summary>
        private bool m_bEnableInput = true;
    }
}
