/*
 * Menu scene that shows the saved coin total and best score, and routes button presses by their
 * index in pkButtons.
 */
using UnityEngine;
using BaPK;

public class MainMenu : MonoBehaviour
    , PKButton.IPKButtonListener
{
    public PKButton[] pkButtons;
    public LabelGui starLabel;
    public LabelGui bestLabel;

    void Awake()
    {
        // Writing each key back with a default of 0 makes sure both keys exist before Start and
        // the later scenes read them.
        PlayerPrefs.SetInt("SCORE", PlayerPrefs.GetInt("SCORE", 0));
        PlayerPrefs.SetInt("STAR", PlayerPrefs.GetInt("STAR", 0));
    }


	// Use this for initialization
	void Start () {
        for (int i = 0; i < pkButtons.Length; i++)
        {
            pkButtons[i].addPKButtonListener(this);
            pkButtons[i].buttonIndex = i;
        }

        starLabel.setText(string.Empty + PlayerPrefs.GetInt("STAR"));
        starLabel.Build();

        bestLabel.setText(string.Empty + PlayerPrefs.GetInt("SCORE"));
        bestLabel.Build();

        BridgeHelper.setAdVisibility(true, true);

	}
    #region IPKButtonListener implementation
    /// <summary>
    /// Index 0 starts the game and index 2 calls BridgeHelper.share. Indexes 1 and 3, and any other
    /// index, do nothing.
    /// </summary>
    public void PKButton_Clicked(int buttonIndex)
    {
        switch (buttonIndex)
        {
            case 0:
                Application.LoadLevel("GameScreen");
                break;
            case 1:
                break;
            case 2:
                BridgeHelper.share();
                break;
            case 3:
                break;
        }
    }
    #endregion
}
