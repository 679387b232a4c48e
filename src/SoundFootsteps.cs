/*
 * Plays footstep sounds from six directions once the object has moved far enough and a cooldown
 * has passed. Update watches the distance from lastPlayedPos and calls PlayFootSteps.
 * PlayFootSteps gives every audio source the next clip in rotation. Then, for each direction whose
 * distance from mdsWallSystem is positive, it moves that source out along its axis, sets a volume
 * from the distance and starts it after a delay set by the distance. lastPlayedPos and
 * lastPlayedTime are updated only when a step actually plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundFootsteps : MonoBehaviour
{


    public MdsWallSystem mdsWallSystem;

    public float footstepsDuration = 0.5f;
    /// <summary>
    /// Time since level load before which PlayFootSteps refuses to play; it starts at 0, so the
    /// first call is never blocked by it.
    /// </summary>
    float lastPlayedTime;
    /// <summary>
    /// Speed of sound in air in metres per second, used to turn each distance into a start delay.
    /// </summary>
    float speedOfSound = 340.29f;
    public List<AudioClip> concres = new List<AudioClip>();
    public List<GameObject> audioSources = new List<GameObject>();
    /// <summary>
    /// Running counter into concres, advanced once per source on every step so consecutive sources
    /// and steps take consecutive clips.
    /// </summary>
    int playIndex;
    Vector3 lastPlayedPos;
    /// <summary>
    /// Scales how far out each source is placed relative to its distance; at 1 the offset equals
    /// the distance.
    /// </summary>
    float distanceBias = 1f;
    GameObject tmpGameObject;
    AudioSource tmpAudioSource;
    void Start()
    {
    }
    private void Update()
    {
        if (lastPlayedPos != transform.position)
        {
            // A step plays only after moving more than 1 unit from where the last step played.
            // lastPlayedPos changes only when a step actually plays, so a rate-limited attempt
            // retries on later frames.
            if (Vector3.Distance(lastPlayedPos, transform.position) > 1f)
            {
                PlayFootSteps();
            }
        }
    }


    public void PlayFootSteps()
    {
        // Cooldown check: while the previous step's time plus footstepsDuration is still ahead,
        // nothing plays and lastPlayedPos stays as it was.
        if (lastPlayedTime > Time.timeSinceLevelLoad)
        {
            return;
        }

        lastPlayedPos = transform.position;
        for (int i = 0; i < audioSources.Count; i++)
        {
            // With 4 clips and 6 sources the first step assigns clips 0,1,2,3,0,1, and the next
            // step starts at 6 % 4 = 2. concres must not be empty, and audioSources needs at least
            // six entries for the indexed blocks below.
            audioSources[i].GetComponent<AudioSource>().clip = concres[(playIndex++) % concres.Count];
        }

        // Each block below handles one direction with a fixed source index: 0 down, 1 left, 2
        // right, 3 forward, 4 back, 5 up. A distance of zero or less leaves that source silent for
        // this step.
        if (mdsWallSystem.DistanceD > 0)
        {
            tmpGameObject = audioSources[0];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    0,
                    -mdsWallSystem.DistanceD * distanceBias,
                    0
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            // Volume shrinks as the distance grows: a distance of 10 gives 3 × log10(30) ≈ 4.43,
            // and a distance of 30 gives 3 × log10(10) = 3.
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceD);
            // The delay is the travel time at speedOfSound, so a distance of 34.029 starts the
            // clip 0.1 s later.
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceD / speedOfSound);
        }
        if (mdsWallSystem.DistanceL > 0)
        {
            tmpGameObject = audioSources[1];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    -mdsWallSystem.DistanceL * distanceBias,
                    0,
                    0
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceL);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceL / speedOfSound);
        }
        if (mdsWallSystem.DistanceR > 0)
        {
            tmpGameObject = audioSources[2];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    mdsWallSystem.DistanceR * distanceBias,
                    0,
                    0
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceR);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceR / speedOfSound);
        }
        if (mdsWallSystem.DistanceF > 0)
        {
            tmpGameObject = audioSources[3];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    0,
                    0,
                    mdsWallSystem.DistanceF * distanceBias
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceF);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceF / speedOfSound);
        }
        if (mdsWallSystem.DistanceB > 0)
        {
            tmpGameObject = audioSources[4];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    0,
                    0,
                    -mdsWallSystem.DistanceB * distanceBias
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceB);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceB / speedOfSound);
        }
        if (mdsWallSystem.DistanceU > 0)
        {
            tmpGameObject = audioSources[5];
            tmpGameObject.transform.localPosition
                = new Vector3(
                    0,
                    mdsWallSystem.DistanceU * distanceBias,
                    0
                    );
            tmpAudioSource = tmpGameObject.GetComponent<AudioSource>();
            tmpAudioSource.volume = 3f * Mathf.Log10(40f - mdsWallSystem.DistanceU);
            tmpAudioSource.PlayDelayed(mdsWallSystem.DistanceU / speedOfSound);
        }
        // The cooldown starts when the sounds are scheduled, so with the default 0.5 no new step
        // plays within half a second even if the object keeps moving.
        lastPlayedTime = Time.timeSinceLevelLoad + footstepsDuration;
    }


}
