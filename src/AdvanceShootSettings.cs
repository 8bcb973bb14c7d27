using UnityEngine;
/// <summary>
/// Serializable so that these fields appear and are saved in the Inspector of the component that
/// holds them.
/// </summary>
[System.Serializable]
public class AdvanceShootSettings {
	public Transform start_point_ray;
	public GameObject decalPrefab; // Prefab for decals that are created when this projectile hits a rigidbody or terrain
	// It is typically a small quad with a "Particles/Alpha Blended" shader (for alpha support)
	public LineRenderer lineRenderer;
	public ParticleEmitter emittOnAttack; // Fire effect on attack.
	public AudioSource source; // Audio source on weapon.
	public float speed_rate_fire;
	[HideInInspector]public float cur_rate_fire;
	public GameObject[] weapons;

	public GameObject loot_ammo;
	public GameObject loot_money;
	
}
