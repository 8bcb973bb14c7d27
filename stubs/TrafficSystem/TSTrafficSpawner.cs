// Stand-in for the iTS traffic system's TSTrafficSpawner: keeps `amount` cars from its prefabs alive at its spawn points,
// and pools its agents: one hidden for reuse comes back at a free spawn point out of the player's sight.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
	public int amount;
	public GameObject[] cars = new GameObject[0];
	public Transform[] spawnPoints;
	// Agents already in the scene that the spawner takes into its pool.
	public GameObject[] agents = new GameObject[0];
	readonly List<GameObject> spawned = new List<GameObject>();
	// A point with a car this close is taken.
	const float Clearance = 6f;

	void Start()
	{
		spawned.AddRange(agents);
	}

	void Update()
	{
		spawned.RemoveAll(c => c == null);
		while (spawned.Count > Math.Max(amount, 0))
		{
			Destroy(spawned[spawned.Count - 1]);
			spawned.RemoveAt(spawned.Count - 1);
		}
		GameObject hidden = spawned.Find(c => !c.activeSelf);
		if (hidden == null && (spawned.Count >= amount || cars.Length == 0) || spawnPoints.Length == 0)
			return;
		Transform p = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
		if (spawned.Exists(c => c.activeSelf && Vector3.Distance(c.transform.position, p.position) < Clearance) || Seen(p.position))
			return;
		GameObject car = hidden;
		if (car != null)
		{
			car.transform.position = p.position;
			car.transform.rotation = p.rotation;
		}
		else
			spawned.Add(car = (GameObject)Instantiate(cars[UnityEngine.Random.Range(0, cars.Length)], p.position, p.rotation));
		if (car.GetComponent<TSNavigation>() != null)
			car.GetComponent<TSNavigation>().StartAtNearest();
		car.SetActive(true);
	}

	// Within the main camera's view: a cone of fieldOfView degrees about its axis, a little wider than a wide screen.
	static bool Seen(Vector3 point)
	{
		Camera cam = Camera.main;
		if (cam == null)
			return false;
		Vector3 d = point - cam.transform.position;
		return d.magnitude < cam.farClipPlane && Vector3.Angle(cam.transform.forward, d) < cam.fieldOfView;
	}
}
