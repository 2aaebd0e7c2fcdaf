// Stand-in for NGUI HUD Text's HUDText: floating text entries (damage, tips) that show for a while and then go.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Each entry is a child label; it is removed when its time is up (nothing moves or fades without a renderer).</summary>
public class HUDText : MonoBehaviour
{
    class Entry
    {
        public UILabel label;
        public float until;
    }

    readonly List<Entry> mEntries = new List<Entry>();

    /// <summary>Shows obj's text in color c for stayDuration seconds.</summary>
    public void Add(object obj, Color c, float stayDuration)
    {
        GameObject go = new GameObject("HUDText" + mEntries.Count);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.layer = gameObject.layer;
        Entry entry = new Entry();
        entry.label = go.AddComponent<UILabel>();
        entry.label.text = obj != null ? obj.ToString() : "";
        entry.label.color = c;
        entry.until = Time.time + stayDuration;
        mEntries.Add(entry);
    }

    void Update()
    {
        float now = Time.time;
        for (int i = mEntries.Count - 1; i >= 0; --i)
        {
            if (mEntries[i].label == null || now >= mEntries[i].until)
            {
                if (mEntries[i].label != null)
                {
                    Destroy(mEntries[i].label.gameObject);
                }
                mEntries.RemoveAt(i);
            }
        }
    }
}
