/*
 * Setting setDeadState makes the next Update play "LayOnBack_Loop", clear isStandup and reset the
 * flag, so it fires once.
 */
using UnityEngine;

public class testscript : MonoBehaviour {

    public bool setDeadState = false;
    private bool isDead = false;

    void Update()
    {
        if (setDeadState == true)
        {
            setDeadState = false;
            Dead(); 
        }
    }

    void Dead() {
        GetComponent<Animator>().Play("LayOnBack_Loop");
        GetComponent<Animator>().SetBool("isStandup", false);
    }
}
