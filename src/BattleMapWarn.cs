#if !LOGIC_SERVER
using UnityEngine;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Helper;
public class BattleMapWarn : MonoBehaviour
{
    private string strPrefabPath = "UIPrefab/MiniMapRole/";
	private string strAnimPrompt = "MiniMapPromptAnimation";

    private bool bInit = false;

    private GameObject objBtnTag = null;
    private GameObject objWarnPrefab = null;
    private GameObject objAlarmPrefab = null;
    private GameObject objWarnArea = null;
    private GameObject objMiniMapRoot = null;

    public float zoomRate = 80f;

    private Animation mAnimation = null;

    private Transform transPrompt = null;

    static private Gesture _lastGesture;
    private List<Transform> mListWarnTrans = new List<Transform>();

    void Start()
    {
        if (false == bInit)
        {
            _Init();
        }
    }

    void OnDestroy()
    {
        _RemoveListener();
    }

    private void _Init()
    {
        bInit = true;
        Transform trans = transform;
        objMiniMapRoot = trans.Find("Map/Role").gameObject;
        objWarnArea = trans.Find("Map/Area").gameObject;
        objWarnPrefab = (GameObject)FS.Load(strPrefabPath + "MiniMapPrompt", typeof(GameObject));
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NOTIFY_CONFIRM_POS, _OnNotifyConfirmPos); 
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NOTIFY_ALLY_WARN_POS, _OnNotifyMiniMapAllyWarnPos);
    }
    void _RemoveListener()
    {
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NOTIFY_CONFIRM_POS, _OnNotifyConfirmPos); 
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NOTIFY_ALLY_WARN_POS, _OnNotifyMiniMapAllyWarnPos);
    }

    private void _OnNotifyConfirmPos(object param)
    {
        MiniMapWarnData dataRev = (MiniMapWarnData)param;
        float x = dataRev.x;
        float z = dataRev.y;
        selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.AlarmType type = dataRev.type;
        BattleMapPrompt_UI.PromptType ptType = BattleMapPrompt_UI.PromptType.Attack;
		if(type == selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.AlarmType.Attack)
		{
            ptType = BattleMapPrompt_UI.PromptType.Attack;
		}
		else if(type == selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.AlarmType.Defend)
		{
            ptType = BattleMapPrompt_UI.PromptType.Defend;
		}
        float radOffset = _GetRad(x, z);
        if (null == transPrompt)
        {// 创建预设物
            Transform warnTrans = _GetWarnTrans();
            if (null == warnTrans)
            {
                GameObject obj = NGUITools.AddChild(objMiniMapRoot, objWarnPrefab);
                if (null != obj)
                {
                    obj.transform.localRotation = Quaternion.Euler(0, 0, -40);
                    obj.transform.localPosition = new Vector3(x, z, 0);
                    transPrompt = obj.transform;
                    transPrompt.SendMessage("SetPromptType", ptType, SendMessageOptions.DontRequireReceiver);
                    mListWarnTrans.Add(obj.transform);
                }
                else
                    return;
            }
            else
            {
                warnTrans.gameObject.SetActive(true);
                warnTrans.SendMessage("SetPromptType", ptType, SendMessageOptions.DontRequireReceiver);
                transPrompt = warnTrans;
            }
        }

        if (null != transPrompt)
        {
            transPrompt.SendMessage("SetPromptType", ptType, SendMessageOptions.DontRequireReceiver);
            transPrompt.SendMessage("PlayAnimation", SendMessageOptions.DontRequireReceiver);
            transPrompt.localPosition = new Vector3(Mathf.Cos(radOffset), Mathf.Sin(radOffset), 0) * zoomRate * Mathf.Sqrt(x * x + z * z);

            MiniMapWarnData sendData = new MiniMapWarnData();
            sendData.x = transPrompt.localPosition.x;
            sendData.y = transPrompt.localPosition.y;
            sendData.type = type;
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.SEND_MEG_ALLY_WARN, sendData);

            transPrompt = null;
        }
    }

    private void _OnNotifyMiniMapAllyWarnPos(object param)
    {
        MiniMapWarnData dataRev = (MiniMapWarnData)param;
        float x = dataRev.x;
        float z = dataRev.y;
        selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.AlarmType type = dataRev.type;
        BattleMapPrompt_UI.PromptType ptType = BattleMapPrompt_UI.PromptType.Attack;
        if (type == selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.AlarmType.Attack)
        {
            ptType = BattleMapPrompt_UI.PromptType.Attack;
        }
        else if (type == selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.AlarmType.Defend)
        {
            ptType = BattleMapPrompt_UI.PromptType.Defend;
        }
        
        Transform warnTrans = _GetWarnTrans();
        if (null == warnTrans)
        {
            GameObject obj = NGUITools.AddChild(objMiniMapRoot, objWarnPrefab);
            if (null != obj)
            {
                obj.transform.localRotation = Quaternion.Euler(0, 0, -40);
                obj.transform.localPosition = new Vector3(x, z, 0);
                mListWarnTrans.Add(obj.transform);
                obj.SendMessage("SetPromptType", ptType, SendMessageOptions.DontRequireReceiver);
                obj.SendMessage("PlayAnimation", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            warnTrans.gameObject.SetActive(true);
            warnTrans.localPosition = new Vector3(x, z, 0);
            warnTrans.SendMessage("SetPromptType", ptType, SendMessageOptions.DontRequireReceiver);
            warnTrans.SendMessage("PlayAnimation", SendMessageOptions.DontRequireReceiver);
        }
    }

    private Transform _GetWarnTrans()
    {
        Transform warn = null;

        if(null == mListWarnTrans ||  mListWarnTrans.Count <= 0)
            return null;

        for (int index = 0; index < mListWarnTrans.Count; ++index)
        { 
            if (false == mListWarnTrans[index].gameObject.activeSelf)
            {
                warn = mListWarnTrans[index];
                break;
            }
        
        }

        return warn;
    }

    /// <summary>
    /// 由x正半轴旋转到mouseDir方向的弧度,作为关中背的旋转方向.
    /// 都是mathf的方法，所以可以直接通过修改mathf修改正方向以及角度
    /// out double angle = Math.Acos(v.X / v.Length()) * 180 / Math.PI * Math.Sign(v.Y);
    /// </summary>
    /// <param name="x">2D坐标系，x坐标</param>
    /// <param name="y">2D坐标系，y坐标</param>
    /// <returns></returns>
    private float _GetRad(float x, float y)
    {
        float angle = 0f;
        if (x != 0 || y != 0)
            angle = Mathf.Acos(x / Mathf.Sqrt(x * x + y * y)) * 57.29578f * Mathf.Sign(y) - 30f;
        return angle * Mathf.Deg2Rad;
    }
}
#endif
