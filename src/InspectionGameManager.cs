using System;
using UnityEngine;

public class InspectionGameManager : SingletonMonoBehaviour<InspectionGameManager>
{
    /// <summary>
    /// 難易度。1から数える: level 1 reads Enemy.searchLengthOffset[0].
    /// </summary>
    public int enemyViewLevel = 1;

    [SerializeField]
    private float findingTime = 1f;     // 見つかってからリセットまでの時間

    private bool   isFinding;
    private float  findingTimer;
    private Action resetPlayerAction;
    private Action findingCallback;

    public void SetResetPlayerAction(Action action)
    {
        resetPlayerAction = action;
    }

    /// <summary>
    /// Starts the wait after the player is found. Calls while waiting do not restart it.
    /// </summary>
    public void SetIsFinding(bool finding, Action callback)
    {
        if (isFinding)
        {
            return;
        }
        isFinding = finding;
        findingTimer = 0;
        findingCallback = callback;
    }

    void Update()
    {
        if (!isFinding)
        {
            return;
        }
        findingTimer += Time.deltaTime;
        if (findingTimer < findingTime)
        {
            return;
        }
        // 待ち時間が過ぎたらプレイヤーと敵を戻す
        isFinding = false;
        resetPlayerAction?.Invoke();
        findingCallback?.Invoke();
    }
}
