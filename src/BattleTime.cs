/*
 * Counts seconds since Start and writes them each frame as stopwatch text. The count uses scaled
 * deltaTime and advances only while the component is enabled.
 */
using UnityEngine;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.Utility;

public class BattleTime : MonoBehaviour {
    public UILabel battleTime;

    private float f_Time = 0.0f;
    // Use this for initialization
    void Start()
    {
        f_Time = 0.0f;
    }

	void Update () {
        f_Time += Time.deltaTime;
        _OnBattleTimeUpdate(f_Time);
	}

    private void _OnBattleTimeUpdate(float cur)
    {
        // The seconds are turned into milliseconds here, so 2.5 seconds is passed as 2500.
        battleTime.text = TimerFun.getStopwatchString(cur * 1000);
    }
    void Awake()
    {
        XDataBattleTime dd = this.GetComponent<XDataBattleTime>();
        if (dd != null)
        {
            this.enabled = dd.enabled;
            this.battleTime = dd.battleTime;
        }
    }
}
