using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Picks the sprite for a wrecked car from the cars array.
/// </summary>
public class WreckCar : Photon.MonoBehaviour {

    public SpriteRenderer sRenderer;
    public Sprite[] cars;

	void Start () {
        int mySeed = 0;
        // mySeed starts at 0, so with at least one sprite the first one is always used.
        mySeed = mySeed >= cars.Length ? Random.Range(0, cars.Length) : mySeed;
        sRenderer.sprite = cars[mySeed];
	}	
}
