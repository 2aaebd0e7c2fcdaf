using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using xPathfind;

/// <summary>
/// A* path search and walk checks on the walk grid of the loaded level (PathNative.MapTerrain,
/// from Resources "maps/&lt;level&gt;"). Moving straight costs 10 a cell and diagonally 14, and a
/// diagonal step never cuts the corner of a blocked cell. A level with no map file is open
/// ground: every position is walkable and a path goes straight to its end.
/// </summary>
public class Pathfinder
{
    /// <summary>
    /// Paths longer than this many cells are too long to search in one go.
    /// </summary>
    private const int MAX_PATH_CELLS = 64;

    private const int COST_STRAIGHT = 10;
    private const int COST_DIAGONAL = 14;

    private static Pathfinder s_instance;

    public PathNative.MapTerrain m_terrain;

    private readonly string m_strLevel;
    private readonly List<NodeSearch> m_openList = new List<NodeSearch>();
    private bool[] m_closed;

    private Pathfinder(string strLevel)
    {
        m_strLevel = strLevel;
        TextAsset asset = Resources.Load("maps/" + strLevel, typeof(TextAsset)) as TextAsset;
        if (asset != null)
        {
            m_terrain = PathNative.MapTerrain.Parse(asset.text);
            if (m_terrain == null)
            {
                DevDebug.LogError("Pathfinder: not a map: maps/" + strLevel);
            }
        }
    }

    /// <summary>
    /// The path finder of the loaded level, made when first asked for after a level loads.
    /// </summary>
    public static Pathfinder Instance
    {
        get
        {
            string strLevel = Application.loadedLevelName;
            if (s_instance == null || s_instance.m_strLevel != strLevel)
            {
                s_instance = new Pathfinder(strLevel);
            }
            return s_instance;
        }
    }

    public float Tilesize
    {
        get { return m_terrain != null ? m_terrain.Tilesize : 1.0f; }
    }

    /// <summary>
    /// The corners of the map on the ground plane (x, z), as the scene grid lays its cells.
    /// </summary>
    public Vector2 MapStartPosition
    {
        get { return m_terrain != null ? new Vector2(m_terrain.Origin.x, m_terrain.Origin.z) : Vector2.zero; }
    }

    public Vector2 MapEndPosition
    {
        get { return m_terrain != null ? new Vector2(m_terrain.EndPosition.x, m_terrain.EndPosition.z) : Vector2.zero; }
    }

    public static bool isTooLong(Vector3 start, Vector3 end)
    {
        Vector3 delta = end - start;
        delta.y = 0;
        return delta.magnitude > MAX_PATH_CELLS * Instance.Tilesize;
    }

    /************************/
    /*   Walk checks        */
    /************************/

    /// <summary>
    /// On the grid, not blocked, and no unit stands there.
    /// </summary>
    public bool CheckPositionWalkable(Vector3 pos)
    {
        if (m_terrain == null)
            return true;
        Node node = m_terrain.GetNode(pos);
        return node != null && _Free(node);
    }

    /// <summary>
    /// On the grid and not blocked; units standing there do not count.
    /// </summary>
    public bool CheckPositionWithOutDy(Vector3 pos)
    {
        if (m_terrain == null)
            return true;
        Node node = m_terrain.GetNode(pos);
        return node != null && node.walkable;
    }

    /// <summary>
    /// On the grid, not blocked, and no block of kind 1 there; units of kind 2 do not count.
    /// </summary>
    public bool CheckPositionWithOutDy2(Vector3 pos)
    {
        if (m_terrain == null)
            return true;
        Node node = m_terrain.GetNode(pos);
        return node != null && node.walkable && m_terrain.Dynamic1[node.ID] == 0;
    }

    /// <summary>
    /// In a wall, or off the grid.
    /// </summary>
    public bool CheckPositionInWall(Vector3 pos)
    {
        if (m_terrain == null)
            return false;
        Node node = m_terrain.GetNode(pos);
        return node == null || node.isWall;
    }

    public bool IsRiver(Vector3 pos)
    {
        if (m_terrain == null)
            return false;
        Node node = m_terrain.GetNode(pos);
        return node != null && node.IsRiver;
    }

    /// <summary>
    /// The number of the grass area at a position; -1 outside grass.
    /// </summary>
    public int GetPositionGrass(Vector3 pos)
    {
        if (m_terrain == null)
            return -1;
        Node node = m_terrain.GetNode(pos);
        return node != null ? m_terrain.Grass[node.ID] : -1;
    }

    /************************/
    /*   Dynamic blocks     */
    /************************/

    /// <summary>
    /// Puts a dynamic block of kind 1 or 2 on the cells of the points, once a cell, and adds the
    /// cells to IDs so DynamicRedoMapEdit can take them off again.
    /// </summary>
    public void DynamicMapEdit(List<Vector3> points, List<Vector2> IDs, byte kind)
    {
        if (m_terrain == null || points == null || IDs == null)
            return;
        for (int i = 0; i < points.Count; ++i)
        {
            Node node = m_terrain.GetNode(points[i]);
            if (node == null)
                continue;
            Vector2 id = new Vector2(node.x, node.y + (kind == 2 ? m_terrain.Height : 0));
            if (IDs.Contains(id))
                continue;
            IDs.Add(id);
            if (kind == 2)
                m_terrain.Dynamic2[node.ID]++;
            else
                m_terrain.Dynamic1[node.ID]++;
        }
    }

    public void DynamicRedoMapEdit(List<Vector2> IDs)
    {
        if (IDs == null)
            return;
        if (m_terrain != null)
        {
            for (int i = 0; i < IDs.Count; ++i)
            {
                int x = (int)IDs[i].x;
                int y = (int)IDs[i].y;
                ushort[] counts = m_terrain.Dynamic1;
                if (y >= m_terrain.Height)
                {
                    y -= m_terrain.Height;
                    counts = m_terrain.Dynamic2;
                }
                Node node = m_terrain.GetNode(x, y);
                if (node != null && counts[node.ID] > 0)
                    counts[node.ID]--;
            }
        }
        IDs.Clear();
    }

    /************************/
    /*   Path search        */
    /************************/

    /// <summary>
    /// Fills path with the cell centres from start's cell to end's cell. When end cannot be
    /// reached the path leads to the reachable cell nearest to it. Start's cell is always the
    /// first point, even if a unit stands on it.
    /// </summary>
    public void FindPath(Vector3 start, Vector3 end, PathPointList_t path)
    {
        if (path == null)
            return;
        path.Clear();
        if (m_terrain == null)
        {
            path.Add(start);
            path.Add(end);
            return;
        }
        Node startNode = m_terrain.GetNode(start);
        Node endNode = m_terrain.GetNode(end);
        if (startNode == null)
            return;
        if (endNode == null)
            endNode = m_terrain.GetNode(_ClampToGrid(end));

        Node found = _Search(startNode, endNode);
        List<Node> reversed = new List<Node>();
        for (Node n = found; n != null; n = n.parent)
        {
            reversed.Add(n);
            if (n == startNode)
                break;
        }
        for (int i = reversed.Count - 1; i >= 0; --i)
        {
            path.Add(m_terrain.GetPosition(reversed[i]));
        }
    }

    /// <summary>
    /// Drops the points that can be skipped: a point goes when the straight line from the point
    /// kept before it to the point after it (for the last point, to dest) is walkable. Runs the
    /// given number of passes.
    /// </summary>
    public void OptimizePath(PathPointList_t path, Vector3 dest, int passes)
    {
        if (path == null || m_terrain == null)
            return;
        for (int pass = 0; pass < passes; ++pass)
        {
            bool removed = false;
            int i = 1;
            while (i < path.Count)
            {
                Vector3 next = i + 1 < path.Count ? path[i + 1] : dest;
                if (_LineWalkable(path[i - 1], next))
                {
                    path.RemoveAt(i);
                    removed = true;
                }
                else
                {
                    ++i;
                }
            }
            if (!removed)
                break;
        }
    }

    private Node _Search(Node startNode, Node endNode)
    {
        int count = m_terrain.Width * m_terrain.Height;
        if (m_closed == null || m_closed.Length != count)
            m_closed = new bool[count];
        else
            System.Array.Clear(m_closed, 0, count);

        List<Node> touched = new List<Node>();
        startNode.parent = null;
        startNode.G = 0;
        startNode.H = _Heuristic(startNode, endNode);
        startNode.F = startNode.H;
        _Push(startNode);
        touched.Add(startNode);

        Node best = startNode;
        while (m_openList.Count > 0)
        {
            Node current = _Pop();
            m_closed[current.ID] = true;
            if (current.H < best.H || (current.H == best.H && current.G < best.G))
                best = current;
            if (current == endNode)
                break;
            for (int dy = -1; dy <= 1; ++dy)
            {
                for (int dx = -1; dx <= 1; ++dx)
                {
                    if (dx == 0 && dy == 0)
                        continue;
                    Node next = m_terrain.GetNode(current.x + dx, current.y + dy);
                    if (next == null || m_closed[next.ID] || !_Free(next))
                        continue;
                    bool diagonal = dx != 0 && dy != 0;
                    if (diagonal && (!_Free(m_terrain.GetNode(current.x + dx, current.y)) || !_Free(m_terrain.GetNode(current.x, current.y + dy))))
                        continue;
                    int g = current.G + (diagonal ? COST_DIAGONAL : COST_STRAIGHT);
                    if (next.sortedIndex >= 0)
                    {
                        if (g >= next.G)
                            continue;
                        next.parent = current;
                        next.G = g;
                        next.F = g + next.H;
                        m_openList[next.sortedIndex].F = next.F;
                        _SiftUp(next.sortedIndex);
                    }
                    else
                    {
                        next.parent = current;
                        next.G = g;
                        next.H = _Heuristic(next, endNode);
                        next.F = g + next.H;
                        _Push(next);
                        touched.Add(next);
                    }
                }
            }
        }

        // Leaves the cells ready for the next search; parents stay until then so the path can be
        // followed back.
        for (int i = 0; i < m_openList.Count; ++i)
        {
            NodeSearch.TestRecycle(m_openList[i]);
        }
        m_openList.Clear();
        for (int i = 0; i < touched.Count; ++i)
        {
            touched[i].sortedIndex = -1;
        }
        return best;
    }

    private bool _Free(Node node)
    {
        return node != null && node.walkable && m_terrain.Dynamic1[node.ID] == 0 && m_terrain.Dynamic2[node.ID] == 0;
    }

    private static int _Heuristic(Node a, Node b)
    {
        int dx = Mathf.Abs(a.x - b.x);
        int dy = Mathf.Abs(a.y - b.y);
        int diagonal = Mathf.Min(dx, dy);
        return diagonal * COST_DIAGONAL + (Mathf.Max(dx, dy) - diagonal) * COST_STRAIGHT;
    }

    private bool _LineWalkable(Vector3 from, Vector3 to)
    {
        Vector3 delta = to - from;
        delta.y = 0;
        float length = delta.magnitude;
        float step = m_terrain.Tilesize * 0.5f;
        for (float d = 0; d <= length; d += step)
        {
            if (!_Free(m_terrain.GetNode(from + delta * (length > 0 ? d / length : 0))))
                return false;
        }
        return _Free(m_terrain.GetNode(to));
    }

    private Vector3 _ClampToGrid(Vector3 pos)
    {
        Vector3 min = m_terrain.Origin;
        Vector3 max = m_terrain.EndPosition;
        float inset = m_terrain.Tilesize * 0.5f;
        return new Vector3(Mathf.Clamp(pos.x, min.x + inset, max.x - inset), pos.y, Mathf.Clamp(pos.z, min.z + inset, max.z - inset));
    }

    /************************/
    /*   Open list (heap)   */
    /************************/

    private void _Push(Node node)
    {
        m_openList.Add(NodeSearch.AutoCreate(node.ID, node.F));
        node.sortedIndex = m_openList.Count - 1;
        _SiftUp(node.sortedIndex);
    }

    private Node _Pop()
    {
        NodeSearch top = m_openList[0];
        Node node = m_terrain.Nodes[top.ID];
        int last = m_openList.Count - 1;
        _Swap(0, last);
        m_openList.RemoveAt(last);
        node.sortedIndex = -1;
        NodeSearch.TestRecycle(top);
        if (m_openList.Count > 0)
            _SiftDown(0);
        return node;
    }

    private void _SiftUp(int index)
    {
        while (index > 0)
        {
            int parent = (index - 1) / 2;
            if (m_openList[index].CompareTo(m_openList[parent]) >= 0)
                break;
            _Swap(index, parent);
            index = parent;
        }
    }

    private void _SiftDown(int index)
    {
        int count = m_openList.Count;
        while (true)
        {
            int left = index * 2 + 1;
            if (left >= count)
                break;
            int smallest = left;
            if (left + 1 < count && m_openList[left + 1].CompareTo(m_openList[left]) < 0)
                smallest = left + 1;
            if (m_openList[smallest].CompareTo(m_openList[index]) >= 0)
                break;
            _Swap(index, smallest);
            index = smallest;
        }
    }

    private void _Swap(int a, int b)
    {
        NodeSearch t = m_openList[a];
        m_openList[a] = m_openList[b];
        m_openList[b] = t;
        m_terrain.Nodes[m_openList[a].ID].sortedIndex = a;
        m_terrain.Nodes[m_openList[b].ID].sortedIndex = b;
    }
}
