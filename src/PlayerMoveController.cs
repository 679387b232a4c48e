/*
 * Moves its object to a given world position when asked.
 */
using UnityEngine;

public class PlayerMoveController : MonoBehaviour
{
    public void SetPlayerPos(Vector3 pos)
    {
        transform.position = pos;
    }
}
