/*
 * Drives a low-health warning overlay for the main hero. Awake copies tuning values from an
 * XDataAlertPanel component, and Update polls until the hero exists and then subscribes to its HP
 * record. On each HP change, the panel's alpha rises as health falls below a threshold, and the
 * attached animation plays whenever HP drops. OnDestroy removes the subscription.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.UIScript;

public class AlertPanel : NGUIBasePanel
{
    private DynamicCharactor _actor;
    private Animation _animation;
    public UISprite sprite;
    private UIPanel _panel;

    public float _startAlertRate = 0.8f;
    public float _endAlertRate = 0.3f;

    void Start()
    {  
		_animation = animation;
        _panel = GetComponent<UIPanel>();
    }

    void Update()
	{
        // Polls every frame until the main hero exists; the listener is added only once, because
        // _actor stays non-null after that.
        if (_actor == null)
		{
			int heroId = LevelInfoManager.GetInstance().GetMainHeroID();
            _actor = DynamicCharactorMgr.GetInstance().FindCharactor(heroId);

            if (_actor != null)
            {
                _actor.DynamicData.AddDataChangeListener(CharacterRecord.CHARACTER_RECORD_HP, updateBlood);
            }

        }
        
    }

    protected override void OnDestroy()
    {
        if (_actor != null && _actor.DynamicData != null)
        {
            _actor.DynamicData.RemoveDataChangeListener(CharacterRecord.CHARACTER_RECORD_HP, updateBlood);
        }
    }


    void updateBlood(int cur, int last)
    {
        int iHp;
        if (!_actor.DynamicData.GetValue(CharacterRecord.CHARACTER_RECORD_HP, out iHp))
        {
            return;
        }
        int iMp;
        if (!_actor.DynamicData.GetValue(CharacterRecord.CHARACTER_RECORD_MAXHP, out iMp))
        {
            return;
        }
        // A zero or negative max HP is treated as 1, so the ratio below never divides by zero.
        if (iMp <= 0)
        {
            iMp = 1;
        }
      

        float fBloodRate = 1.0f * iHp / iMp;

        if (fBloodRate < _startAlertRate)
        {
            float alpha = 1f;
            if (_startAlertRate != _endAlertRate)
            {
                // Linear fade between the two rates. With the defaults 0.8 and 0.3, a ratio of 0.5
                // gives (0.8-0.5)/(0.8-0.3)=0.6 and a ratio of 0.3 gives 1. Below the end rate the
                // value keeps rising past 1.
                alpha = (_startAlertRate - fBloodRate) / (_startAlertRate - _endAlertRate);
            }
            if (_panel != null)
            {
                _panel.alpha = alpha;
            }
            // The animation plays only when HP went down, not when it rose but stayed below the
            // threshold.
            if (cur < last)
            {
                _animation.Play();
            }


         
        }
        else
        {
            if (_panel != null)
            {
                _panel.alpha = 0;
            }
        }

    }

    protected override void Awake()
    {
        XDataAlertPanel xdata = GetComponent<XDataAlertPanel>();
        if (xdata != null)
        {
            this.enabled = xdata.enabled;
            sprite = xdata.sprite;
            _startAlertRate = xdata._startAlertRate;
            _endAlertRate = xdata._endAlertRate;
        }
        base.Awake();
    }
}
