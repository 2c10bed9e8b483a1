/*
 * Holds the inspector-editable settings for one named sound; AudioManager fills source at startup
 * and applies volume and pitch with their variance.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public bool loop;
    public AudioMixerGroup mixerGroup;

    [HideInInspector]
    public AudioSource source;

    [Range(0f, 1f)]
    public float volume = 0.75f;
    [Range(0f, 1f)]
    public float volumeVariance = 0.1f;

    [Range(0.1f, 3f)]
    public float pitch = 1f;
    [Range(0f, 1f)]
    public float pitchVariance = 0.1f;
}
