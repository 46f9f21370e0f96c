/*
 * Turns a loaded map's placeholder layers into live objects. For each layer, Start copies the
 * position of every placeholder child into a new prefab instance under a fresh layer object, then
 * destroys the placeholder layer. Coins, points, boxes and items are always built; bats, springs
 * and canons are built only when their layer is assigned. Bats and canons are kept in lists so
 * setFrozen can freeze them together, and Update ends a freeze after four seconds. As the listener
 * of every Point it creates, this class spawns a coin wherever a point meets a changer.
 */
using UnityEngine;
using System.Collections.Generic;
using BaPK;

public class MapCreator : MonoBehaviour,
    Point.IPointListener {
    public Transform coinLayer;
    public Transform scoreLayer;
    public Transform boxLayer;
    public Transform itemLayer;
    public Transform batLayer;
    public Transform loxoLayer;
    public Transform canonLayer;
    public GameObject coinPrefab;
    public GameObject scorePrefab;
    public GameObject boxPrefab;
    public GameObject batPrefab;
    public GameObject loxoPrefab;
    public GameObject canonPrefab;

    /// <summary>
    /// Destroyed Unity objects compare equal to null, which is why setFrozen checks each entry
    /// before using it.
    /// </summary>
    private List<Bat> bats = new List<Bat>();
    private List<Canon> canons = new List<Canon>();
    
    private float frozenTime;
    private bool  isFrozen;
	
	// Use this for initialization
	void Start () {
        CreateCoinLayer();
        CreateScoreLayer();
        CreateBoxLayer();
        CreateItemLayer();
        
        if (batLayer != null)
        {
            CreateBats(); 
        }
        if (loxoLayer != null)
        {
            CreateSprings();
        }
        if (canonLayer != null)
        {
            CreateCanons();
        }
	}

    void Update()
    {
        if (isFrozen)
        {
            frozenTime += Time.deltaTime;
            // Time counts from the last setFrozen(true), so freezing again while frozen restarts
            // the four seconds. Because deltaTime is scaled, paused time does not count.
            if (frozenTime >= 4f)
            {
                setFrozen(false);
            }
        }
    }

    private void CreateCoinLayer()
    {
        GameObject clayer = new GameObject("CoinLayer");
        clayer.transform.parent = transform;
        clayer.transform.position = coinLayer.position;
        
        for (int i = 0; i < coinLayer.childCount; i++)
        {
            GameObject coin = Instantiate(coinPrefab) as GameObject;
            coin.transform.parent = clayer.transform;
            coin.transform.position = coinLayer.GetChild(i).position;
            // Instantiate adds "(Clone)" to the name, and the trigger handlers in this game match
            // exact names, so each copy is renamed.
            coin.name = "Coin";
        }

        Destroy(coinLayer.gameObject);

        // coinLayer now points at the live layer so Point_Changer can parent new coins there. This
        // only works once CreateCoinLayer has run.
        coinLayer = clayer.transform;
    }

    private void CreateScoreLayer()
    {
        GameObject slayer = new GameObject("ScoreLayer");
        slayer.transform.parent = transform;
        slayer.transform.position = scoreLayer.position;

        for (int i = 0; i < scoreLayer.childCount; i++)
        {
            GameObject score = Instantiate(scorePrefab) as GameObject;
            score.transform.parent = slayer.transform;
            score.transform.position = scoreLayer.GetChild(i).position;
            score.name = "Point";
            score.GetComponent<Point>().addPointListener(this);
        }

        Destroy(scoreLayer.gameObject);
    }

    private void CreateBoxLayer()
    {
        GameObject slayer = new GameObject("BoxLayer");
        slayer.transform.parent = transform;
        slayer.transform.position = boxLayer.position;

        // Boxes, items and canons are shifted 0.24 right and 0.24 down from their placeholders;
        // coins, points, bats and springs are not shifted.
        Vector3 offset = new Vector3(0.24f, -0.24f, 0);

        for (int i = 0; i < boxLayer.childCount; i++)
        {
            GameObject box = Instantiate(boxPrefab) as GameObject;
            box.transform.parent = slayer.transform;
            box.transform.position = boxLayer.GetChild(i).position + offset;
            box.name = "Box";
        }

        Destroy(boxLayer.gameObject);
    }

    private void CreateItemLayer()
    {
        GameObject slayer = new GameObject("ItemLayer");
        slayer.transform.parent = transform;
        slayer.transform.position = itemLayer.position;

        Vector3 offset = new Vector3(0.24f, -0.24f, 0);

        string[] iname = new string[] { "ItemCoi", "ItemFre","ItemMag", "ItemShi" };

        for (int i = 0; i < itemLayer.childCount; i++)
        {
            // Integer Random.Range excludes the maximum, so each placeholder gets one of the four
            // item names with equal chance, picked separately for each one.
            int itemIndex = Random.Range(0, iname.Length);

            GameObject items = Instantiate(Resources.Load<GameObject>("Items/" + iname[itemIndex])) as GameObject;
            items.transform.parent = slayer.transform;
            items.transform.position = itemLayer.GetChild(i).position + offset;
            items.name = iname[itemIndex];
        }

        Destroy(itemLayer.gameObject);
    }

    public void CreateBats()
    {
        GameObject blayer = new GameObject("BatLayer");
        blayer.transform.parent = transform;
        blayer.transform.position = batLayer.position;

        // Placeholders are read in pairs: child i is a bat's start point and child i + 1 is its
        // end point, so the layer needs an even number of children. For example, four children
        // make two bats.
        for (int i = 0; i < batLayer.childCount; i += 2)
        {
            GameObject bat = Instantiate(batPrefab) as GameObject;
            bat.transform.parent = blayer.transform;
            bat.transform.position = batLayer.GetChild(i).position + new Vector3(0,0,-0.1f);
            bat.name = "Bat";

            Bat b = bat.GetComponent<Bat>();
            b.Fly(batLayer.GetChild(i).position, batLayer.GetChild(i + 1).position);
            bats.Add(b);
        }

        Destroy(batLayer.gameObject);
    }

    /// <summary>
    /// Applies the freeze state to every live bat and canon. Only freezing resets the timer, and
    /// Update calls this with false to thaw them.
    /// </summary>
    public void setFrozen(bool isFrozen){
        this.isFrozen = isFrozen;
        if (isFrozen)
        {
            frozenTime = 0f;
        }

        for (int i = 0; i < bats.Count; i++)
        {
            if (bats[i] != null)
            {
                bats[i].setFrozen(isFrozen);
            }
        }

        for (int i = 0; i < canons.Count; i++)
        {
            if (canons[i] != null)
            {
                canons[i].setFrozen(isFrozen);
            }
        }

    }

    public void CreateSprings()
    {
        GameObject llayer = new GameObject("LoxoLayer");
        llayer.transform.parent = transform;
        llayer.transform.position = loxoLayer.position;

        for (int i = 0; i < loxoLayer.childCount; i++)
        {
            GameObject loxo = Instantiate(loxoPrefab) as GameObject;
            loxo.transform.parent = llayer.transform;
            loxo.transform.position = loxoLayer.GetChild(i).position;
            // The placeholder's name sets the spring's rotation and is copied to the instance.
            string lname = loxoLayer.GetChild(i).gameObject.name;
            loxo.name = lname;
            loxo.transform.rotation = Quaternion.Euler(0f, 0f, CalculateSpringsAngle(lname));
        }

        Destroy(loxoLayer.gameObject);
    }

    private void CreateCanons()
    {
        GameObject llayer = new GameObject("CanonLayer");
        llayer.transform.parent = transform;
        llayer.transform.position = canonLayer.position;

        Vector3 offset = new Vector3(0.24f, -0.24f, 0);


        for (int i = 0; i < canonLayer.childCount; i++)
        {
            GameObject canon = Instantiate(canonPrefab) as GameObject;
            canon.transform.parent = llayer.transform;
            canon.transform.position = canonLayer.GetChild(i).position + offset;
            string lname = canonLayer.GetChild(i).gameObject.name;
            canon.name = lname;

            Canon c = canon.GetComponent<Canon>();

            // The placeholder name sets the direction and rotation. The down and left cases also
            // flip the y scale. Any other name keeps the prefab's rotation and leaves direction at
            // its default value.
            switch (lname)
            {
                case "Canonb":
                    canon.transform.rotation = Quaternion.Euler(0f, 0f, 270f);
                    canon.transform.localScale = new Vector3(canon.transform.localScale.x, -1 * canon.transform.localScale.y, canon.transform.localScale.z);

                    c.direction = PlayerConstants.MOVE_DOWN;
                    break;
                case "Canont":
                    canon.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
                    c.direction = PlayerConstants.MOVE_UP;
                    break;
                case "Canonl":
                    canon.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                    canon.transform.localScale = new Vector3(canon.transform.localScale.x, -1 * canon.transform.localScale.y, canon.transform.localScale.z);
                    c.direction = PlayerConstants.MOVE_LEFT;
                    break;
                case "Canonr":
                    canon.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                    c.direction = PlayerConstants.MOVE_RIGHT;
                    break;
            }


            canons.Add(c);
        }

        Destroy(canonLayer.gameObject);
    }

    /// <summary>
    /// Maps four spring names to a z rotation in degrees. Any other name returns 0, the same as
    /// "Loxotr".
    /// </summary>
    private float CalculateSpringsAngle(string lname)
    {
        switch (lname)
        {
            case "Loxotl":
                return 90f;
            case "Loxotr":
                return 0f;
            case "Loxobl":
                return 180f;
            case "Loxobr":
                return 270f;
        }

        return 0f;
    }

    #region IPointListener implementation
    /// <summary>
    /// A Point calls this when it touches a changer, just before it destroys itself. The new coin
    /// takes the point's position inside the live coin layer.
    /// </summary>
    public void Point_Changer(Transform tran)
    {
        GameObject coin = Instantiate(coinPrefab) as GameObject;
        coin.transform.parent = coinLayer;
        coin.transform.position = tran.position;
        coin.name = "Coin";
    }
    #endregion
}
