/// <summary>
/// Attaching this script to an object with animation will play sound when the animation event is triggered.
/// </summary>

using UnityEngine;
using xGameUtility;
using xGameEngine.Audio;
using xGameData;

/// <summary>
/// Each PlayAudioN plays AudioIDN only while the animation runs forward, and each PlayBackAudioN
/// plays it only while the animation runs backward. One clip can therefore carry events for both
/// directions and only the matching one sounds.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Animation Audio")]
public class UIAnimationAudio : MonoBehaviour
{
	/// <summary>
	/// Every ID defaults to -1 and is passed to PlayAudio as is; no method here filters it out.
	/// </summary>
	public int AudioID = -1;
	public int AudioID1 = -1;
	public int AudioID2 = -1;
	public int AudioID3 = -1;
	public int AudioID4 = -1;
	public int AudioID5 = -1;
	public int AudioID6 = -1;
	public int AudioID7 = -1;
	public int AudioID8 = -1;
	public int AudioID9 = -1;
	public int AudioID10 = -1;
	
	/// <summary>
	/// Null when the object has no Animation, in which case IsForward treats every event as
	/// forward.
	/// </summary>
	private Animation _anim;
	
	void Start()
	{
		// Cached once, so an Animation component added after Start is not seen.
		_anim = animation;
	}
	
	
	public void PlayAudio()
	{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID);
	}	
	public void PlayAudio1()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID1);
		}
	public void PlayAudio2()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID2);
		}
	
	public void PlayAudio3()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID3);
		}
	
	public void PlayAudio4()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID4);
		}
	
	public void PlayAudio5()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID5);
		}
	
	public void PlayAudio6()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID6);
		}
	
	public void PlayAudio7()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID7);
		}
	
	public void PlayAudio8()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID8);
		}
	
	public void PlayAudio9()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID9);
		}
	
	public void PlayAudio10()
		{
		if(IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID10);
		}
	
	
	/// <summary>
	/// Mirror of PlayAudio: it sounds only when IsForward is false, meaning the first playing state
	/// has speed 0 or below.
	/// </summary>
	public void PlayBackAudio()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID);
		}

	public void PlayBackAudio1()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID1);
		}


	public void PlayBackAudio2()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID2);
		}

	public void PlayBackAudio3()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID3);
		}

	public void PlayBackAudio4()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID4);
		}

	public void PlayBackAudio5()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID5);
		}

	public void PlayBackAudio6()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID6);
		}

	public void PlayBackAudio7()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID7);
		}

	public void PlayBackAudio8()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID8);
		}

	public void PlayBackAudio9()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID9);
		}

	public void PlayBackAudio10()
		{
		if(!IsForward())
			TSingleton<AudioController>.GetInstance().PlayAudio(AudioID10);
		}
	
	/// <summary>
	/// Uses the first state in enumeration order that is playing: speed above 0 counts as forward,
	/// and 0 or negative counts as backward. With no Animation or nothing playing it returns true.
	/// For example, a playing state with speed -1 makes PlayBackAudio sound and PlayAudio stay
	/// silent.
	/// </summary>
	bool IsForward()
	{
		if (_anim != null)
		{				
            foreach(AnimationState state in _anim)
            {
				if (_anim.IsPlaying(state.name))
				{
					if (_anim[state.name].speed > 0)
					{
						return true;
					}
					else
					{
						return false;
					}		
				}
            }	
			return true;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Awake runs before Start, so the copied IDs and enabled flag are in place before _anim is
	/// cached. Without an XDataUIAnimationAudio, the inspector values stay.
	/// </summary>
	void Awake()
	{
        XDataUIAnimationAudio component = GetComponent<XDataUIAnimationAudio>();

        if (component != null)
        {
            enabled = component.enabled;
			AudioID = component.AudioID;
			AudioID1 = component.AudioID1;
			AudioID2 = component.AudioID2;
			AudioID3 = component.AudioID3;
			AudioID4 = component.AudioID4;
			AudioID5 = component.AudioID5;
			AudioID6 = component.AudioID6;
			AudioID7 = component.AudioID7;
			AudioID8 = component.AudioID8;
			AudioID9 = component.AudioID9;
			AudioID10 = component.AudioID10;
        }
	}
}
