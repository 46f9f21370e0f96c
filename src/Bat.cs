/*
 * Drives an enemy that shuttles between two points and mirrors its sprite at each turn. Fly must
 * be called before it moves. setFrozen stops the movement, turns the Animator off and starts the
 * BlinkBox blink on the same object, and unfreezing reverses all three.
 */
using UnityEngine;

public class Bat : MonoBehaviour {
    private Vector3 p1;
    private Vector3 p2;
    private bool isFlying = false;
    private float speed = 2f;
    /// <summary>
    /// A value of 1 means the bat is heading to p2 and 0 means it is heading to p1, so the bat
    /// always goes to p2 first.
    /// </summary>
    private int current = 1;

    public bool IsFlying {
        get {
            return isFlying;
        }
    }

    void Start()
    {
        gameObject.GetComponent<BlinkBox>().setColorChange(new Color(15f / 255f, 15f / 255f, 0, 1));
    }

    public void Fly(Vector3 p1, Vector3 p2)
    {
        // Both endpoints are set to z = -0.1, the same depth MapCreator gives the bat's starting
        // position, so MoveTowards never changes z.
        this.p1 = new Vector3(p1.x, p1.y, -0.1f);
        this.p2 = new Vector3(p2.x, p2.y, -0.1f);

        isFlying = true;

        // The sprite is mirrored once when p2 lies left of p1, because the first leg heads left.
        if (p1.x > p2.x)
        {
            transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    public void setFrozen(bool isFrozen)
    {
        isFlying = !isFrozen;
        gameObject.GetComponent<BlinkBox>().enabled = isFrozen;
        gameObject.GetComponent<BlinkBox>().setRunning(isFrozen);
        gameObject.GetComponent<Animator>().enabled = !isFrozen;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFlying)
        {
            if (current == 0)
            {
                float step = speed * Time.deltaTime;

                transform.position = Vector3.MoveTowards(transform.position, p1, step);

                // Exact equality works here because MoveTowards returns the target itself once it
                // is within one step. The turn therefore happens on the frame the point is
                // reached.
                if (transform.position.x == p1.x)
                {
                    if (transform.position.y == p1.y)
                    {
                        current = 1;
                        transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }
                }

            }
            else
            {
                float step = speed * Time.deltaTime;

                transform.position = Vector3.MoveTowards(transform.position, p2, step);

                if (transform.position.x == p2.x)
                {
                    if (transform.position.y == p2.y)
                    {
                        current = 0;
                        transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }
                }
            }
        }
    }
}
