/*
 * Runs a gameplay scene. It stacks randomly chosen maps upward, turns swipes into player moves,
 * and reacts to player events for score, coins, frozen enemies, map changes and death. Maps are
 * drawn from a bag that uses each of the twelve numbers once before refilling, and height holds
 * the y where the latest piece was placed. Pausing sets timeScale to 0 and PauseLayer sets it
 * back. Coroutines here wait in scaled time, so they stall while the game is paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BaPK;

public class GameScreen : MonoBehaviour, PKButton.IPKButtonListener, PauseLayer.IPauseListener, Player.IPlayerListener {
    public Player player;
    public GameObject changePrefab;
    private Vector3 touchDown;
    private MapCreator mapCreator;
    /// <summary>
    /// Running y position: each map and each changer adds its height to this value and is then
    /// placed at the result.
    /// </summary>
    private float height = -6.4f;
    private int[] maps = new int[] {1,2,3,4,5,6,7,8,9,10,11,12};
    private List<int> umap;
    public River river;
    private int m_score = 0;
    private int m_coin = 0;
    public LabelGui scoreLabel;
    public LabelGui starLabel;
    public PKButton pauseButton;
    public PauseLayer pauseLayer;
    public LoseLayer loseLayer;
	
	// Use this for initialization
    private void Awake ()
    {
        Screen.SetResolution(768, 1280, true);
        
    }
    
	void Start () {
        player.addPlayerListener(this);
        umap = new List<int>();
        for (int i = 0; i < maps.Length; i++)
        {
            umap.Add(maps[i]);
        }
        scoreLabel.setLayer(LayerMask.NameToLayer("GUI"));
        starLabel.setLayer(LayerMask.NameToLayer("GUI"));
        scoreLabel.setText(string.Empty + 0);
        starLabel.setText(string.Empty + 0);
        scoreLabel.Build();
        starLabel.Build();
        pauseLayer.addPauseLayerListener(this);
        pauseButton.addPKButtonListener(this);
        CreateRandomMap();
        SoundManager.PlaySound("Start");
        BridgeHelper.setAdVisibility(true, false);
	}

    private void CreateRandomMap()
    {
        // Integer Random.Range excludes its upper bound, so the index is always valid for umap.
        int tmap = Random.Range(0, umap.Count);
        
        GameObject map = Instantiate(Resources.Load<GameObject>("Maps/Map" + umap[tmap])) as GameObject;

        var tiledMap = map.GetComponent<Tiled2Unity.TiledMap>();
        // Pixel height is divided by 200 to get world units. For example, starting from -6.4, a
        // 2400-pixel map moves height to 5.6, and the changer placed after it goes to 29.6.
        height = tiledMap.MapHeightInPixels / 200f + height;
        
        map.transform.position = new Vector3(-3.84f, height, map.transform.position.z);

        mapCreator = map.GetComponent<MapCreator>();

        // Removing the used number stops it from being picked again until the bag is empty. Right
        // after a refill, the map just used can come up again.
        umap.RemoveAt(tmap);

        if (umap.Count == 0)
        {
            for (int i = 0; i < maps.Length; i++)
            {
                umap.Add(maps[i]);
            }
        }

        // The loop runs once and places one changer 24 units above the map.
        for (int i = 0; i < 1; i++)
        {
            GameObject changer = Instantiate(changePrefab) as GameObject;
            
            height = 24f + height;

            changer.transform.position = new Vector3(-3.84f, height, changer.transform.position.z);
        }


    }

    private void OnMouseDown()
    {
        touchDown = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnMouseUp()
    {
        Vector3 touchUp = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector3 touch = touchUp - touchDown;

        // Horizontal wins ties, and the dominant axis must be longer than 0.4 world units. A drag
        // of (0.5, 0.3) moves right; a drag of (0.3, 0.3) counts as horizontal but is too short to
        // move.
        if (Mathf.Abs(touch.x) >= Mathf.Abs(touch.y))
        {
            if (Mathf.Abs(touch.x) > 0.4f)
            {
                if (touch.x > 0)
                {
                    player.setMove(PlayerConstants.MOVE_RIGHT);
                    // Any accepted swipe starts the river.
                    river.isRunning = true;
                    SoundManager.PlaySound("Jump");
                }
                else
                {
                    player.setMove(PlayerConstants.MOVE_LEFT);
                    river.isRunning = true;
                    SoundManager.PlaySound("Jump");
                }
            }
        }
        else {
            if (Mathf.Abs(touch.y) > 0.4f)
            {
                if (touch.y > 0)
                {
                    player.setMove(PlayerConstants.MOVE_UP);
                    river.isRunning = true;
                    SoundManager.PlaySound("Jump");
                }
                else
                {
                    player.setMove(PlayerConstants.MOVE_DOWN);
                    river.isRunning = true;
                    SoundManager.PlaySound("Jump");
                }
            }
        }
    }

	#region IPlayerListener implementation
    public void Player_FrozenObjects()
    {
        mapCreator.setFrozen(true);
    }

	public void Player_FinishMap ()
	{
        StartCoroutine(NextMap());
	}

	public void Player_NewMap (float y)
	{
        Vector3 pos = river.gameObject.transform.position;
        // The river is placed 14 units below the y the player reports for the new map, and its
        // speed is reset.
        river.gameObject.transform.position = new Vector3(pos.x, y - 14f, pos.z);
        river.ResetSpeed();
	}

	public void Player_EatCoin ()
	{
        m_coin++;
        starLabel.setText(string.Empty + m_coin);
        starLabel.Build();
	}

	public void Player_EatScore ()
	{
        m_score++;
        scoreLabel.setText(string.Empty + m_score);
        scoreLabel.Build();
	}

	public void Player_Deadth ()
	{
        river.isGameOver = true;
        river.isRunning = false;
        // Turning off this object's collider stops OnMouseDown and OnMouseUp, so no swipes are
        // read after death.
        collider2D.enabled = false;

        StartCoroutine(ShowGameOver());
	}
    
    IEnumerator ShowGameOver()
    {
        yield return new WaitForSeconds(2f);
        loseLayer.Show(m_score, m_coin);
    }

    /// <summary>
    /// The old map is destroyed before the next one is built, and CreateRandomMap replaces
    /// mapCreator.
    /// </summary>
    IEnumerator NextMap()
    {
        yield return new WaitForSeconds(1f);

        Destroy(mapCreator.gameObject);
    
        CreateRandomMap();
    }
	#endregion

    #region IPauseListener implementation

    public void PauseLayer_Continue()
    {
        pauseLayer.gameObject.SetActive(false);
        BridgeHelper.setAdVisibility(true, false);
    }

    #endregion

    #region IPKButtonListener implementation
    public void PKButton_Clicked(int buttonIndex)
    {
        // Setting timeScale to 0 stops all scaled movement. PauseLayer.PKButton_Clicked sets it
        // back to 1.
        Time.timeScale = 0;
        pauseLayer.gameObject.SetActive(true);
        
        BridgeHelper.setAdVisibility(true, true);
        // Random.Range(0, 100) returns 0 to 99, so about 30 percent of pauses also make the second
        // ad call.
        if (Random.Range(0, 100) < 30)
        {
            BridgeHelper.setAdVisibility(false, true);
        }
    }
    #endregion

}
