/*
 * Pulls a pickup toward the parent of any object named "Magnet" it touches, at 8 units per second.
 * The isFlying guard keeps the first target, and after that the coin follows the target every
 * frame.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    private Transform target;
    private bool isFlying = false;
    private float speed = 8f;

    public void Fly(Transform target)
    {
        isFlying = true;
        this.target = target;
    }

    void Update()
    {
        if (isFlying)
        {
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        }
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        if (otherCollider.gameObject.name == "Magnet")
        {
            if (!isFlying)
            {
                Fly(otherCollider.gameObject.transform.parent);
            }
        }
    }
}
