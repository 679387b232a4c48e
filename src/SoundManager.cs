/*
 * Singleton that plays a looping title track on one source and sound effects on another, with
 * effect clips chosen by enum value; when TestSound is on, keys trigger each sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : SingletonMonoBehaviourFast<SoundManager>
{
    SoundFootsteps _soundFootsteps;
    public AudioSource bgmAudioSource;
    public AudioClip bgmTitleClip;
    public AudioSource seAudioSource;
    public List<AudioClip> seClips = new List<AudioClip>();
    public bool TestSound;
    int testSoundIndex;
    /// <summary>
    /// Each member's numeric value is used as the index into seClips, so the list must be filled in
    /// this order.
    /// </summary>
    public enum enum_se
    {
        SE_doorNotOpen,
        SE_doorOpen,
        SE_EnemyCaughtMe,
        SE_EnemyFoundMe,
        SE_gameStart,
        SE_pickupKey,
        SE_pickupRock,
        SE_putRock,
        SE_skillUp,
        SE_climbingStairs,
    }

    void Start()
    {
        _soundFootsteps = gameObject.GetComponent<SoundFootsteps>();
    }


    // Update is called once per frame
    void Update()
    {
        if (!TestSound) { return; }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            PlayTitle();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            GameStart();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Plays each effect clip in turn, wrapping around at seClips.Count.
            SoundManager.Instance.PlaySE((enum_se)(testSoundIndex++ % seClips.Count));
        }
        

    }

    public void PlayTitle()
    {
        bgmAudioSource.clip = bgmTitleClip;
        bgmAudioSource.loop = true;
        bgmAudioSource.Play();
    }

    public void GameStart()
    {
        bgmAudioSource.Stop();
        PlaySE(enum_se.SE_gameStart);
    }

    public void PlaySE(enum_se se)
    {
        // PlayOneShot lets several effects overlap on the one source without replacing its
        // assigned clip.
        seAudioSource.PlayOneShot(seClips[(int)se]);
    }

}
