/*
 * Moves a hazard upward while it flashes random colours. Its rise speed grows every 3 seconds up
 * to a cap.
 */
using UnityEngine;

public class River : MonoBehaviour
{
	public bool isRunning { get; set; }
	public bool isGameOver { get; set; }
	
	private SpriteRenderer riverRender;
	/// <summary>
	/// ChangeColor picks uniformly from these six colours every 0.05 seconds.
	/// </summary>
	private Color[] colors = new Color[] { Color.red, Color.grey, Color.green, Color.yellow, Color.blue, Color.cyan };
	private float speed = 1.0f;
	
	void Start()
	{
		riverRender = gameObject.GetComponent<SpriteRenderer>();
		InvokeRepeating("ChangeColor", 0, 0.05f);
		InvokeRepeating("ChangeSpeed", 0, 3);
	}
	
	void ChangeColor()
	{
		if (isRunning)
			riverRender.color = colors[Random.Range(0, colors.Length)];
	}
	
	void ChangeSpeed()
	{
		if (isRunning)
		{
			speed += 0.2f;
			// Starting from 1.0, five steps reach the cap of 2 after 15 seconds of running.
			if (speed >= 2)
				speed = 2;
		}
	}
	
	public void ResetSpeed()
	{
		// ChangeSpeed builds up again from zero, reaching 2 after ten steps, or 30 seconds.
		speed = 0;
	}
	
	void Update()
	{
		if (isRunning && !isGameOver)
			transform.position += new Vector3(0, speed, 0) * Time.deltaTime;
	}
}
