using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets Photon's prefab cache, so that objects created over the network by name use the prefabs
/// assigned in the inspector.
/// </summary>
public class PrefabsList : MonoBehaviour
{
    public GameObject[] prefabs;

    void Awake()
    {
        // The keys are matched to prefabs by position. The array needs at least six entries in
        // exactly this order.
        PhotonNetwork.PrefabCache = new Dictionary<string, GameObject>()
        {
            { Constants.Prefabs.Car, prefabs[0] },
            { Constants.Prefabs.Explosion, prefabs[1] },
            { Constants.Prefabs.Meteor, prefabs[2] },
            { Constants.Prefabs.PickupItem_Oil, prefabs[3] },
            { Constants.Prefabs.PickupItem_Mine, prefabs[4] },
            { Constants.Prefabs.PickupItem_Rocket, prefabs[5] },
        };
    }
}
