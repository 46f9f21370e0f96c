/*
 * Pause panel with three buttons: continue hands control back to the registered listener, and the
 * other two reload the game scene or the menu.
 */
using UnityEngine;
using BaPK;

public class PauseLayer : MonoBehaviour 
    ,PKButton.IPKButtonListener
{
    public PKButton[] pkButtons;
    private IPauseListener pauseLayerListener;

    public interface IPauseListener
    {
        void PauseLayer_Continue();
    }

    public void addPauseLayerListener(IPauseListener pauseLayerListener)
    {
        // Only one listener is kept, so a later call replaces the earlier one.
        this.pauseLayerListener = pauseLayerListener;
    }

	// Use this for initialization
	void Start () {
        for (int i = 0; i < pkButtons.Length; i++)
        {
            pkButtons[i].addPKButtonListener(this);
            pkButtons[i].buttonIndex = i;
        }
	}

    #region IPKButtonListener implementation
    public void PKButton_Clicked(int buttonIndex)
    {
        // timeScale is global and stays set across scene loads, so it goes back to 1 before any
        // button action to keep a reloaded scene from starting paused.
        Time.timeScale = 1;

        switch (buttonIndex)
        {
            case 0:
                if (pauseLayerListener != null)
                {
                    pauseLayerListener.PauseLayer_Continue();
                }
                break;
            case 1:
                Application.LoadLevel("GameScreen");
                break;
            case 2:
                Application.LoadLevel("MainMenu");
                break;
        }
    }
    #endregion
}
