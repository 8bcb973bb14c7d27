using UnityEngine;

//переключение игрока между анимацией и рэгдолом (HP_player при смерти)
public class ToRagdollTest : MonoBehaviour
{
	public bool toggle; //сейчас рэгдол
	public GameObject model; //анимированная модель
	public GameObject ragdoll; //корень костей рэгдола
	public RagdollSetup[] bones;

	public void SetRagdoll(bool on)
	{
		toggle = on;
		Rigidbody body = GetComponent<Rigidbody>();
		Vector3 velocity = body ? body.velocity : Vector3.zero;
		foreach (RagdollSetup b in bones)
		{
			// рэгдол начинает с текущей позы и скорости персонажа
			if (on)
			{
				b.ragdollBone.position = b.originalBone.position;
				b.ragdollBone.rotation = b.originalBone.rotation;
			}
			Rigidbody r = b.ragdollBone.GetComponent<Rigidbody>();
			if (r)
			{
				r.isKinematic = !on;
				if (on)
					r.velocity = velocity;
			}
		}
		// встаём там, где лежал рэгдол
		if (!on && bones.Length > 0)
		{
			Vector3 p = bones[0].ragdollBone.position;
			transform.position = new Vector3(p.x, transform.position.y, p.z);
		}
		if (model)
			model.SetActive(!on);
		if (ragdoll)
			ragdoll.SetActive(on);
		Animator an = GetComponent<Animator>();
		if (an)
			an.enabled = !on;
	}
}
