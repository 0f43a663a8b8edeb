/*
 * Plays music and sound effects loaded by name from Resources. Init keeps the object across scene
 * loads and adds two AudioSources: a looping one for BGM and one for effects. PlayBGM leaves a
 * clip that is already playing alone. PlaySE can wait in a coroutine before a one-shot, so effects
 * can overlap.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// BGMとSEを鳴らす。シーンをまたいで残る
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public AudioSource AttachBGMSource;
    public AudioSource AttachSESource;

    protected override void Init()
    {
        DontDestroyOnLoad(this.gameObject);
        AttachBGMSource = gameObject.AddComponent<AudioSource>();
        AttachBGMSource.loop = true;
        AttachSESource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayBGM(string name, float volume)
    {
        AudioClip clip = LoadClip("Audio/BGM/" + name);
        // 同じ曲が流れていればそのまま
        if (clip == null || (AttachBGMSource.isPlaying && AttachBGMSource.clip == clip))
        {
            return;
        }
        AttachBGMSource.clip = clip;
        AttachBGMSource.volume = volume;
        AttachBGMSource.Play();
    }

    public void PlaySE(string name, float delay = 0)
    {
        AudioClip clip = LoadClip("Audio/SE/" + name);
        if (clip != null)
        {
            StartCoroutine(PlaySEAfter(clip, delay));
        }
    }

    IEnumerator PlaySEAfter(AudioClip clip, float delay)
    {
        if (delay > 0)
        {
            // WaitForSeconds counts scaled time, so with a time scale of zero a delayed effect
            // never plays.
            yield return new WaitForSeconds(delay);
        }
        AttachSESource.PlayOneShot(clip);
    }

    private AudioClip LoadClip(string path)
    {
        AudioClip clip = Resources.Load(path) as AudioClip;
        if (clip == null)
        {
            Debug.LogError(path + " is nothing");
        }
        return clip;
    }
}
