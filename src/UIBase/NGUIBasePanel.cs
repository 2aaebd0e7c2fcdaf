using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.UIScript;

/// <summary>
/// Base of the NGUI screens. UIManager instantiates a panel's prefab under the UI root's anchor,
/// caches it by type name and shows or hides it; a panel is shown while its object is active.
/// </summary>
public class NGUIBasePanel : MonoBehaviour
{
    /// <summary>
    /// The panel's own transform, set in Awake; children are looked up from it.
    /// </summary>
    protected Transform _cachedTransform;

    /// <summary>
    /// Which panel this is, for panels that say so.
    /// </summary>
    protected ENUIPanel eNUIPanel;

    /// <summary>
    /// Callbacks waiting for a panel type to be hidden (UIHelper.WaitPanelCallback); Hide runs
    /// them, and each removes itself when it should run only once.
    /// </summary>
    private static Dictionary<Type, List<Action>> sHideCallbacks = new Dictionary<Type, List<Action>>();

    /// <summary>
    /// True while the panel's object is switched on, whether or not a parent is.
    /// </summary>
    public bool IsShow
    {
        get { return gameObject.activeSelf; }
    }

    /// <summary>
    /// True while the panel is on screen: its object and every parent are active.
    /// </summary>
    public bool IsActive
    {
        get { return gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// Subclasses copy their XData values first and then call this, so Initialize sees them.
    /// </summary>
    protected virtual void Awake()
    {
        _cachedTransform = transform;
        Initialize();
    }

    /// <summary>
    /// One-time setup of the panel (child lookups, button handlers), run from Awake.
    /// </summary>
    protected virtual void Initialize()
    {
    }

    /// <summary>
    /// Local setup that a panel runs itself (e.g. from Start).
    /// </summary>
    public virtual void Init()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches the panel off at once (panels with an exit animation call this when it ends) and
    /// runs the callbacks that wait for this panel to close.
    /// </summary>
    public virtual bool Hide()
    {
        gameObject.SetActive(false);

        List<Action> callbacks;
        if (sHideCallbacks.TryGetValue(GetType(), out callbacks) && callbacks.Count > 0)
        {
            Action[] toRun = callbacks.ToArray();
            for (int i = 0; i < toRun.Length; i++)
            {
                toRun[i]();
            }
        }
        return true;
    }

    internal static void AddHideCallback(Type panelType, Action callback)
    {
        List<Action> callbacks;
        if (!sHideCallbacks.TryGetValue(panelType, out callbacks))
        {
            callbacks = new List<Action>();
            sHideCallbacks[panelType] = callbacks;
        }
        callbacks.Add(callback);
    }

    internal static void RemoveHideCallback(Type panelType, Action callback)
    {
        List<Action> callbacks;
        if (sHideCallbacks.TryGetValue(panelType, out callbacks))
        {
            callbacks.Remove(callback);
        }
    }

    /// <summary>
    /// A destroyed panel leaves UIManager's cache (e.g. the hall panels the battle end screen
    /// destroys), so the next GetPanel loads it again.
    /// </summary>
    protected virtual void OnDestroy()
    {
        PlayerUIManager.UIManager.Instance.RemovePanel(GetType().ToString());
    }

    /// <summary>
    /// The child object at a slash path below the panel, or null when there is none.
    /// </summary>
    public GameObject GetObj(string path)
    {
        Transform child = transform.Find(path);
        if (child == null)
        {
            Debug.LogError(GetType().Name + " can not find child " + path);
            return null;
        }
        return child.gameObject;
    }

    /// <summary>
    /// The component T on the child at a slash path, or null.
    /// </summary>
    public T GetWidget<T>(string path) where T : Component
    {
        GameObject obj = GetObj(path);
        return obj != null ? obj.GetComponent<T>() : null;
    }

    /// <summary>
    /// The same lookup as GetWidget, under the name some panels use.
    /// </summary>
    public T GetComponent<T>(string path) where T : Component
    {
        return GetWidget<T>(path);
    }
}
