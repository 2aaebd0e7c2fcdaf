/*
 * Scrolls the children of this object as an endless horizontal loop. Each frame Update lays out
 * the children at itemInterval spacing from this transform's current x, wraps any position left of
 * startPoint or right of endPoint by whole multiples of the loop length (child count times
 * itemInterval), then writes only the x of each child. Moving this transform therefore drives the
 * carousel; children added after Start are ignored.
 */
using UnityEngine;

/// <summary>
/// 无限轮播图
/// </summary>

namespace selneRo.Project.UIScript
{
    public class CalculatePosition : MonoBehaviour
    {
        /// <summary>
        /// 每个物体的间隔距离/各个物体的间距
        /// </summary>
        public float itemInterval = 0.5f;
        /// <summary>
        /// 起点
        /// </summary>
        public Transform startPoint;
        /// <summary>
        /// 终点
        /// </summary>
        public Transform endPoint;
        /// <summary>
        /// 缓存物体的Transform信息
        /// </summary>
        private Transform mCachedTrans;
        /// <summary>
        /// 缓存物体的位置，每一个物体的位置缓存起来，重复利用
        /// </summary>
        private float[] mItemsPosition;
        /// <summary>
        /// 取得子物体的坐标信息---可以移动的物体保存起来
        /// </summary>
        private Transform[] mItemsTrans;
        /// <summary>
        /// 每个 item 的总移动距离
        /// </summary>
        private float mMoveStep;
        /// <summary>
        /// 是否初始化参数
        /// </summary>
        private bool mInitParam = false;

        //缓存物体的Transform信息---可移动的各个物体集合的位置（相当于父物体）
        public Transform cachedTrans
        {
            get
            {
                if(null == mCachedTrans)
                {
                    mCachedTrans = transform;
                }
                return mCachedTrans;
            }
        }

        /// <summary>
        /// Start runs the same layout as Update once, so items are placed before the first frame.
        /// </summary>
        private void Start()
        {
            InitParam();
            Arrange();
            UpdateItemPosition();
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void InitParam()
        {
            int itemCount = cachedTrans.childCount;
            // With no children the arrays stay null and mInitParam stays false, so every later
            // step returns early.
            if(itemCount <= 0)
            {
                return;
            }
            mItemsPosition = new float[itemCount];
            mItemsTrans = new Transform[itemCount];
            for(int i = 0; i < itemCount; i++)
            {
                mItemsTrans[i] = cachedTrans.GetChild(i);
            }
            // Loop length: e.g. 4 children at 0.5 gives 2, the distance after which the layout
            // repeats.
            mMoveStep = itemCount * itemInterval;
            mInitParam = true;
        }

        /// <summary>
        /// 排列
        /// </summary>
        private void Arrange()
        {
            if(mItemsPosition == null)
            {
                return;
            }
            //计算事物的位置
            for(int i = 0; i < mItemsPosition.Length; i++)
            {
                //每个物体的原始位置
                mItemsPosition[i] = cachedTrans.position.x + i * itemInterval;//相对于父类的位置+每个物体的相对位置
            }
        }

        /// <summary>
        /// Arrange must run before this each frame, because wrapping is applied to freshly computed
        /// positions rather than accumulated ones.
        /// </summary>
        private void Recalculate()
        {
            if(mItemsPosition == null)
            {
                return;
            }
            for(int i = 0; i < mItemsPosition.Length; i++)
            {
                mItemsPosition[i] = RecalculatePoint(mItemsPosition[i]);
            }
        }

        /// <summary>
        /// 重新获取物体的位置
        /// </summary>
        /// <param name="point"></param>
        private float RecalculatePoint(float point)
        {
            // Without both bounds or a positive loop length, positions pass through unwrapped.
            if(null == startPoint || null == endPoint || mMoveStep <= 0)
            {
                return point;
            }
            //左边
            if(point < startPoint.position.x)
            {
                // Shifts right by the fewest whole loop lengths that reach startPoint: start 0,
                // point -4.5, step 2 gives ceil(2.25)=3, so -4.5+6=1.5.
                float x = (startPoint.position.x - point) / mMoveStep;
                int moveStep = Mathf.CeilToInt(x);
                return point + moveStep * mMoveStep;
            }
            //右边
            else if(point > endPoint.position.x)
            {
                // Mirror case: end 3, point 6.2, step 2 gives ceil(1.6)=2, so 6.2-4=2.2.
                float x = (point - endPoint.position.x) / mMoveStep;
                int moveStep = Mathf.CeilToInt(x);
                return point - moveStep * mMoveStep;
            }
            //中间
            else
            {
                return point;
            }
        }

        /// <summary>
        /// 更新物体的位置---每一帧做修改
        /// </summary>
        private void UpdateItemPosition()
        {
            if(!mInitParam)
            {
                return;
            }
            for(int i = 0; i < mItemsTrans.Length; i++)
            {
                if(null != mItemsTrans[i])
                {
                    // Only x is overwritten, in world space, so the y and z set in the scene
                    // remain.
                    mItemsTrans[i].position = new Vector3(mItemsPosition[i],
                        mItemsTrans[i].position.y, mItemsTrans[i].position.z);
                }
            }
        }

        void Update()
        {
            Arrange();
            Recalculate();
            UpdateItemPosition();
        }
    }
}
