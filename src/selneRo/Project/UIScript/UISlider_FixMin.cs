/*
 * Maps a 0..1 value onto a UISlider so the bar never shows less than fixValue of the foreground
 * length, reading that length from the foreground's x scale in Awake.
 */
using UnityEngine;

//NGUI2.7 的修改，简化代码：简化脚本需要重新设置的参数设置; 并将进度条数值和显示分离开来，使其只控制显示效果
namespace selneRo.Project.UIScript
{
    // 缺陷： 要固定最小值起始效果，需要手动改 UISlider 类同时满足 两个条件： 固定起始位置 且 前景是逐渐减小的
    public class UISlider_FixMin : MonoBehaviour
    {
        /// <summary>
        /// 指定固定最小值（[0, 图片长度]，为0时失去该效果，最小值除长度才是真实的值）
        /// </summary>
        public float fixValue;

        private UISlider mSlider;
        private float sliderValue;

        private float forgroundLength = 1;


        public float SliderValue
        {
            get
            {
                return sliderValue;
            }
            set
            {
                // A zero length or an out-of-range fixValue makes the setter ignore the value and
                // keep the previous one.
                if(forgroundLength <= 0)
                    return;
                if(fixValue < 0 || fixValue >= forgroundLength)
                    return;

                if(value < 0f)
                    value = 0f;
                else if(value > 1f)
                    value = 1f;

                if(mSlider != null)
                {
                    // Example: length 200, fixValue 40, value 0.5 gives (160*0.5+40)/200 = 0.6;
                    // value 0 still shows 0.2.
                    mSlider.value = ((forgroundLength - fixValue) * value + fixValue) / forgroundLength;
                    sliderValue = value;
                }
            }
        }

        void Awake()
        {
            mSlider = GetComponent<UISlider>();
            if(mSlider != null && mSlider.foreground != null)
            {
                // 假定foreground(前景)图片是按x轴进行缩放且缩放值就是长度
                forgroundLength = mSlider.foreground.localScale.x;
            }
        }
    }
}
