/*
 * Builds the island from the Map text resource, where each digit picks a tile prefab and '-'
 * separates rows. Start runs the build in order: CreateLevel lays tiles, random scenery, camera
 * limits, ocean and coconut trees; then come the player, spawn points, enemy wave text and the
 * hammock. A nonzero Level3 preference changes the clearing size and sets up a later-wave state
 * before GameManager starts the game. Tiles, keyed by grid Point, is the shared state every other
 * method reads, so it must be filled by CreateLevel first. SetTileBuildStatus and SpawnHut change
 * tile flags over rectangles, and ChangeGrids swaps sprites on the map's children.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : Singleton<LevelManager>
{

    /// <summary>
    /// Indexed by the digit in the map text. Only index 0 stays buildable (see PlaceTile), and the
    /// sprite width of element 0 defines TileSize.
    /// </summary>
    [SerializeField]
    private GameObject[] tilePrefabs;

    /// <summary>
    /// Parallel to tilePrefabs and tileNoGrid: index i is the gridded sprite for tile type i.
    /// ChangeTileSprites and ChangeGrids depend on that shared order.
    /// </summary>
    public Sprite[] tileGrids;

    public Sprite[] tileNoGrid;

    /// <summary>
    /// Indices 0 to 7 are used by GenerateEnvironment's random scenery, and 8 to 11 by
    /// PlaceCoconutTree.
    /// </summary>
    [SerializeField]
    private GameObject[] environmentPrefabs;

    [SerializeField]
    private GameObject spawnPoint;

    [SerializeField]
    private GameObject Hammock;

    // the max tile the camera can be moused
    private Vector3 maxTile;

    [SerializeField]
    private CameraMovement moveCamera;

    [SerializeField]
    private Transform map;

    // Size of the array that makes up or map
    public Point mapSize;

    [SerializeField]
    private GameObject playerPrefab;

    [SerializeField]
    private GameObject oceanPrefab;

    // location where the hammock will be placed
    private Point hammockPosition = new Point(8, 33);

    // Offset of the distance of the spawn
    private int ySpawnOffset = 2;
    private int xSpawnOffset = 2;

    // Square Size where no environment will spawn
    private int xSquare = 6;
    private int ySquare = 5;

    /// <summary>
    /// Number of bottom rows left free of random scenery; with 8, CreateLevel skips every y at or
    /// below mapYSize - 8.
    /// </summary>
    private int sandTiles = 8;

    /// <summary>
    /// One entry per '-'-separated chunk of the EnemyWaves resource, with newlines removed. Filled
    /// in Start by GetEnemyArray.
    /// </summary>
    public string[] enemyWaves;

    /// <summary>
    /// Records which sprite set the tiles currently show, so ChangeGrids can skip a request for the
    /// set already in place.
    /// </summary>
    private enum Grid { Grid = 0, Nogrid = 1 };

    private Grid grid;

    /// <summary>
    /// SpawnHut places the hut here and reserves the 5x5 block from (16,24) to (20,28) around it.
    /// </summary>
    private Point hutPosition  = new Point(18, 26);

    [SerializeField]
    private GameObject Hut;

    /// <summary>
    /// Holds every grid cell, keyed by its Point, and is filled in CreateLevel. Lookups in this
    /// class assume the point lies inside mapSize.
    /// </summary>
    public Dictionary<Point, TileScript> Tiles { get; set; }

    /// <summary>
    /// World width of one tile sprite, read from prefab 0 on each access. PlaceTile uses it as both
    /// the horizontal and the vertical spacing.
    /// </summary>
    public float TileSize
    {
        get
        {
            return tilePrefabs[0].GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        }
    }

    public float OceanSize {

        get
        {
            return oceanPrefab.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        }

    }

    public List<HarvestScript> coconutTrees = new List<HarvestScript>();

    public List<HarvestScript> CoconutTrees {
        get
        {
            return coconutTrees;
        }

        set
        {
            coconutTrees = value;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

        // This must run before CreateLevel reads xSquare and ySquare. It widens the clearing to 8
        // columns on each side of centre and shifts its top edge to 2 rows below the middle.
        if (PlayerPrefs.GetInt("Level3") != 0)
        {
            xSquare = 8;
            ySquare = 2;
        }
        // CreateLevel has to come first, because every later step looks up Tiles.
        CreateLevel();
        SpawnPlayer();
        SpawnSpawnPoints();
        GetEnemyArray();
        PlaceHammock();

        if (PlayerPrefs.GetInt("Level3") != 0)
        {
           Singleton<DemoScript>.Instance.SpawnBuildings();
            // The flag is cleared once used, so the next load starts normally unless something
            // sets it again.
            PlayerPrefs.SetInt("Level3", 0);
            Singleton<GameManager>.Instance.StartVolcano();
            Singleton<GameManager>.Instance.waveNumber = 12;
        }


        Singleton<GameManager>.Instance.StartGame();
    }

    /// <summary>
    /// Newlines are removed before splitting, so one wave entry may span several lines of the file;
    /// only '-' separates entries.
    /// </summary>
    private void GetEnemyArray()
    {
        TextAsset mytxtData = (TextAsset)UnityEngine.Resources.Load("EnemyWaves");
        string txt = mytxtData.text.Replace(System.Environment.NewLine, string.Empty);
        enemyWaves = txt.Split('-');
    }

    /// <summary>
    /// Places spawn points on the leftmost and rightmost columns and along the top row. Top-row x
    /// runs 7, 12, 17 and on while x &lt; mapSize.X - 5, so a width of 40 gives 7 to 32. Each spawn
    /// tile is tinted blue and registered with GameManager.
    /// </summary>
    private void SpawnSpawnPoints()
    {
        SpawnVerticle(0);
        SpawnVerticle(mapSize.X - 1);

        int y = 0;
        for (int x = 7; x < mapSize.X - 5; x += 5)
        {
            TileScript tScript = Tiles[new Point(x, y)];

            SpawnScript spawnScript = Instantiate(spawnPoint, Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<SpawnScript>();
            spawnScript.GridPosition = new Point(x, y);
            spawnScript.gameObject.transform.SetParent(tScript.transform);
            Tiles[new Point(x, y)].GetComponent<SpriteRenderer>().color = Color.blue;
            Singleton<GameManager>.Instance.AddSpawnPoint(spawnScript);
        }
    }

    /// <summary>
    /// Covers rows 0, 5, 10, 15, 20 and 25 of column x. The limit of 30 is fixed, so the map needs
    /// at least 26 rows.
    /// </summary>
    private void SpawnVerticle(int x)
    {
        for (int y = 0; y < 30; y+= 5)
        {
            TileScript tScript = Tiles[new Point(x, y)];

            SpawnScript spawnScript = Instantiate(spawnPoint, Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<SpawnScript>();
            spawnScript.GridPosition = new Point(x, y);
            spawnScript.gameObject.transform.SetParent(tScript.transform);
            Tiles[new Point(x, y)].GetComponent<SpriteRenderer>().color = Color.blue;
            Singleton<GameManager>.Instance.AddSpawnPoint(spawnScript);

        }

    }

    /// <summary>
    /// The player starts in the middle column, 8 rows above the bottom; a 40 by 36 map gives (20,
    /// 28). That row is the first one CreateLevel keeps free of random scenery. The camera is
    /// placed there, and the player is handed to EventManager and MiniMapScript.
    /// </summary>
    private void SpawnPlayer()
    {
        Point spawnPosition = new Point(mapSize.X / 2, mapSize.Y - 8);

        PlayerScript player = Instantiate(playerPrefab, Tiles[spawnPosition].GetComponent<TileScript>().WorldPositionPlayer, Quaternion.identity).GetComponent<PlayerScript>();
        player.GridPosition = spawnPosition;

        moveCamera.PlaceCamera(Tiles[spawnPosition].WorldPosition);

        Singleton<EventManager>.Instance.SetPlayer(player);
        Singleton<MiniMapScript>.Instance.SetPlayer(player.gameObject);
    }

    /// <summary>
    /// 0 is included and mapSize is excluded, matching the keys CreateLevel puts into Tiles.
    /// </summary>
    public bool InBounds(Point position)
    {
        return position.X < mapSize.X && position.Y < mapSize.Y && position.X >= 0 && position.Y >= 0;
    }

    private void CreateLevel()
    {
        ChangeTileSprites();

        Tiles = new Dictionary<Point, TileScript>();

        // World position of the screen's top-left corner. Tile (0,0) sits there, and rows grow
        // downward from it.
        Vector3 worldStart = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height));

        string[] mapData = CalculateMap();

        // Width is taken from the first row, and every row is read up to that many characters.
        int mapXSize = mapData[0].ToCharArray().Length;
        int mapYSize = mapData.Length;

        mapSize = new Point(mapXSize, mapYSize);

        for (int y = 0; y < mapYSize; y++)
        {
            char[] newTiles = mapData[y].ToCharArray();

            for (int x = 0; x < mapXSize; x++)
            {
                PlaceTile(newTiles[x].ToString(), x, y, worldStart);

                // Random scenery goes only inside a border. It skips the top ySpawnOffset rows and
                // the xSpawnOffset columns at each side, which hold spawn points, and the bottom
                // sand strip.
                if (y < mapYSize - sandTiles && y >= ySpawnOffset && x >= xSpawnOffset && x < mapXSize - xSpawnOffset)
                {

                    // Also skips a central clearing. On a 40 by 36 map with the defaults 6 and 5,
                    // x from 14 to 26 stays empty for y of 23 and above. With the Level3 values 8
                    // and 2, x from 12 to 28 stays empty for y of 20 and above.
                    if (x < mapXSize / 2 - xSquare || x > mapXSize / 2 + xSquare || y < mapYSize / 2 + ySquare)
                    {
                        GenerateEnvironment(x, y);
                    }
                }               
            }
        }

        // Position of the bottom-right tile. The camera limits extend one tile to its right and
        // one tile below it.
        this.maxTile = Tiles[new Point(mapXSize - 1, mapYSize - 1)].transform.position;

        moveCamera.SetLimits(new Vector3(this.maxTile.x + TileSize, this.maxTile.y - TileSize), TileSize);
        Singleton<MiniMapScript>.Instance.SetLimits(moveCamera);

        SpawnOcean();

        SpawnCocoNuts(mapXSize, mapYSize);
    }

    /// <summary>
    /// Fixed spots 3 to 6 rows above the bottom, inside the sand strip that random scenery avoids.
    /// Columns reach 33, so the map must be at least 34 wide. Size 2 uses prefabs 10 and 11, and
    /// size 1 uses prefabs 8 and 9.
    /// </summary>
    private void SpawnCocoNuts(int mapXSize, int mapYSize)
    {
        Point[] bigCocoNutLocations = { new Point(4, mapYSize - 5), new Point(28, mapYSize - 3), new Point(6, mapYSize - 4), new Point(33, mapYSize - 5) };
        Point[] smallCocoNutLocations = { new Point(30, mapYSize - 6), new Point(27, mapYSize - 4), new Point(32, mapYSize - 3), new Point(12, mapYSize - 4) };

        for (int i = 0; i < bigCocoNutLocations.Length; i++)
        {
            PlaceCoconutTree(2, bigCocoNutLocations[i].X, bigCocoNutLocations[i].Y);
        }

        for (int i = 0; i < smallCocoNutLocations.Length; i++)
        {
            PlaceCoconutTree(1, smallCocoNutLocations[i].X, smallCocoNutLocations[i].Y);
        }
    }

    /// <summary>
    /// Two ocean sprites anchored at the left tile of the second-to-last row, 4 units lower, spaced
    /// 73 units apart at z 4, where tiles use z 5. Both are parented to map, so ChangeGrids also
    /// visits them.
    /// </summary>
    private void SpawnOcean()
    {
        Point positon = new Point(0, mapSize.Y - 2);
        Vector3 pos = Tiles[positon].GetComponent<TileScript>().WorldPosition;

        for (int i = 0; i < 2; i++)
        {
            GameObject newOcean = Instantiate(oceanPrefab, new Vector3(pos.x + (73 * i), pos.y - 4, 4), Quaternion.identity);
            newOcean.transform.SetParent(map);
        }
    }

    /// <summary>
    /// tileType is one digit. int.Parse turns it into a prefab index, so every map character must
    /// be a digit within the range of tilePrefabs. Tiles step TileSize right in x and down in y
    /// from startPosition. Any nonzero type is made unbuildable and cannot hold a trap.
    /// </summary>
    private void PlaceTile(string tileType, int x, int y, Vector3 startPosition)
    {
        int tileIndex = int.Parse(tileType);
        TileScript newTile = Instantiate(tilePrefabs[tileIndex]).GetComponent<TileScript>();
        newTile.SetUp(new Point(x, y), new Vector3(startPosition.x + TileSize * x, startPosition.y - TileSize * y, 5), map);

        if (tileIndex != 0)
        {
            newTile.SetBuildableToFalse();
            newTile.trap = false;
        }

    }


    /// <summary>
    /// Loads the Map resource, strips Environment.NewLine and splits on '-', giving one string per
    /// row. For example, "0011-0110" yields two rows of four tiles. The file's line endings must
    /// equal Environment.NewLine to be stripped.
    /// </summary>
    private string[] CalculateMap()
    {
        TextAsset mytxtData = (TextAsset)UnityEngine.Resources.Load("Map");
        string txt = mytxtData.text.Replace(System.Environment.NewLine, string.Empty) ;
        return txt.Split('-');
    }

    /// <summary>
    /// Placed at (8,33), so the map needs at least 34 rows. Unlike SpawnHut, this does not call
    /// SetTileBuildStatus, so tile flags stay as they are.
    /// </summary>
    private void PlaceHammock()
    {
        ResearchScript hammockTile = Instantiate(Hammock, Tiles[hammockPosition].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResearchScript>();

        hammockTile.SetUp(hammockPosition, new Point(0,0), new Point(0,0));
    }

    // Changes grid sprites depending on what players selected on off.
    private void ChangeTileSprites()
    {
        // get key if its 0 or 1. Change sprite of arrays
        // if no grid, assign non grid sprites
        if (PlayerPrefs.GetInt("Grid") == 1)
        {
            // This changes the prefabs' own sprites before any tile is instantiated, so every tile
            // PlaceTile creates inherits the chosen set. A Grid value of 1 picks gridded sprites;
            // any other value, including an unset key, picks plain ones.
            grid = Grid.Grid;
            for (int i = 0; i < tilePrefabs.Length; i++)
            {
                tilePrefabs[i].GetComponent<SpriteRenderer>().sprite = tileGrids[i];
            }
        }
        else
        {
            grid = Grid.Nogrid;
            for (int i = 0; i < tilePrefabs.Length; i++)
            {
                tilePrefabs[i].GetComponent<SpriteRenderer>().sprite = tileNoGrid[i];
            }
        }
    }

    // Decides whetere or not an environment object should be spawned
    private void GenerateEnvironment(int x, int y)
    {
        // Integer Range(0,100) gives 0 to 99. Values 0 to 1 (2%) pick type 1, 2 to 6 (5%) type 2,
        // 7 to 18 (12%) type 3, and 19 to 99 place nothing.
        int decideCreation = Random.Range(0, 100);
        int environmentObject = 0;

        // Get type of object that is going to be called
        if (decideCreation <= 1)
        {
            environmentObject = 1;
        }
        else if (decideCreation <= 6)
        {
            environmentObject = 2;
        }
        else if (decideCreation <= 18)
        {
            environmentObject = 3;
        }

        // Place that object from the array
       ResourceObjects environment  = null;
        switch (environmentObject)
        {
            case 1:
                // Range(0,23) gives 0 to 22, so prefab 0 is chosen 12 times in 23 and prefab 1 11
                // times in 23.
                decideCreation = Random.Range(0, 23);
                if (decideCreation % 2 == 0)
                {
                    environment = Instantiate(environmentPrefabs[0], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }
                else
                {
                    environment = Instantiate(environmentPrefabs[1], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }

                break;

            case 2:
                // Across 0 to 22, remainders 0, 1 and 2 each occur 6 times and remainder 3 occurs
                // 5 times, so prefab 7 is slightly rarer than prefabs 4 to 6.
                decideCreation = Random.Range(0, 23);
                if (decideCreation % 4 == 0)
                {
                    environment = Instantiate(environmentPrefabs[4], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }
                else if (decideCreation % 4 == 1)
                {
                    environment = Instantiate(environmentPrefabs[5], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                } else if(decideCreation % 4 == 2)
                {
                    environment = Instantiate(environmentPrefabs[6], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }
                else
                {
                    environment = Instantiate(environmentPrefabs[7], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }

                break;

            case 3:
                decideCreation = Random.Range(0, 23);
                if (decideCreation % 2 == 0)
                {
                    environment = Instantiate(environmentPrefabs[2], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }
                else
                {
                    environment = Instantiate(environmentPrefabs[3], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }

                break;
        }

    }

    /// <summary>
    /// Picks one of two prefabs per size by the parity of Range(0,23), then marks the tile
    /// unwalkable, which GenerateEnvironment does not do. Any environmentObject other than 1 or 2
    /// places nothing.
    /// </summary>
    private void PlaceCoconutTree(int environmentObject, int x, int y)
    {
        int decideCreation = Random.Range(0, 100);
        ResourceObjects environment = null;
        switch (environmentObject)
        {
            case 1:
                decideCreation = Random.Range(0, 23);
                if (decideCreation % 2 == 0)
                {
                    environment = Instantiate(environmentPrefabs[8], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }
                else
                {
                    environment = Instantiate(environmentPrefabs[9], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }

                Tiles[new Point(x, y)].GetComponent<TileScript>().walkable = false;

                break;

            case 2:
                decideCreation = Random.Range(0, 23);
                if (decideCreation % 2 == 0)
                {
                    environment = Instantiate(environmentPrefabs[10], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }
                else
                {
                    environment = Instantiate(environmentPrefabs[11], Tiles[new Point(x, y)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<ResourceObjects>();
                    environment.SetUp(new Point(x, y));
                }
                Tiles[new Point(x, y)].GetComponent<TileScript>().walkable = false;

                break;

        }
    }

    // switches between grid and no grid
    public void ChangeGrids(int type)
    {
        // A type of 1 switches to gridded sprites and 0 to plain ones. Other values, or a request
        // for the current state, do nothing. Each direct child of map must have a SpriteRenderer.
        // A sprite is swapped only when it matches an entry of the source array, and it takes the
        // same index in the other array, so children such as the ocean are left alone.
        GameObject[] tiles = new GameObject[map.childCount];

        for (int j = 0; j < map.childCount; j++)
        {
            tiles[j] = map.GetChild(j).gameObject;
        }

        if (type == 1)
        {
            if (grid != Grid.Grid)
            {
                grid = Grid.Grid;

                for (int i = 0; i < tiles.Length; i++)
                {
                    Sprite curSprite = tiles[i].gameObject.GetComponent<SpriteRenderer>().sprite;

                    for (int j = 0; j < tileNoGrid.Length; j++)
                    {
                        if (curSprite == tileNoGrid[j])
                        {
                            tiles[i].gameObject.GetComponent<SpriteRenderer>().sprite = tileGrids[j];
                        }
                    }
                }
            }
        }
        else if (type == 0)
        {
            if (grid != Grid.Nogrid)
            {
                grid = Grid.Nogrid;
                for (int i = 0; i < tiles.Length; i++)
                {
                    Sprite curSprite = tiles[i].gameObject.GetComponent<SpriteRenderer>().sprite;
                    for (int j = 0; j < tileGrids.Length; j++)
                    {
                        if (curSprite == tileGrids[j])
                        {
                            tiles[i].gameObject.GetComponent<SpriteRenderer>().sprite = tileNoGrid[j];
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// upperLimit is the smaller corner and lowerLimit the larger, and both are inclusive. SpawnHut
    /// passes (16,24) and (20,28), a 5x5 block. If either coordinate of upperLimit exceeds
    /// lowerLimit, nothing changes. Every tile in the rectangle gets the building change and has
    /// the remove flag of its tree and rock cleared.
    /// </summary>
    public void SetTileBuildStatus(Point upperLimit, Point lowerLimit, bool buildable)
    {
        for (int x = upperLimit.X; x <= lowerLimit.X; x++)
        {
            for (int y = upperLimit.Y; y <= lowerLimit.Y; y++)
            {
                Point newPoint = new Point(x, y);
                // if buildale is false
                // make the it so that towers cant be spawned ontop of it.

                if (buildable)
                {
                    Tiles[newPoint].RemoveBuildingFromTile();

                    // Only interior tiles, those not on the rectangle's edge, change trap and
                    // walkable. For the 5x5 hut block, that is the 3x3 from (17,25) to (19,27).
                    if (x != upperLimit.X && x != lowerLimit.X && y != upperLimit.Y && y != lowerLimit.Y)
                    {
                        Tiles[newPoint].trap = true;
                        Tiles[newPoint].walkable = true;                        
                    }
                }
                else
                {
                    Tiles[newPoint].SetBuildableToFalse();
                    if (x != upperLimit.X && x != lowerLimit.X && y != upperLimit.Y && y != lowerLimit.Y)
                    {
                        Tiles[newPoint].trap = false;
                    }

                }

                // remove remove from any obstacle
                if (Tiles[newPoint].myTree != null)
                    Tiles[newPoint].myTree.remove = false;
                if (Tiles[newPoint].myRock != null)
                    Tiles[newPoint].myRock.remove = false;
            }
        }
    }

    /// <summary>
    /// Reserves the block two tiles around hutPosition as unbuildable, then passes the hut the same
    /// -2 and +2 offsets.
    /// </summary>
    public void SpawnHut()
    {
        HutScript hutTile = Instantiate(Hut, Tiles[hutPosition].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<HutScript>();

        // Sorting order equals the hut's row, 26 with the default position.
        hutTile.gameObject.GetComponent<SpriteRenderer>().sortingOrder = hutPosition.Y;
        SetTileBuildStatus(new Point(hutPosition.X - 2, hutPosition.Y - 2), new Point(hutPosition.X + 2, hutPosition.Y + 2), false);

        hutTile.SetUp(hutPosition, new Point(-2, -2), new Point(2, 2));
    }


}
