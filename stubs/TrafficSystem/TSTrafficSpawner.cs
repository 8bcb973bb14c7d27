// Stand-in for the iTS traffic system's TSTrafficSpawner: keeps `amount` cars from its prefabs alive at its spawn points.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
	public int amount;
	public GameObject[] cars;
	public Transform[] spawnPoints;
	readonly List<GameObject> spawned = new List<GameObject>();
	// A point with a car this close is taken.
	const float Clearance = 6f;

	void Update()
	{
		spawned.RemoveAll(c => c == null);
		while (spawned.Count > Math.Max(amount, 0))
		{
			Destroy(spawned[spawned.Count - 1]);
			spawned.RemoveAt(spawned.Count - 1);
		}
		if (spawned.Count >= amount || cars.Length == 0 || spawnPoints.Length == 0)
			return;
		Transform p = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
		if (spawned.Exists(c => Vector3.Distance(c.transform.position, p.position) < Clearance))
			return;
		var car = (GameObject)Instantiate(cars[UnityEngine.Random.Range(0, cars.Length)], p.position, p.rotation);
		if (car.GetComponent<TSNavigation>() != null)
			car.GetComponent<TSNavigation>().StartAtNearest();
		spawned.Add(car);
	}
}
