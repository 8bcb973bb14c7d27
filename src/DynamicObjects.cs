/*
 * Each frame this measures the distance to the controlled object when select_control's state_USE
 * is 1, or to the player otherwise, and deactivates this object beyond 50 units.
 */
using UnityEngine;

public class DynamicObjects : MonoBehaviour {
    private float distance;
    private GameObject player;
    private select_control scontrol;

    void Start()
    {
        scontrol = Camera.main.GetComponent<select_control>();
        player = Camera.main.GetComponent<StartGame>().Player;
    }  
    
    void Update()
    {
        distance = Vector3.Distance(transform.position, scontrol.state_USE == 1 ? scontrol.control_object.transform.position : player.transform.position);

        if (distance > 50f)
            gameObject.SetActive(false);
    }
}
