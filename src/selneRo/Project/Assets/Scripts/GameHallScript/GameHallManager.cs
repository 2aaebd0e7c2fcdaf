/*
 * Keeps one UI object on screen at a time. SetCurUI takes the named object from the shared
 * GameObjectCacheMgr pool, parents it under the first camera tagged MainCamera, resets its scale
 * and then destroys the previous object. Dispose clears the name and reference without destroying
 * anything.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameStates;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.GameHallScript {
public class GameHallManager : TSingleton<GameHallManager>, System.IDisposable {
    private GameObject _currentGameObject = null;
    private string _currentUI = string.Empty;

    public void SetCurUI(string uiName){
        // Asking for the current name again returns at once, so no second copy is fetched.
        if(_currentUI == uiName)
        {
            return;
        }

        _currentUI = uiName;
        GameObject go = (GameObject)TSingleton<GameObjectCacheMgr>.GetInstance().GetObject( _currentUI, Vector3.zero, false );
        
        Camera[] mainCamera = Camera.allCameras;
        for (int i = 0; i < mainCamera.Length; i++) {
            if (mainCamera[i].CompareTag("MainCamera")) {
                // If no camera has the tag, the object stays unparented.
                go.transform.parent = mainCamera[i].gameObject.transform;
                break;
            }
        }
        go.transform.localScale = new Vector3(1, 1, 1);
        if (_currentGameObject != null) {
            NGUITools.Destroy(_currentGameObject);
        }
        _currentGameObject = go;  

}
    
    public void Dispose(){
        _currentUI = string.Empty;
        _currentGameObject = null;
    }
}
}
