/*
 * Shows a team's surrender votes as rows of agree and refuse lights, lighting one slot per vote in
 * the order the votes arrive.
 */
using selneRo.GameLogic.Others;
using UnityEngine;

public class CapitulateVoteType : MonoBehaviour
{
    public CapitulateVoteTypeDefine currentVoteType { get; private set; }
    /// <summary>
    /// -1 before any vote; after that, the slot index used by the latest vote.
    /// </summary>
    public int voteIndex { get; private set; }

    private GameObject[] mAgreeLights;      // 同意灯表现
    private GameObject[] mRefuseLights;     // 拒绝灯表现

    void Awake()
    {
        XDataCapitulateVoteType data = GetComponent<XDataCapitulateVoteType>();
        if (data != null) 
        {
            enabled = data.enabled;

            currentVoteType = data.type;
            mAgreeLights    = data.agreeLights;
            mRefuseLights   = data.refuseLights;
        }

        Reset();
    }
    
    public void ShowVoteResult(CapitulateVoteResultDefine result)
    {
        // Both arrays share one slot index. For example, a first agree vote lights mAgreeLights[0]
        // and a second, refusing vote lights mRefuseLights[1]. Any other result still uses up a
        // slot, and indexes past an array's length light nothing.
        voteIndex += 1;

        if (result == CapitulateVoteResultDefine.Capitulate_Vote_Agree)
        {
            if (voteIndex >= 0 && voteIndex < mAgreeLights.Length)
            {
                mAgreeLights[voteIndex].SetActive(true);
            }
        }
        else if (result == CapitulateVoteResultDefine.Capitulate_Vote_Disagree)
        {
            if (voteIndex >= 0 && voteIndex < mRefuseLights.Length)
            {
                mRefuseLights[voteIndex].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 重置认输表现
    /// </summary>
    public void Reset() {
        // Must run before the view is reused so that the next vote lands in slot 0 with all lights
        // off.
        voteIndex = -1;
        for (int index = 0, count = mAgreeLights.Length; index < count; ++index) {
            mAgreeLights[index].SetActive(false);
        }

        for (int index = 0, count = mRefuseLights.Length; index < count; ++index) {
            mRefuseLights[index].SetActive(false);
        }
    }
}
