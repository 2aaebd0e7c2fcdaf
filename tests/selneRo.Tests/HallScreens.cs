using System;
using System.Collections.Generic;
using System.Reflection;
using PlayerUIManager;
using UnityEngine;

namespace selneRo.Tests
{
    /// <summary>
    /// The hall jobs' tests run with the first scene's UI root, where UIManager puts the screens (a message
    /// the server's answer raises opens one); the screens they opened go with the root when the test ends.
    /// </summary>
    public class HallScreens : IDisposable
    {
        private readonly GameObject mRoot;

        protected HallScreens()
        {
            mRoot = new GameObject("UI Root (2D)");
            GameObject camera = new GameObject("Camera");
            camera.transform.parent = mRoot.transform;
            new GameObject("Anchor").transform.parent = camera.transform;
        }

        public void Dispose()
        {
            if (mRoot.transform.Find("Camera/Anchor").childCount > 0)
            {
                FieldInfo panels = typeof(UIManager).GetField("_panelDicts", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (string name in new List<string>(((Dictionary<string, NGUIBasePanel>)panels.GetValue(UIManager.Instance)).Keys))
                {
                    UIManager.Instance.RemovePanel(name);
                }
            }
            UnityEngine.Object.DestroyImmediate(mRoot);
        }
    }
}
