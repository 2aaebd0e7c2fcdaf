/*
 * Stores areas of candidate positions and snaps a query point to the nearest candidate within a
 * given radius.
 */
namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using xGameUtility;

    public class EyeAIArea
    {
        public Vector2 min;
        public Vector2 max;
        public List<Vector2> posList;

        /// <summary>
        /// The bounds start inverted (min 10000, max -10000), so any query square below 10000 fails
        /// the overlap test until the caller fills in real bounds.
        /// </summary>
        public EyeAIArea()
        {
            min = new Vector2(10000f, 10000f);
            max = new Vector2(-10000f, -10000f);
            this.posList = new List<Vector2>();
        }
    }

    /// <summary>
    /// 隐身眼睛信息管理器
    /// </summary>
    public class EyeAiInfoManager : TSingleton<EyeAiInfoManager>, IDisposable
    {
        private List<EyeAIArea> dataList;

        public EyeAiInfoManager()
        {
            dataList = new List<EyeAIArea>();
        }

        /// <summary>
        /// Areas whose box misses the square pos ± r are skipped. Among the rest, the closest
        /// candidate at distance ≤ r, and under 1000, wins; with no match, pos comes back
        /// unchanged. Example: pos (0,0), r 2, candidates (1,0) and (0,1.5) give (1,0).
        /// </summary>
        public Vector2 GetAutoEyePos(Vector2 pos, float r)
        {
            Vector2 max = pos + new Vector2(r, r);
            Vector2 min = pos - new Vector2(r, r);

            Vector2 ret = pos;
            float minD = 1000;

            for (int i = 0; i < dataList.Count; ++i)
            {
                if (max.x < dataList[i].min.x || max.y < dataList[i].min.y
                    || min.x > dataList[i].max.x || min.y > dataList[i].max.y)
                {
                    continue;
                }

                for (int j = 0; j < dataList[i].posList.Count; ++j)
                {
                    float d = (pos - dataList[i].posList[j]).magnitude;
                    if (d < minD && d <= r)
                    {
                        minD = d;
                        ret = dataList[i].posList[j];
                    }
                }
            }

            // minD below 1000 means a candidate was found. In that case, for player team 2, x is
            // shifted by 0.5, so the example above returns (1.5,0).
            if (minD < 1000 && LevelInfoManager.GetInstance().PlayerTeamID == 2)
            {
                ret.x = ret.x + 0.5f;
            }

            return ret;
        }

        public void AddEyeAIArea(EyeAIArea area)
        {
            dataList.Add(area);
        }

        public void Dispose()
        {
            dataList.Clear();
        }
    }
}
