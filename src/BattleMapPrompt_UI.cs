#if !LOGIC_SERVER
using UnityEngine;
using selneRo.Project.Helper;
public class BattleMapPrompt_UI : MonoBehaviour
{
    public enum PromptType
    {
        Attack, 
        Defend, 
        Alarm
    }

    private PromptType mCurrentType = PromptType.Attack;
    private bool bInit = false;

    private Animation mAnimation = null;
    private GameObject objAttack = null;
    private GameObject objDefend = null;
    private GameObject objAlarm = null;

    private UIWidget[] objEffects = null;

    private Color clrAttack;
    private Color clrDefend;
    private Color clrAlarm;

    private string strAnimPrompt = "MiniMapPromptAnimation";

    void Awake()
    {
        XDataBattleMapPrompt_UI promptData = GetComponent<XDataBattleMapPrompt_UI>();
        if (null != promptData)
        {
            enabled = promptData.enabled;
            clrAttack = promptData.clrAttack;
            clrDefend = promptData.clrDefend;
            clrAlarm = promptData.clrAlarm;
            objEffects = promptData.EffectObjs;
        }

        if (false == bInit)
        {
            _Init();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    // Use this for initialization  
    void _Init()
    {
        bInit = true;
        
        Transform trans = transform;
        mAnimation = trans.Find("Animation").GetComponent<Animation>();
        objAttack = trans.Find("Animation/Attack").gameObject;
        objDefend = trans.Find("Animation/Defend").gameObject;
        objAlarm = trans.Find("Animation/Alarm").gameObject;
    }

    public bool IsPlay
    {
        set
        {
            if (value)
            {// 播放动画
                PlayAnimation();
            }
        }
    }

    public void SetPromptType(PromptType type)
    {
        if (type == PromptType.Attack)
        {
            if (null != objAttack)
            {
                objAttack.SetActive(true);
            }
            if (null != objDefend)
            {
                objDefend.SetActive(false);
            }
            if (null != objAlarm)
            {
                objAlarm.SetActive(false);
            }
        }
        else if (type == PromptType.Defend)
        {
            if (null != objAttack)
            {
                objAttack.SetActive(false);
            }
            if (null != objDefend)
            {
                objDefend.SetActive(true);
            }
            if (null != objAlarm)
            {
                objAlarm.SetActive(false);
            }
        }
        else if (type == PromptType.Alarm)
        {
            if (null != objAttack)
            {
                objAttack.SetActive(false);
            }
            if (null != objDefend)
            {
                objDefend.SetActive(false);
            }
            if (null != objAlarm)
            {
                objAlarm.SetActive(true);
            }
        }

		_SetEffectColor(type);
    }

    public void PlayAnimation()
    {
        if (null != mAnimation)
        {
            UIAnimationHelper.Instance.PlayAnimation(mAnimation, strAnimPrompt, true, 1.0f);

            StartCoroutine(_WaitAnimationFinished());
        }
    }
    
    // 动画结束
    private System.Collections.IEnumerator _WaitAnimationFinished()
    {
        yield return new WaitForSeconds(mAnimation.animation[strAnimPrompt].length);
        Hide();
    }

    private void _SetEffectColor(PromptType type)
    { 
        Color color = Color.red;
        if (type == PromptType.Attack)
        {
            color = clrAttack;
        }
        else if (type == PromptType.Defend)
        {
            color = clrDefend;
        }
        else if (type == PromptType.Alarm)
        {
            color = clrAlarm;
        }

        for (int i = 0, imax = objEffects.Length; i < imax; ++i)
        { 
            // 设置颜色
            objEffects[i].color = color;
        }
    }
}
#endif
