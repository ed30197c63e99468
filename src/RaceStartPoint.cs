using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the spawn transforms under this object into a static list that the race reads by grid
/// position.
/// </summary>
public class RaceStartPoint : MonoBehaviour
{
    public static List<Transform> StartPoints;

    void Awake()
    {
        StartPoints = new List<Transform>();

        // This walk also finds grandchildren, and its first entry is this object's own Transform.
        foreach(Transform point in GetComponentsInChildren<Transform>())
        {
            StartPoints.Add(point);
        }

        // This removes that first entry, which is this object itself.
        StartPoints.RemoveAt(0);
    }

    public static Transform GetStartPoint(int position)
    {
        // A position past the end gets the last start point. For example, with 4 points, position
        // 6 returns point 3.
        if (position >= StartPoints.Count)
            return StartPoints[StartPoints.Count - 1];

        return StartPoints[position];
    }
}
