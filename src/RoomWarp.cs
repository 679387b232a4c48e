/*
 * Hands out the serialized warp Transform to callers of GetWarpTransform.
 */
using UnityEngine;

public class RoomWarp : MonoBehaviour
{
    [SerializeField]
    private Transform warpTrans;
    public Transform GetWarpTransform()
    {
        return warpTrans;
    }
}
