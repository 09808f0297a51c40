using UnityEngine;

public class TouchLine
{
    private const float MAX_DISTANCE = 10000;

    /// <summary>
    /// The world point that the main camera's ray through the screen point hits, else zero.
    /// </summary>
    public static Vector3 GetPhyWorldPoint(float _x, float _y)
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(_x, _y, 0));
        RaycastHit hitInfo = new RaycastHit();
        if (Physics.Raycast(ray, out hitInfo, MAX_DISTANCE))
        {
            return hitInfo.point;
        }
        return Vector3.zero;
    }
}
