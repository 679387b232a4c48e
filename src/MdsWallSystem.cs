using UnityEngine;

/// <summary>
/// Each frame, the distance to the first collider down, left, right, forward, back and up along the
/// object's own axes; 0 where the ray hits nothing.
/// </summary>
public class MdsWallSystem : MonoBehaviour
{
    public float DistanceD { get; private set; }
    public float DistanceL { get; private set; }
    public float DistanceR { get; private set; }
    public float DistanceF { get; private set; }
    public float DistanceB { get; private set; }
    public float DistanceU { get; private set; }

    void Update()
    {
        DistanceD = Distance(-transform.up);
        DistanceL = Distance(-transform.right);
        DistanceR = Distance(transform.right);
        DistanceF = Distance(transform.forward);
        DistanceB = Distance(-transform.forward);
        DistanceU = Distance(transform.up);
    }

    float Distance(Vector3 dir)
    {
        RaycastHit hit;
        return Physics.Raycast(transform.position, dir, out hit) ? hit.distance : 0;
    }
}
