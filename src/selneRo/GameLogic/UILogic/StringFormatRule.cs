/*
 * Checks text for a run of one character repeated a given number of times. HasSeriateSameChar
 * walks the string run by run, uses SeriateSameCharMaxCount to measure each run, and uses
 * IsChineseChar to decide which characters to step over.
 */
using System;
using System.Text;

namespace selneRo.GameLogic.UILogic
{
    public static class StringFormatRule
    {
        /// <summary>
        /// 是否含有连续count个相同的字符
        /// </summary>
        public static bool HasSeriateSameChar(string str, int count, bool bCaseSensitive, bool bIncludeChinese)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            int index = 0;
            while (index < str.Length)
            {
                // With bIncludeChinese false, any char that IsChineseChar accepts is stepped over
                // one at a time and never counted.
                if (!bIncludeChinese && IsChineseChar(str[index]))
                {
                    index++;
                }
                else
                {
                    // The run starting at index is measured and the walk jumps past it. For "aaab"
                    // with count 3, the first run is 3 and the result is true; with count 4, index
                    // moves to 3, the 'b' run is 1 and the loop ends with false.
                    int sameCount = SeriateSameCharMaxCount(str, str[index], index, bCaseSensitive);
                    if (sameCount < count)
                    {
                        index += sameCount;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 从startIndex开始，字符c第一次连续出现的个数
        /// </summary>
        public static int SeriateSameCharMaxCount(string sourceStr, char c, int startIndex, bool bCaseSensitive)
        {
            int count = 0;
            if (string.IsNullOrEmpty(sourceStr) || startIndex >= sourceStr.Length)
            {
                count = 0;
            }
            else
            {
                // Chars before the first match are skipped, then counting stops at the first
                // mismatch: for "xxaab", 'a' and start 0, the result is 2.
                for (int i = startIndex, len = sourceStr.Length; i < len; i++)
                {
                    if (bCaseSensitive)
                    {
                        if (sourceStr[i] != c)
                        {
                            if (count == 0)
                            {
                                continue;
                            }
                            break;
                        }
                        count++;
                    }
                    else
                    {
                        // Case-insensitive mode accepts both the lower and the upper form of c, so
                        // "aAb" with 'a' counts 2.
                        if (sourceStr[i] != char.ToLower(c) && sourceStr[i] != char.ToUpper(c))
                        {
                            if (count == 0)
                            {
                                continue;
                            }
                            break;
                        }
                        count++;
                    }
                }
            }
            return count;
        }

        public static bool IsChineseChar(char c)
        {
            // Encoding.Unicode is little-endian UTF-16, so bytes[1] is the high byte of the char.
            // The test is therefore true for any code of 0x100 and above, such as '中' (0x4E2D),
            // but not for 'A' (0x0041) or 'é' (0x00E9).
            byte[] bytes = Encoding.Unicode.GetBytes(c.ToString());
            if (bytes != null && bytes.Length == 2 && bytes[1] > 0)
            {
                return true;
            }
            return false;
        }
    }
}
