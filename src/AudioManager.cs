/*
 * Keeps one sound player that survives scene loads. The first instance gives each Sound entry its
 * own AudioSource with its clip, volume, pitch and loop settings, and later copies destroy
 * themselves. Play then looks sounds up by name.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds; 
    public static AudioManager instance; 

    void Awake()
    {
        if (instance == null) 
            instance = this; 
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        foreach (Sound s in sounds) 
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    private void Start() {
        // Only the kept instance starts the two background sounds.
        if (instance != this) return;
        Play("Ambiance"); 
        Play("Cave");
    }

    public void Play(string name) 
    {
        // Array.Find returns the first match, so with duplicate names only the first entry ever
        // plays.
        Sound s = Array.Find(sounds, sound => sound.name == name); 
        if (s == null) 
        {
            Debug.LogWarning("Sound: " + name + " not found!"); 
            return;
        }
        s.source.Play();
    }
}
