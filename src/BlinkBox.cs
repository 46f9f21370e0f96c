/*
 * Blinks a sprite by swapping its colour every 0.1 seconds between a blink colour and the colour
 * the sprite had at Start, but only while running is on.
 */
using UnityEngine;

public class BlinkBox : MonoBehaviour {
    private Color color1 = new Color (188f / 255f, 151f / 255f, 0, 1);
    private Color color2;
    
    private bool changer = false;
    private bool isRunning = true;

    void Start()
    {
        // The sprite's starting colour is stored so that setRunning(false) can put it back.
        color2 = gameObject.GetComponent<SpriteRenderer>().color;
        InvokeRepeating("ChangeColor", 0f, 0.1f);
    }

    /// <summary>
    /// Called from Bat.Start to blink in the bat's own colour instead of the default.
    /// </summary>
    public void setColorChange(Color color)
    {
        color1 = color;
    }

    public void setRunning(bool isRunning)
    {
        this.isRunning = isRunning;
        if (!isRunning)
        {
            gameObject.GetComponent<SpriteRenderer>().color = color2;
        }
    }

    public void ChangeColor()
    {
        if (isRunning)
        {
            // changer flips on each call, so one full blink cycle takes two calls, or 0.2 seconds.
            if (!changer)
            {
                gameObject.GetComponent<SpriteRenderer>().color = color1;
                changer = true;
            }
            else
            {
                changer = false;
                gameObject.GetComponent<SpriteRenderer>().color = color2;
            }
        }
    }
}
