/*
 * Plays one configured sound when the UI event named by trigger arrives: hover in or out, press
 * down or release, click, or centering. Awake copies AudioID, trigger and the enabled flag from an
 * XDataUIButtonAudio on the same object when one is present.
 */
using UnityEngine;
using xGameUtility;
using xGameEngine.Audio;
using xGameData;

[AddComponentMenu("NGUI/Interaction/Button Audio")]
public class UIButtonAudio : MonoBehaviour
{
	public int AudioID = -1;
	public XDataUIButtonAudio.Trigger trigger;

	void OnHover(bool isOver)
	{
		// These message handlers can be invoked on a disabled script, so enabled is checked
		// explicitly.
		if (this.enabled)
		{
            if ((isOver && trigger == XDataUIButtonAudio.Trigger.OnHover) || (!isOver && trigger == XDataUIButtonAudio.Trigger.OnHoverOut))
				TSingleton<AudioController>.GetInstance().PlayAudio(AudioID);
		}
	}

	void OnPress(bool isPressed)
	{
		if (this.enabled)
		{
            if ((isPressed && trigger == XDataUIButtonAudio.Trigger.OnPress) || (!isPressed && trigger == XDataUIButtonAudio.Trigger.OnPressOut))
				TSingleton<AudioController>.GetInstance().PlayAudio(AudioID);
		}
	}

	void OnClick()
	{
        if (this.enabled && trigger == XDataUIButtonAudio.Trigger.OnClick)
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID);
	}

    void OnCenter()
    {
        if (this.enabled && trigger == XDataUIButtonAudio.Trigger.OnCenter)
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID);
    }

	void Awake()
	{
        XDataUIButtonAudio component = GetComponent<XDataUIButtonAudio>();

        if (component != null)
        {
            enabled = component.enabled;
			AudioID = component.AudioID;
			trigger = component.trigger;
        }
	}
}
