/*
 * Builds the game's scenes and prefabs in code for the console host. Register fills Engine's layer
 * names, its level table and its resources. Each resource is a prefab whose builder runs again on
 * every Instantiate, so no two copies share objects. Register has to run before Engine.Start,
 * because the first level is looked up by name and Wall and the player's ground mask look up the
 * Ground layer by name. The level builders run later, when Engine loads a level at the end of a
 * frame.
 */
using System;
using UnityEngine;
using BaPK;

/// <summary>
/// Builds what the editor's scenes and prefabs hold: the layers, the levels MainMenu and
/// GameScreen, the prefabs, the Resources and one placeholder map under all twelve map ids.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The side of one map cell in world units: 16 columns times 0.48 gives 7.68, the view's width,
    /// and the camera's orthographic size of 6.4 gives a height of 12.8, which matches the 768 by
    /// 1280 screen.
    /// </summary>
    private const float Tile = 0.48f;
    /// <summary>
    /// The placeholder map, top row first: # wall, c coin, p point, b box, i item, B bat ends,
    /// L spring, K cannon, G Gai, F Finish, R the entrance's railage, with the player's start above
    /// it on the first map.
    /// </summary>
    private static readonly string[] map = new string[] {
        "#######F########",
        "#######.########",
        "#######.########",
        "#######.########",
        "#######.########",
        "#######.########",
        "#...c...########",
        "#.##############",
        "#.##############",
        "#.##############",
        "#.##############",
        "#........p.....#",
        "#.############.#",
        "#.############.#",
        "#...K#########L#",
        "##############.#",
        "##############.#",
        "#.B..B....pi...#",
        "#######i######.#",
        "#######p######.#",
        "#######c######G#",
        "#######b########",
        "#######.########",
        "#######R########",
    };

    public static void Register()
    {
        // These names must be in place before any level or map is built, because NameToLayer gives
        // -1 for a name that is not in the array.
        Engine.layers[8] = "Ground";
        Engine.layers[9] = "GUI";
        Engine.levels["MainMenu"] = BuildMainMenu;
        Engine.levels["GameScreen"] = BuildGameScreen;
        Resource("Arrow", () => Thing("Arrow", 0.2f).AddComponent<Arrow>().gameObject);
        Resource("Magnet", () => Box(Node("Magnet"), 3, 3).AddComponent<Magnet>().gameObject);
        Resource("Changer", () => Box(Node("Changer"), 7.68f, 12.8f));
        foreach (string item in new string[] { "ItemCoi", "ItemFre", "ItemMag", "ItemShi" })
            Resource("Items/" + item, () => Thing(item, 0.4f));
        foreach (string sound in new string[] { "Start", "Jump", "Coin", "Shield", "Magnet", "Freeze", "Death", "Lose" })
            Engine.resources["Sounds/" + sound] = AudioClip.Create(sound, 4410, 1, 44100, false);
        // Map1 to Map12 share the same builder, so every map id gives a new copy of the same
        // layout.
        for (int i = 1; i <= 12; i++)
            Resource("Maps/Map" + i, BuildMap);
    }

    private static void Resource(string path, Func<GameObject> build)
    {
        // The prefab is named after the text that follows the last slash: "Items/ItemCoi" gives
        // ItemCoi, and "Arrow" stays whole because LastIndexOf gives -1 and so the substring
        // starts at 0.
        Engine.resources[path] = Engine.Prefab(path.Substring(path.LastIndexOf('/') + 1), build);
    }

    private static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject obj = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are relative to the parent; in the
        // other order, the parent setter would change the local position to keep the world
        // position.
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    private static GameObject Box(GameObject obj, float width, float height, bool isTrigger = true)
    {
        // Boxes are triggers unless told otherwise; only walls and the player pass false, so those
        // are the only colliders that stop a moving body.
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return obj;
    }

    private static GameObject Thing(string name, float size)
    {
        GameObject obj = Box(Node(name), size, size);
        obj.AddComponent<SpriteRenderer>();
        return obj;
    }

    private static GameObject Wall(Transform parent, float x, float y, float width, float height)
    {
        // Walls are solid and go on the Ground layer, where the player's ground mask looks for
        // them.
        GameObject wall = Box(Node("Wall", parent, x, y), width, height, false);
        wall.layer = LayerMask.NameToLayer("Ground");
        return wall;
    }

    private static Transform BuildCamera()
    {
        // The camera stands at z = -10, and every object placed under it with a local z is shifted
        // by that amount.
        Camera camera = Node("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
        camera.orthographicSize = 6.4f;
        return camera.transform;
    }

    private static PKButton Button(string name, Transform parent, float x, float y)
    {
        // A button at local z = 8 under the camera ends up at world z = -2, in front of
        // GameScreen's box at -1 (local 9). Engine.Touch picks the collider with the lowest z, so
        // the button wins wherever the two overlap.
        return Box(Node(name, parent, x, y, 8), 1.5f, 1).AddComponent<PKButton>();
    }

    private static LabelGui Label(string name, Transform parent, float x, float y)
    {
        GameObject label = Node(name, parent, x, y, 8);
        label.AddComponent<TextMesh>();
        return label.AddComponent<LabelGui>();
    }

    private static void BuildMainMenu()
    {
        Transform cam = BuildCamera();
        MainMenu menu = Node("MainMenu").AddComponent<MainMenu>();
        menu.pkButtons = new PKButton[] { Button("Play", cam, 0, 0), Button("Unused1", cam, -2, -2), Button("Share", cam, 0, -2), Button("Unused3", cam, 2, -2) };
        menu.starLabel = Label("Star", cam, -2, 4);
        menu.bestLabel = Label("Best", cam, 2, 4);
    }

    private static void BuildGameScreen()
    {
        Transform cam = BuildCamera();
        // The box covers the whole 7.68 by 12.8 view, so a touch that misses every button lands on
        // GameScreen.
        GameScreen game = Box(Node("GameScreen", cam, 0, 0, 9), 7.68f, 12.8f).AddComponent<GameScreen>();
        game.changePrefab = Engine.Prefab("Change", BuildPassage);

        // The start is column 7's centre, the column of the map's F and R, in the first row above
        // the map's bottom. It is shifted by half the view's width and height: x = 3.6 - 3.84 =
        // -0.24 and y = 0.72 - 6.4 = -5.68.
        GameObject obj = Box(Node("Player", null, 7.5f * Tile - 3.84f, 1.5f * Tile - 6.4f), 0.36f, 0.36f, false);
        obj.AddComponent<Rigidbody2D>();
        Player player = game.player = obj.AddComponent<Player>();
        // The four probes sit on the edges of the 0.36 box, 0.18 from its centre.
        player.topTransform = Node("Top", obj.transform, 0, 0.18f).transform;
        player.bottomTransform = Node("Bottom", obj.transform, 0, -0.18f).transform;
        player.leftTransform = Node("Left", obj.transform, -0.18f).transform;
        player.rightTransform = Node("Right", obj.transform, 0.18f).transform;
        player.renderTransform = Node("Render", obj.transform).AddComponent<SpriteRenderer>().transform;
        // Ground is layer 8, so the mask is 1 << 8 = 256.
        player.whatIsGround = 1 << LayerMask.NameToLayer("Ground");
        player.shadowPrefab = Engine.Prefab("Shadow", () => Node("Shadow").AddComponent<SpriteRenderer>().gameObject.AddComponent<Shadow>().gameObject);

        // The river is the size of the view, with its centre 14 units below the origin.
        GameObject river = Box(Node("River", null, 0, -14), 7.68f, 12.8f);
        river.AddComponent<SpriteRenderer>();
        game.river = river.AddComponent<River>();
        game.scoreLabel = Label("Score", cam, -3, 6);
        game.starLabel = Label("Star", cam, -1, 6);
        game.pauseButton = Button("Pause", cam, 3, 6);

        PauseLayer pause = game.pauseLayer = Node("PauseLayer", cam).AddComponent<PauseLayer>();
        pause.pkButtons = new PKButton[] { Button("Continue", pause.transform, 0, -1.5f), Button("Restart", pause.transform, 0, -3), Button("Menu", pause.transform, 0, -4.5f) };
        // While the layer is inactive, its buttons are inactive through the hierarchy, so they can
        // be neither found nor touched.
        pause.gameObject.SetActive(false);

        LoseLayer lose = game.loseLayer = Node("LoseLayer", cam).AddComponent<LoseLayer>();
        lose.pkButtons = new PKButton[] { Button("Restart", lose.transform, 0, -1.5f), Button("Menu", lose.transform, 0, -3) };
        lose.scoreLabel = Label("LoseScore", lose.transform, 0, 2);
        lose.newText = Node("New", lose.transform, 0, 3);
        lose.newText.AddComponent<TextMesh>().text = "new";
        // The "new" text stays hidden inside the lose layer, which is itself hidden until it is
        // shown.
        lose.newText.SetActive(false);
        lose.gameObject.SetActive(false);
    }

    /// <summary>
    /// The passage between two maps: walls on both sides of the column of the maps' exit and
    /// entrance, and ChangeFinish at its top.
    /// </summary>
    private static GameObject BuildPassage()
    {
        GameObject change = Node("Change");
        // This wall spans x from 0 to 7 tiles, with its centre at 3.5 tiles and a width of 7; the
        // next one spans from 8 to 16 tiles. That leaves column 7 open. Both reach from y = 0 down
        // to -24.
        Wall(change.transform, 3.5f * Tile, -12, 7 * Tile, 24);
        Wall(change.transform, 12 * Tile, -12, 8 * Tile, 24);
        // ChangeFinish fills the top cell of the open column, at (3.6, -0.24).
        Box(Node("ChangeFinish", change.transform, 7.5f * Tile, -Tile / 2), Tile, Tile);
        return change;
    }

    private static GameObject BuildMap()
    {
        GameObject obj = Node("Map");
        Transform t = obj.transform;
        // A tile is 96 pixels.
        obj.AddComponent<Tiled2Unity.TiledMap>().MapHeightInPixels = map.Length * 96;
        MapCreator creator = obj.AddComponent<MapCreator>();
        creator.coinLayer = Node("coins", t).transform;
        creator.scoreLayer = Node("points", t).transform;
        creator.boxLayer = Node("boxes", t).transform;
        creator.itemLayer = Node("items", t).transform;
        creator.batLayer = Node("bats", t).transform;
        creator.loxoLayer = Node("loxos", t).transform;
        creator.canonLayer = Node("canons", t).transform;
        // Engine.Prefab only stores the builder; the prefab object is not part of the scene until
        // it is instantiated.
        creator.coinPrefab = Engine.Prefab("Coin", () => Thing("Coin", 0.3f).AddComponent<Coin>().gameObject);
        creator.scorePrefab = Engine.Prefab("Point", () => Thing("Point", 0.3f).AddComponent<Point>().gameObject);
        creator.boxPrefab = Engine.Prefab("Box", () => Thing("Box", Tile));
        creator.batPrefab = Engine.Prefab("Bat", () =>
        {
            GameObject bat = Thing("Bat", 0.4f);
            bat.AddComponent<Bat>();
            bat.AddComponent<BlinkBox>().enabled = false;
            bat.AddComponent<Animator>();
            return bat;
        });
        creator.loxoPrefab = Engine.Prefab("Loxo", () =>
        {
            GameObject loxo = Thing("Loxo", Tile);
            loxo.AddComponent<Springs>();
            Animator animator = loxo.AddComponent<Animator>();
            animator.AddState("Idle", 1);
            animator.AddState("Springs", 0.3f);
            return loxo;
        });
        creator.canonPrefab = Engine.Prefab("Canon", () =>
        {
            GameObject canon = Node("Canon");
            canon.AddComponent<Canon>();
            Animator animator = canon.AddComponent<Animator>();
            animator.AddState("Canon", 2, 1, "Shot");
            animator.AddState("CanonFrozen", 2);
            return canon;
        });

        // The map's top-left corner is its local origin, and rows grow downwards. F at row 0,
        // column 7 has its centre at (3.6, -0.24).
        for (int r = 0; r < map.Length; r++)
            for (int c = 0; c < map[r].Length; c++)
            {
                // Tile centre; boxes, items and cannons are marked at the tile's top-left corner.
                float x = (c + 0.5f) * Tile, y = -(r + 0.5f) * Tile;
                switch (map[r][c])
                {
                    case '#':
                        // A horizontal run of walls becomes one collider. Row 0 starts with 7
                        // walls, so n = 7, the centre is x = 0.24 + 6 × 0.24 = 1.68 and the width
                        // is 3.36. c then skips the rest of the run.
                        int n = 1;
                        while (c + n < map[r].Length && map[r][c + n] == '#')
                            n++;
                        Wall(t, x + (n - 1) * Tile / 2, y, n * Tile, Tile);
                        c += n - 1;
                        break;
                    case 'c': Node("Coin", creator.coinLayer, x, y); break;
                    case 'p': Node("Point", creator.scoreLayer, x, y); break;
                    // x - Tile/2 and y + Tile/2 give the top-left corner of the cell.
                    case 'b': Node("Box", creator.boxLayer, x - Tile / 2, y + Tile / 2); break;
                    case 'i': Node("Item", creator.itemLayer, x - Tile / 2, y + Tile / 2); break;
                    case 'B': Node("Bat", creator.batLayer, x, y); break;
                    case 'L': Node("Loxobl", creator.loxoLayer, x, y); break;
                    case 'K': Node("Canonl", creator.canonLayer, x - Tile / 2, y + Tile / 2); break;
                    // Gai and Finish are plain trigger boxes placed directly under the map, not in
                    // a creator layer.
                    case 'G': Box(Node("Gai", t, x, y), Tile, Tile); break;
                    case 'F': Box(Node("Finish", t, x, y), Tile, Tile); break;
                    case 'R':
                        Railage railage = Node("Railage", t, x, y).AddComponent<Railage>();
                        // The railage wall sits on the R cell, solid and on Ground, but it starts
                        // inactive.
                        railage.railageObject = Wall(railage.transform, 0, 0, Tile, Tile);
                        railage.railageObject.SetActive(false);
                        // Centred one tile above R and 3 tiles high, the check box covers rows 21
                        // to 23: the R cell and the two cells above it.
                        railage.checkStart = Box(Node("CheckStart", railage.transform, 0, Tile), Tile, 3 * Tile);
                        break;
                }
            }
        return obj;
    }
}
