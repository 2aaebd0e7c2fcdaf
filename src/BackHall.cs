using UnityEngine;
using selneRo.Project.Assets.Scripts.GameStates;

public class BackHall : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		LoadingLevelConfig.loadingLevel = "GameHallScene";
		LoadingLevelConfig.to_view = GameState.GameHall;
	}
}
