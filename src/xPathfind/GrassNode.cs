/*
 * Grid node whose block field holds a raw byte code rather than the 0/1 that Node's bool-based
 * setup writes. The constructors and Create all go through a private setParam that fills position,
 * ID, block code and parent, and zeroes the search costs. Create gets its object from
 * Node.AutoCreate and makes a new GrassNode when that object is not one.
 */
using System;

namespace xPathfind
{
    public class GrassNode : Node
    {
        public GrassNode()
        {

        }

        public GrassNode(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, Byte w)
        {
            setParam(indexX, indexY, height, idValue, xcoord, zcoord, w, null);
        }

        public GrassNode(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, Byte w, Node p)
        {
            setParam(indexX, indexY, height, idValue, xcoord, zcoord, w, p);
        }

        /// <summary>
        /// Returns block unchanged, so a code of 2 reads back as 2 here, while walkable is false
        /// and dynamicBlock is true for the same node.
        /// </summary>
        public Byte GrassNumber
        {
            get { return block; }
        }

        ///
        /// 设置Node的参数
        /// 
        private void setParam(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, Byte w, Node p)
        {
            x = indexX;
            y = indexY;
            yCoord = height;
            ID = idValue;
            xCoord = xcoord;
            zCoord = zcoord;

            // The byte is stored as given, so codes other than 0 and 1 can reach the walkable and
            // dynamicBlock tests.
            block = w;

            parent = p;

            //有可能nodelist循环使用，如果初始化了F、G、H值，则不能循环使用
            F = 0;
            G = 0;
            H = 0;
            sortedIndex = -1;
        }


        public static GrassNode Create(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, Byte w, Node p)
        {
            // The as cast yields null when the pool returns a plain Node, so a new GrassNode is
            // made in that case.
            GrassNode a = Node.AutoCreate() as GrassNode ?? new GrassNode();
            a.setParam(indexX, indexY, height, idValue, xcoord, zcoord, w, p);
            return a;
        }
    }
}
