// Stand-in for the iTS traffic system's TSTrafficLightGroupManager; the scripts only look it up as a marker of a traffic light.
using UnityEngine;

public class TSTrafficLightGroupManager : MonoBehaviour
{
}
