/*
 * Plays one-shot sounds on throwaway objects. PlayAudio creates a GameObject with an AudioSource
 * and starts the clip, and a coroutine polls it each frame and destroys the object once it stops.
 * Instance is set in Awake, so the last AudioManager to wake is the one used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioClip fireHit;
    public AudioClip waterHit;
    public AudioClip natureHit;

    private void Awake()
    {
        Instance = this;
    }

    public void PlayAudio(AudioClip clip)
    {
        GameObject tempSource = new GameObject();
        AudioSource tempAS = tempSource.AddComponent<AudioSource>();

        tempAS.clip = clip;
        tempAS.Play();

        StartCoroutine(WaitForAudioEnd(tempAS));
    }

    IEnumerator WaitForAudioEnd(AudioSource source)
    {
        while (true)
        {
            if (!source.isPlaying)
            {
                Destroy(source.gameObject);
                break;
            }
            yield return null;
        }
    }
}
