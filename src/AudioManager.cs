/*
 * Keeps one persistent sound player. At startup each Sound entry gets its own AudioSource, and
 * Play looks an entry up by name and plays it with randomized volume and pitch.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;


public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioMixerGroup mixerGroup;
    public Sound[] sounds;


    void Awake()
    {
        if (instance == null) { instance = this; } //如果instance为空，将this赋值给instance
        else if (instance != this) //有了instance之后，再有AudioManager类型的对象就会对比是否有重复，有则Destroy，避免重复
        {
            // A newer instance replaces the older one, so the most recently loaded AudioManager is
            // the one that survives.
            Destroy(instance.gameObject); //Destroy必须有参数，要删除什么东西
            instance = this;
        }

        DontDestroyOnLoad(gameObject);


        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
            s.source.outputAudioMixerGroup = mixerGroup;
        }
    }

    public void Play(string sound)
    {

        // Array.Find returns the first entry with a matching name, so later entries with the same
        // name are never played.
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }

        // Variance spreads the value evenly around the base; volume 0.75 with variance 0.1 gives a
        // value between 0.7125 and 0.7875.
        s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2f, s.volumeVariance / 2f));
        s.source.pitch = s.pitch * (1f + UnityEngine.Random.Range(-s.pitchVariance / 2f, s.pitchVariance / 2f));

        s.source.Play();
    }


}
