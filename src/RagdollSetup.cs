using UnityEngine;

//класс рэгдола, функционирущий наряду с Player-Sctipts
[System.Serializable]
public class RagdollSetup
{
	public Transform originalBone; //обычный Bone-ы
	public Transform ragdollBone; //Bone-ы рэгдола
}
