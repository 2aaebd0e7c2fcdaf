/*
 * A panel that hides itself in Start. When destroyed, it removes UpdateDelay from RemoteManager's
 * ServerDelay listeners.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine.Events;


public class ServerInfoPanel : NGUIBasePanel
{
    #region 构造

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        // Hiding happens in Start, which runs after Awake and before the first frame update.
        this.Hide();
    }

    #endregion

    /// <summary>
    /// 输出连接服务器状态
    /// </summary>
    /// <param name="state"></param>
    public void ShowState(string state)
    {
    }

    public void ShowDelay(string delay)
    {
    }

    public void ShowTime(string time)
    {
    }

    public void UpdateDelay(int cur, int last)
    {
    }

    void OnDestroy()
    {
        // Unhooks UpdateDelay so ServerDelay no longer calls into this destroyed panel.
        TSingleton<RemoteManager>.GetInstance().ServerDelay.RemoveListener(UpdateDelay);
    }
}
