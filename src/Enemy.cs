/*
 * Patrols a NavMesh route through points handed in by SetPoint, and each frame looks for the
 * object named Player inside a view cone. When the player is in sight and unobstructed, it starts
 * chasing and hands InspectionGameManager a player reset plus SceneReset as a callback. The
 * NavMeshAgent plans the route, but Move turns and advances the transform itself toward the
 * agent's steering target, stopping to turn in place when the heading is too far off. resetFlag is
 * the shared chase state: Search sets it, Update stops advancing the patrol while it is set, and
 * SceneReset clears it.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class Enemy : MonoBehaviour
{
    [SerializeField] private Transform target;

    /// <summary>
    /// Fixed capacity of ten patrol points; SetPoint fills slots in order and pointMax counts those
    /// filled, so callers must add no more than ten.
    /// </summary>
    private Vector3[] movePoints = new Vector3[10];
    private int         pointMax;
    private NavMeshAgent meshAgent;
    private Animator     animator;
    [SerializeField]
    private float        rotSpeed = 90f;
    private static readonly int moveId     = Animator.StringToHash("Move");
    //ダッシュorAttack
    private static readonly int moveFastId = Animator.StringToHash("MoveFast");
    private static readonly int attackId   = Animator.StringToHash("Attack");
    //!ダッシュor攻撃

    [SerializeField]
    private float turnDot;
    /// <summary>
    /// Dot threshold above which the enemy walks forward. It starts at 0, so at first any heading
    /// less than 90° off the path lets it walk; Move then switches it between 0.99 and turnDot.
    /// </summary>
    private float moveDot;

    [SerializeField]
    private float[] searchLengthOffset = new float[3];

    [SerializeField] 
    private LayerMask hitCheckLayer;

    private Vector3 startPos = Vector3.zero;
    private Vector3 playerStartPos = Vector3.zero;
    private PlayerMoveController player;

    [SerializeField]
    private float speed        = 3.5f;     // 移動スピード
    [SerializeField]
    private float turnSpeed    = 180f;     // 旋回スピード
    [SerializeField]
    private float searchRange  = 45f;      // 索敵範囲(片方)   
    [SerializeField]
    private float searchLength = 10f;      // 索敵距離

    /// <summary>
    /// True while chasing after a sighting; it blocks patrol advancement in Update and picks the
    /// fast animation in Move.
    /// </summary>
    private bool  resetFlag = false;
    private int   pointNo   = 0;

    public void SetPoint(Vector3 pointPos)
    {
        movePoints[pointMax] = pointPos;
        pointMax++;
    }

    void Start()
    {
        meshAgent = GetComponent<NavMeshAgent>();    // メッシュエージェント取得
        animator  = GetComponent<Animator>();        // アニメーター取得

        // These lookups need a scene object named exactly Player and one named StartPos; the
        // StartPos position is where the player is put back after being caught.
        target = GameObject.Find("Player").GetComponent<Transform>();
        player = GameObject.Find("Player").GetComponent<PlayerMoveController>();
        playerStartPos = GameObject.Find("StartPos").GetComponent<Transform>().position;
        startPos = transform.position;
    }

    void Update()
    {
        //難易度によって範囲変更
        int level = SingletonMonoBehaviour<InspectionGameManager>.Instance.enemyViewLevel - 1;
        // enemyViewLevel is read as 1-based and turned into an index, so with three offsets it
        // must be 1 to 3; e.g. level 2 uses searchLengthOffset[1]. This overwrites the serialized
        // searchLength every frame.
        searchLength = searchLengthOffset[level];

        // 移動処理
        if (meshAgent.radius > meshAgent.remainingDistance && !resetFlag)
        {
            // Advances once the agent is within its own radius of the current point; skipped while
            // chasing so the agent keeps the player as its destination.
            NextPoint();
        }
        Move();

        //　索敵
        Search();
    }
    /// <summary>
    /// 索敵処理
    /// </summary>
    void Search()
    {
        Vector3 vec = transform.position;
        vec.y += meshAgent.radius;  // 高さ調整

        // ターゲットとの距離
        float length = (target.position - vec).magnitude;
        if (length < searchLength)
        {
            // 索敵範囲(仮)を超えていないか…
            // ターゲットとの差分・高さ情報消す・正規化
            Vector3 dir = (target.position - vec);
            // The angle test ignores height, so searchRange is a half-angle on the ground plane; a
            // player 30° to the side passes with searchRange 45, giving a 90° cone in all.
            dir.y = 0;
            dir = dir.normalized;
            // 前方の単位上方向と索敵対象方向の角度が指定値以下なら
            if (Vector3.Angle(transform.forward, dir) < searchRange) // forward = 前方単位方向
            {
                //壁に当たっているかを判定
                dir = target.position - vec;
                Debug.DrawRay(vec,dir,Color.green);
                // The ray starts at the pivot, not the raised point, and runs the full
                // eye-to-target distance; any collider on hitCheckLayer in between hides the
                // player.
                if (!Physics.Raycast(transform.position,dir, length , hitCheckLayer))
                {
                    animator.SetTrigger(moveFastId);
                    meshAgent.SetDestination(target.position);
                    // Set so the next Update no longer advances the patrol; SceneReset is the only
                    // place it is cleared.
                    resetFlag = true;
                    SingletonMonoBehaviourFast<SoundManager>.Instance.PlaySE(SoundManager.enum_se.SE_EnemyCaughtMe);
                    // The player reset is handed over as a closure, and SceneReset as the callback
                    // for this enemy's own reset.
                    SingletonMonoBehaviour<InspectionGameManager>.Instance.SetResetPlayerAction(() => { player.SetPlayerPos(playerStartPos); });
                    SingletonMonoBehaviour<InspectionGameManager>.Instance.SetIsFinding(true, SceneReset);
                }
            }

        }
    }
    /// <summary>
    /// NextPoint
    /// </summary>
    private void NextPoint()
    {
        // Wraps to 0 after the last point. An enemy given no points stays where it is.
        if (pointMax == 0) return;
        pointNo     = (pointNo + 1) % pointMax;
        meshAgent.SetDestination(movePoints[pointNo]);
    }

    /// <summary>
    /// 旋回・前進処理
    /// </summary>
    void Move()
    {
        // オブジェクトと探査目標との差分（方向ベクトル「マイナスあり」）を求める
        // 差分・Y座標消去（オブジェクトと同じ高さへ）・正規化（距離情報無し
        Vector3 dir = meshAgent.steeringTarget - transform.position;
        dir.y = 0;
        dir = dir.normalized;

        // Normalizing gives zero when the steering target is level with the enemy's own position,
        // and LookRotation needs a non-zero direction.
        if (dir == Vector3.zero)
        {
            return;
        }

        // 向くべき方向(クォータニオン)を出す
        Quaternion targetRotation = Quaternion.LookRotation(dir);
        // 時間差で向くべき方向へ回転する
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotSpeed * Time.deltaTime);

        // 端末の向き
        Vector3 deviceDir = transform.forward;
        // 端末の角度と目標の角度を比較(同じ向きで内積1)
        float dot = Vector3.Dot(dir,deviceDir);

        // Turn/walk hysteresis: when the path bends past the turnDot angle, the enemy stands and
        // turns at turnSpeed until it faces within about 8° (dot 0.99). It then walks with the
        // threshold back at turnDot and rotation at 90°/s. E.g. with turnDot 0.5, a 70° bend (dot
        // 0.34) stops it.
        if (dot < turnDot)
        {
            moveDot  = 0.99f;
            rotSpeed = turnSpeed;
        }
        if (dot > moveDot)
        {
            // 向きが合っていたら前進
            transform.position += transform.forward * speed * Time.deltaTime;
            moveDot = turnDot;
            rotSpeed = 90;
            if(!resetFlag)animator.SetTrigger(moveId);
        }
        // While chasing, the fast trigger is set every frame whether or not the enemy moved.
        if (resetFlag) animator.SetTrigger(moveFastId);
    }
    void SceneReset()
    {
        transform.position = startPos;
        pointNo = 0;
        resetFlag = false;
        animator.SetTrigger(moveId);
        // pointNo was reset to 0, so this heads for movePoints[1], or movePoints[0] when there is
        // only one point.
        NextPoint();
    }
}
