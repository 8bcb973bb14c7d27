// Prefabs: every Resources.Load path the scripts use, and the assets inspector fields point to. Missing art and
// sound are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Register fills these shared handles once, and the scene builders and the factory methods below
/// read them.
/// </summary>
public static class Prefabs
{
	/// <summary>
	/// Static fields, so each is null until Register assigns it. Human, Vehicle and Cop read Decal,
	/// Trail, LootAmmo, LootMoney, Explosion and Sparks from here, so Register must run before any
	/// of them builds.
	/// </summary>
	public static GameObject Player, Arrow, Pointer, Trail, Decal, Sparks, Explosion, Rocket, LootMoney, LootAmmo, LootAk47,
		Comic, ComicChild, Girl, Car, TrafficCar, PoliceCar;

	// The city block the cars and walkers go round (the first run puts the player at 217, 6, 270).
	public static readonly Vector3 C = V(217, 0, 270);
	/// <summary>
	/// Four corners of a square centred on C, where size is half the side, in the order (-,-),
	/// (+,-), (+,+), (-,+). Route followers get them as waypoints in this order. For example,
	/// Loop(30) spans x 187 to 247 and z 240 to 300.
	/// </summary>
	public static Vector3[] Loop(float size)
	{
		return new[] { C + V(-size, 0, -size), C + V(size, 0, -size), C + V(size, 0, size), C + V(-size, 0, size) };
	}

	/// <summary>
	/// Wraps Engine.Prefab. A non-null name replaces the object's name, and then build adds the
	/// components.
	/// </summary>
	static GameObject P(string path, string name, Action<GameObject> build)
	{
		return Engine.Prefab(path, g =>
		{
			if (name != null)
				g.name = name;
			build(g);
		});
	}

	// Assets live until Engine.Reset, which destroys them; then they are made again.
	public static void Register()
	{
		// Player is assigned last, so a live Player means every earlier asset exists. After
		// Engine.Reset destroys the assets, Unity's bool test on the destroyed Player is false,
		// and everything is built again.
		if (Player)
			return;
		Arrow = P(null, "Arrow", g => g.AddComponent<SpriteRenderer>().material = new Material((Shader)null));
		Pointer = P("Prefabs/Missions/Steal/Pointer", null, g => g.AddComponent<Look_at>());
		// The trail fades from opaque white to fully transparent white.
		Trail = P(null, "Trail", g => Add<TrailInstance>(g, t =>
		{
			t.lr = g.AddComponent<LineRenderer>();
			t.currentColor = Color.white;
			t.colorOnEnd = new Color(1f, 1f, 1f, 0f);
		}));
		Decal = P(null, "Decal", g => g.AddComponent<dest_obj>());
		Sparks = P(null, "Sparks", g => g.AddComponent<dest_obj>());
		Explosion = P(null, "Explosion", g =>
		{
			g.AddComponent<AudioSource>();
			g.AddComponent<AudioLowPassFilter>();
			g.AddComponent<dest_obj>();
		});
		// Built after Explosion, because it stores Explosion as its explosionPrefab; in the other
		// order it would hold null.
		Rocket = P(null, "Rocket", g => Add<Rrojectile>(g, r =>
		{
			r.trailEmitters = new[] { Go("Smoke", g.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>() };
			r.explosionPrefab = Explosion;
		}));
		LootMoney = Loot("Loot_money", l => l.money = true);
		LootAmmo = Loot("Loot_ammo", l => l.ammunition = true);
		LootAk47 = Loot("Loot_ak47", l => l.ak47 = true);
		// Blank placeholders for the sounds the Wasted panel loads.
		foreach (string s in new[] { "Sounds/Wasted/SlowMo", "Sounds/Wasted/Heart_BumpBump" })
			Engine.Asset(s, new AudioClip { name = s.Substring(s.LastIndexOf('/') + 1) });
		Comic = P(null, "Comic", g =>
		{
			g.AddComponent<RectTransform>();
			Make(typeof(Image), "Image", g.transform);
			g.GetComponentInChildren<Image>().sprite = new Sprite();
		});
		ComicChild = P(null, "Comics_Child", g =>
		{
			g.AddComponent<RectTransform>();
			g.AddComponent<Animator>();
			Fill(Add<Comics_Mission_0>(g, c => c.State = Comics_Mission_0.St.Comics_Child_0), g.transform);
		});
		Girl = P(null, "Girl", g => g.AddComponent<Animator>());
		// The cars come after Explosion and Sparks, which Vehicle hands to HP_obj. A police car
		// also builds a Cop, which reads LootAmmo, Decal and Trail.
		Car = P(null, "Car", g => Vehicle(g, false, null));
		TrafficCar = P(null, "Traffic_car", g => Vehicle(g, false, Loop(30)));
		PoliceCar = P(null, "Police_car", g => Vehicle(g, true, Loop(30)));
		// The returned object isn't kept in a field; these prefabs are registered only under their
		// path.
		P("Prefabs/Missions/Pizza/Pizza_Car_obj", null, g => Vehicle(Go("Car_pizza", g.transform, C + V(-3, 0, -8), typeof(RadarTarget)), false, null));
		P("Prefabs/Missions/Pizza/Pizza_obj", null, g =>
		{
			for (int i = 0; i < 3; i++)
				CarriedItem(Go("Pizza_box_" + i, g.transform, C + V(-8 + i, 0, 6)));
		});
		// Each of the two prefabs gets two parts, at local heights 0 and 2, and each part has a
		// Rigidbody, DynamicObjects and a Box.
		foreach (string n in new[] { "street light", "TrafficLight" })
			P("Prefabs/DynamicObjects/" + n, null, g =>
			{
				for (int i = 0; i < 2; i++)
				{
					GameObject part = Go("part_" + i, g.transform, V(0, i * 2, 0), typeof(Rigidbody), typeof(DynamicObjects));
					Box(part, 1f, false);
				}
			});
		Story.Register();
		// Player is assigned last, after Story.Register, so the early return above passes only
		// once all of this has been built.
		Player = P(null, "Player", PlayerBody);
	}

	/// <summary>
	/// A loot pickup: set chooses which add_loot flag is on, and Box is called with true, as Marker
	/// does for its trigger.
	/// </summary>
	static GameObject Loot(string name, Action<add_loot> set)
	{
		return P(null, name, g =>
		{
			Add(g, set);
			Box(g, 1f, true);
		});
	}

	// A carried item (pizza box, quarry stone): tagged Steal, on the radar, with the hand goals IK_Manager holds it by.
	public static GameObject CarriedItem(GameObject g)
	{
		g.tag = "Steal";
		g.AddComponent<Rigidbody>();
		Box(g, 0.5f, false);
		g.AddComponent<RadarTarget>();
		Go("IK_GOAL_LH", g.transform, V(-0.2f, 0.25f, 0));
		Go("IK_GOAL_RH", g.transform, V(0.2f, 0.25f, 0));
		return g;
	}

	/// <summary>
	/// Four horizontal aim directions. When capital is true, the first letter is upper-cased: 'l' +
	/// "eft" gives "Left". The City bandit is built with capital poses.
	/// </summary>
	static AimPoser.Pose[] Poses(bool capital)
	{
		string[] n = { "front", "back", "left", "right" };
		Vector3[] d = { Vector3.forward, V(0, 0, -1), V(-1, 0, 0), Vector3.right };
		var p = new AimPoser.Pose[4];
		for (int i = 0; i < 4; i++)
			p[i] = new AimPoser.Pose { name = capital ? char.ToUpper(n[i][0]) + n[i].Substring(1) : n[i], direction = d[i] };
		return p;
	}

	// A character as AICharacterControl drives it; walkers and cops follow route with the traffic AI.
	public static GameObject Human(GameObject g, HumanType type, Sex sex, Vector3[] route, bool capitalPoses = false)
	{
		// Only HumanType.Player gets the Player tag; pedestrians, cops and bandits built here are
		// all tagged AI_enemy.
		g.tag = type == HumanType.Player ? "Player" : "AI_enemy";
		g.AddComponent<Rigidbody>();
		CapsuleCollider cap = g.AddComponent<CapsuleCollider>();
		cap.height = 1.8f;
		cap.radius = 0.3f;
		// A height of 1.8 centred at 0.9 puts the capsule's bottom at the feet (y 0) and its top
		// at 1.8.
		cap.center = V(0, 0.9f, 0);
		g.AddComponent<Animator>();
		g.AddComponent<AudioSource>();
		g.AddComponent<NavMeshAgent>();
		// With no route, the character gets no TSNavigation or TSTrafficAI; the player and the
		// City bandit are built this way.
		if (route != null)
		{
			Add<TSNavigation>(g, n => n.waypoints = Array.ConvertAll(route, p => new TSNavigation.Waypoint { point = p }));
			g.AddComponent<TSTrafficAI>();
		}
		g.AddComponent<UniCharacterControl>();
		AICharacterControl ai = Add<AICharacterControl>(g, a =>
		{
			AdvanceShootSettings s = a.advanceShootSettings;
			s.decalPrefab = Decal;
			s.lineRenderer = Trail.GetComponent<LineRenderer>();
			s.loot_ammo = LootAmmo;
			s.loot_money = LootMoney;
			s.speed_rate_fire = 0.5f;
			s.weapons = new[] { Go("pistol", g.transform, V(0.3f, 1.2f, 0.3f)) };
		});
		Fill(ai.advanceShootSettings, g.transform);
		Add<HP_Character>(g, h =>
		{
			h.TypeCharacter = type;
			h.curSex = sex;
			h.maxHP = h.curHP = 100;
		});
		Add<Fight_Melee>(g, f =>
		{
			// The player hits harder: punch 25 against 12 and kick 35 against 18 for every other
			// type.
			f.power_punch = type == HumanType.Player ? 25 : 12;
			f.power_kick = type == HumanType.Player ? 35 : 18;
			f.audio_Hit = new[] { new AudioClip() };
			f.isCanPunch = true;
		});
		Add<AimPoser>(g, p => p.poses = Poses(capitalPoses));
		// MeleeClip watches the Animator's Type_melee_attack, which Fight_Melee sets, and sends
		// Event_kick after hitTime.
		g.AddComponent<MeleeClip>();
		return g;
	}

	static void PlayerBody(GameObject g)
	{
		Human(g, HumanType.Player, Sex.male, null);
		Transform hand = Go("weapon_bon", g.transform, V(0.3f, 1.2f, 0.3f)).transform;
		Add<TrailCreator>(hand.gameObject, t => t.lineRenderer = Trail.GetComponent<LineRenderer>());
		Add<GTA_WeaponManager>(Go("Weapons", g.transform), w =>
		{
			// Eight slots. Slot 0 stays an empty WeaponSlot with no model, and slots 1 to 7 each
			// get a gun under the hand with a left-hand IK goal 0.3 ahead. This matches the
			// ammunition_GUN_1 to 7 keys that Program.Keys reads.
			w.slots = new GTA_WeaponManager.WeaponSlot[8];
			for (int i = 0; i < 8; i++)
			{
				w.slots[i] = new GTA_WeaponManager.WeaponSlot();
				if (i == 0)
					continue;
				GameObject gun = Off(Go("Gun_" + i, hand));
				w.slots[i].WEAPON_OBJECT.MODEL = gun;
				w.slots[i].WEAPON_OBJECT.IK_Goal_LeftHand = Go("IK_LH", gun.transform, V(0, 0, 0.3f)).transform;
				w.slots[i].FLAGS.USE_IK_LH_NORMAL_MOVE = true;
				w.slots[i].FLAGS.USE_IK_LH_AIM_MOVE = true;
			}
			w.muzzleFlash = Go("muzzleFlash", hand);
			w.rocket = Rocket;
		});
		GTA_Controller gta = Add<GTA_Controller>(g, c =>
		{
			c.body_renderer = Go("Body", g.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			c.weapon_bon = hand;
		});
		// IK_Manager takes gta as its owner, so GTA_Controller has to be added before it.
		IK_Manager ik = Add<IK_Manager>(g, k =>
		{
			k.owner = gta;
			k.a = g.GetComponent<Animator>();
			k.useIK = true;
		});
		Fill(ik, g.transform);
		g.AddComponent<HP_player>();
		Add<ToRagdollTest>(g, r =>
		{
			r.model = Go("Model", g.transform);
			r.ragdoll = Off(Go("Ragdoll", g.transform));
			// A single bone pair: Hips under Model and Hips under Ragdoll at the same local
			// offset, and only the ragdoll one has a Rigidbody.
			r.bones = new[] { new RagdollSetup { originalBone = Go("Hips", r.model.transform, V(0, 1, 0)).transform, ragdollBone = Go("Hips", r.ragdoll.transform, V(0, 1, 0), typeof(Rigidbody)).transform } };
		});
		Add<RadarTarget>(g, r => r.MainTarget = true);
	}

	// A car as CarControl, HP_obj and the mission jobs find it: tagged TrafficCar, body collider on a child.
	public static GameObject Vehicle(GameObject g, bool police, Vector3[] route)
	{
		// The root and its Body child, which holds the only BoxCollider, both carry the TrafficCar
		// tag.
		g.tag = "TrafficCar";
		Add<Rigidbody>(g, r => r.mass = 1200f);
		g.AddComponent<AudioSource>();
		GameObject body = Go("Body", g.transform, typeof(MeshRenderer));
		body.tag = "TrafficCar";
		body.GetComponent<MeshRenderer>().materials = new[] { new Material((Shader)null) };
		BoxCollider box = body.AddComponent<BoxCollider>();
		box.size = V(2f, 1.5f, 4.5f);
		box.center = V(0, 0.75f, 0);
		var wheels = new WheelCollider[4];
		for (int i = 0; i < 4; i++)
		{
			// i % 2 picks the side (even is -0.8, odd is 0.8) and i < 2 picks the front (z 1.3,
			// else -1.3). Wheel 0 is front-left, 1 front-right, 2 rear-left and 3 rear-right.
			GameObject w = Go("Wheel_" + i, g.transform, V(i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.3f : -1.3f), typeof(WheelCollider), typeof(TSSimpleCar_Wheel));
			wheels[i] = w.GetComponent<WheelCollider>();
			wheels[i].radius = 0.35f;
		}
		if (route != null)
		{
			Add<TSNavigation>(g, n => n.waypoints = Array.ConvertAll(route, p => new TSNavigation.Waypoint { point = p }));
			g.AddComponent<TSTrafficAI>();
		}
		CarControl car = Add<CarControl>(g, c =>
		{
			c.Wheel_coll = wheels;
			c.Wheel_Mesh = Array.ConvertAll(wheels, w => w.transform);
			c.COM = Go("COM", g.transform, V(0, 0.4f, 0)).transform;
			c.police = police;
			// CarControl divides this by the gear ratio: about 1900 Nm a front wheel in first, as a small car's gearbox gives.
			c.EngineTorque = 8000f;
		});
		HP_obj hp = Add<HP_obj>(g, h =>
		{
			h.HP = 100;
			h.body_car = body;
			h.explosion = Explosion;
			h.sparks = Sparks;
			h.car_color = new[] { Color.red, Color.blue, Color.white };
			// Police cars keep their colour, because unchangeable_color follows police.
			h.unchangeable_color = police;
		});
		Fill(hp, g.transform);
		Add<TSAntiRollBar>(g, a =>
		{
			// The anti-roll bar joins wheels 0 and 1, the front pair.
			a.wheel1 = wheels[0].GetComponent<TSSimpleCar_Wheel>();
			a.wheel2 = wheels[1].GetComponent<TSSimpleCar_Wheel>();
		});
		if (police)
		{
			// The officer riding in a police car is built with inCar true and no route, 1.5 units
			// to the car's left.
			car.Police_Human_Pref = Off(Cop(Go("Police_Human", g.transform, V(-1.5f, 0, 0)), true, null)).transform;
			g.AddComponent<car_sensor_AI>().target_tracking = null;
			Add<flashers>(g, f =>
			{
				f.CarControl_scr = car;
				f.flashers_White = Objects(g.transform, "flasher_white", 2);
				f.flashers_red = Objects(g.transform, "flasher_red", 2);
			});
			Add<RadarTarget>(g, r => r.Cops = true);
		}
		return g;
	}

	// An officer on foot as AI_police (or Dim_AI_police) drives it; in a police car it waits inactive.
	public static GameObject Cop(GameObject g, bool inCar, Vector3[] route, bool dim = false)
	{
		g.tag = "AI_enemy";
		g.AddComponent<Rigidbody>();
		CapsuleCollider cap = g.AddComponent<CapsuleCollider>();
		cap.height = 1.8f;
		cap.center = V(0, 0.9f, 0);
		g.AddComponent<Animator>();
		g.AddComponent<IISoldie>();
		if (route != null)
		{
			Add<TSNavigation>(g, n => n.waypoints = Array.ConvertAll(route, p => new TSNavigation.Waypoint { point = p }));
			g.AddComponent<TSTrafficAI>();
		}
		// dim picks Dim_AI_police over AI_police. Both get identical settings, and the result is
		// typed MonoBehaviour so a single Fill call serves either.
		MonoBehaviour ai = dim ? (MonoBehaviour)Add<Dim_AI_police>(g, a =>
		{
			a.cop_car = inCar;
			a.loot = LootAmmo;
			a.decalPrefab = Decal;
			a.lineRenderer = Trail;
			a.anim = g.GetComponent<Animator>();
			a.speed_move = 3f;
			a.speed_rotate = 5f;
		}) : Add<AI_police>(g, a =>
		{
			a.cop_car = inCar;
			a.loot = LootAmmo;
			a.decalPrefab = Decal;
			a.lineRenderer = Trail;
			a.anim = g.GetComponent<Animator>();
			a.speed_move = 3f;
			a.speed_rotate = 5f;
		});
		Fill(ai, g.transform);
		// He sights and fires from his hands, not from his feet.
		g.transform.Find("Look_target").localPosition = g.transform.Find("start_point_ray").localPosition = V(0, 1.4f, 0.3f);
		return g;
	}
}
