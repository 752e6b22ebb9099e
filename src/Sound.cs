using UnityEngine;

/// <summary>
/// One named sound of AudioManager. The source is not set in the inspector: AudioManager.Awake
/// adds it and copies clip and loop into it.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;

    public float volume = 1f;
    public float volumeVariance = 0f;

    public float pitch = 1f;
    public float pitchVariance = 0f;

    public bool loop = false;

    public AudioSource source;
}
