/*
 * Shows the game-over panel with the final score. It records a new best under "SCORE" and adds the
 * run's coins to the "STAR" total in PlayerPrefs, then offers restart and menu buttons.
 */
using UnityEngine;
using BaPK;

public class LoseLayer : MonoBehaviour
    , PKButton.IPKButtonListener
{
    public PKButton[] pkButtons;
    public GameObject newText;
    public LabelGui scoreLabel;
	// Use this for initialization
	void Start () {
        for (int i = 0; i < pkButtons.Length; i++)
        {
            pkButtons[i].addPKButtonListener(this);
            // Each button's index is its position in pkButtons, and PKButton_Clicked switches on
            // that index.
            pkButtons[i].buttonIndex = i;
        }
	}

    public void Show(int score, int coin)
    {
        gameObject.SetActive(true);

        SoundManager.PlaySound("Lose");
        
        scoreLabel.setText(string.Empty + score);
        scoreLabel.setLayer(LayerMask.NameToLayer("GUI"));
        scoreLabel.Build();


        // Only a strictly higher score counts as a new best. An equal score leaves "SCORE" and the
        // label unchanged.
        if (score > PlayerPrefs.GetInt("SCORE"))
        {
            newText.SetActive(true);
            PlayerPrefs.SetInt("SCORE", score);
            // Blink toggles newText's active state every 0.1 seconds.
            InvokeRepeating("Blink", 0f, 0.1f);
        }

        PlayerPrefs.SetInt("STAR", coin + PlayerPrefs.GetInt("STAR"));
        PlayerPrefs.Save();
        BridgeHelper.setAdVisibility(true, true);
        
        if (Random.Range(0, 100) < 30)
        {
            BridgeHelper.setAdVisibility(false, true);
        }
        
    }

    void Blink()
    {
        newText.SetActive(!newText.activeSelf);
    }

    #region IPKButtonListener implementation
    public void PKButton_Clicked(int buttonIndex)
    {
        switch (buttonIndex)
        {
            case 0:
                Application.LoadLevel("GameScreen");
                break;
            case 1:
                Application.LoadLevel("MainMenu");
                break;
        }
    }
    #endregion
}
