/*
 * Holds a scene name that defaults to GameHallScene. Awake replaces it and the enabled flag from
 * an XDataStartGame on the same GameObject when one exists.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Project.Assets.Scripts.GameHallScript
{
	public class StartGame : MonoBehaviour {
	    public string level = "GameHallScene";
	    
	    void Awake() {
	        XDataStartGame t_component = GetComponent<XDataStartGame>();
	        if( null != t_component) {
	            this.enabled = t_component.enabled;
	            this.level = t_component.level;
	        }
	    }
	}
}
