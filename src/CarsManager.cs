using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every car in the race, in joining order, and the local human's car (carMaster).
/// </summary>
public static class CarsManager
{
	public static List<Car> cars = new List<Car>();
	public static Car carMaster;
	public static PhotonView carPhotonViewMaster;

	public delegate void CarUpdated();
	public static event CarUpdated OnCarUpdated;

	public static void AddCar(Car car, PhotonView view)
	{
		if (cars.Contains(car)) return;
		cars.Add(car);
		_CarUpdated();
	}

	public static void RemoveCar(Car car, PhotonView view)
	{
		if (cars.Remove(car)) _CarUpdated();
	}

	static void _CarUpdated()
	{
		if (OnCarUpdated != null)
			OnCarUpdated();
	}

	/// <summary>
	/// Null past the end of the list.
	/// </summary>
	public static Car GetCar(int i)
	{
		return i < cars.Count ? cars[i] : null;
	}

	public static List<Car> GetCars()
	{
		return cars;
	}

	/// <summary>
	/// Runs inside RPCs on every client, so each client makes its own meteor.
	/// </summary>
	public static void SendMeteorToCar(Car car)
	{
		GameObject meteor = Object.Instantiate(PhotonNetwork.PrefabCache[Constants.Prefabs.Meteor],
			car.transform.position + new Vector3(-5f, 5f, -1f), Quaternion.identity);
		meteor.GetComponent<Meteor>().SetTarget(car.transform);
	}

	public static void SendMeteorToOtherCars(Car caster)
	{
		foreach (Car c in cars)
			if (!c.carAI && c != caster)
				SendMeteorToCar(c);
	}

	/// <summary>
	/// AI cars get theirs through Car.BonusMeteorExplodeCarAI.
	/// </summary>
	public static void SendMeteorToNotMasterCars()
	{
		foreach (Car c in cars)
			if (!c.carAI && c != carMaster)
				SendMeteorToCar(c);
	}
}
