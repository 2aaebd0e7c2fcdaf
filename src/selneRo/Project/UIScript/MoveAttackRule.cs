/*
 * Static rules decide whether joystick movement may cut off the hero's attack, and whether an
 * attack may cut off movement. They mainly compare the stick direction with the direction to the
 * current enemy against DefaultSetting_IsMoveAttackAngle. The main camera transform and an FSM
 * controller are cached in static fields on first use, and Reset clears both.
 */
using Mark4;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameEngine.Charactor;

namespace selneRo.Project.UIScript
{
    public class MoveAttackRule
    {
        private static Transform _CameraTransform;
        private static TCharactorFSMController<DynamicCharactor> m_fsmcontroller;

        public MoveAttackRule()
        {
        }

        public static void Reset()
        {
            _CameraTransform = null;
            m_fsmcontroller = null;
        }

        static MoveAttackRule()
        {
        }

        public static bool MoveCanInterruptAttack(DynamicCharactor actor)
        {
            if (actor == null)
            {
                return true;
            }
            if (!CharactorHelper.IsValid(actor.CurrentEnemy))
            {
                return true;
            }
            if (m_fsmcontroller == null)
            {
                // The controller is taken from the first actor seen and is reused for every later
                // call until Reset.
                m_fsmcontroller = actor.GetController<TCharactorFSMController<DynamicCharactor>>();
            }
            if (m_fsmcontroller.CurrentState == Mark4.FSM.EStateType.Attack && m_fsmcontroller.CheckForceInterrupt())
            {
                return true;
            }
            // Movement is refused only while attacking an attackable enemy that lies within the
            // allowed angle of the stick direction; every other case lets movement interrupt.
            if (CharactorHelper.ActorCanAttack(actor) && _getangle(actor) < DefaultSettingDefine.DefaultSetting_IsMoveAttackAngle && m_fsmcontroller.CurrentState == Mark4.FSM.EStateType.Attack)
            {
                return false;
            }
            return true;
        }

        public static bool AttackCanInterruptMove(DynamicCharactor actor)
        {
            if (actor.CurrentEnemy == null)
            {
                return false;
            }
            // With no active virtual joystick an attack may always interrupt movement; otherwise
            // it may only when the enemy is attackable within the angle.
            if (!EasyJoystickNGUI.Instance("0").virtualJoystick)
            {
                return true;
            }
            if (CharactorHelper.ActorCanAttack(actor) && _getangle(actor) < DefaultSettingDefine.DefaultSetting_IsMoveAttackAngle)
            {
                return true;
            }
            return false;
        }

        private static float _getangle(DynamicCharactor actor)
        {
            if (!CharactorHelper.IsValid(actor.CurrentEnemy))
            {
                // Returned when there is no valid enemy or no active stick; it is larger than any
                // angle Quaternion.Angle can produce, which is at most 180.
                return 360f;
            }
            if (EasyJoystickNGUI.Instance("0").virtualJoystick)
            {
                if (_CameraTransform == null)
                {
                    _CameraTransform = Camera.main.transform;
                }
                Vector3 forward = _CameraTransform.forward;
                forward.y = 0f;
                // Rotates the stick axis by the camera's horizontal yaw, so pushing the stick up
                // means camera-forward on the ground plane.
                Quaternion cameraYaw = Quaternion.FromToRotation(Vector3.forward, forward);
                Vector3 stickAxis = new Vector3(EasyJoystickNGUI.Instance("0").JoystickAxis.x, 0f, EasyJoystickNGUI.Instance("0").JoystickAxis.y);
                Vector3 joystickDir = cameraYaw * stickAxis;
                Vector3 toEnemyDir = (actor.CurrentEnemy.transform.position - actor.transform.position).normalized;
                float inputYaw = Mathf.Atan2(joystickDir.x, joystickDir.z);
                // Converts radians to degrees. Example: with the camera facing +Z and the stick
                // pushed right, joystickDir is (1,0,0) and the yaw is 90; with the enemy straight
                // ahead the returned angle is 90.
                inputYaw *= 57.29578f;
                return Quaternion.Angle(Quaternion.LookRotation(toEnemyDir), Quaternion.Euler(new Vector3(0f, inputYaw, 0f)));
            }
            return 360f;
        }
    }
}
