using UnityEngine;
using System.Collections;
using UnityEngine.Analytics;

/// <summary>
/// The sound types.
/// </summary>
public enum SoundType
{
    Music,
    Effects,
    Ambience,
    LoopedFX
}

/// <summary>
/// Sound manager is the principal class in charge of sound reproduction in the game.
/// It can play music, noise effects or looped sounds. Could independently play effects with pitch, randomization and choosing different channels for simoultaneous noises and more.
/// All the audio feeding process is controlled by the AudioSource in charge of it, for example efxSource in charge of sound effects and musicSource the same for the music.
/// 
/// Sound Manageris implemented as a singleton structure that means its visible from other classes while it maintains a unique class.
/// 
/// </summary>
public class SoundManager : MonoBehaviour
{
    //Once tey have ended the slowDown effect on the playing AudioSourceOriginal; of SE or MUSIC)
    //Reset the pitch of each AudioSource.
    private float originalMusicPitch;
    private float originalAmbiencePitch;

    //Control of the different volume  controllers.
    private bool efxMuted;
    private bool musicMuted;

    //Variables used in the management of the transition betwen boss musics and the main soundtracks.
    private float previousMusicVolume;
    private float previousTime;
    private AudioClip previousClip;
    private AudioClip nextClip;

    //Single instance of the Sound Manager.
    private static SoundManager instance = null;

    // Public property to get the instance
    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField]
    [Tooltip("Container object with a lot of AudioSources for manage the sound Effects.")]
    private GameObject efxSourcesContainer;
    private AudioSource[] efxSource;

    [SerializeField]
    [Tooltip("Container for sound effects but looped.")]
    private AudioSource loopingEfxSource;

    [Tooltip("Drag a reference to the audio source which will play the music.")]
    [SerializeField]
    private AudioSource musicSource;

    [Tooltip("Drag a reference to the audio source which will play the ambience music/effects.")]
    [SerializeField]
    private AudioSource ambienceMusicSource;

    [Tooltip("Base musics for the primary music source.")]
    [SerializeField]
    private AudioClip[] musics;

    [Tooltip("Ambience sound track.")]
    [SerializeField]
    private AudioClip ambient_music;

    [Tooltip("Music for boss appareance")]
    [SerializeField]
    private AudioClip boss_music;

    [Tooltip("Buttons which has to change on order to the volume, in this case of music.")]
    [SerializeField]
    private GameObject[] musicButtons;

    [SerializeField]
    private GameObject[] effectsButtons;

    [SerializeField]
    private GameObject[] musicOffButtons;

    [SerializeField]
    private GameObject[] effectsOffButtons;



    [SerializeField]
    private float lowPitchRange = 0.95f;              //The lowest a sound effect will be randomly pitched.

    [SerializeField]
    private float highPitchRange = 1.05f;             //The highest a sound effect will be randomly pitched.

    private int actualNote = -2;


    // Use this for initialization.
    private void Awake()
    {
        //Check if there is already an instance of SoundManager
        if (instance != null && instance != this)
        {
            //if instance already exists and it's not this:
            //Destroy this gameObject so that there aren't more than one SoundManager.
            Destroy(gameObject);
            return;
        }

        instance = this;

        // Every AudioSource on the container becomes an effects channel; checkAvailableChannel and
        // SaveData assume at least one exists.
        efxSource = efxSourcesContainer.GetComponents<AudioSource>();

        LoadData();
    }

    private void Start()
    {


        Reset();
    }

    /// <summary>
    /// Load all SoundManager variables and controllers.
    /// </summary>
    private void LoadData()
    {
        if (PlayerPrefs.HasKey("MusicVolume"))
            setMusicVolume(PlayerPrefs.GetFloat("MusicVolume")) ;
        else
            setMusicVolume(1.0f);

        if (PlayerPrefs.HasKey("EffectsVolume"))
            setEffectsVolume(PlayerPrefs.GetFloat("EffectsVolume"));
        else
            setEffectsVolume(1.0f) ;
    }

    /// <summary>
    /// Save all SoundManager variables and values into the PlayerPrefs.
    /// </summary>
    /// <param name="type">The sound type.</param>
    private void SaveData(SoundType type)
    {
        switch (type)
        {
            case SoundType.Music:
                PlayerPrefs.SetFloat("MusicVolume", musicSource.volume);
                break;

            case SoundType.Effects:
                PlayerPrefs.SetFloat("EffectsVolume", efxSource[0].volume);
                break;
        }
    }

    #region Sound Manager Functions

    /// <summary>
    /// Sets the volume of the music source in order to set mute passing 0.0f as param.
    /// Same for the ambience music source
    /// </summary>
    /// <param name="vol">Volume.</param>
    public void setMusicVolume(float vol) {
        // Zero or below counts as muted; unmuting restarts the music because muting does not stop
        // it.
        if (vol > 0.0f) {
            // The activation event is only sent when the previous volume was exactly zero.
            if(musicSource.volume == 0.0f) Analytics.CustomEvent("MusicActivated");
            for (int i = 0; i < musicButtons.Length; i++)
                musicButtons[i].SetActive(true);

            for (int i = 0; i < musicOffButtons.Length; i++)
                musicOffButtons[i].SetActive(false);

            musicMuted = false;
            musicSource.Play();
        }
		else{
            Analytics.CustomEvent("MusicMuted");
            for (int i = 0; i < musicButtons.Length; i++)
                musicButtons[i].SetActive(false);

            for (int i = 0; i < musicOffButtons.Length; i++)
                musicOffButtons[i].SetActive(true);

            musicMuted = true;
        }

        // Any running fade is cancelled so it cannot override the volume set here.
        CancelAllInvokes();

        musicSource.volume = vol;
        // Ambience always follows the music at 20 percent, e.g. a music volume of 0.5 gives 0.1.
        ambienceMusicSource.volume = 0.20f * vol;

        // SaveData reads the volume back from the source, so it must come after the assignment
        // above.
        SaveData(SoundType.Music);
	}


    /// <summary>
    /// Sets the volume of the Effects sound sources in order to set mute passing 0.0f as param.
    /// </summary>
    /// <param name="vol">Volume.</param>
    public void setEffectsVolume(float vol) {
        if (vol > 0.0f) {
            // The looping source's volume is used as the previous effects volume because it always
            // tracks the effects setting.
            if (loopingEfxSource.volume == 0.0f) Analytics.CustomEvent("SoundsActivated");
            for (int i = 0; i < effectsButtons.Length; i++)
                effectsButtons[i].SetActive(true);

            for (int i = 0; i < effectsOffButtons.Length; i++)
                effectsOffButtons[i].SetActive(false);

            efxMuted = false;
        } else {
            Analytics.CustomEvent("SoundsMuted");
            for (int i = 0; i < effectsButtons.Length; i++)
                effectsButtons[i].SetActive(false);

            for (int i = 0; i < effectsOffButtons.Length; i++)
                effectsOffButtons[i].SetActive(true);

            efxMuted = true;
        }
        
        for (int i = 0; i < efxSource.Length; i++)
            efxSource[i].volume = vol;
        loopingEfxSource.volume = vol;

        // Saved from efxSource[0], which holds the slider value only until PlaySingle changes that
        // channel's volume.
        SaveData(SoundType.Effects);
	}

    /// <summary>
    /// Reset the different soundtracks and the sound sources which are being played.
    /// </summary>
    public void Reset() {

        StopMusic();
        StopLoopSfx();
        StopSfx();

        // Pitch is restored before new tracks are chosen, so a slowdown from the last run does not
        // carry over.
        resetTimeOfMusic();

        StopMusic();
        RandomizeMusic(musics);
        RandomizeAmbienceMusic(new AudioClip[]{ambient_music});
    }

    /// <summary>
    /// Plays the single sfx.
    /// Play the sound effect to the selected volume and with the varaiations mentioned in the form.
    /// Also could delay the ASAP time fron the play call
    /// </summary>
    /// <param name="clip">Sound to execute.</param>
    /// <param name="volume">Volume.</param>
    /// <param name="randomPitch">If set to <c>true</c> random pitch.</param>
    public void PlaySingle(AudioClip clip, float volume = 50, bool randomPitch = false, float delay = 0.0f) {

        if (delay > 0.0f)
        {
            StartCoroutine(PlaySingleDelayed(clip, volume, randomPitch, delay));
        }
        else {
            int channel = 0;
            if (clip != null && !efxMuted) {
                channel = checkAvailableChannel(channel);
                efxSource[channel].clip = clip;
                if (randomPitch) {
                    efxSource[channel].pitch = Random.Range(0.85f, 1.15f);
                } else {
                    efxSource[channel].pitch = 1f;
                }
                // Volume is given on a 0 to 100 scale; the default 50 plays at 0.5 and replaces
                // the channel's global effects volume.
                efxSource[channel].volume = volume / 100f;
                efxSource[channel].Play();
            }
        }
    }

    /// <summary>
    /// Coroutine used specifically to execute the play fx calls in a delay time in order to maintain a easy to play the sounds in thw whole class.
    /// </summary>
    /// <returns>The single delayed.</returns>
    /// <param name="clip">Clip.</param>
    /// <param name="volume">Volume.</param>
    /// <param name="randomPitch">If set to <c>true</c> random pitch.</param>
    /// <param name="delay">Delay.</param>
    private IEnumerator PlaySingleDelayed(AudioClip clip, float volume = 50, bool randomPitch = false, float delay = 0.0f)
    {
        yield return new WaitForSeconds(delay);
        PlaySingle(clip, volume, randomPitch);

        yield return null;
    }

    /// <summary>
    /// Checks the available channel in wich we can play the sound back, this is specific for the simoultaneously sound effects.
    /// Is recursive it travel through all the sources to find one which is not playing so it can be feeded with the new audiosource data to play.
    /// </summary>
    /// <returns>The available channel.</returns>
    /// <param name="channel">Channel.</param>
    private int checkAvailableChannel(int channel) {

        // Searches from the given index upward; when every channel is busy it returns the last
        // one, cutting off that sound.
        if (channel < efxSource.Length) {
            if (!efxSource[channel].isPlaying)
                return channel;
            else return checkAvailableChannel(channel + 1);
        }
        else //there is not any source available.
            return channel - 1;
    }

    /// <summary>
    /// Plays the single music and save to play back again.
    /// This is different because its specific for the background music 
    /// </summary>
    public void PlaySingleMusic(AudioClip clip, float volume = 50) {
        if (clip != null && !musicMuted) {
            musicSource.clip = clip;
            // Also on a 0 to 100 scale, which overrides the volume set by setMusicVolume.
            musicSource.volume = volume/100;
            originalMusicPitch = musicSource.pitch;
            musicSource.Play();
        }
    }

    public void PlaySingleAmbienceMusic(AudioClip clip, float volume = 50) {
        // Ambience is gated by the effects mute, not the music mute.
        if (clip != null && !efxMuted) {
            ambienceMusicSource.clip = clip;
            originalAmbiencePitch =ambienceMusicSource.pitch;
            ambienceMusicSource.volume = volume/100;
            ambienceMusicSource.Play();

        }
    }

    public void PlaySingleLoopEfx(AudioClip clip, float volume = 50) {
        if (clip != null && !efxMuted) {
            loopingEfxSource.clip = clip;
            loopingEfxSource.volume = volume/100;
            loopingEfxSource.Play();
        }
    }

    /// <summary>
    /// Stops all sound effects by closing each efx source.
    /// </summary>
    public void StopSfx()
    {
        for (int i = 0; i < efxSource.Length; i++)
        {
            efxSource[i].Stop();
        }
    }

    /// <summary>
    /// Stops the looping sfx.
    /// Stop the looped music.
    /// </summary>
    public void StopLoopSfx()
    {
        loopingEfxSource.Stop();
    }


    /// <summary>
    /// Stops the music
    /// Stop both sources music and ambience music
    /// </summary>
    public void StopMusic()
    {
        musicSource.Stop();
        ambienceMusicSource.Stop();
    }

    #region RandomPlayers
    /// <summary>
    /// Pick a random effect from the list and play it with independent pitch.
    /// </summary>
    /// <param name="volume">Volume.</param> Typically 50
    /// <param name="channel">Channek we are using.</param> Typically 0 
    /// <param name="clips">Range of sounds we want to be able to choose.</param>
    public void RandomizeSfx(float volume = 50, int channel = 0, params AudioClip[] clips) {
        // The channel is not range-checked here, so callers must pass a valid index.
        if (clips != null && clips.Length > 0 && !efxMuted) {

            //Generate a random number between 0 and the length of our array of clips passed in.
            int randomIndex = Random.Range(0, clips.Length);

            //Choose a random pitch to play back our clip at between our high and low pitch ranges.
            float randomPitch = Random.Range(lowPitchRange, highPitchRange);

            //Set the pitch of the audio source to the randomly chosen pitch.
            efxSource[channel].pitch = randomPitch;

            efxSource[channel].clip = clips[randomIndex];

            efxSource[channel].Play();

        }
    }

    /// <summary>
    /// Almost the same that RandomizeSfx, but this time to random play looped sounds.
    /// </summary>
    /// <param name="clips">Clip range of sounds we want to be able to choose.</param>
    public void RandomizeLoopingSfx(params AudioClip[] clips) {
        if (clips != null && clips.Length > 0 && !efxMuted) {

            //Generate a random number between 0 and the length of our array of clips passed in.
            int randomIndex = Random.Range(0, clips.Length);

            //Choose a random pitch to play back our clip at between our high and low pitch ranges.
            float randomPitch = Random.Range(lowPitchRange, highPitchRange);

            //Set the pitch of the audio source to the randomly chosen pitch.
            loopingEfxSource.pitch = randomPitch;

            loopingEfxSource.clip = clips[randomIndex];

            loopingEfxSource.Play();

        }
    }


    /// <summary>
    /// Pick a ramdon music track and play it withou paying attention which is the played song.
    /// The pitch also to varies
    /// </summary>
    /// <param name="clips">Music range of sounds we want to be able to choose.</param>
    public void RandomizeMusic(params AudioClip[] clips) {
        if (clips != null && clips.Length > 0) {

            //Generate a random number between 0 and the length of our array of clips passed in.
            int randomIndex = Random.Range(0, clips.Length);

            //Choose a random pitch to play back our clip at between our high and low pitch ranges.
            float randomPitch = Random.Range(lowPitchRange, highPitchRange);

            //Set the pitch of the audio source to the randomly chosen pitch.
            musicSource.pitch = randomPitch;
            // The randomised pitch becomes the base that slowMusic scales and resetTimeOfMusic
            // restores.
            originalMusicPitch = musicSource.pitch;
            musicSource.clip = clips[randomIndex];
            previousClip = musicSource.clip;
            musicSource.Play();



        }
    }


    /// <summary>
    /// Same that RandomizeMusic but specific for the ambience background sounds.
    /// </summary>
    /// <param name="clips">Music range of sounds we want to be able to choose.</param>
    public void RandomizeAmbienceMusic(params AudioClip[] clips) {
        if (clips != null && clips.Length > 0) {

            //Generate a random number between 0 and the length of our array of clips passed in.
            int randomIndex = Random.Range(0, clips.Length);

            //Choose a random pitch to play back our clip at between our high and low pitch ranges.
            float randomPitch = Random.Range(lowPitchRange, highPitchRange);

            //Set the pitch of the audio source to the randomly chosen pitch.
            ambienceMusicSource.pitch = randomPitch;

            originalAmbiencePitch = ambienceMusicSource.pitch;

            ambienceMusicSource.clip = clips[randomIndex];

            ambienceMusicSource.Play();
        }
    }
    #endregion

    #region MusicTransition

    /// <summary>
    /// Changes the track.
    /// Progresively execut the transition between the ainte track and the one desired from the param.
    /// </summary>
    /// <param name="audio">Audio.</param>
    /// <param name="time">Time.</param>
    public void ChangeMusicTrack(AudioClip audio, float time = 0.0f)
    {
        previousMusicVolume = musicSource.volume;
        previousTime = time;
        previousClip = musicSource.clip;
        nextClip = audio != null ? audio : boss_music;
        // The fade steps once a second by previousMusicVolume / time, so it reaches about zero
        // after time seconds; a zero time takes the whole volume in one step.
        InvokeRepeating("ProgresivelyVolumeDownMainMusic", 0.0f, 1.0f);
        // The given track, or the boss track without one, is set after the fade.
        Invoke("StopDownBeginsUpBoss", time);
    }


    /// <summary>
    /// Backs to main music track.
    /// Revert de progression of the music change
    /// </summary>
    /// <param name="time">Time.</param>
    public void BackToMainMusic(float time = 0.0f)
    {
        previousTime = time;
        InvokeRepeating("ProgresivelyVolumeDownMainMusic", 0.0f, 1.0f);
        // Fades using the previousMusicVolume saved by the last ChangeMusicTrack, then restores
        // previousClip.
        Invoke("StopDownBeginsUpPrev", time);
    }

    /// <summary>
    /// Progresivelies the volume down main music.
    /// Substract abit of the volume to the music sorce
    /// </summary>
    private void ProgresivelyVolumeDownMainMusic()
    {
        //What this method does is to vary the volJume in order to substract it slowly in the lenght of time (previousTime) set
        //This way we have a ne to ene transition
        musicSource.volume = musicSource.volume - (previousMusicVolume / (previousTime > 0 ? previousTime : 1));
    }


    private void StopProgresiveDownFunctions()
    {
        CancelInvoke("ProgresivelyVolumeDownMainMusic");
    }

    private void StopProgresiveUpFunctions()
    {
        CancelInvoke("ProgresivelyVolumeUpMainMusic");
    }


    private void StopUpBeginsDown()
    {
        CancelInvoke("ProgresivelyVolumeUpMainMusic");
        InvokeRepeating("ProgresivelyVolumeUpMainMusic", 0.0f, 1.0f);
        Invoke("StopProgresiveUpFunctions", previousTime);
    }

    private void StopDownBeginsUpBoss() {
        musicSource.clip = nextClip;
        if(!musicMuted)
            musicSource.Play();
        // Stops the fade-out on the next frame, then ramps back up over previousTime seconds by
        // the same step.
        Invoke("StopProgresiveDownFunctions", 0.0f);
        InvokeRepeating("ProgresivelyVolumeUpMainMusic", 0.0f, 1.0f);
        Invoke("StopProgresiveUpFunctions", previousTime);
    }

    private void StopDownBeginsUpPrev()
    {
        musicSource.clip = previousClip;
        if(!musicMuted)
            musicSource.Play();
        Invoke("StopProgresiveDownFunctions", 0.0f);
        InvokeRepeating("ProgresivelyVolumeUpMainMusic", 0.0f, 1.0f);
        Invoke("StopProgresiveUpFunctions", previousTime);
    }


    /// <summary>
    /// Cancels all invokes.
    /// Cancel all repetitive functions in order to restart to call the needed ones.
    /// </summary>
    private void CancelAllInvokes()
    {
        StopProgresiveDownFunctions();
        StopProgresiveUpFunctions();
        CancelInvoke("ProgresivelyVolumeUpMainMusic");
    }

    private void ProgresivelyVolumeUpMainMusic()
    {
        //The volume incrementing method, thas increments once per second, the required amount to transit into the second music track.
        musicSource.volume = musicSource.volume + (previousMusicVolume / (previousTime > 0 ? previousTime : 1));
    }
    #endregion

    #region AudioSourceParameterChange
    /// <summary>
    /// Plays the music with note automatic.
    /// Use the cursor effect to play back the sound when a new coin attract is captured.
    /// </summary>
    /// <param name="audio">Audio.</param>
    /// <param name="module">Module.</param>
    public void PlayWithNoteAuto(AudioClip audio, int module = 7)
    {
        // Starts at -2 and counts up, so pitches cycle through notes 0 to 6, with the first two
        // calls at -2 and -1.
        PlayWithNote(audio, actualNote % module);
        actualNote++;
    }

    /// <summary>
    /// Plays the music with the pitch at parametrized note level
    /// </summary>
    /// <param name="audio">Audio.</param>
    /// <param name="note">Note.</param>
    public void PlayWithNote(AudioClip audio, int note)
    {
        int channel = checkAvailableChannel(0);
        efxSource[channel].clip = audio;
        // Each note step is a quarter tone: a note of 24 doubles the pitch and 12 raises it by
        // about 1.41.
        efxSource[channel].pitch = Mathf.Pow(2, note / 24f);
        efxSource[channel].Play();
    }

    /// <summary>
    /// Sets the increment note variable to its reset value.
    /// </summary>
    public void resetIncrementalNote()
    {
        actualNote = -2;
    }

    /// <summary>
    /// Slow down the music track and the looped sounds in the pitch parameters of the audiosources.
    /// </summary>
    /// <param name="increment">Increment.</param>
    public void slowMusic(float increment) {
        // Only factors strictly between 0.6 and 1 are applied; any other value leaves the pitch as
        // it is.
        if (increment > 0.6f && increment < 1.0f) {

            musicSource.pitch = increment* originalMusicPitch;
            ambienceMusicSource.pitch = increment * originalAmbiencePitch;

        }
    }

    /// <summary>
    /// Sets the time of music and the looped sounds to its original values.
    /// </summary>
    public void resetTimeOfMusic() {
        musicSource.pitch = originalMusicPitch ;
        ambienceMusicSource.pitch = originalAmbiencePitch;

    }
    #endregion
    #endregion

}
