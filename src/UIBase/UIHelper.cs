using System;
using System.Collections;
using System.Text;
using UnityEngine;
using xGameUtility;
using selneRo.DataManager.UIString;

/// <summary>
/// Helpers shared by the NGUI screens: UI strings, button registration, list items built from a
/// prefab, label metrics, animations and waiting for another panel to close.
/// </summary>
public static class UIHelper
{
    /// <summary>
    /// Vibration switch from the settings; SetHandheldVibrate does nothing while it is off.
    /// </summary>
    public static bool isVibrate = true;

    /// <summary>
    /// The UI string of an id from the current language's UIString table; empty when unknown.
    /// </summary>
    public static string getString(int id)
    {
        return TSingleton<UIStringDataManager>.GetInstance().GetString(id);
    }

    /// <summary>
    /// True when an inspector reference is set; a missing one is logged.
    /// </summary>
    public static bool CheckComponent<T>(T component) where T : UnityEngine.Object
    {
        if (component == null)
        {
            Debug.LogError("UIHelper.CheckComponent: a " + typeof(T).Name + " reference is not set");
            return false;
        }
        return true;
    }

    /// <summary>
    /// The event listener of a button object, for its click and press handlers.
    /// </summary>
    public static UIEventListener Register(GameObject go)
    {
        return UIEventListener.Get(go);
    }

    /// <summary>
    /// Makes root hold exactly count children: missing ones are made from the prefab, surplus ones
    /// at the end are taken off and destroyed. Child i then stands for list entry i.
    /// </summary>
    public static void PreparePrefab(Transform root, int count, GameObject prefab)
    {
        if (root == null)
        {
            return;
        }
        if (count < 0)
        {
            count = 0;
        }
        while (root.childCount > count)
        {
            Transform child = root.GetChild(root.childCount - 1);
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
        if (prefab == null)
        {
            return;
        }
        while (root.childCount < count)
        {
            NGUITools.AddChild(root.gameObject, prefab);
        }
    }

    /// <summary>
    /// Length of a string in bytes (UTF-8), so wide characters count more than one.
    /// </summary>
    public static int GetStringByteCount(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        return Encoding.UTF8.GetByteCount(str);
    }

    /// <summary>
    /// Lines the label's text takes: its line breaks, and wrapping at lineWidth when one is set,
    /// counting a character as fontSize wide.
    /// </summary>
    public static int Label_TotalLineNum(UILabel label)
    {
        if (label == null || string.IsNullOrEmpty(label.text))
        {
            return 0;
        }
        int total = 0;
        string[] lines = label.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            int lineCount = 1;
            if (label.lineWidth > 0 && label.fontSize > 0)
            {
                int perLine = Mathf.Max(1, label.lineWidth / label.fontSize);
                lineCount = Mathf.Max(1, (lines[i].Length + perLine - 1) / perLine);
            }
            total += lineCount;
        }
        return total;
    }

    /// <summary>
    /// Height of one line of the label.
    /// </summary>
    public static float Label_HeightPerLine(UILabel label)
    {
        return label != null ? label.fontSize : 0f;
    }

    public static void SetSprite(UISprite sprite, string spriteName)
    {
        if (sprite != null)
        {
            sprite.spriteName = spriteName;
        }
    }

    /// <summary>
    /// Vibrates the device when vibration is switched on.
    /// </summary>
    public static void SetHandheldVibrate()
    {
        if (isVibrate)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Plays the clip from its start at normal speed.
    /// </summary>
    public static void PlayAnimationForward(Animation anim, string clipName)
    {
        if (anim == null || anim[clipName] == null)
        {
            return;
        }
        anim[clipName].speed = 1f;
        anim[clipName].normalizedTime = 0f;
        anim.Play(clipName);
    }

    /// <summary>
    /// Plays the clip from its end back to its start.
    /// </summary>
    public static void PlayAnimationBackward(Animation anim, string clipName)
    {
        if (anim == null || anim[clipName] == null)
        {
            return;
        }
        anim[clipName].speed = -1f;
        anim[clipName].normalizedTime = 1f;
        anim.Play(clipName);
    }

    /// <summary>
    /// Coroutine: waits while the animation plays, at most maxTime seconds, then runs callback.
    /// </summary>
    public static IEnumerator WaitAnimationEnd(Animation anim, Action callback, float maxTime)
    {
        float endTime = Time.time + maxTime;
        while (anim != null && anim.isPlaying && Time.time < endTime)
        {
            yield return null;
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Coroutine: waits while a panel of type T is shown, then runs callback.
    /// </summary>
    public static IEnumerator WaitPanel<T>(Action callback) where T : NGUIBasePanel
    {
        T panel = PlayerUIManager.UIManager.Instance.GetPanelWithType<T>();
        while (panel != null && panel.IsShow)
        {
            yield return null;
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Runs callback when the panel of type T is hidden, or at once when it is not shown now.
    /// </summary>
    public static void WaitPanelCallback<T>(Action callback) where T : NGUIBasePanel
    {
        T panel = PlayerUIManager.UIManager.Instance.GetPanelWithType<T>();
        if (panel == null || !panel.IsShow)
        {
            callback();
            return;
        }
        NGUIBasePanel.AddHideCallback(typeof(T), callback);
    }

    public static void RemoveWaitPanelCallback<T>(Action callback) where T : NGUIBasePanel
    {
        NGUIBasePanel.RemoveHideCallback(typeof(T), callback);
    }

    /// <summary>
    /// The first component T on the object or one of its parents.
    /// </summary>
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? NGUITools.FindInParents<T>(trans.gameObject) : null;
    }
}
