// Host-side stand-ins for the animation clips whose events the scripts expect, and for inspector-wired calls.
using UnityEngine;

// The attack clips: a moment after Fight_Melee sets Type_melee_attack, the clip's event sends Event_kick(type).
public class MeleeClip : MonoBehaviour
{
	public float hitTime = 0.35f;
	Animator anim;
	int playing;
	float time;

	void Start()
	{
		anim = GetComponent<Animator>();
	}

	void Update()
	{
		int type = anim.GetInteger("Type_melee_attack");
		if (type != playing)
		{
			playing = type;
			time = 0f;
		}
		if (playing == 0)
			return;
		time += Time.deltaTime;
		if (time >= hitTime)
		{
			playing = 0;
			SendMessage("Event_kick", type);
		}
	}
}

// The Wasted panel's clip (animator on unscaled time): two slow-motion stages, then Check.
public class WastedClip : MonoBehaviour
{
	static readonly float[] at = { 1f, 2f, 4f };
	static readonly string[] events = { "First_Slow", "Second_Slow", "Check" };
	float time;
	int next;

	void OnEnable()
	{
		time = 0f;
		next = 0;
	}

	void Update()
	{
		time += Time.unscaledDeltaTime;
		while (next < at.Length && time >= at[next])
			SendMessage(events[next++]);
	}
}

// The start scene's intro clip on the camera (StartGame's Animator): the comic, the slow-motion sound, the mission.
public class IntroClip : MonoBehaviour
{
	static readonly float[] at = { 0.5f, 4f, 6f };
	float time;
	int next;

	void Update()
	{
		if (!GetComponent<Animator>().enabled)
			return;
		time += Time.deltaTime;
		while (next < at.Length && time >= at[next])
		{
			if (next == 0)
				SendMessage("StartScene0", 0);
			else
				SendMessage(next == 1 ? "SoundSlowMotion" : "StartMis0");
			next++;
		}
	}
}

// Persistent calls of MissionStepPriority.Functions as the inspector holds them: point i sends methods[i] to target.
// Kept on the object so an instantiated mission brings its wiring along.
public class StepCalls : MonoBehaviour
{
	public MissionStepPriority[] points;
	public string[] methods;
	public GameObject target;

	void Awake()
	{
		for (int i = 0; i < points.Length; i++)
		{
			string m = methods[i];
			points[i].Functions.AddListener(() => target.SendMessage(m));
		}
	}
}
