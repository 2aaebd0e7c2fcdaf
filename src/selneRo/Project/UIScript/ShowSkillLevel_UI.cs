using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Level pips of a skill button: child i stands for level i + 1. Children up to the maximum
    /// level are shown, and the "On" child of each pip up to the current level is lit.
    /// </summary>
    public class ShowSkillLevel_UI : MonoBehaviour
    {
        private int mSkillLevel = 0;

        public int SkillLevel
        {
            get { return mSkillLevel; }
            set
            {
                mSkillLevel = value;
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform on = transform.GetChild(i).Find("On");
                    if (on != null)
                    {
                        on.gameObject.SetActive(i < mSkillLevel);
                    }
                }
            }
        }

        public void InitMaxLevel(int maxLevel)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i < maxLevel);
            }
        }
    }
}
