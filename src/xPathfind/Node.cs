/*
 * Grid cell used by the path search, holding grid indices, world coordinates, an ID, a block code,
 * a layer, a river flag, a parent link, the F, G and H costs and sortedIndex. The static Create
 * overloads get an object through AutoCreate and then set its fields with setParam, so cost values
 * left on that object are overwritten with zero. walkable, dynamicBlock and isWall are read-only
 * tests on block and Layer.
 */
using xGameUtility;

namespace xPathfind
{
    public class Node : TUsedPoolClass<Node>, IClear
    {
        public int x;
        public int y;
        public float yCoord;
        public float xCoord;          //添加这两项，免得转换麻烦！
        public float zCoord;

        public int ID;
        public byte block;         //阻挡类型

        public Node parent; //父节点，用来计算G、F、H值的。
        public int sortedIndex = -1;

        //=====cost value 计算费用值====================
        ///
        /// F = G + H
        /// 
        /// F计算公式
        public int F;
        /// 
        /// 计算H（H代表格子距离终点的曼哈顿距离，可无视障碍物）
        /// H = (|格子坐标X- 终点坐标X| + |格子坐标Y- 终点坐标Y| ) * 10
        /// 
        public int H;
        /// 
        /// 计算G（格子距离起点的长度,要靠近障碍物）
        /// 进入一个节点时计算这个节点的耗费，注意如果没有遇到障碍物，移动一格的耗费10，如果斜向移动，和直行移动有不同的耗费，该案例里：斜行移动一格为14。
        /// 所以但离开起点就确定障碍物以后的G值就不用重新计算了，因为每个节点都是增加耗费10或14。
        /// 
        public int G;

        //============
        public int Layer;       //所在层号
        public bool IsRiver; //是否是河;
        
        public Node()
        {

        }
        public Node(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, bool w)
        {
            setParam(indexX, indexY, height, idValue, xcoord, zcoord, w, null);
        }

        public Node(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, bool w, Node p)
        {
            setParam(indexX, indexY, height, idValue, xcoord, zcoord, w, p);
        }

        /// <summary>
        /// True only for block code 0. Node.setParam writes 0 for a walkable cell and 1 otherwise,
        /// while other codes such as 2 can arrive through GrassNode.
        /// </summary>
        public bool walkable
        {
            get { return block == 0 ? true : false; }
        }

        /// <summary>
        /// Block code 2 is not 0, so a node that is a dynamic block also reports walkable as false.
        /// </summary>
        public bool dynamicBlock
        {
            get { return block == 2 ? true : false; }
        }

        public bool isWall
        {
            // True only when Layer equals 15; Layer is 0 unless a layer value is passed to
            // setParam.
            get { return (Layer == 15) ? true : false; }
        }

        ///
        /// 设置Node的参数
        /// 
        public void setParam(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, bool w,
            Node p, int layer = 0, bool isriver = false)
        {
            x = indexX;
            y = indexY;
            yCoord = height;
            xCoord = xcoord;
            zCoord = zcoord;
            ID = idValue;

            // The bool collapses into a code: true gives 0 and false gives 1, so a node set up
            // through this method is never a dynamic block.
            if (w == true)
                block = 0;
            else
                block = 1;

            Layer = layer;
            IsRiver = isriver;
            parent = p;

            //有可能nodelist循环使用，如果初始化了F、G、H值，则不能循环使用
            F = 0;
            G = 0;
            H = 0;
            sortedIndex = -1;
        }

        public static Node Create(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, bool w,
            int layer = 0, bool isriver = false)
        {
            // Same as the other overload with a null parent, which leaves the node with no link
            // back to a previous node.
            return Create(indexX, indexY, height, idValue, xcoord, zcoord, w, null, layer, isriver);
        }

        public static Node Create(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, bool w,
            Node p, int layer = 0, bool isriver = false)
        {
            Node a = AutoCreate();
            a.setParam(indexX, indexY, height, idValue, xcoord, zcoord, w, p, layer, isriver);
            return a;
        }

        #region IClear 成员

        public void Clear()
        {
        }

        #endregion
    }
}
