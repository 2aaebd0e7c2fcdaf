using UnityEngine;
using selneRo.Project.Assets.Scripts.GameStates;

public class BackSelectHero : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Same scene as the lobby button; only the view to open differs.
	/// </summary>
	void OnClick(){
		LoadingLevelConfig.loadingLevel = "GameHallScene";
		LoadingLevelConfig.to_view = GameState.SelectHero;
	}
}
