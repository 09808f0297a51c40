/*
 * Gives the straight-line distance between two points by passing them to Vector3.Distance.
 */
using UnityEngine;

public class GameApp
{
    public static float Distance(Vector3 _a, Vector3 _b)
    {
        return Vector3.Distance(_a, _b);
    }
}
