/*
 * Moves a camera root over the map from touch drags, direct moves and a coasting release, and
 * brings it back to the hero through a small state machine. Start listens to the battle-started
 * flag; its first true value runs Init, which finds the camera root, its bind controller and the
 * active main camera's animation, caches both joysticks and the shop panel, and subscribes to
 * input and level events, while a false value requests None. Input handlers request states through
 * ChangeCameraState, and Update advances whichever state is current each frame. Every move passes
 * through MoveCamera, which keeps the root inside a fixed box or on opaque pixels of a height map
 * texture.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Charactor;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

namespace selneRo.Project.UIScript
{
    public class FreeMoveCameraController : MonoBehaviour
    {
        /// <summary>
        /// Keeps Init to a single run even if the battle flag turns true more than once.
        /// </summary>
        private bool mInit = false;

        // camera root (tag="CameraRoot")
        private Transform mCameraRoot;
        /// <summary>
        /// Used with mCameraAnim by IsPlayingCameraAnim, so input is refused while either animation
        /// plays.
        /// </summary>
        private Animation mCameraRootAnim;
        private Animation mCameraAnim;

        // camera controller
        public enum CameraState
        {
            None,
            LockToTarget,
            Dragged,
            Free,
            AttachingToTarget,
            RespawnLock,
        }

        /// <summary>
        /// Written only by ChangeCameraState, which enables the bind controller for LockToTarget
        /// and RespawnLock and disables it for Dragged.
        /// </summary>
        private CameraState mCurCameraState = CameraState.LockToTarget;
        private selneRo.Project.Assets.Scripts.Utility.BindController mBindController;

        // touch drag input
        private int mDraggedFingerIndex = -1;

        // drag params
        private Vector3 mCurMoveSpeed = Vector3.zero;
        /// <summary>
        /// Captured with mReleaseTime when Free is entered; Update reduces its magnitude linearly
        /// from that moment.
        /// </summary>
        private Vector3 mReleaseSpeed = Vector3.zero;

        // static params, assigned later
        public float dragStrength = 0.02f;
        public float dragDeadRange = 2f;
        /// <summary>
        /// Speed lost per second while coasting; with a release speed of 20 the speed falls below
        /// 0.5 after about 0.039 seconds.
        /// </summary>
        public float reverseForce = 500f;
        public float attachRadius = 5f;
        public float attachSpeed = 5f;

        // attach to target
        private float mAttachEndDistance = 0.1f;

        // for joystick
        private EasyJoystickNGUI mCachedJoystick_0;
        /// <summary>
        /// Cached in Init; if either joystick is missing, every drag and double tap is rejected.
        /// </summary>
        private EasyJoystickNGUI mCachedJoystick_1;

        // for shop panel
        private BattleShopPanel mShopPanel;

        // temporary variables
        private Vector3 mTempPosition = Vector3.zero;

        // release timer
        private float mReleaseTime;

        // temp list
        private List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();

        // constants
        private readonly Quaternion dragRotate = Quaternion.Euler(0f, 32.5f, 0f);
		/// <summary>
		/// Radius around the camera root in which Update looks for the nearest hero or ranged
		/// monster while dragging.
		/// </summary>
		public float lockTransDist = 4;

        void Start()
        {
            // This listener is the only path to Init; OnDestroy removes it.
            xGameUtility.TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(OnBattleStateChange);

            //Laod Hight Map
            if (Application.loadedLevelName != "FIRE" && Application.loadedLevelName != "ICE")
            {
                // The height map serves CheckVisible and GetPosition; levels named FIRE and ICE
                // use a fixed box instead, so no texture is loaded there.
                HeightMap = Resources.Load("SceneData/SavedScreen") as Texture2D;
            }
            // Set in Start, so it stays null until Start has run.
            Instance = this;
        }

        void OnBattleStateChange(bool cur, bool last)
        {
            if (cur == true)
            {
                if (!mInit)
                {
                    Init();
                }
            }
            else
            {
                // None is also accepted from RespawnLock, so ending the battle always clears the
                // camera state.
                ChangeCameraState(CameraState.None);
            }
        }

        // 初始化
        void Init()
        {
            // Touch gestures are subscribed only in levels named FIRE or ICE.
            if (Application.loadedLevelName == "FIRE" || Application.loadedLevelName == "ICE")
            {
                EasyTouch.On_Drag += On_Drag;
                EasyTouch.On_DragEnd += On_DragEnd;
                EasyTouch.On_DoubleTap += On_DoubleTap;
            }

            GameObject tmpObj = GameObject.FindGameObjectWithTag("CameraRoot");
            if (tmpObj)
            {
                mCameraRoot = tmpObj.transform;
            }
            if (mCameraRoot)
            {
                // Without this animation or the bind controller, IsPlayingCameraAnim always
                // reports false and the lock states cannot be reached.
                mCameraRootAnim = mCameraRoot.animation;
                mBindController = (mCameraRoot.GetComponent<selneRo.Project.Assets.Scripts.Utility.BindController>());
            }

            // 暂时需要依赖这个Tag
            GameObject[] objs = GameObject.FindGameObjectsWithTag("MainCamera");
            if (objs != null)
            {
                // Only the first active object tagged MainCamera is used; if none is active,
                // mCameraAnim stays null.
                for (int i = 0; i < objs.Length; ++i)
                {
                    if (objs[i].activeSelf)
                    {
                        // 最开始这个相机是active的,动画里需要用到
                        mCameraAnim = objs[i].animation;
                        break;
                    }
                }
            }

            mCachedJoystick_0 = EasyJoystickNGUI.Instance("0");
            mCachedJoystick_1 = EasyJoystickNGUI.Instance("1");

            // If the panel is absent, the shop check in both validity tests is skipped.
            mShopPanel = PlayerUIManager.UIManager.Instance.GetPanelWithType<BattleShopPanel>();

            InitEvent();
            mInit = true;
        }

        void InitEvent()
        {
            // The attack button and the main hero's respawn both pull the camera back toward the
            // hero.
            UIEventManager.Instance.AddEventListener(UIEventDefine.ButtonEvent.ClickNormalAttackButton, OnClickAttackButton);
            // 复活锁头
            LevelEventManager.GetInstance().AddEventListener("level_event_actor_respawn", _OnActorRespawn);
        }

        void RemoveEvent()
        {
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.ButtonEvent.ClickNormalAttackButton, OnClickAttackButton);
            LevelEventManager.GetInstance().RemoveEventListener("level_event_actor_respawn", _OnActorRespawn);
        }

        void OnDestroy()
        {
            if (Application.loadedLevelName != "3v3Pro")
            {
                EasyTouch.On_Drag -= On_Drag;
                EasyTouch.On_DragEnd -= On_DragEnd;
                EasyTouch.On_DoubleTap -= On_DoubleTap;

            }

            RemoveEvent();
            xGameUtility.TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(OnBattleStateChange);
        }

        // 解决和控制摇杆冲突的问题
        private bool CheckDragValidity(Gesture gesture)
        {
            // hero does not exist
            if (Application.loadedLevelName == "3v3Pro")
            {
                // In 3v3Pro a living hero passes this step; elsewhere the hero must exist and be
                // dead.
                if (BvEventProcess.Instance.CurActiveHero == null)
                    return false;
            }
            else
            {
                // Outside 3v3Pro the hero is dead past this point, so the dead-hero check further
                // down returns true before the joystick, corner and finger checks run; those
                // checks apply only in 3v3Pro with a living hero.
                if (BvEventProcess.Instance.CurActiveHero == null || BvEventProcess.Instance.CurActiveHero.Alive.Value == true)
                    return false;
            }

            // check animation
            if (this.IsPlayingCameraAnim())
                return false;

            // countdown is not over
            if (false == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
                return false;

            // move too little
            if (gesture.deltaPosition.magnitude < dragDeadRange)
                return false;

            // no joystick
            if (null == mCachedJoystick_0 || null == mCachedJoystick_1)
                return false;

            // shop panel is shown
            if (mShopPanel != null && mShopPanel.IsShow == true)
                return false;


            // hero dies
            if (BvEventProcess.Instance.CurActiveHero != null && BvEventProcess.Instance.CurActiveHero.Alive.Value == false)
                return true;

            // joystick1 is shown
            if (mCachedJoystick_1.enabled == true)
                return false;

            // trigger button area
            if (gesture.startPosition.y < Screen.height / 3f && gesture.startPosition.x > Screen.width * 0.66f)
                return false;

            // this touch is already dragging joystick 0
            if (mCachedJoystick_0.joystickIndex == gesture.fingerIndex)
                return false;

            // The touch is now neither joystick 0's finger nor in the corner box where x is above
            // 0.66 of the width and y below a third of the height; on 1920x1080 that box is x over
            // 1267.2 and y under 360.
            return true;
        }


        // 解决和控制摇杆冲突的问题
        private bool CheckDoubleTapValidity(Gesture gesture)
        {
            // condition
            if (this.IsPlayingCameraAnim())
                return false;

            // A double tap skips the hero checks but shares the animation, battle, joystick, shop
            // and corner-box checks with dragging.
            if (false == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
                return false;

            if (null == mCachedJoystick_0 || null == mCachedJoystick_1)
                return false;

            if (mShopPanel != null && mShopPanel.IsShow == true)
                return false;

            // trigger button area
            if (gesture.startPosition.y < Screen.height / 3f && gesture.startPosition.x > Screen.width * 0.66f)
                return false;

            return true;
        }

        private bool IsPlayingCameraAnim()
        {
            // Both animations are required; with either one missing this returns false even if the
            // other is playing.
            if (mCameraRootAnim && mCameraAnim)
            {
                if (mCameraRootAnim.isPlaying || mCameraAnim.isPlaying)
                    return true;
            }
            return false;
        }

        // implementation
        private void OnDragCamera(Gesture gesture)
        {
            // From RespawnLock the change is refused, so the move is applied only when Dragged
            // actually took effect.
            ChangeCameraState(CameraState.Dragged);

            if (mCurCameraState == CameraState.Dragged)
            {
                Drag_1v1Map_Camera(gesture);
            }
        }

        public void OnDragCameraEnd()
        {
            // Clearing the finger first means any later DragEnd is ignored until a new drag is
            // accepted.
            mDraggedFingerIndex = -1;
            // Entering Free copies mCurMoveSpeed as the release velocity for coasting in Update.
            ChangeCameraState(CameraState.Free);
        }

        // implementation
        public void OnLockCamera()
        {
            ChangeCameraState(CameraState.LockToTarget);
        }

        // Respawn , lock head
        private void _OnActorRespawn(object sender, System.EventArgs e)
        {
            // Senders that are not DynamicCharactor are ignored; only the main hero's respawn
            // starts RespawnLock.
            DynamicCharactor respawnActor = sender as DynamicCharactor;
            if (null == respawnActor)
                return;

            // if is hero, lock head
            if (respawnActor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
            {
                // RespawnLock enables the bind controller and refuses every state but LockToTarget
                // and None until Update sees the root arrive.
                ChangeCameraState(CameraState.RespawnLock);
            }
        }

        // just drag
        private void Drag_1v1Map_Camera(Gesture gesture)
        {
            if (!mCameraRoot)
                return;

            // Screen x maps to world x and screen y to world z; a delta of (10, 0) with strength
            // 0.02 moves about 0.2 along the rotated x axis.
            Vector3 moveDir = new Vector3(gesture.deltaPosition.x, 0f, gesture.deltaPosition.y);
            moveDir = dragRotate * moveDir;
            // player in blue , change the drag dir
            if (LevelInfoManager.GetInstance().PlayerTeamID == 1)
            {
                // For team 1 the move is reversed; the same team id decides how CheckVisible
                // mirrors the texture.
                moveDir *= -1 * dragStrength;
            }
            else
            {
                moveDir *= dragStrength;
            }

            this.MoveCamera(moveDir);

            // change states
            mCurMoveSpeed = moveDir / Time.deltaTime;
        }

        /// <summary>
        /// Takes a ready world move, skipping CheckDragValidity, the rotation and the strength
        /// scaling of the gesture path.
        /// </summary>
        public void OnDrag(Vector3 moveDir)
        {
            // only while the hero is dead
            if (BvEventProcess.Instance.CurActiveHero == null || BvEventProcess.Instance.CurActiveHero.Alive.Value == true)
                return;

            this.ChangeCameraState(CameraState.Dragged);

            this.MoveCamera(moveDir);

            this.mCurMoveSpeed = moveDir / Time.deltaTime;
        }

        public void OnPress(Vector3 pos)
        {
            // only while the hero is dead
            if (BvEventProcess.Instance.CurActiveHero == null || BvEventProcess.Instance.CurActiveHero.Alive.Value == true)
                return;

            // Sets the root directly, so neither the box clamp nor the height map check of
            // MoveCamera applies.
            mCameraRoot.position = pos;

            this.ChangeCameraState(CameraState.Dragged);
        }

        // callback
        private void On_Drag(Gesture gesture)
        {
            if (!CheckDragValidity(gesture))
                return;

            OnDragCamera(gesture);
            // Recorded after the move so that On_DragEnd can match it; each accepted drag event
            // overwrites it.
            mDraggedFingerIndex = gesture.fingerIndex;
        }

        // callback
        private void On_DragEnd(Gesture gesture)
        {
            // Only the finger that made the drag can end it; other fingers lifting are ignored.
            if (mDraggedFingerIndex >= 0 && gesture.fingerIndex == mDraggedFingerIndex)
            {
                OnDragCameraEnd();
            }
        }

        // callback
        private void On_DoubleTap(Gesture gesture)
        {
            if (!CheckDoubleTapValidity(gesture))
                return;

            // Locks straight to the hero from any state except RespawnLock, where the lock is also
            // accepted.
            OnLockCamera();
        }

        // callback
        private void On_LongTap(Gesture gesture)
        {
        }

        // event
        private void OnClickAttackButton(object param)
        {
            // The attack press locks back to the hero unless a camera animation runs or the battle
            // has not started.
            if (this.IsPlayingCameraAnim())
                return;
            if (false == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
                return;

            OnLockCamera();
        }

        /// <summary>
        /// Nothing advances before the battle flag is set, so coasting, attaching and the button
        /// state wait for the countdown.
        /// </summary>
        private void Update()
        {
            // countdown is not over
            if (false == selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager.GetInstance().m_BattleStarted.Value)
                return;

            // released and moving
            if (mCurCameraState == CameraState.Free)
            {
                // hero is not dead
                if (this.IsHeroAlive())
                {
                    // While coasting with a living hero, coming within attachRadius of the bind
                    // root switches to AttachingToTarget and skips this frame's coast.
                    if (mCameraRoot && mBindController && mBindController.BindRoot)
                    {
                        if (Vector3.Distance(mCameraRoot.position, mBindController.BindRoot.position) < attachRadius)
                        {
                            // change to attach state
                            ChangeCameraState(CameraState.AttachingToTarget);
                            return;
                        }
                    }
                }

                if (!mCurMoveSpeed.Equals(Vector3.zero))
                {
                    // Speed falls linearly from the release magnitude; with release 15 and force
                    // 500 it is 5 after 0.02 s and below 0.5 after about 0.029 s, where coasting
                    // stops.
                    float speed = mReleaseSpeed.magnitude - reverseForce * (Time.time - mReleaseTime);
                    if (speed < 0.5f)
                    {
                        mCurMoveSpeed = Vector3.zero;
                    }
                    else
                    {
                        // Keeps the current direction at the decayed magnitude; an edge hit in
                        // MoveCamera zeroes the speed and stops coasting.
                        mCurMoveSpeed *= speed / mCurMoveSpeed.magnitude;
                        this.MoveCamera(mCurMoveSpeed * Time.deltaTime);
                    }
                }
            }
            else if (mCurCameraState == CameraState.AttachingToTarget)
            {
                if (mCameraRoot && mBindController && mBindController.BindRoot)
                {
                    // reach the target
                    if (HasCameraReachedTarget())
                    {
                        // Arrival hands over to LockToTarget, which enables the bind controller
                        // and clears any leftover speed.
                        ChangeCameraState(CameraState.LockToTarget);
                    }
                    else
                    {
                        // Steps straight toward the bind root at attachSpeed units per second.
                        Vector3 velocity = Vector3.Normalize(mBindController.BindRoot.position - mCameraRoot.position);
                        MoveCamera(velocity * attachSpeed * Time.deltaTime);
                    }
                }
            }
            else if (mCurCameraState == CameraState.RespawnLock)
            {
                // reach the hero
                if (HasCameraReachedTarget())
                {
                    // 归位
                    ChangeCameraState(CameraState.LockToTarget);
                }
            }




            // While dragging, nearby targets are searched and the top-left button is set to Trans;
            // in every other state it is set to None each frame.
            if (mCurCameraState == CameraState.Dragged)
            {
                m_listTmp.Clear();

                // 查找敌人英雄
                DynamicCharactorMgr.GetInstance().
                    getAliveTypeActorByFilter_Team(
                    BvEventProcess.Instance.CurActiveHero.TeamID,
                    CharactorDataDefine.EACTORROLETYPE.EAGENT_HERO,
                    m_listTmp);

                DynamicCharactor tm = null;
                // Starting at 100 admits only actors closer than both 100 and lockTransDist; the
                // monster loop continues from the hero result, so the nearest actor of either kind
                // is kept.
                float tmldistance = 100;
                foreach (var item in m_listTmp)
                {
                    var distance = Vector3.Distance(mCameraRoot.position, item.transform.position);
                    if (distance < lockTransDist && distance < tmldistance)
                    {
                        tm = item;
                        tmldistance = distance;
                    }
                }

                m_listTmp.Clear();
                // 敌方野怪
                DynamicCharactorMgr.GetInstance().
                    getAliveTypeActorByFilter_Team(
                    BvEventProcess.Instance.CurActiveHero.TeamID,
                    CharactorDataDefine.EACTORROLETYPE.EAGENT_Range_MONSTER,
                    m_listTmp);

                foreach (var item in m_listTmp)
                {
                    var distance = Vector3.Distance(mCameraRoot.position, item.transform.position);
                    if (distance < lockTransDist && distance < tmldistance)
                    {
                        tm = item;
                        tmldistance = distance;
                    }
                }

                BattleViewManager.Instance.SetButtonState(BattleViewManager.TopLeftState.Trans);
            }
            else
            {
                BattleViewManager.Instance.SetButtonState(BattleViewManager.TopLeftState.None);
            }
           
        }





        // move camera
        private void MoveCamera(Vector3 direction)
        {
            if (mCameraRoot)
            {
                // In FIRE and ICE the target is clamped to x in [-45, 45] and z in [-10, 10]; from
                // x 44 a step of 3 ends at 45, and elsewhere GetPosition turns the step along the
                // height map.
                if (Application.loadedLevelName == "FIRE" || Application.loadedLevelName == "ICE")
                {
                    mTempPosition = mCameraRoot.position + direction;
                    mTempPosition.x = Mathf.Clamp(mTempPosition.x, -45, 45);
                    mTempPosition.z = Mathf.Clamp(mTempPosition.z, -10, 10);
                }
                else
                {
                    mTempPosition = GetPosition(mCameraRoot.position, direction);
                }

                mCameraRoot.position = mTempPosition;

                // An edge zeroes mCurMoveSpeed, which ends coasting and also clears the velocity a
                // later Free would copy.
                if (IsCameraReachMapEdge())
                {
                    mCurMoveSpeed = Vector3.zero;
                }
            }
        }

        // 检查摄像机是否到达边缘
        private bool IsCameraReachMapEdge()
        {
            if (mCameraRoot)
            {
                if (Application.loadedLevelName == "FIRE" || Application.loadedLevelName == "ICE")
                {
                    Vector3 pos = mCameraRoot.position;
                    // Clamped positions lie exactly on the bound, so >= is needed to detect them.
                    if (Mathf.Abs(pos.x) >= 45 || Mathf.Abs(mCameraRoot.position.z) >= 10)
                    {
                        return true;
                    }
                }
                else
                {
                    // CheckVisible returns true for an opaque pixel, which means a reachable spot,
                    // so an edge is reported only where the spot is not reachable.
                    if (!CheckVisible(mCameraRoot.position))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // 检查摄像机是否到达目标
        private bool HasCameraReachedTarget()
        {
            if (mCameraRoot && mBindController && mBindController.BindRoot)
            {
                float fDistance = Vector3.Distance(mCameraRoot.position, mBindController.BindRoot.position);
                // With the 0.1 limit, a root 0.05 away counts as arrived.
                if (fDistance < mAttachEndDistance)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A missing hero counts as alive; only an existing hero whose Alive is false returns
        /// false.
        /// </summary>
        private bool IsHeroAlive()
        {
            // hero dies
            if (BvEventProcess.Instance.CurActiveHero != null && BvEventProcess.Instance.CurActiveHero.Alive.Value == false)
                return false;

            return true;
        }

        // change state
        private void ChangeCameraState(CameraState cameraState)
        {
            // same state
            if (cameraState == mCurCameraState)
                return;

            // cannot change
            if (!this.CheckCanChange(mCurCameraState, cameraState))
                return;

            // 状态转换
            mCurCameraState = cameraState;
            // Side effects run only on a real, allowed change; asking for the current state again
            // does nothing, so repeated Free requests do not reset the release time.
            switch (cameraState)
            {
                case CameraState.LockToTarget:
                    if (mBindController)
                    {
                        mBindController.enabled = true;
                    }
                    // Locking drops any remaining drag or coasting speed.
                    mCurMoveSpeed = Vector3.zero;
                    break;
                case CameraState.Dragged:
                    if (mBindController)
                    {
                        mBindController.enabled = false;
                    }
                    break;
                case CameraState.Free:
                    // Snapshot used by the linear decay in Update.
                    mReleaseSpeed = mCurMoveSpeed;
                    mReleaseTime = Time.time;
                    break;
                case CameraState.AttachingToTarget:
                    break;
                case CameraState.RespawnLock:
                    {
                        if (mBindController)
                        {
                            mBindController.enabled = true;
                        }
                    }
                    break;
            }
        }

        private bool CheckCanChange(CameraState curState, CameraState nextState)
        {
            // 复活锁头中只能被LockToTarget打断
            if (curState == CameraState.RespawnLock)
            {
                // None, sent when the battle flag turns false, is accepted here as well.
                if (nextState == CameraState.LockToTarget || nextState == CameraState.None)
                    return true;

                return false;
            }

            switch (nextState)
            {
                case CameraState.LockToTarget:
                    break;
                case CameraState.Dragged:
                    break;
                case CameraState.Free:
                    break;
                case CameraState.AttachingToTarget:
                    break;
            }

            // From any state other than RespawnLock every transition is accepted.
            return true;
        }

        private Texture2D HeightMap;
        private bool CheckVisible(Vector3 position)
        {
            int x = 0;
            int y = 0;

            // player in blue
            if (LevelInfoManager.GetInstance().PlayerTeamID == 1)
            {
                // World x and z map to pixels offset by half the texture size; on a 256-wide map x
                // -10 gives column 118 for team 1 and 138 otherwise, mirroring around the centre.
                x = (int)(position.x + HeightMap.width / 2);
                y = (int)(position.z + HeightMap.height / 2);
            }
            else
            {
                x = (int)(HeightMap.width / 2 - position.x);
                y = (int)(HeightMap.height / 2 - position.z);
            }

            float alpha = HeightMap.GetPixel(x, y).a;
            // Alpha below 0.1 marks a spot the root may not occupy.
            if (alpha < 0.1f)
            {
                return false;
            }

            return true;
        }

        private Vector3 GetPosition(Vector3 position, Vector3 dir)
        {
            // The straight step is tried first, then steps turned in 30 degree increments about
            // the vertical axis.
            if (CheckVisible(position + dir))
            {
                return position + dir;
            }

            // Up to 12 turns cover a full circle; the turn sign depends on which side of z zero
            // the root is and on the sign of dir.x, and if no candidate lands on an opaque pixel
            // the root does not move.
            for (int i = 1; i <= 12; i++)
            {
                Vector3 leftDir;

                if (position.z <= 0)
                {
                    if (dir.x >= 0)
                    {
                        leftDir = Quaternion.AngleAxis(i * -30, Vector3.up) * dir;
                    }
                    else
                    {
                        leftDir = Quaternion.AngleAxis(i * 30, Vector3.up) * dir;
                    }
                }
                else
                {
                    if (dir.x >= 0)
                    {
                        leftDir = Quaternion.AngleAxis(i * 30, Vector3.up) * dir;
                    }
                    else
                    {
                        leftDir = Quaternion.AngleAxis(i * -30, Vector3.up) * dir;
                    }
                }

                if (CheckVisible(position + leftDir))
                {
                    return position + leftDir;
                }
            }

            return position;
        }

        public static FreeMoveCameraController Instance;

        /// <summary>
        /// Awake runs before Start, so values from XDataFreeMoveCameraController replace the field
        /// initializers before any input; lockTransDist is not copied.
        /// </summary>
        void Awake()
        {
            XDataFreeMoveCameraController component = GetComponent<XDataFreeMoveCameraController>();
            if (component != null)
            {
                this.enabled = component.enabled;
                this.dragStrength = component.dragStrength;
                this.dragDeadRange = component.dragDeadRange;
                this.reverseForce = component.reverseForce;
                this.attachRadius = component.attachRadius;
                this.attachSpeed = component.attachSpeed;
            }
        }
    }

}
