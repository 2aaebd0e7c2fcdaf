/*
 * Static helpers that build display strings for the UI: colour-tagged text, zero-padded server
 * IDs, error and UI-string lookups, a string splitter, choice of a per-language segment, and
 * replacement of numbered placeholders. The lookup helpers read from ErrorManager and
 * UIStringDataManager and return an empty string when no entry exists. Table text stores line
 * breaks as a backslash followed by n, and the lookups convert these into real newlines.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using selneRo.DataManager.UIString;

namespace selneRo.GameLogic.UILogic
{
    public static class UIStringHelper
    {
        public static string FormatColorSting(Color colr, string Msg)
        {
            // Packs each 0..1 channel into 8 bits as RRGGBB and pads the hex to six digits; e.g.
            // (1, 0.5, 0) gives 0xFF7F00, wrapped as [FF7F00]Msg[-], and pure blue gives FF,
            // padded to 0000FF.
            int col = ((int)(colr.r * 255) << 16) | ((int)(colr.g * 255) << 8) | ((int)(colr.b * 255));
            string strcol = col.ToString("X");
            for (int i = strcol.Length; i < 6; i++)
                strcol = "0" + strcol;

            string formated = string.Format("[{0}]{1}[-]", strcol, Msg);

            return formated;
        }

        public static string ServerIDString(int iServerId)
        {
            string sID = iServerId.ToString();
            // Pads to at least three digits: 7 becomes 007, while 1234 is left as is.
            if (sID.Length < 3)
            {
                for(int i = sID.Length;i < 3;++i)
                {
                    sID = "0" + sID;
                }
            }
            return sID;
        }

        public static string GetErrorInfo(int errorID)
        {
            string sInfo = string.Empty;
            ErrorData data = null;
            ErrorManager.GetInstance().GetData(errorID, out data);
            if (data != null)
            {           
                sInfo = data.ErrorDesc;
                if (sInfo.Contains("\\n"))
                {
                    sInfo =  sInfo.Replace("\\n","\n");
                }
            }
            return sInfo;
        }

        public static string GetUIStringInfo(int id)
        {
            string result = string.Empty;
            UIStringData data = null;
            if (UIStringDataManager.GetInstance().GetData(id, ref data))
            {
                if (data != null)
                {
                    result = data.Content;
                    if (result.Contains("\\n"))
                    {
                        result = result.Replace("\\n", "\n");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null for null or empty input; a string without the separator comes back as a
        /// one-element array.
        /// </summary>
        public static string[] Split(string resource, string value)
        {
            if (string.IsNullOrEmpty(resource))
            {
                return null;
            }
            List<string> resourceList = new List<string>();
            if (resource.Contains(value))
            {
                int start = 0;
                int index = 0;
                int length = resource.Length;
                while (start < length)
                {
                    index = resource.IndexOf(value, start);
                    // A piece is cut only when the next separator lies beyond start; otherwise,
                    // including when no separator remains (-1), the rest of the string from start
                    // becomes the last piece. E.g. a|b|c split on | gives a, b, c, and a trailing
                    // separator adds no empty piece.
                    if (index > start)
                    {
                        resourceList.Add(resource.Substring(start,index - start));
                        start = index + value.Length;
                    }
                    else
                    {
                        resourceList.Add(resource.Substring(start));
                        start = length;
                    }
                }
            }
            else
            {
                resourceList.Add(resource);
            }
            return resourceList.ToArray();
        }

        public static string GetLanguageString(string content)
        {
            // Text without ^ is returned unchanged; otherwise it holds segments such as
            // 1#text^3#text, and the first two characters of each segment are compared with the
            // current language ID followed by #.
            if (content.Contains("^"))
            {
                string[] contents = content.Split('^');

                string language_id = string.Format("{0}#", LanguageManager.GetInstance().GetCurLanguageId());
                for (int i = 0; i < contents.Length; i++)
                {
                    if (contents[i].Length >= 2 && contents[i].Substring(0, 2) == language_id)
                    {
                        return contents[i].Substring(2);
                    }
                }

                // Fallback: takes the segment tagged 1# when the server is in China, else 3#; if
                // neither pass finds a match, returns an empty string.
                language_id = string.Format("{0}#", ServerInfoManager.GetInstance().IsChina ? 1 : 3);
                for (int i = 0; i < contents.Length; i++)
                {
                    if (contents[i].Length >= 2 && contents[i].Substring(0, 2) == language_id)
                    {
                        return contents[i].Substring(2);
                    }
                }

                return string.Empty;
            }
            else
            {
                return content;
            }
        }

        public static string DealParamString(string str, int startIndex, params string[] paramArray)
        {
            if (string.IsNullOrEmpty(str) || paramArray == null)
            {
                return str;
            }

            // Placeholder numbers start at startIndex, so with startIndex 1 the first argument
            // replaces |PARAM1|; e.g. Get |PARAM1| gold with 50 becomes Get 50 gold.
            for (int i = 0, length = paramArray.Length; i < length; i++)
            {
                string param = string.Format("|PARAM{0}|", startIndex + i);
                if (str.Contains(param))
                {
                    str = str.Replace(param, paramArray[i]);
                }
            }


            return str;
        }
    }
}
