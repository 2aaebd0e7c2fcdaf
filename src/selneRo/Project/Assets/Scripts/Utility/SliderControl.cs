/*
 * Drives a fill bar and an optional label from a value and a maximum. Setting Power or MaxPower
 * refills both sprites with the clamped ratio and rewrites the label. SetMaxPower changes the
 * maximum without redrawing, so a later Power set is needed to show it. Awake can take the widget
 * references from a sibling XDataSliderControl component.
 */
using selneRo.Project.Assets.Scripts.DataManager;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.Utility
{
    /// <summary>
    /// 用于教会的进度条控制。
    /// </summary>
    public class SliderControl:MonoBehaviour {
        public UILabel lbl_text;
        public UISprite _powSlider;
        public UISprite _cdBar;

        private float power;
        /// <summary>
        /// UpdateDisplay divides by this, so the setters never leave it at zero.
        /// </summary>
        private float maxPower = 1f;


        private bool _display = true;
        private bool _showFloatInTheEnd = true;
        private string format = "{0}/{1}"; //格式设置

        private float _originFontSize = 32f;

        public float MaxPower
        {
            get
            {
                return maxPower;
            }
            set
            {
                maxPower = value;
                // Zero is replaced by 1 to keep the ratio finite; for example, Power 3 with a
                // maximum of 0 shows a full bar.
                if (maxPower == 0)
                {
                    maxPower = 1;
                }
                this.UpdateDisplay();
            }
        }

        /// <summary>
        /// 设置最大值，但不更新显示。
        /// </summary>
        /// <param name="value"></param>
        public void SetMaxPower(float value)
        {
            maxPower = value;
            if (maxPower == 0)
            {
                maxPower = 1;
            }
        }

        /// <summary>
        /// 能量值变化
        /// </summary>
        public float Power
        {
            get
            {
                return power;
            }
            set
            {
                power = value;
                // The display refreshes on every set, even when the value is unchanged.
                this.UpdateDisplay();
            }
        }

        /// <summary>
        /// 是否显示能量文本，默认开启。
        /// </summary>
        public bool DisplayText
        {
            get
            {

                return this._display;
            }
            set
            {
                // Read only at the next UpdateDisplay, so changing it does not redraw.
                this._display = value;
            }
        }


        public bool ShowFloatInTheEnd
        {
            get
            {

                return this._showFloatInTheEnd;
            }
            set
            {
                this._showFloatInTheEnd = value;
            }
        }

        public string Format
        {
            get
            {

                return this.format;
            }
            set
            {
                this.format = value;
            }
        }



        private void Awake()
        {
            XDataSliderControl dataSldaerControl = this.GetComponent<XDataSliderControl>();
            if (dataSldaerControl != null)
            {
                // Copying enabled and the widgets from XDataSliderControl replaces whatever was
                // assigned on this component.
                this.enabled = dataSldaerControl.enabled;
                this.lbl_text = dataSldaerControl.lbl_text; ;
                this._powSlider = dataSldaerControl._powSlider;
                this._cdBar = dataSldaerControl._cdBar;
            }

            if (this._powSlider == null)
            {
                Debug.LogError("SilderControl: powSlider is null!");
            }
            if (this.lbl_text != null)
            {
                _originFontSize = this.lbl_text.transform.localScale.x;
            }
        }


        private void UpdateDisplay()
        {
            // The ratio is clamped to the range 0 to 1: a power of 5 out of 4 fills fully, and -1
            // fills nothing.
            float percent = this.Power / this.MaxPower;

            if (percent < 0)
            {
                percent = 0;
            }
            else if (percent > 1)
            {
                percent = 1;
            }
            if (this._powSlider != null)
            {
                this._powSlider.fillAmount = percent;
            }

            if (this._cdBar != null)
            {
                this._cdBar.fillAmount = percent;
            }

            if (this.lbl_text != null)
            {
                if (this.DisplayText)
                {
                    if (this.ShowFloatInTheEnd)
                    {
                        string showPower = "1";
                        // Values from 0 up to but not including 1 show one decimal with the label
                        // shrunk to 0.82, so 0.46 shows "0.5"; anything else is rounded up, so 2.1
                        // shows "3".
                        if (power < 1 && power >= 0)
                        {
                            showPower = power.ToString("0.0");
                            this.lbl_text.transform.localScale = new Vector3(0.82f,0.82f, 0f);
                        }
                        else
                        {
                            showPower = Mathf.Ceil(power).ToString();
                            this.lbl_text.transform.localScale = new Vector3(1f,1f,0f);
                        }

		                // The default format "{0}/{1}" gives, for example, "0.5/4", with the
		                // maximum rounded up.
		                this.lbl_text.text = string.Format(this.Format, showPower, Mathf.Ceil(this.maxPower));

                    }
                    else
                    {
		                // Without the float mode both numbers are rounded up, so 0.3 out of 4
		                // shows "1/4".
		                this.lbl_text.text = string.Format(this.Format, Mathf.Ceil(this.power), Mathf.Ceil(this.maxPower));
                    }
                }
                else
                {
                    this.lbl_text.text = string.Empty;
                }

            }

        }
    }
}
