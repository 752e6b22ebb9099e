/*
 * Plays named game sounds, each through its own AudioSource that Awake adds to this object and
 * routes to one mixer group. Callers pick a sound by exact name, or by a substring for level
 * themes, frenzy effects and slice effects, in which case one match is chosen at random. Music
 * methods check saveState.musicOn and effect methods check saveState.soundEffectsOn before
 * playing. The last random level theme is kept in a static field so later calls can stop it or
 * lower its volume.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioMixerGroup mixerGroup;
    public Sound[] sounds;
    /// <summary>
    /// Set only by PlayRandomTheme; the menu theme is never stored here.
    /// </summary>
    private static Sound currentThemePlaying;
    public SaveState saveState; 

    void Awake()
    {
        if (instance != null)
        {
            // Destroy only takes effect at the end of the frame, so a duplicate still runs the
            // rest of Awake.
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        saveState = SaveManager.Instance.saveState;

        foreach (Sound s in sounds)
        {
            // Clip and loop are copied once here; volume and pitch are set again on every play.
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;

            s.source.outputAudioMixerGroup = mixerGroup;
        }
    }

    public void PlayMenuTheme()
    {
        if (!saveState.musicOn)
            return;
        // Looked up by exact, case-sensitive name.
        Sound s = Array.Find(sounds, item => item.name == "mainmenutheme");
        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }
        // Fixed volume, so the menu theme ignores the Sound's own volume and variance.
        s.source.volume = 1.4f;
        s.source.Play();
    }

    public void StopAllSounds()
    {
        foreach (var sound in sounds)
        {
            if (sound.source.isPlaying)
                sound.source.Stop();
        }
    }

    public void Play(string sound)
    {
        if (!saveState.soundEffectsOn)
            return;
        Sound s = Array.Find(sounds, item => item.name == sound); //lambda
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        // Each play scales the base by a random factor within plus or minus half the variance:
        // volume 0.8 with variance 0.2 gives 0.72 to 0.88.
        s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2f, s.volumeVariance / 2f));
        s.source.pitch = s.pitch * (1f + UnityEngine.Random.Range(-s.pitchVariance / 2f, s.pitchVariance / 2f));

        s.source.Play();
    }

    public void Stop(string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound); //lambda
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        s.source.Stop();
    }

    public void StopCurrentTheme()
    {
        // Stops only the track PlayRandomTheme last started.
        if(currentThemePlaying != null)
            if(currentThemePlaying.source.isPlaying)
            {
                currentThemePlaying.source.Stop();
            }
    }

    public void PlayRandomTheme()
    {
        if (!saveState.musicOn)
            return;
        
        // At least one sound name must contain "Level", or indexing the empty result throws.
        Sound[] tracks = Array.FindAll(sounds, item => item.name.Contains("Level"));
        // The integer overload excludes the upper bound, so any index from 0 to Length − 1 can
        // come up.
        int trackIndex = UnityEngine.Random.Range(0, tracks.Length);
        Sound track = tracks[trackIndex];

        track.source.volume = track.volume * (1f + UnityEngine.Random.Range(-track.volumeVariance / 2f, 
            track.volumeVariance / 2f));
        track.source.pitch = track.pitch * (1f + UnityEngine.Random.Range(-track.pitchVariance / 2f,
            track.pitchVariance / 2f));

        currentThemePlaying = track;

        track.source.Play();
    }

    public void ReduceCurrentThemeSound()
    {
        if(currentThemePlaying != null)
            currentThemePlaying.source.volume = 0.2f;
    }

    public void ReturnThemeVolumeToNormal()
    {
        if (currentThemePlaying != null)
            currentThemePlaying.source.volume = 1.0f;
    }

    public void LowerTheVolume(string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound); //lambda
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        s.source.volume = 0.2f;
    }

    public void ResetVolume(string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound); //lambda
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        s.source.volume = 1f;
    }

    public void PlayFrenzyEffect()
    {
        if (!saveState.soundEffectsOn)
            return;
        // Contains is case-sensitive, so only names with lowercase "frenzy" are candidates; one is
        // picked at random.
        Sound[] frenzySound = Array.FindAll(sounds, item => item.name.Contains("frenzy"));
        int randomFrenzySound = UnityEngine.Random.Range(0, frenzySound.Length);
        Sound frenzySoundPlay = frenzySound[randomFrenzySound];

        frenzySoundPlay.source.volume = frenzySoundPlay.volume * (1f + UnityEngine.Random.Range(
            -frenzySoundPlay.volumeVariance / 2f, frenzySoundPlay.volumeVariance / 2f));
        frenzySoundPlay.source.pitch = frenzySoundPlay.pitch * (1f + UnityEngine.Random.Range(
            -frenzySoundPlay.pitchVariance / 2f, frenzySoundPlay.pitchVariance / 2f));

        frenzySoundPlay.source.Play();
    }

    public void PlaySlicesEffect()
    {
        if (!saveState.soundEffectsOn)
            return;
        Sound[] slicesSound = Array.FindAll(sounds, item => item.name.Contains("slice"));
        int randomSliceSound = UnityEngine.Random.Range(0, slicesSound.Length);
        Sound sliceSoundPlay = slicesSound[randomSliceSound];

        sliceSoundPlay.source.volume = sliceSoundPlay.volume * (1f + UnityEngine.Random.Range(
            -sliceSoundPlay.volumeVariance / 2f, sliceSoundPlay.volumeVariance / 2f));
        sliceSoundPlay.source.pitch = sliceSoundPlay.pitch * (1f + UnityEngine.Random.Range(
            -sliceSoundPlay.pitchVariance / 2f, sliceSoundPlay.pitchVariance / 2f));

        sliceSoundPlay.source.Play();
    }

    public void PlayComboSound()
    {
        if (!saveState.soundEffectsOn)
            return;
        // An entry named exactly "combo" must exist, since the result is used without a null
        // check.
        Sound s = Array.Find(sounds, item => item.name == "combo");

        s.source.volume = 2f;
        s.source.Play();
    }
}
