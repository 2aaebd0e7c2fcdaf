/*
 * Game state for GAME_STATE_INSCRIPTION. When GameStateManager enters it, OnEnter shows the
 * GemMainPanel from UIDefine.GemMainPrefab. OnExit runs the base OnExit and then hides that same
 * panel, whatever the next state is.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using selneRo.Project.UIScript;

/// <summary>
/// 铭文系统基础状态类
/// </summary>
public class InscriptionView : selneRo.Project.UIScript.GameBaseState
{
    public InscriptionView()
        : base()
    {
    }

    public override GameState StateType
    {
        get { return GameState.GAME_STATE_INSCRIPTION; }
    }

    public override void OnPreEnter(GameState lastState)
    {
        base.OnPreEnter(lastState);
        if (lastState == GameState.GAME_STATE_HALL)
        {

        }
    }

    public override void OnEnter(GameState lastState)
    {
        // Does not call base.OnEnter; the base version is empty, so nothing is skipped.
        PlayerUIManager.UIManager.Instance.GetPanel<GemMainPanel>(UIDefine.GemMainPrefab).Show();
    }

    public override void OnExit(GameState nextState)
    {
        base.OnExit(nextState);
        if (nextState == GameState.GAME_STATE_HALL)
        {

        }
        else if (nextState == GameState.GAME_STATE_MSG_INVITE)
        {

        }
		PlayerUIManager.UIManager.Instance.GetPanel<GemMainPanel>(UIDefine.GemMainPrefab).Hide();
    }
}
