/*
 * A panel that is kept across scene loads and then destroys itself after about one second: Start
 * marks the object persistent and starts a coroutine that waits and then destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace selneRo.Project.UIScript
{
    public class BattleEndLoading : NGUIBasePanel
    {
        void Start()
        {
            DontDestroyOnLoad(gameObject);
            StartCoroutine(_FinishAll());
        }

        protected override void OnDestroy()
        {

            base.OnDestroy();
        }

        IEnumerator _FinishAll()
        {
            // WaitForSeconds uses scaled time, so a time scale of zero postpones the destroy.
            yield return new WaitForSeconds(1);
            Destroy(gameObject);
        }
		
		protected override void Awake()
        {
            base.Awake();
        }
    }
}
