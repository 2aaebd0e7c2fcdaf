/*
 * Plays a three-step hit sequence on an Animation. Each PlayStep method plays a hit clip and,
 * after that clip's length, a stand clip. Step 3 has no follow-up clip and also plays SoundId.
 * Awake copies these settings from an XDataJiDiEffectController on the same object when one is
 * present.
 */
using UnityEngine;
using System.Collections;
using xGameData;
using xGameUtility;
using xGameEngine.Audio;

public class JiDiEffectController : MonoBehaviour {
    public Animation Anim;
    public int SoundId;

    private void Awake()
    {
        var component = GetComponent<XDataJiDiEffectController>();

        if (component != null)
        {
            enabled = component.enabled;
            Anim = component.Anim;
            SoundId = component.SoundId;
        }
    }

    void PlayStep1()
    {
        StartCoroutine(Step1("battlehit_1", "stand_2"));
    }

    void PlayStep2()
    {
        // Stops a pending Step1 so the previous step's delayed stand clip cannot start over the
        // new hit clip.
        StopAllCoroutines();
        StartCoroutine(Step1("battlehit_2", "stand_3"));
    }

    void PlayStep3()
    {
        StopAllCoroutines();
        StartCoroutine(Step1("battlehit_3", string.Empty));
        TSingleton<AudioController>.GetInstance().PlayAudio(SoundId);
    }

    IEnumerator Step1(string animName, string animName2)
    {
        Anim.Play(animName);

        yield return new WaitForSeconds(Anim[animName].length);

        if (animName2 != string.Empty)
        {
            Anim.Play(animName2);
        }

    }
}
