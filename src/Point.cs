/*
 * Score pickup that, like Coin, flies toward the parent of a "Magnet" it touches. On touching a
 * "Changer" it reports its transform to the listener and destroys itself, and MapCreator responds
 * by placing a coin there.
 */
using UnityEngine;

public class Point : MonoBehaviour {
    private Transform target;
    private bool isFlying = false;
    private IPointListener pointListener;
    private float speed = 8f;
    public interface IPointListener {
        void Point_Changer(Transform tran);
    }

    public void addPointListener(IPointListener pointListener)
    {
        this.pointListener = pointListener;
    }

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
        // While the point is flying, a second magnet is ignored. A changer is handled whether or
        // not the point is flying.
        if(otherCollider.gameObject.name=="Magnet" && !isFlying)
        {
            Fly(otherCollider.gameObject.transform.parent);
       }else
        if(otherCollider.gameObject.name=="Changer")
        {
            if(pointListener!=null)
            {
                pointListener.Point_Changer(transform);
            }
            Destroy(gameObject);
        }

    }

}
