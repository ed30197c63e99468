using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the track's checkpoint parent and hands out its checkpoints by number.
/// </summary>
public class CheckPointManager : MonoBehaviour
{
	static List<Transform> checkpoints = new List<Transform>();

	void Awake()
	{
		List<CheckPoint> found = new List<CheckPoint>(GetComponentsInChildren<CheckPoint>(true));
		found.Sort((a, b) => a.CheckPointNo.CompareTo(b.CheckPointNo));
		checkpoints = found.ConvertAll(c => c.transform);
	}

	/// <summary>
	/// Wraps past the last checkpoint, so lastCheckpoint + 1 is always valid.
	/// </summary>
	public static Transform GetCheckpoint(int i)
	{
		return checkpoints[i % checkpoints.Count];
	}
}
