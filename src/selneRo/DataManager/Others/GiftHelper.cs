/*
 * Formats a time limit given in seconds as whole days followed by a UI string, wrapped in
 * full-width parentheses.
 */
using System;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.GameLogic.UILogic;

namespace selneRo.DataManager.Others
{
    public class GiftHelper
    {
        public GiftHelper()
        {

        }

        public static string ConvertTimeLimitToString(int timeLimit)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(timeLimit);

            // Rounds up: 90000 seconds is about 1.04 days and shows as 2, while 0 shows as 0.
            int dayLimit = (int)Math.Ceiling(timeSpan.TotalDays);

            return string.Format("（{0}{1}）",dayLimit, UIStringHelper.GetUIStringInfo(282));
        }
    }
}
