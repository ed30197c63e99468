/*
 * Data on a checkpoint trigger: its number along the track and the track's total checkpoint count.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {
    public int CheckPointNo;
    public int TotalCheckpointsCount;
}
