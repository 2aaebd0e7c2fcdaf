using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fog of war on a grid of one-unit cells over the ground plane (x, z). Player units are light
/// sources: a moving one lights the cells within its Radius of where it stands now, a static one
/// (lord, soldier, tower) the cells worked out once by GetBrightCell. An enemy unit is visible
/// while its cell is lit.
/// </summary>
public class XftFogOfWar
{
    /// <summary>
    /// Cells per side, centred on the world origin; a position off the grid keeps the client's
    /// last valid cell.
    /// </summary>
    private const int GRID_SIZE = 1024;
    private const float CELL_SIZE = 1.0f;

    private static XftFogOfWar s_instance;

    private List<XftFowClient> m_clients = new List<XftFowClient>();
    private List<XftFowClient> m_staticClients = new List<XftFowClient>();

    public static XftFogOfWar GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = new XftFogOfWar();
        }
        return s_instance;
    }

    public void AddClient(XftFowClient client)
    {
        if (client != null && !m_clients.Contains(client))
        {
            m_clients.Add(client);
        }
    }

    public void RemoveClient(XftFowClient client)
    {
        m_clients.Remove(client);
    }

    public void AddStaticClient(XftFowClient client)
    {
        if (client != null && !m_staticClients.Contains(client))
        {
            m_staticClients.Add(client);
        }
    }

    public void RemoveStaticClient(XftFowClient client)
    {
        m_staticClients.Remove(client);
    }

    /// <summary>
    /// The cells within the client's Radius of the cell it stands on.
    /// </summary>
    public List<int> GetBrightCell(XftFowClient client)
    {
        List<int> cells = new List<int>();
        if (client == null)
        {
            return cells;
        }
        _UpdateCell(client);
        int radius = client.Radius;
        for (int dx = -radius; dx <= radius; dx++)
        {
            for (int dy = -radius; dy <= radius; dy++)
            {
                int x = client.LastValidX + dx;
                int y = client.LastValidY + dy;
                if (dx * dx + dy * dy <= radius * radius && x >= 0 && x < GRID_SIZE && y >= 0 && y < GRID_SIZE)
                {
                    cells.Add(y * GRID_SIZE + x);
                }
            }
        }
        return cells;
    }

    /// <summary>
    /// True while a registered light source reaches the cell the client stands on.
    /// </summary>
    public bool CheckVisible(XftFowClient client)
    {
        if (client == null)
        {
            return false;
        }
        _UpdateCell(client);
        for (int i = 0; i < m_clients.Count; i++)
        {
            XftFowClient light = m_clients[i];
            if (light == null || light == client)
            {
                continue;
            }
            _UpdateCell(light);
            int dx = light.LastValidX - client.LastValidX;
            int dy = light.LastValidY - client.LastValidY;
            if (dx * dx + dy * dy <= light.Radius * light.Radius)
            {
                return true;
            }
        }
        int cell = client.LastValidY * GRID_SIZE + client.LastValidX;
        for (int i = 0; i < m_staticClients.Count; i++)
        {
            XftFowClient light = m_staticClients[i];
            if (light != null && light.staticCell.Contains(cell))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves the client's cell to where its transform stands, when that is on the grid.
    /// </summary>
    private void _UpdateCell(XftFowClient client)
    {
        Vector3 pos = client.transform.position;
        int x = Mathf.FloorToInt(pos.x / CELL_SIZE) + GRID_SIZE / 2;
        int y = Mathf.FloorToInt(pos.z / CELL_SIZE) + GRID_SIZE / 2;
        if (x >= 0 && x < GRID_SIZE && y >= 0 && y < GRID_SIZE)
        {
            client.LastValidX = x;
            client.LastValidY = y;
        }
    }
}
