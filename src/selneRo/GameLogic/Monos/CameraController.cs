/*
 * Animates the attached camera's field of view: SetTargetFOV restarts a shared timer, and Update
 * eases from the FOV at call time to the target, holds it, then eases back to the FOV read at
 * Start. Update also runs a countdown set through BlackTime; while it is positive the culling mask
 * shrinks to a few layers and Time.timeScale drops to 0.6, and when it runs out every layer but UI
 * and a scale of 1 come back.
 */
using UnityEngine;

namespace selneRo.GameLogic.Monos
{
    /// <summary>
    /// 挂载在摄像机上的脚本, 负责摄像机的FOV操作
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        /// <summary>
        /// 自己的物理摄像机
        /// </summary>
        private Camera _cacheCamera;

        /// <summary>
        /// FOV曲线, 垂直方向可以为负, 以后有需求再说, 用来做摄像机后拉效果
        /// </summary>
        public AnimationCurve fovCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

        /// <summary>
        /// 原始的FOV, 摄像机还原的时候需要
        /// </summary>
        private float _originFOV = 50f;

        /// <summary>
        /// 现在的FOV
        /// </summary>
        private float _tempFov = 50f;

        /// <summary>
        /// 定义一个起始FOV值, 摄像机扩展或者缩放是相对于这个FOV做操作的, 即渐变
        /// </summary>
        private float _curFov = 50f;

        /// <summary>
        /// FOV变更过程中保持FOV值不变的时间
        /// </summary>
        private float _keepFovTime = 1f;

        /// <summary>
        /// FOV变更过程中渐变时间(扩大(正值)或者缩小(负值)的过程)
        /// </summary>
        private float _comeFovTime = 1f;

        /// <summary>
        /// FOV还原过程中渐变的时间
        /// </summary>
        private float _backFovTime = 1f;

        /// <summary>
        /// 当前操作过程中的时间值
        /// </summary>
        private float _curFovTime;

        /// <summary>
        /// 黑屏渐变的时间
        /// </summary>
        private float _blackTime;

        /// <summary>
        /// Set only when this component slowed the time scale, so the reset to 1 runs once and not
        /// every frame.
        /// </summary>
        private bool Timeflags;

        void Start()
        {
            // Uses the legacy camera shortcut, so a Camera must sit on the same GameObject.
            _cacheCamera = camera;
            _originFOV = _cacheCamera.fieldOfView;
            _tempFov = _cacheCamera.fieldOfView;
            // With all three equal, the phases play out before any SetTargetFOV call without
            // visibly changing the FOV.
            _curFov = _cacheCamera.fieldOfView;
        }

        void Update()
        {
            // The FOV moves to the target, holds, then goes back to the original. Each phase is
            // timed by _curFovTime. A come time of zero sets the target FOV at once.
            if (_curFovTime <= _comeFovTime)  // 第一阶段, FOV渐变阶段
            {
                // Example: from 50 toward 30 with a come time of 0.5, at 0.25 seconds the ratio is
                // 0.5, which the default curve maps to 0.5, giving a FOV of 40.
                _cacheCamera.fieldOfView = Mathf.Lerp(_curFov, _tempFov, fovCurve.Evaluate(_comeFovTime > 0f ? _curFovTime / _comeFovTime : 1f));
            }
            else if (_curFovTime <= (_comeFovTime + _keepFovTime)) //第二阶段, FOV视角维持阶段, 这个阶段内FOV不变
            {
            }
            else if (_curFovTime <= (_comeFovTime + _keepFovTime + _backFovTime)) //第三阶段, FOV渐变还原阶段
            {
                // A back time of zero never reaches this division, since the timer would need to
                // exceed come plus keep without exceeding it.
                _cacheCamera.fieldOfView = Mathf.Lerp(_tempFov, _originFOV, fovCurve.Evaluate((_curFovTime - _comeFovTime - _keepFovTime) / _backFovTime));
            }
            else  // 第四阶段, 因为无限精度问题, 出现这种状态
            {
                if (_cacheCamera.fieldOfView != _originFOV)
                {
                    _cacheCamera.fieldOfView = _originFOV;
                }
            }

            // 计时器
            _curFovTime += Time.deltaTime;
            if (_blackTime > 0)
            {
                // The Default layer bit marks whether the reduced mask is already applied; the
                // reduced mask leaves Default out, so it is built only once per countdown.
                if ((_cacheCamera.cullingMask & (1 << LayerMask.NameToLayer("Default"))) != 0)
                {
                    _cacheCamera.cullingMask = (1 << LayerMask.NameToLayer("Hero_1"));
                    _cacheCamera.cullingMask |= 1 << LayerMask.NameToLayer("Hero_2");
                    _cacheCamera.cullingMask |= 1 << LayerMask.NameToLayer("Walk");
                    _cacheCamera.cullingMask |= 1 << LayerMask.NameToLayer("Particle");
                    // Team 1 sees Building_2; any other team value sees Building_1.
                    if (_PlayerTeamID == 1)
                    {
                        _cacheCamera.cullingMask |= 1 << LayerMask.NameToLayer("Building_2");
                    }
                    else
                    {
                        _cacheCamera.cullingMask |= 1 << LayerMask.NameToLayer("Building_1");
                    }

                    Time.timeScale = 0.6f;
                    Timeflags=true;
                }
            }
            else
            {
                if ((_cacheCamera.cullingMask & (1 << LayerMask.NameToLayer("Default"))) == 0)
                {
                    // Minus one sets every layer bit before UI is cleared.
                    _cacheCamera.cullingMask = -1;
                    _cacheCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("UI"));
                }
                if (Timeflags)
                {
                    Time.timeScale = 1;
                    Timeflags=false;
                }
            }
            // Not clamped, so the countdown keeps going negative; setting BlackTime to a positive
            // value starts a new one.
            _blackTime -= Time.deltaTime;
        }

        /// <summary>
        /// 属性，提取原始的FOV, 摄像机初始化的时候调用
        /// </summary>
        private float FOV
        {
            get
            {
                return _originFOV;
            }
            set
            {
                // Putting the timer past all three phases makes the next Update take the final
                // branch and snap the camera straight to the new origin.
                _curFovTime = _comeFovTime + _keepFovTime + _backFovTime;
                _originFOV = value;
            }
        }

        /// <summary>
        /// 属性，设定目标FOV并重新开始渐变
        /// </summary>
        private float TempFOV
        {
            get
            {
                return _tempFov;
            }

            set
            {
                _curFovTime = 0f;
                // Capturing the live FOV lets a call that interrupts a running sequence ease on
                // from where the camera is now.
                _curFov = _cacheCamera.fieldOfView;
                _tempFov = value;
            }
        }
        public float BlackTime
        {
            get
            {
                return _blackTime;
            }

            set
            {
                _blackTime = value;
            }
        }
        private float _PlayerTeamID = 1;
        public int PlayerTeamID
        {
            set
            {
                _PlayerTeamID = value;
            }
        }

        /// <summary>
        /// 设定target的FOV
        /// </summary>
        /// <param name="fov">FOV值</param>
        /// <param name="comeTime">FOV渐变时间</param>
        /// <param name="keepTime">FOV维持时间</param>
        /// <param name="backTime">FOV还原时间</param>
        public void SetTargetFOV(float fov, float comeTime, float keepTime, float backTime)
        {
            // Resetting the timer reads none of the three times, so the new times all apply
            // together from the next Update.
            TempFOV = fov;
            _comeFovTime = comeTime;
            _keepFovTime = keepTime;
            _backFovTime = backTime;
        }
    }
}
