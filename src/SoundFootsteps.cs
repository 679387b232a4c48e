using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one footstep echo per direction, each placed at and delayed by that direction's wall
/// distance.
/// </summary>
public class SoundFootsteps : MonoBehaviour
{


    public MdsWallSystem mdsWallSystem;

    public float footstepsDuration = 0.5f;
    float lastPlayedTime;
    float speedOfSound = 340.29f;
    public List<AudioClip> concres = new List<AudioClip>();
    public List<GameObject> audioSources = new List<GameObject>();
    int playIndex;
    Vector3 lastPalyedPos;
    float distanceBias = 1f;
    Vector3 tmpPos;
    GameObject tmpGameObject;
    AudioSource tmpAudioSource;
    void Start()
    {
    }
    private void Update()
    {
        if (lastPalyedPos != transform.position)
        {
            // A step plays only after moving more than 1 unit from where the last step played.
            // lastPalyedPos changes only when a step actually plays, so a rate-limited attempt
            // retries on later frames.
            if (Vector3.Distance(lastPalyedPos, transform.position) > 1f)
            {
                PlayFootSteps();
            }
        }
    }


    public void PlayFootSteps()
    {
        // At most one step every footstepsDuration seconds (0.5 s by default).
        if (lastPlayedTime > Time.timeSinceLevelLoad)
        {
            return;
        }

        lastPalyedPos = transform.position;
        for (int i = 0; i < audioSources.Count; i++)
        {
            // Each source takes the next clip in rotation, and playIndex carries over between
            // steps. concres must not be empty or the modulo throws.
            audioSources[i].GetComponent<AudioSource>().clip = concres[(playIndex++) % concres.Count];
        }

        // audioSources needs six entries in this order: down, left, right, forward, back, up. A
        // direction with a non-positive distance stays silent.
        if (mdsWallSystem.DistanceD > 0)
        {
            tmpPos = Vector3.zero;
            tmpGameObject = audioSources[0];
            // Offsets are from the parent's origin along this direction's axis, scaled by
            // distanceBias.
            tmpGameObject.transform.localPosition
                = new Vector3(
                    tmpPos.x,
                    tmpPos.y - (mdsWallSystem.DistanceD * distanceBias),
                    tmpPos.z
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            // Example: distance 30 gives 3 * log10(10) = 3. The result reaches 0 at 39, and Log10
            // gives -Infinity at 40.
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceD);
            // Delay is the travel time at 340.29 units/s, so 34.029 units gives 0.1 s.
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceD / speedOfSound);
        }
        if (mdsWallSystem.DistanceL > 0)
        {
            tmpPos = Vector3.zero;
            tmpGameObject = audioSources[1];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    tmpPos.x - (mdsWallSystem.DistanceL * distanceBias),
                    tmpPos.y,
                    tmpPos.z
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceL);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceL / speedOfSound);
        }
        if (mdsWallSystem.DistanceR > 0)
        {
            tmpPos = Vector3.zero;
            tmpGameObject = audioSources[2];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    tmpPos.x + (mdsWallSystem.DistanceR * distanceBias),
                    tmpPos.y,
                    tmpPos.z
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceR);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceR / speedOfSound);
        }
        if (mdsWallSystem.DistanceF > 0)
        {
            tmpPos = Vector3.zero;
            tmpGameObject = audioSources[3];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    tmpPos.x,
                    tmpPos.y,
                    tmpPos.z + (mdsWallSystem.DistanceF * distanceBias)
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceF);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceF / speedOfSound);
        }
        if (mdsWallSystem.DistanceB > 0)
        {
            tmpPos = Vector3.zero;
            tmpGameObject = audioSources[4];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    tmpPos.x,
                    tmpPos.y,
                    tmpPos.z - (mdsWallSystem.DistanceB * distanceBias)
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceB);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceB / speedOfSound);
        }
        if (mdsWallSystem.DistanceU > 0)
        {
            tmpPos = Vector3.zero;
            tmpGameObject = audioSources[5];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    tmpPos.x,
                    tmpPos.y + (mdsWallSystem.DistanceU * distanceBias),
                    tmpPos.z
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceU);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceU / speedOfSound);
        }
        // Set after scheduling so the rate limit counts from this step.
        lastPlayedTime = Time.timeSinceLevelLoad + footstepsDuration;
    }


}
