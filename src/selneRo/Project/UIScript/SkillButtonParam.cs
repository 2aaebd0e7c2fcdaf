using UnityEngine;
using selneRo.Project.Assets.Scripts.Utility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Widgets of one skill button, handed from SkillButtonController to the button it adds.
    /// </summary>
    public class SkillButtonParam
    {
        public int skillIndex;
        public UISprite skillIcon;
        public ShowSkillLevel_UI skillLevel_UI;
        public GameObject invokeEffect;
        public SliderControl skillCDSlider;
        public UIAlpha buttonAlpha;
        public TweenChildrenAlpha tweenAlpha;
    }
}
