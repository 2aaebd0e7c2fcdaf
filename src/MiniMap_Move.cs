/*
 * Turns minimap input into camera control. A drag delta becomes a horizontal move rotated 15
 * degrees, a press position becomes a map point, and releasing the press locks the camera. For
 * team ID 2, both the move and the point are mirrored.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.UIScript;

public class MiniMap_Move : MonoBehaviour
{
    private void OnDrag(Vector2 dir)
    {
        Vector3 move = new Vector3(dir.x, 0, dir.y);
        // The screen drag (x,y) is mapped onto ground (x,z) and rotated 15 degrees about the up
        // axis before being passed to the camera.
        move = Quaternion.AngleAxis(15, Vector3.up) * move;

        if (xGameUtility.TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == 2)
        {
            move.x = -move.x;
            move.z = -move.z;
        }

        FreeMoveCameraController.Instance.OnDrag(move);
    }

    private void OnPressPos(Vector2 pos)
    {
        Vector3 newPos = new Vector3(pos.x, pos.y, 0);
        newPos = UICamera.currentCamera.ScreenToWorldPoint(newPos);
        // The screen point is converted to world space through the UI camera and then to this
        // object's local space.
        newPos = this.gameObject.transform.InverseTransformPoint(newPos);

        if (xGameUtility.TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == 2)
        {
            newPos.x = -newPos.x;
            newPos.y = -newPos.y;
        }

        // Local x is halved, and local y is divided by 1.1 and becomes world z. Example: local
        // (40,22) becomes (20,0,20).
        newPos = new Vector3(newPos.x / 2, 0, newPos.y / 1.1f);

        FreeMoveCameraController.Instance.OnPress(newPos);
    }

    private void OnPress(bool b)
    {
        if (!b)
        {
            FreeMoveCameraController.Instance.OnLockCamera();
        }
    }
}
