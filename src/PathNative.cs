using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using xPathfind;

/// <summary>
/// The map data of the path search.
/// </summary>
public static class PathNative
{
    /// <summary>
    /// The walk grid of one level, read from its map file (Resources "maps/&lt;level&gt;"):
    /// <code>
    /// origin x y z      world position of the grid's corner (cell 0,0 starts there)
    /// tile size         side of one square cell
    /// size w h          cells along x and along z
    /// then h rows of w characters, the first row at the lowest z:
    ///   .  ground        #  block        W  wall (a block on layer 15)
    ///   ~  river (walkable)              0-9  grass area of that number (walkable)
    /// </code>
    /// Blank lines and lines starting with '#' before the rows are skipped. Besides the fixed
    /// blocks each cell counts the dynamic blocks units put on it, by kind (1 and 2).
    /// </summary>
    public class MapTerrain
    {
        public const int WALL_LAYER = 15;

        public Vector3 Origin;
        public float Tilesize = 1.0f;
        public int Width;
        public int Height;

        public Node[] Nodes;
        public sbyte[] Grass;
        public ushort[] Dynamic1;
        public ushort[] Dynamic2;

        /// <summary>
        /// The grid read from the text of a map file; null when the text is not a map.
        /// </summary>
        public static MapTerrain Parse(string text)
        {
            MapTerrain terrain = new MapTerrain();
            int row = -1;
            using (StringReader reader = new StringReader(text))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (row >= 0)
                    {
                        if (row >= terrain.Height)
                            break;
                        terrain._ReadRow(row++, line);
                        continue;
                    }
                    string trimmed = line.Trim();
                    if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                        continue;
                    string[] parts = trimmed.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    switch (parts[0])
                    {
                        case "origin":
                            terrain.Origin = new Vector3(_Float(parts[1]), _Float(parts[2]), _Float(parts[3]));
                            break;
                        case "tile":
                            terrain.Tilesize = _Float(parts[1]);
                            break;
                        case "size":
                            terrain.Width = int.Parse(parts[1], CultureInfo.InvariantCulture);
                            terrain.Height = int.Parse(parts[2], CultureInfo.InvariantCulture);
                            terrain._Allocate();
                            row = 0;
                            break;
                    }
                }
            }
            if (row < 0 || terrain.Width <= 0 || terrain.Height <= 0 || terrain.Tilesize <= 0)
            {
                return null;
            }
            for (; row < terrain.Height; ++row)
            {
                terrain._ReadRow(row, string.Empty);
            }
            return terrain;
        }

        public Vector3 EndPosition
        {
            get { return Origin + new Vector3(Width * Tilesize, 0, Height * Tilesize); }
        }

        /// <summary>
        /// The cell holding a world position; null off the grid.
        /// </summary>
        public Node GetNode(Vector3 pos)
        {
            int x = Mathf.FloorToInt((pos.x - Origin.x) / Tilesize);
            int y = Mathf.FloorToInt((pos.z - Origin.z) / Tilesize);
            return GetNode(x, y);
        }

        public Node GetNode(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height)
                return null;
            return Nodes[y * Width + x];
        }

        public Vector3 GetPosition(Node node)
        {
            return new Vector3(node.xCoord, node.yCoord, node.zCoord);
        }

        private void _Allocate()
        {
            int count = Width * Height;
            Nodes = new Node[count];
            Grass = new sbyte[count];
            Dynamic1 = new ushort[count];
            Dynamic2 = new ushort[count];
        }

        private void _ReadRow(int y, string line)
        {
            for (int x = 0; x < Width; ++x)
            {
                char c = x < line.Length ? line[x] : '.';
                int id = y * Width + x;
                bool walkable = c != '#' && c != 'W';
                int layer = c == 'W' ? WALL_LAYER : 0;
                Nodes[id] = Node.Create(x, y, Origin.y, id,
                    Origin.x + (x + 0.5f) * Tilesize, Origin.z + (y + 0.5f) * Tilesize,
                    walkable, layer, c == '~');
                Grass[id] = (sbyte)(c >= '0' && c <= '9' ? c - '0' : -1);
            }
        }

        private static float _Float(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
