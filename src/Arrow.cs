/*
 * Moves a projectile in a straight line each frame along one of the four player move directions,
 * and destroys it when it touches an object named "Wall".
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public int direction { get; set; }
    private float speed = 5;

    void Update()
    {
        // Speed is 5 world units per second, scaled by frame time. A direction that matches no
        // case leaves the arrow standing still.
        switch (direction)
        {
            case PlayerConstants.MOVE_DOWN:
                transform.position += new Vector3(0, -speed, 0) * Time.deltaTime;
                break;
            case PlayerConstants.MOVE_UP:
                transform.position += new Vector3(0, speed, 0) * Time.deltaTime;
                break;
            case PlayerConstants.MOVE_RIGHT:
                transform.position += new Vector3(speed, 0, 0) * Time.deltaTime;
                break;
            case PlayerConstants.MOVE_LEFT:
                transform.position += new Vector3(-speed, 0, 0) * Time.deltaTime;
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        if (otherCollider.gameObject.name == "Wall")
        {
            Destroy(gameObject);
        }
    }
}
