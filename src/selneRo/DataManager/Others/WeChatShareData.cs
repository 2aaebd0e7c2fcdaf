/*
 * Holds one row of the WeChat share table, keyed by ID: a hero, a text label with its position and
 * font size, and the text and outline colours. Colours are stored as "r|g|b" strings of integers
 * from 0 to 255. At load they are converted into Unity Color values on the 0 to 1 scale.
 */
using System.Xml;
using UnityEngine;
using selneRo.GameLogic.ConfigFile;
using xGameUtility.Helper;

namespace selneRo.DataManager.Others
{
    /// <summary>
    /// 微信分享配置文件数据
    /// </summary>
    public class WeChatShareData : XmlData
    {
        #region Properties
        public int ID { get; private set; }
        public int HeroID { get; private set; }
        public string Text { get; private set; }
        public float LabelX { get; private set; }

        public float LabelY { get; private set; }
        public int FontSize { get; private set; }
        public Color FontColor { get; private set; }
        public Color OutlineColor { get; private set; }
        public int OutlinePixel { get; private set; }
        protected override string MainKeyName { get { return "ID"; } }

        #endregion

        public WeChatShareData()
        {
        }

        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            ID = XMLDataHelper.Parse(node, "ID", 0);
            HeroID = XMLDataHelper.Parse(node, "HeroID", 0);
            Text = XMLDataHelper.Parse(node, "Text", string.Empty);
            // The label position falls back to 1 on each axis when its attribute is absent.
            LabelX = (float)XMLDataHelper.Parse(node, "LabelX", 1f);
            LabelY = (float)XMLDataHelper.Parse(node, "LabelY", 1f);
            FontSize = XMLDataHelper.Parse(node, "FontSize", 0);
            // For example, "255|128|0" gives r 1, g about 0.502 and b 0. The three-argument Color
            // constructor leaves alpha at 1.
            string str = XMLDataHelper.Parse(node, "Color", string.Empty);
            var strColor = str.Split(new char[] { '|' });
            if (strColor != null)
            {
                int r = 0;
                // Each component is optional, and a missing or non-integer part stays 0. An empty
                // or absent Color attribute therefore gives black.
                if (strColor.Length > 0)
                {
                    int.TryParse(strColor[0], out r);
                }
                int g = 0;
                if (strColor.Length > 1)
                {
                    int.TryParse(strColor[1], out g);
                }
                
                int b = 0;
                if (strColor.Length > 2)
                {
                    int.TryParse(strColor[2], out b);
                }
                FontColor = new Color(r/255f, g/255f, b/255f);
            }
            // The outline colour is parsed the same way from OutlineColor.
            str = XMLDataHelper.Parse(node, "OutlineColor", string.Empty);
            strColor = str.Split(new char[] { '|' });
            if (strColor != null)
            {
                int r = 0;
                if (strColor.Length > 0)
                {
                    int.TryParse(strColor[0], out r);
                }
                int g = 0;
                if (strColor.Length > 1)
                {
                    int.TryParse(strColor[1], out g);
                }

                int b = 0;
                if (strColor.Length > 2)
                {
                    int.TryParse(strColor[2], out b);
                }
                OutlineColor = new Color(r / 255f, g / 255f, b / 255f);
            }
            OutlinePixel = XMLDataHelper.Parse(node, "OutlinePixel", 0);
            return true;
        }

    }
}
