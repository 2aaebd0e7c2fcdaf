/*
 * Draws selection gizmos in play mode: a green unit cube at this object, then a short yellow
 * vertical line at each point of the path its Pathfinding component finds to end.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawPath : MonoBehaviour
{
    public Transform end;

    private void OnDrawGizmosSelected()
    {
        // Draws nothing unless end is set and the game is playing.
        if (!((this.end == null) || !Application.isPlaying))
        {
            Gizmos.color = Color.green;
            Gizmos.DrawCube(base.gameObject.transform.position, new Vector3(1f, 1f, 1f));
            Pathfinding component = base.gameObject.GetComponent<Pathfinding>();
            component.FindPath(base.gameObject.transform.position, this.end.position);
            WaypointPathfinder.Instance(0).Update();
            // Path is read only after FindPath and the Instance(0).Update() call.
            Vector3[] path = component.Path;
            int index = 0;
            Vector3[] vectorArray = path;
            int length = vectorArray.Length;
            while (index < length)
            {
                Gizmos.color = Color.yellow;
                Vector3 from = vectorArray[index];
                // Each line rises 2 units, e.g. a point at (3,0,5) gets a line to (3,2,5).
                Gizmos.DrawLine(from, from + (Vector3.up * 2f));
                index++;
            }
        }
    }
}
