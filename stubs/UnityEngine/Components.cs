// Stand-in for the Unity engine: sound, animation, navigation and physics. Nothing is heard or
// animated: each play prints one line. The navigation agent walks no path: it only measures the
// straight line to its destination.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        float volumeLevel = 1;
        public AudioClip clip;
        public bool loop;

        public float volume
        {
            get => volumeLevel;
            set => volumeLevel = Math.Clamp(value, 0, 1);
        }

        public void Play() => Print(clip, 0, loop);
        public void PlayDelayed(float delay) => Print(clip, delay, loop);
        public void PlayOneShot(AudioClip oneShot) => Print(oneShot, 0, false);
        public void Stop() => Console.WriteLine("stop " + clip?.name + " on " + gameObject.name);

        void Print(AudioClip played, float delay, bool looped) => Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "play {0} on {1} delay {2:F4} volume {3:F2} at {4}{5}", played?.name, gameObject.name, delay, volume, transform.position, looped ? " loop" : ""));
    }

    public class Animator : Component
    {
        /// <summary>
        /// This stub hashes with string.GetHashCode, which .NET can vary from run to run; Unity's
        /// StringToHash gives a name the same id in every run.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();

        /// <summary>
        /// Does nothing in this stub; Unity sets the trigger on the animator's controller.
        /// </summary>
        public void SetTrigger(int id)
        {
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);

        // Against the scene's axis-aligned BoxColliders on the mask's layers; a collider that holds
        // the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector3 d = direction.normalized;
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                Vector3 c = box.transform.position + box.center;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Along(origin - c, axis), v = Along(d, axis), half = Along(box.size, axis) / 2;
                    if (v == 0 && Math.Abs(o) > half)
                    {
                        far = float.NegativeInfinity;
                    }
                    else if (v != 0)
                    {
                        float t1 = (-half - o) / v, t2 = (half - o) / v;
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                }
                if (near > 0 && near <= far && near <= maxDistance && near < hitInfo.distance)
                {
                    hitInfo.distance = near;
                }
            }
            return hitInfo.distance != float.PositiveInfinity;
        }

        static float Along(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        bool hasDestination;
        Vector3 destination;
        public float radius = 0.5f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, destination) : 0;
        public Vector3 steeringTarget => hasDestination ? destination : transform.position;
    }
}

namespace Unity.AI.Navigation
{
    public class NavMeshSurface : UnityEngine.Component
    {
        /// <summary>
        /// Only prints a line; Unity's NavMeshSurface bakes a navigation mesh from the scene here.
        /// </summary>
        public void BuildNavMesh() => System.Console.WriteLine("NavMesh baked");
    }
}
