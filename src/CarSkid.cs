using UnityEngine;
using System.Collections.Generic;

public class CarSkid : MonoBehaviour
{
	public Transform rightSkid;
	public Transform leftSkid;
	public GameObject skidPrefab;

	/// <summary>
	/// Guards against creating duplicate mark pairs while a skid is already running.
	/// </summary>
	bool isSkidding;
	List<GameObject> skids = new List<GameObject>();

	public void StartSkid()
	{
		if (isSkidding)
		{
			return;
		}

		CreateSkid(rightSkid);
		CreateSkid(leftSkid);

		isSkidding = true;
	}

	public void EndSkid()
	{
		if (!isSkidding)
		{
			return;
		}

		foreach (var skid in skids)
		{
			// A mark can already be destroyed with its parent, so it is skipped.
			if (skid == null)
			{
				continue;
			}

			// Marks are moved off the car so they stay on the track, then removed after 10 s.
			skid.transform.SetParent(GlobalTransform.Instance.transform);
			Destroy(skid, 10);
		}

		skids.Clear();

		isSkidding = false;
	}

	void CreateSkid(Transform target)
	{
		var skid = Instantiate(skidPrefab);
		skid.transform.parent = target;
		skid.transform.localPosition = Vector3.zero;
		skid.SetActive(true);
		skids.Add(skid);
	}
}
