using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// The single kept instance, set by the first SoundManager to wake.
    /// </summary>
    public static SoundManager Instance = null;

	public AudioSource musicSource;
    //Drag a reference to the audio source which will play the sound effects.
    public AudioSource soundSource;
    public AudioSource levelEndSound;
    public AudioClip btnClick;
    private AudioSource[] allAudioSources;

    void Awake()
    {
		//Check if instance already exists
		if (Instance == null)
		{
			//if not, set instance to this
			Instance = this;
		}

		//If instance already exists and it's not this:
		else if (Instance != this)
		{
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a SoundManager.
			Destroy(gameObject);
		}

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);

    }

    //Play the clip you pass in as a one off, mainly for sound effects, for music, use the loop bool below.
    public void PlayOneShot(AudioClip clip)
    {
        soundSource.PlayOneShot (clip);
    }

    public void PlayBtnClickSound()
    {
        soundSource.PlayOneShot (btnClick);
    }

    public void PlayLoop(AudioClip clip)
    {
        soundSource.clip = clip;
        soundSource.Play ();
    }

    public void PlayLevelEndSound(AudioClip clip)
    {
		// Music is muted, not stopped; PlayMusic or PlayAllAudio lift the mute again.
		musicSource.mute = true;
        levelEndSound.mute = false;
        levelEndSound.clip = clip;
        levelEndSound.Play();
    }

    public void StopLevelEndSound()
    {
        // Clearing the clip means a later Play on this source stays silent until a new clip is
        // set.
        levelEndSound.clip = null;
        levelEndSound.Stop();
    }

    public void StopLoop()
    {
        soundSource.Stop();
        soundSource.clip = null;
    }

	public void PlayMusic(AudioClip clip)
	{
        musicSource.mute = false;
		musicSource.clip = clip;
		musicSource.Play ();
	}

    public void StopMusic()
	{
		musicSource.clip = null;
		musicSource.Stop();
	}

    public void PlayAllAudio()
    {
        // Only active sources loaded now are found, so sources created later keep their own mute
        // state.
        allAudioSources = FindObjectsOfType<AudioSource>();
        foreach(AudioSource audioSource in allAudioSources)
        {
            audioSource.mute = false;
            // The three named sources are set inside the loop, so they change only when at least
            // one active AudioSource is found.
            musicSource.mute = false;
            soundSource.mute = false;
            levelEndSound.mute = false;
        }

    }

    public void StopAllAudio()
    {
        allAudioSources = FindObjectsOfType<AudioSource>();
        foreach(AudioSource audioSource in allAudioSources)
        {
            audioSource.mute = true;
            musicSource.mute = true;
            soundSource.mute = true;
            levelEndSound.mute = true;
        }
    }

    public void EnableAudioListener(bool enabled)
    {
        // Turning off every active listener silences all output, whatever each source's mute
        // state.
        AudioListener[] allAudioListeners = FindObjectsOfType<AudioListener>();
        foreach(AudioListener audioListener in allAudioListeners)
        {
            audioListener.enabled = enabled;
        }
    }

}
