// Stand-in for UnityEngine's Animator (Unity can't be had here): no clips or state machine, it keeps parameters, the state last played and IK goals.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string name) { return this.name == name; }
	}

	public class Animator : Behaviour
	{
		public bool applyRootMotion;
		public float speed = 1f;
		// One table for every parameter type: without a controller nothing says which name has which type.
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		readonly Vector3[] ikPosition = new Vector3[4];
		readonly Quaternion[] ikRotation = new Quaternion[4];
		readonly float[] ikPositionWeight = new float[4], ikRotationWeight = new float[4];
		Vector3 lookAtPosition;
		float[] lookAtWeights = new float[5];
		AnimatorStateInfo state;

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value ? 1f : 0f; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public float GetFloat(string name) { float v; return parameters.TryGetValue(name, out v) ? v : 0f; }
		public bool GetBool(string name) { return GetFloat(name) != 0f; }
		public int GetInteger(string name) { return (int)GetFloat(name); }

		// Play switches at once in Unity too, so the state last played is the current one.
		public void Play(string stateName) { state.name = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }

		// Transitions come from a controller's graph, which this stand-in has none of.
		public bool IsInTransition(int layerIndex) { return false; }

		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPosition[(int)goal] = goalPosition; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotation[(int)goal] = goalRotation; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeight[(int)goal] = value; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeight[(int)goal] = value; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
		{
			lookAtWeights = new[] { weight, bodyWeight, headWeight, eyesWeight, clampWeight };
		}
	}
}
