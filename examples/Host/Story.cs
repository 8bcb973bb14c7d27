// The story mission prefabs "1" to "5" that Missions.StartMissions loads by number.
using System;
using UnityEngine;
using static Scenes;

public static class Story
{
	static readonly Vector3 C = Prefabs.C;

	// A checkpoint: MissionStepPriority reporting to the mission, a mission arrow on the radar, a trigger.
	public static MissionStepPriority Point(Transform parent, string name, Vector3 pos, int priority, GameObject mission)
	{
		// The trigger box is 4 units a side, centred 2 units above the point so it rests on the
		// ground.
		GameObject g = Go(name, parent, pos, typeof(RadarTarget));
		g.GetComponent<RadarTarget>().Mission = true;
		Box(g, 4f, true);
		return Add<MissionStepPriority>(g, s =>
		{
			s.PriorityLevel = priority;
			s.Mission = mission;
		});
	}

	// The mission's points at the given places, each calling its step when the player enters.
	static GameObject[] Points(GameObject root, Vector3[] at, string[] steps)
	{
		// Priority follows array order and steps pair with places by index: mission "1" gets
		// Point_0 at C+(40,0,40), priority 0, calling Step1, and Point_1 at C+(40,0,70), priority
		// 1, calling Step3.
		var points = new MissionStepPriority[at.Length];
		for (int i = 0; i < at.Length; i++)
			points[i] = Point(root.transform, "Point_" + i, at[i], i, root);
		Calls(root, points, steps);
		return Array.ConvertAll(points, p => p.gameObject);
	}

	public static void Calls(GameObject root, MissionStepPriority[] points, string[] steps)
	{
		// Reuses the root's StepCalls and appends to it, so repeated calls accumulate; points and
		// methods line up by index only while each call passes arrays of equal length. Mission "5"
		// ends with four entries whose methods are Step1, Step3, Step2, Step2.
		StepCalls c = root.GetComponent<StepCalls>();
		if (!c)
			c = root.AddComponent<StepCalls>();
		c.target = root;
		c.points = c.points == null ? points : Concat(c.points, points);
		c.methods = c.methods == null ? steps : Concat(c.methods, steps);
	}

	static T[] Concat<T>(T[] a, T[] b)
	{
		// Keeps a's elements first, then b's.
		T[] r = new T[a.Length + b.Length];
		a.CopyTo(r, 0);
		b.CopyTo(r, a.Length);
		return r;
	}

	static GameObject[] Comics(int n)
	{
		// The same Comic prefab reference fills all n slots.
		var a = new GameObject[n];
		for (int i = 0; i < n; i++)
			a[i] = Prefabs.Comic;
		return a;
	}

	// Bandits as children of the mission, so their deaths come back to it as CheckBots.
	static GameObject[] Enemies(GameObject root, int n, Vector3 at)
	{
		var a = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			// Each bandit stands 2 units further along x than the last and starts inactive;
			// mission "1" places four at x offsets 45, 47, 49 and 51.
			a[i] = Off(Prefabs.Human(Go("Enemy_" + i, root.transform, at + V(i * 2, 0, 0)), HumanType.Bandit, Sex.male, null));
			a[i].GetComponent<HP_Character>().bandit_index = i;
		}
		return a;
	}

	static GameObject Mark(GameObject root, string name, Vector3 pos)
	{
		return Go(name, root.transform, pos);
	}

	static GameObject M(string n, Action<GameObject> build)
	{
		// Hands the prefab name and its build action to Engine.Prefab.
		return Engine.Prefab(n, build);
	}

	public static void Register()
	{
		M("1", g => Add<Mission1>(g, m =>
		{
			m.Points = Points(g, new[] { C + V(40, 0, 40), C + V(40, 0, 70) }, new[] { "Step1", "Step3" });
			m.ComicsPrefabs = Comics(4);
			m.enemies = Enemies(g, 4, C + V(45, 0, 50));
			m.Buddy = Off(Go("Buddy", g.transform, C + V(42, 0, 42), typeof(Animator)));
			m.bigBoss = Mark(g, "bigBoss", C + V(44, 0, 44));
			m.playerPos = Mark(g, "playerPos", C + V(38, 0, 40));
			// Turns the player's mark 90 degrees about the vertical axis.
			m.playerPos.transform.rotation = Quaternion.Euler(0, 90, 0);
			m.ak47 = Prefabs.LootAk47;
			m.carPos = Mark(g, "carPos", C + V(-5, 0, 0));
			m.car = Prefabs.Car;
		}));
		M("2", g => Add<Mission2>(g, m =>
		{
			m.Points = Points(g, new[] { C + V(-40, 0, 40) }, new[] { "Step1" });
			m.ComicsPrefabs = Comics(2);
		}));
		M("3", g => Add<Mission3>(g, m =>
		{
			m.Points = Points(g, new[] { C + V(30, 0, -30), C + V(34, 0, -30), C + V(-30, 0, -30) }, new[] { "Step1", "Step2", "Step3" });
			m.ComicsPrefabs = Comics(1);
			m.carPos = Mark(g, "carPos", C + V(-5, 0, 0));
			m.girlPos = Mark(g, "girlPos", C + V(36, 0, -30));
			m.carPrefab = Prefabs.Car;
			m.girlPrefab = Prefabs.Girl;
		}));
		M("4", g => Add<Mission4>(g, m =>
		{
			m.Points = Points(g, new[] { C + V(30, 0, 30), C + V(40, 0, 30), C + V(-30, 0, 30) }, new[] { "Step1", "Step3", "Step4" });
			m.ComicsPrefabs = Comics(1);
			m.enemies = Enemies(g, 4, C + V(45, 0, 35));
			m.carPos = Mark(g, "carPos", C + V(-5, 0, 0));
			m.girlPos = Mark(g, "girlPos", C + V(32, 0, 32));
			m.carPrefab = Prefabs.Car;
			m.girlPrefab = Prefabs.Girl;
		}));
		M("5", g => Add<Mission5>(g, m =>
		{
			m.Points = Points(g, new[] { C + V(20, 0, 40), C + V(-40, 0, -40) }, new[] { "Step1", "Step3" });
			m.ComicsPrefabs = Comics(1);
			m.randomPoints = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				// Priority 0 and no mission reference; the two points sit at z offsets -20 and 20,
				// and Off leaves each inactive once its Step2 call is registered.
				MissionStepPriority p = Point(g.transform, "RandomPoint_" + i, C + V(50, 0, -20 + 40 * i), 0, null);
				Calls(g, new[] { p }, new[] { "Step2" });
				m.randomPoints[i] = Off(p.gameObject);
			}
			m.carPos = Mark(g, "carPos", C + V(-5, 0, 0));
			m.girlPos = Mark(g, "girlPos", C + V(22, 0, 40));
			m.carPrefab = Prefabs.Car;
			m.girlPrefab = Prefabs.Girl;
		}));
	}
}
