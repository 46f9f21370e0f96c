/*
 * Fires arrows from a turret. Shot spawns the "Arrow" resource at the turret's position and
 * rotation and passes on the direction MapCreator set. setFrozen switches between the frozen and
 * normal animations.
 */
using UnityEngine;

public class Canon : MonoBehaviour {
    public int direction { get; set; }

    public void Shot()
    {
        GameObject arrow = Instantiate(Resources.Load<GameObject>("Arrow")) as GameObject;
        arrow.transform.position = transform.position;
        arrow.transform.rotation = transform.rotation;
        arrow.GetComponent<Arrow>().direction = direction;
    }

    public void setFrozen(bool isFrozen)
    {
        if (isFrozen)
        {
            gameObject.GetComponent<Animator>().Play("CanonFrozen");
        }
        else {
            gameObject.GetComponent<Animator>().Play("Canon");
        }
    }
}
