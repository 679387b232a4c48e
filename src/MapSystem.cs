/*
 * Builds a grid level from comma-separated TextAssets in one of two modes chosen by createFlag. In
 * build mode it reads the map and no-entry grids and spawns a rotated tile prefab per cell, chosen
 * by how many of its four neighbours are open, then reads the item grid and spawns items.
 * Otherwise it reads the enemy grid, bakes the NavMesh on this object's NavMeshSurface and spawns
 * enemies with patrol points. Grid cell (x, y) sits at world (x·CreateOffset.x, 0,
 * y·CreateOffset.z), and GetData reads every cell outside mapSize as 0.
 */
using UnityEngine;
using UnityEngine.AI;
using Unity.AI.Navigation;

public class MapSystem : MonoBehaviour
{
    /// <summary>
    /// Spacing between cell centres; the y component never affects placement because height is
    /// always 0.
    /// </summary>
    [SerializeField] private Vector3 CreateOffset = new Vector3(5, 0, 5);

    /// <summary>
    /// Direction index d used throughout: 0 is grid y−1, 1 is x+1, 2 is y+1, 3 is x−1. Tiles turn
    /// 90·d degrees about world up, with direction 0 needing no turn.
    /// </summary>
    private Vector2Int[] moveTable = new Vector2Int[]
    {
        new Vector2Int( 0,  -1),//上
        new Vector2Int( 1,   0),//右
        new Vector2Int( 0,   1),//下
        new Vector2Int(-1,   0),//左
    };

    /// <summary>
    /// Width and height of every grid; each text file must hold at least width×height values.
    /// </summary>
    [SerializeField] private Vector2Int mapSize = new Vector2Int(8, 8);

    private enum ItemType : int
    {
        None = 0,
        Key0,
        Key1,
        Stone,
    }
    private enum MapType : int
    {
        None = 0,
        Road,
        Start,
        Goal,
        Door,
    }

    /// <summary>
    /// Grids are indexed [row y, column x].
    /// </summary>
    private int[,] mapData;
    /// <summary>
    /// Per-cell direction index 0–3 that counts as closed for that cell; any other value closes
    /// nothing, and a 0 closes direction 0.
    /// </summary>
    private int[,] notEntryData;
    private int[,] itemData;
    private int[,] enemyData;

    [SerializeField] private TextAsset mapText;
    [SerializeField] private TextAsset notEntryText;
    [SerializeField] private TextAsset itemText;
    [SerializeField] private TextAsset enemyMapText;

    [SerializeField] private Transform mapCreateTransform;
    [SerializeField] private Transform enemyCreateTransform;
    [SerializeField] private Transform itemCreateTransform;
    /// <summary>
    /// Indexed by use: 0 to 4 are road pieces with one to four openings, 5 is shared by start and
    /// goal, 6 is the door.
    /// </summary>
    [SerializeField] private GameObject[] mapObjects;
    [SerializeField] private GameObject[] itemObjects;
    [SerializeField] private GameObject   enemyObject;

    private GameObject[] SaveObjects;

    /// <summary>
    /// Patrol points per enemy: the first index is the enemy, the second the point, so at most four
    /// enemies of four points each. Unset slots stay Vector3.zero.
    /// </summary>
    private Vector3[,]  enemyMovePoint = new Vector3[4, 4];
    private Enemy       workEnemy;

    [SerializeField] private bool createFlag;


    private NavMeshSurface meshSurface;
    /// <summary>
    /// Runs in Awake, so the sound manager is started before any Start in the scene.
    /// </summary>
    private void Awake()
    {
        //サウンドマネージャー初期化
        SingletonMonoBehaviourFast<SoundManager>.Instance.GameStart();
    }


    // Start is called before the first frame update
    void Start()
    {
        meshSurface = GetComponent<NavMeshSurface>();

        // notEntryData is read before CreateMap because every neighbour test reads it, and the
        // tile builders read the mapData field rather than their parameter.
        if (createFlag)
        {
            mapData = new int[mapSize.y, mapSize.x];
            notEntryData = new int[mapSize.y, mapSize.x];
            ReadText(mapText.text, mapData);
            ReadText(notEntryText.text, notEntryData);
            CreateMap(mapData, mapObjects);
            itemData = new int[mapSize.y, mapSize.x];
            ReadText(itemText.text, itemData);
            CreateItem(itemData);
        }
        else
        {
            enemyData = new int[mapSize.y, mapSize.x];
            ReadText(enemyMapText.text, enemyData);

            // The NavMesh is baked before enemies spawn, so their NavMeshAgents have a surface to
            // be placed on.
            meshSurface.BuildNavMesh();
            SpawnEnemy(enemyData);
        }
    }
    /// <summary>
    /// ここを基本にマップの読み取りを行う。
    /// </summary>
    /// <param name="mapText"></param>
    /// <param name="data"></param>
    void ReadText(string mapText , int[,] data)
    {
        //TextAssetのTextとして入力された情報がdataに格納される
        string[] values = mapText.Split(new string[] { "," , "\n" } , System.StringSplitOptions.None);
        //カンマでSplitしてvaluesに格納
        for(int y = 0 ; y < mapSize.y ; y++)
        {
            for(int x = 0 ; x < mapSize.x ; x++)
            {
                // Values are taken row by row: on an 8-wide map cell (3, 2) is entry 19. Each of
                // the first width×height entries must parse as an integer; any after them are
                // ignored. int.Parse accepts a trailing carriage return, so CRLF lines still read.
                int n = y * mapSize.x + x;
                data[y , x] = int.Parse(values[n]); 
            }
        }
    }

    void CreateMap(int[,] data , GameObject[] objects)
    {
        for (int y = 0; y < mapSize.y; y++)
        {
            for (int x = 0; x < mapSize.x; x++)
            {
                //マップ座標にてマップオブジェクトを生成
                Vector2Int pos = new Vector2Int(x , y);

                // Values outside the enum match no case and spawn nothing.
                MapType map = (MapType)GetData(data, pos);
                switch (map)
                {
                    case MapType.None:
                        break;
                    case MapType.Road:
                        CreateRoad(pos);
                        break;
                    case MapType.Start:
                        CreateStartPos(pos);
                        break;
                    case MapType.Goal:
                        CreateGoalPos(pos);
                        break;
                    case MapType.Door:
                        CreateDoor(pos);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 道を生成する関数
    /// </summary>
    /// <param name="pos"></param>
    void CreateRoad(Vector2Int pos)
    {
        //壁判定
        int count = 0;
        bool[] branch = new bool[4];
        for (int d = 0; d < 4; d++)
        {
            Vector2Int dir = pos + moveTable[d];
            MapType map = (MapType)GetData(mapData, dir);
            // A neighbour counts as an opening when it is not None (outside the grid also reads as
            // None) and its direction is not this cell's closed direction.
            if (GetData(notEntryData, pos) != d && map != MapType.None)
            {
                count++;
                branch[d] = true;
            }
        }
        // E.g. with the default offset (5, 0, 5), cell (3, 2) lands at (15, 0, 10).
        Vector3 posWorld = new Vector3(pos.x * CreateOffset.x , 0 * CreateOffset.y , pos.y * CreateOffset.z);

        Quaternion rot = Quaternion.identity;
        Vector3 up = new Vector3(0, 1, 0);
        switch (count)
        {
            case 0:
                // A road with no openings is logged and gets no tile.
                Debug.LogError("CreateRoadエラー\n");
                break;
            case 1:
                for (int d = 0; d < 4; d++)
                {
                    if (branch[d])
                    {
                        // The one-opening piece turns 90·d toward its only opening; e.g. an
                        // opening at direction 3 turns it 270°.
                        rot = Quaternion.AngleAxis(90 * d, up) * rot;
                        Instantiate(mapObjects[0], posWorld, rot, mapCreateTransform);
                        break;
                    }
                }
                break;
            case 2:
                int n = -1;
                bool f = false;
                // Checks whether the two openings share parity (0 and 2, or 1 and 3), which makes
                // a straight. n records the parity of the first opening, and a second opening of
                // the same parity sets f. E.g. for openings 0 and 2, d=0 sets n=0 and d=2 matches.
                for (int d = 0; d < 4; d++)//離れた位置にあるか
                {
                    if (n == d % 2)
                    {
                        if (branch[d])
                        {
                            f = true;
                            break;
                        }
                    }
                    else
                    {
                        if (branch[d])
                        {
                            n = d % 2;
                        }
                    }
                }

                if (f)//対角線上に入口がある
                {
                    // A 0–2 straight turns 90°; a 1–3 straight keeps the default.
                    if (n % 2 == 0)
                    {
                        rot = Quaternion.AngleAxis(90, up) * rot;
                    }
                    Instantiate(mapObjects[1], posWorld, rot, mapCreateTransform);
                }
                else//入口が隣同士
                {

                    // Corners: 0+1 turns 180°, 1+2 turns −90°, 0+3 turns 90°, and 2+3 keeps the
                    // default.
                    if (branch[0] && branch[1])
                    {
                        rot = Quaternion.AngleAxis(180, up) * rot;
                    }
                    else if (branch[1] && branch[2])
                    {
                        rot = Quaternion.AngleAxis(-90, up) * rot;
                    }
                    else if (branch[0] && branch[3])
                    {
                        rot = Quaternion.AngleAxis(90, up) * rot;
                    }

                    Instantiate(mapObjects[2], posWorld, rot, mapCreateTransform);
                }
                break;
            case 3:
                // The T turns by its missing side: missing 1 turns 90°, 2 turns 180°, 3 turns
                // −90°, and missing 0 keeps the default because no branch matches.
                if (!branch[1])
                {
                    rot = Quaternion.AngleAxis(90, up) * rot;
                }
                else if (!branch[2])
                {
                    rot = Quaternion.AngleAxis(180, up) * rot;
                }
                else if (!branch[3])
                {
                    rot = Quaternion.AngleAxis(-90, up) * rot;
                }
                Instantiate(mapObjects[3], posWorld, rot, mapCreateTransform);
                break;
            case 4:
                Instantiate(mapObjects[4], posWorld, rot, mapCreateTransform);
                break;
        }
    }

    /// <summary>
    /// スタート生成
    /// </summary>
    /// <param name="pos"></param>
    void CreateStartPos(Vector2Int pos)
    {
        int dir = -1;
        // Faces the first opening in the order 0 to 3.
        for (int d = 0; d < 4; d++)
        {
            Vector2Int p = pos + moveTable[d];
            MapType map  = (MapType)GetData(mapData, p);
            if (GetData(notEntryData, pos) != d && map != MapType.None)
            {
                dir = d;
                break;
            }
        }
        Vector3 posWorld = new Vector3(pos.x * CreateOffset.x, 0 * CreateOffset.y, pos.y * CreateOffset.z);

        Quaternion rot = Quaternion.identity;
        Vector3 up = new Vector3(0, 1, 0);
        // With no opening, the start is logged and not spawned.
        if (dir == -1)
        {
            Debug.LogError("CreateDoorエラー\n");
            return;
        }
        rot = Quaternion.AngleAxis(90 * dir, up) * rot;

        Instantiate(mapObjects[5], posWorld, rot, mapCreateTransform);
    }

    /// <summary>
    /// ゴール生成
    /// </summary>
    /// <param name="pos"></param>
    void CreateGoalPos(Vector2Int pos)
    {
        int dir = -1;
        // Same rule as the start: it faces the first opening and uses the same prefab slot.
        for (int d = 0; d < 4; d++)
        {
            Vector2Int p = pos + moveTable[d];
            MapType map = (MapType)GetData(mapData, p);
            if (GetData(notEntryData, pos) != d && map != MapType.None)
            {
                dir = d;
                break;
            }
        }
        Vector3 posWorld = new Vector3(pos.x * CreateOffset.x, 0 * CreateOffset.y, pos.y * CreateOffset.z);

        Quaternion rot = Quaternion.identity;
        Vector3 up = new Vector3(0, 1, 0);
        if (dir == -1)
        {
            Debug.LogError("CreateDoorエラー\n");
            return;
        }
        rot = Quaternion.AngleAxis(90 * dir, up) * rot;

        Instantiate(mapObjects[5], posWorld, rot, mapCreateTransform);
    }

    /// <summary>
    /// ドアの生成
    /// </summary>
    /// <param name="pos"></param>
    void CreateDoor(Vector2Int pos)
    {
        int dir = -1;
        // Keeps the parity of the last opening found, so only the axis matters. Openings along y
        // (0 or 2) keep the default, and openings along x (1 or 3) turn −90°.
        for (int d = 0; d < 4; d++)
        {
            Vector2Int p = pos + moveTable[d];
            MapType map = (MapType)GetData(mapData, p);
            if (GetData(notEntryData, pos) != d && map != MapType.None)
            {
                dir = d % 2;
            }
        }
        Vector3 posWorld = new Vector3(pos.x * CreateOffset.x, 0 * CreateOffset.y, pos.y * CreateOffset.z);

        Quaternion rot = Quaternion.identity;
        Vector3 up = new Vector3(0, 1, 0);
        if (dir == -1)
        {
            Debug.LogError("CreateDoorエラー\n");
            return;
        }
        if(dir == 1)
        {
            rot = Quaternion.AngleAxis(-90, up) * rot;
        }

        Instantiate(mapObjects[6], posWorld, rot, mapCreateTransform);
    }

    void SpawnEnemy(int[,] data)
    {
        int enemyMax = -1;
        //enemyMovePointの作成
        for (int y = 0; y < mapSize.y; y++)
        {
            for (int x = 0; x < mapSize.x; x++)
            {
                Vector2Int pos = new Vector2Int(x, y);

                // Enemy cells hold two digits: the tens digit is the enemy number plus one, the
                // units digit is the point index. E.g. 23 gives enemy 1, point 3. Given the 4×4
                // table, valid values are 10–13, 20–23, 30–33 and 40–43.
                int s = GetData(data, pos);
                if (s == 0) continue;

                //0でない
                int bn = s % 10;
                int en = (s / 10)-1;

                // Every enemy from 0 up to the highest number seen is spawned.
                if(enemyMax < en)
                {
                    enemyMax = en;
                }
                Vector3 posWorld = new Vector3(x * CreateOffset.x, 0 * CreateOffset.y, y * CreateOffset.z);
                enemyMovePoint[en, bn] = posWorld;
            }
        }

        //敵の初期化
        for (int en = 0; en <= enemyMax; en++)
        {
            // Each enemy starts on its point 0.
            Vector3 posWorld = enemyMovePoint[en, 0];

            Quaternion rot = Quaternion.identity;
            GameObject g = Instantiate(enemyObject, posWorld, rot, enemyCreateTransform);
            workEnemy = g.GetComponent<Enemy>();
            for (int bn = 0; bn < enemyMovePoint.GetLength(1); bn++)
            {
                // Points are handed over in index order until the first zero slot. A point at cell
                // (0, 0) also maps to Vector3.zero and ends the list there.
                if (enemyMovePoint[en, bn] == Vector3.zero) break;
                workEnemy.SetPoint(enemyMovePoint[en, bn]);
            }
        }
    }
    void CreateItem(int[,] data)
    {
        for (int y = 0; y < mapSize.y; y++)
        {
            for (int x = 0; x < mapSize.x; x++)
            {
                Vector2Int pos = new Vector2Int(x, y);

                Vector3 posWorld = new Vector3(x * CreateOffset.x, 0 * CreateOffset.y, y * CreateOffset.z);

                ItemType item = (ItemType)GetData(data, pos);
                // Values 1, 2 and 3 pick itemObjects 0, 1 and 2; any other value spawns nothing.
                switch (item)
                {
                    case ItemType.None:
                        break;
                    case ItemType.Key0:
                        Instantiate(itemObjects[0], posWorld, Quaternion.identity, itemCreateTransform);
                        break;
                    case ItemType.Key1:
                        Instantiate(itemObjects[1], posWorld, Quaternion.identity, itemCreateTransform);
                        break;
                    case ItemType.Stone:
                        Instantiate(itemObjects[2], posWorld, Quaternion.identity, itemCreateTransform);
                        break;
                }
            }
        }
    }
    int GetData(int[,] data, Vector2Int pos)
    {
        // Out-of-range cells read as 0, which is None in the map, item and enemy grids, so edge
        // tiles see no opening past the border.
        if(pos.x < 0 || mapSize.x <= pos.x || pos.y < 0 || mapSize.y <= pos.y)
        {
            return 0;
        }
        return data[pos.y,pos.x];
    }

    // Update is called once per frame
    void Update()
    {

    }

}
