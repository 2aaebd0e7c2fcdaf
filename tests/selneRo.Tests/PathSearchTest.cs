/*
 * Checks that Pathfinder routes around the cells marked by a PathCollision with dynamic collision,
 * and straight along the row once that component is disabled. The terrain is an open 7 by 7 grid
 * of unit tiles at the origin. Start and goal sit in the centres of the row's two end cells, with
 * the unit in the middle cell between them.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using UnityEngine;
using xPathfind;
using Xunit;

namespace selneRo.Tests
{
    public class PathSearchTest
    {
        // a path goes around the cells a standing unit's collision marks, and straight through once the unit leaves
        [Fact]
        public void PathGoesAroundAStandingUnit()
        {
            Pathfinder.Instance.m_terrain = PathNative.MapTerrain.Parse(
                "origin 0 0 0\ntile 1\nsize 7 7\n.......\n.......\n.......\n.......\n.......\n.......\n.......\n");
            Vector3 from = new Vector3(0.5f, 0, 3.5f);
            Vector3 to = new Vector3(6.5f, 0, 3.5f);

            GameObject unit = new GameObject("unit");
            unit.transform.position = new Vector3(3.5f, 0, 3.5f);
            PathCollision collision = unit.AddComponent<PathCollision>();
            // With no timer and dynamic collision switched on, one engine frame is enough for the
            // unit's cells to be marked.
            collision.SetTimer = false;
            collision.DynamicCollision = true;
            EngineLoop.RunFrame(0.1f);

            // CheckPositionWalkable counts the dynamic marks while CheckPositionWithOutDy ignores
            // them, so the centre cell is blocked only by the unit.
            Assert.False(Pathfinder.Instance.CheckPositionWalkable(unit.transform.position));
            Assert.True(Pathfinder.Instance.CheckPositionWithOutDy(unit.transform.position));
            PathPointList_t path = new PathPointList_t();
            Pathfinder.Instance.FindPath(from, to, path);
            Assert.Equal(to, path[path.Count - 1]);
            for (int i = 0; i < path.Count; i++)
            {
                Assert.True(Pathfinder.Instance.CheckPositionWalkable(path[i]));
            }

            collision.enabled = false;
            Pathfinder.Instance.FindPath(from, to, path);
            // Once unblocked, the path is seven points, all on the row z = 3.5, running from x 0.5
            // to 6.5.
            Assert.Equal(7, path.Count);
            for (int i = 0; i < path.Count; i++)
            {
                Assert.Equal(3.5f, path[i].z);
            }
            Object.DestroyImmediate(unit);
        }
    }
}
