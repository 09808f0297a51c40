/*
 * Keeps a list of waypoints assigned in the scene and exposes the most recently started instance
 * through a static accessor, so other code can count the waypoints or take a random one's
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class NormalMovingPoints : MonoBehaviour
{
    public List<GameObject> normal_moving_points;

    static NormalMovingPoints _instance;

    public static NormalMovingPoints Instance
    {
        get
        {
            return _instance;
        }
    }

    void Start()
    {
        _instance = this;
    }

    void Update()
    {
    }

    public int GetPointsCnt()
    {
        return normal_moving_points.Count;
    }

    public Vector3 GetRandomPoints()
    {
        // The integer Random.Range excludes its upper bound, so four points give an index from 0
        // to 3.
        int index = Random.Range(0, normal_moving_points.Count);
        if (index < 0 || index >= normal_moving_points.Count)
        {
            index = 0;
        }
        return normal_moving_points[index].transform.position;
    }
}
