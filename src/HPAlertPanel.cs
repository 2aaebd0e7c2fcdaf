/*
 * Keeps a static handle to the single alert panel so other code can reach it through Instance, and
 * plays an alert sound whenever the panel is shown and stops the looping sound whenever it is
 * hidden. Instance stays null until Start runs, and Start hides the panel right away.
 */
using UnityEngine;
using xGameEngine.Audio;
using xGameUtility;

/// <summary>
/// 播报场景面板
/// </summary>
public class HPAlertPanel : NGUIBasePanel
{
    private static HPAlertPanel _instance = null;

    public static HPAlertPanel Instance
    {
        get
        {
            return HPAlertPanel._instance;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
    }
	
	// Use this for initialization
	void Start () 
	{
        _instance = this;
        this.Hide();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
    public override void Show()
    {
        // Audio id 2005 is started before the base show; Hide stops the looping sound, so the two
        // calls are expected to come in pairs.
        TSingleton<AudioController>.GetInstance().PlayAudio(2005);
        base.Show();
    }
    
    public override bool Hide()
    {
        TSingleton<AudioController>.GetInstance().StopLoopSound();
        base.Hide();
        return true;
    }
}
