/*
 * Trigger marker: when a collider tagged "Player" enters, it reports its PriorityLevel to the
 * Mission object through PointEnter, then fires its inspector-wired Functions and Messages, the
 * latter with an empty string.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class MissionStepPriority : MonoBehaviour
{
    [System.Serializable]
    public class StringEvent : UnityEvent<string> { }
    public int PriorityLevel;
    public GameObject Mission;
    [FormerlySerializedAs("onClick")]
    [SerializeField]
    public Button.ButtonClickedEvent Functions = new Button.ButtonClickedEvent();
    public StringEvent Messages = new StringEvent();


    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // Without a Mission object only the two events run.
            if (Mission)
                Mission.SendMessage("PointEnter", PriorityLevel);
            Functions.Invoke();
            Messages.Invoke(string.Empty);
        }
    }
}
