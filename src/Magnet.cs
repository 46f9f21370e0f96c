using UnityEngine;

/// <summary>
/// Start and Update are empty, and touching a coin does nothing; coins react to the magnet on their
/// own.
/// </summary>
public class Magnet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        if (otherCollider.gameObject.name == "Coin")
        {

        }
    }
}
