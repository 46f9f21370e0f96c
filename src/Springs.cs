/*
 * Plays the "Springs" animation whenever an object named "Player" enters its trigger.
 */
using UnityEngine;

public class Springs : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D otherCollider)
    {
        if (otherCollider.gameObject.name == "Player")
        {
            gameObject.GetComponent<Animator>().Play("Springs");
        }
    }
}
