using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug panel opened by the test helpers; it lists the last log lines sent to UIManager.AddLog
/// on its "Log" label.
/// </summary>
public class GMPanel : NGUIBasePanel
{
    private const int MaxLogLines = 20;

    private List<string> mLogLines = new List<string>();

    public void AddLog(object info)
    {
        mLogLines.Add(info != null ? info.ToString() : string.Empty);
        if (mLogLines.Count > MaxLogLines)
        {
            mLogLines.RemoveAt(0);
        }

        UILabel lbLog = GetWidget<UILabel>("Log");
        if (lbLog != null)
        {
            lbLog.text = string.Join("\n", mLogLines.ToArray());
        }
    }
}
