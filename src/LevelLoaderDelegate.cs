using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

public class LevelLoaderDelegate : MonoBehaviour 
{
	// Update is called once per frame
	void Update ()
    {
        // Forwards Unity's per-frame tick to the LevelLoader singleton, which has no Update loop
        // of its own.
        TSingleton<LevelLoader>.GetInstance().Update();
	}
}
