/*
 * Fades a trail copy from alpha 0.6 down to nothing, then destroys it.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	private float timeShadow;
	private float alpha;
	private SpriteRenderer spriteRender;

	void Start()
	{
		spriteRender = gameObject.GetComponent<SpriteRenderer>();
		alpha = 0.6f;
	}
	
	void Update()
	{
		// Fading at 2 per second, the shadow lasts about 0.3 seconds.
		alpha -= 2 * Time.deltaTime;
		if (alpha <= 0)
			Destroy(gameObject);
		spriteRender.color = new Color(1, 1, 1, alpha);
	}
}
