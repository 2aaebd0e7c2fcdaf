/*
 * Game state built for GAME_STATE_MESSAGE_BOX that shows the MessagePanel on entry and hides it on
 * exit, whichever state comes before or after.
 */
using selneRo.Project.Assets.Scripts.GameStates;
using UnityEngine;
using selneRo.Project.UIScript;

public class MessageView : selneRo.Project.UIScript.GameBaseState
{        
    public MessageView()
        : base()
    {
    }

    public override GameState StateType
    {
        get { return GameState.GAME_STATE_MESSAGE_BOX; }
    }
    
    public override void OnPreEnter(GameState lastState)
    {
        base.OnPreEnter(lastState);
        if(lastState == GameState.GAME_STATE_HALL)
        {

        }
    }

    public override void OnEnter(GameState lastState)
    {
        PlayerUIManager.UIManager.Instance.GetPanel<MessagePanel>(UIDefine.MessagePrefab).Show();
    }

    public override void OnExit(GameState nextState)
    {
        base.OnExit(nextState);
        if (nextState == GameState.GAME_STATE_HALL)
        {
            
        }
		// The hide runs last, after the base OnExit, and for every next state, not only the hall.
		PlayerUIManager.UIManager.Instance.GetPanel<MessagePanel>(UIDefine.MessagePrefab).Hide();
    }    
}
