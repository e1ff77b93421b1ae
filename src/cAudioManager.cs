/*
 * Runs a scene-wide sound system in Unity, built around one surviving instance. It keeps a pool of
 * AudioSource channels for effects, two ambient sources and two music sources. Awake turns the
 * inspector lists into dictionaries and loads every effect and music clip from Resources at once.
 * Ambient clips load asynchronously only when ChangeAmbient asks for one. Public calls such as
 * PlayMusic, ChangeAmbient, StopMusic and StopSound mostly set state fields, and Update advances
 * the ambient and music state machines, the effect fade-out list and the music queue each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cAudioManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Ambient entry being faded in or held. Null means no ambient is wanted, which lets the
    /// FADE_OUT state end at DONE instead of RELOAD.
    /// </summary>
    private cAmbientClipInfo m_CurrentAmbient;
    /// <summary>
    /// Round-robin cursor into m_Channels for the next effect. PlaySound advances it after every
    /// play and wraps it to 0 at m_AudioChannels.
    /// </summary>
    private int m_NextFreeChannel;
    /// <summary>
    /// Index (0 or 1) into m_MusicSource of the source treated as current. Switches flip it with 1
    /// - index.
    /// </summary>
    private int m_CurrentMusicSource;
    /// <summary>
    /// Scratch struct reused by LoadCommonSounds and TryPlaySound. Because it is a value type,
    /// storing it in m_SoundsLoaded copies it, so reuse does not alter stored entries.
    /// </summary>
    private cSoundData m_TemporarySoundData;
    /// <summary>
    /// Index (0 or 1) into m_Ambient of the active ambient source. During a cross-fade the other
    /// source receives the incoming clip.
    /// </summary>
    private int m_nActiveAmbient;
    /// <summary>
    /// Per channel, true only for channels that PauseIngameSounds paused, so unpausing resumes
    /// exactly those.
    /// </summary>
    private bool[] m_ChannelAudioPaused;
    /// <summary>
    /// Per channel, the effect last assigned to it, with eSound.COUNT marking a channel that has no
    /// effect recorded. Entries are not cleared when a one-shot ends by itself, only when the
    /// channel is stopped or overwritten.
    /// </summary>
    private eSound[] m_SoundsPlayedOnChannel;
    private AudioSource[] m_Channels;
    /// <summary>
    /// Pending asynchronous load started by ChangeAmbient. The RELOAD and CROSS_FADE states wait
    /// for isDone, then set it to null.
    /// </summary>
    private ResourceRequest m_AmbientRequest;
    /// <summary>
    /// Set by PauseIngameSounds. While it is true, the ambient state machine in Update does not
    /// advance.
    /// </summary>
    private bool m_bSoundsPaused;
    /// <summary>
    /// Music clips indexed by (int)eMusic, filled by LoadMusic during Awake.
    /// </summary>
    private AudioClip[] m_Musiclips;
    /// <summary>
    /// Duration in seconds of the music fade in progress. Update divides deltaTime by it to get the
    /// fraction advanced per frame.
    /// </summary>
    private float m_fCurrentMusicFadeTime;
    /// <summary>
    /// Music fade progress from 0 to 1, clamped, and used as the Lerp factor.
    /// </summary>
    private float m_fMusicFadeTimer;
    /// <summary>
    /// Start and end volumes of the running music fade. They are captured when the fade is set up
    /// so the Lerp has fixed endpoints.
    /// </summary>
    private float m_fMusicFadeStartVolume;
    private float m_fMusicFadeEndVolume;
    /// <summary>
    /// Listener found among this object's children in Awake. DisableListener switches it off.
    /// </summary>
    private AudioListener m_AudioListener;
    /// <summary>
    /// Set by the first Awake. Later copies destroy themselves.
    /// </summary>
    private static cAudioManager m_Instance;

    [Tooltip("If set to true, the script will find Audio Listener and set it as parent of this GameObject")]
    [Space(2f)]
    public bool m_AutoAttachToAudioListener = true;

    [Range(2f, 128f)]
    [Tooltip("How many sounds (max) do you want to be able to play simultaneously?")]
    public int m_AudioChannels = 32;

    [Header("Music fade in/out global settings")]
    public bool m_MusicShouldFadeInOut = true;
    /// <summary>
    /// Seconds used for fades started by the no-argument PlayMusic and StopMusic.
    /// </summary>
    public float m_MusicFadeTime = 0.5f;

    [Header("List of audio clips used in the game")]
    public List<cSoundClipInfo> m_SoundsList = new List<cSoundClipInfo>();
    /// <summary>
    /// Needs exactly one entry for every music value from MAIN_MENU to COUNT - 1. LoadMusic and
    /// PlayMusic index m_MusicClipInfo by value and throw if a value is absent, and Awake throws on
    /// a duplicate.
    /// </summary>
    public List<cMusicClipInfo> m_MusicList = new List<cMusicClipInfo>();
    /// <summary>
    /// At most one entry per ambient. ChangeAmbient throws for an ambient value that is not listed.
    /// </summary>
    public List<cAmbientClipInfo> m_AmbientList = new List<cAmbientClipInfo>();

    [Header("List of ingame sound modifiers")]
    public List<cIngameSoundModifier> m_IngameSoundModifiers = new List<cIngameSoundModifier>();

    /// <summary>
    /// Starts at NOT_SET so the first PlayMusic call never matches the already-playing early
    /// return.
    /// </summary>
    private eMusic m_CurrentMusic = eMusic.NOT_SET;
    private AudioSource[] m_Ambient = new AudioSource[2];
    private bool m_bMusicEnabled = true;
    private bool m_bSoundEnabled = true;
    private AudioSource[] m_MusicSource = new AudioSource[2];
    /// <summary>
    /// Clip data keyed by effect, holding only effects that had a path in m_SoundsList. StopSound
    /// and IsSoundPlaying ignore effects missing from it.
    /// </summary>
    private Dictionary<eSound, cSoundData> m_SoundsLoaded = new Dictionary<eSound, cSoundData>();
    /// <summary>
    /// Channel indices that Update is fading to silence at 3 volume units per second.
    /// </summary>
    private List<int> m_SoundsToFadeOut = new List<int>();
    /// <summary>
    /// Registered sounds that receive pause and enable changes. Only ClearInGameSoundList empties
    /// this list.
    /// </summary>
    private List<cIngameSound> m_IngameSounds = new List<cIngameSound>();
    private eAmbientSwitchState m_AmbientSwitchState = eAmbientSwitchState.DONE;
    private eMusicSwitchState m_MusicSwitchState = eMusicSwitchState.DONE;
    private Dictionary<eSound, bool> m_SoundIsUsedInUI = new Dictionary<eSound, bool>();
    /// <summary>
    /// Default delays per effect. TryPlaySound uses them only when the caller passes no delay.
    /// </summary>
    private Dictionary<eSound, float> m_SoundIsDelayed = new Dictionary<eSound, float>();
    private Dictionary<eSound, bool> m_SoundIsLooped = new Dictionary<eSound, bool>();
    private Dictionary<eSound, float> m_SoundVolume = new Dictionary<eSound, float>();
    private Dictionary<eSound, string> m_SoundsPath = new Dictionary<eSound, string>();
    private Dictionary<eAmbient, cAmbientClipInfo> m_AmbientClipInfo = new Dictionary<eAmbient, cAmbientClipInfo>();
    private Dictionary<eMusic, cMusicClipInfo> m_MusicClipInfo = new Dictionary<eMusic, cMusicClipInfo>();
    /// <summary>
    /// Scratch queue entry. Fields left by an earlier QueueMusic call stay in it but are ignored
    /// when m_bOverrideFade is false, and List.Add stores a copy.
    /// </summary>
    private sQueue m_BatchQueue = default(sQueue);
    /// <summary>
    /// First-in, first-out list of pending tracks. Update starts the head only when no music switch
    /// is running.
    /// </summary>
    private List<sQueue> m_MusicQueue = new List<sQueue>();

    public static cAudioManager GetInstance()
    {
        return m_Instance;
    }

    private void Awake()
    {
        // Subscribes before the singleton check. A duplicate that destroys itself still
        // unsubscribes, because Unity calls OnDestroy for the destroyed component.
        AdFrameworkManager.AdvertsHaveAudio += AdvertsHaveAudio;
        if (m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroys only this component, not its GameObject, and returns before any child
            // sources are created.
            Destroy(this);
            return;
        }

        int soundCount = m_SoundsList.Count;
        for (int index = 0; index < soundCount; index++)
        {
            cSoundClipInfo info = m_SoundsList[index];
            // Entries left at NOT_SET are skipped entirely and get no clip loaded.
            if (info.sound == eSound.NOT_SET)
                continue;
            // Only true flags are stored. Later code tests for key presence, so a missing key
            // means false.
            if (info.looped)
                m_SoundIsLooped.Add(info.sound, true);
            m_SoundVolume.Add(info.sound, info.volume);
            m_SoundsPath.Add(info.sound, info.filePath);
            if (info.delay > 0f)
                m_SoundIsDelayed.Add(info.sound, info.delay);
            if (info.UISound)
                m_SoundIsUsedInUI.Add(info.sound, true);
        }

        int musicCount = m_MusicList.Count;
        for (int index = 0; index < musicCount; index++)
        {
            m_MusicClipInfo.Add(m_MusicList[index].music, m_MusicList[index]);
        }

        int ambientCount = m_AmbientList.Count;
        for (int index = 0; index < ambientCount; index++)
        {
            m_AmbientClipInfo.Add(m_AmbientList[index].ambient, m_AmbientList[index]);
        }

        m_ChannelAudioPaused = new bool[m_AudioChannels];
        m_SoundsPlayedOnChannel = new eSound[m_AudioChannels];
        m_Channels = new AudioSource[m_AudioChannels];
        // Sized by the enum count, so a music value's integer is its slot.
        m_Musiclips = new AudioClip[(int)eMusic.COUNT];

        GameObject child;
        for (int channel = 0; channel < m_AudioChannels; channel++)
        {
            child = new GameObject("Channel_" + channel);
            child.transform.SetParent(gameObject.transform);
            child.transform.localPosition = Vector3.zero;
            m_Channels[channel] = child.AddComponent<AudioSource>();
            m_Channels[channel].playOnAwake = false;
            // COUNT marks the channel as empty. StopAllSounds skips such channels, and
            // PauseIngameSounds treats them as non-UI.
            m_SoundsPlayedOnChannel[channel] = eSound.COUNT;
            m_ChannelAudioPaused[channel] = false;
        }

        child = new GameObject("Ambient_01");
        child.transform.SetParent(gameObject.transform);
        child.transform.localPosition = Vector3.zero;
        m_Ambient[0] = child.AddComponent<AudioSource>();
        m_Ambient[0].loop = true;
        m_Ambient[0].playOnAwake = false;
        m_Ambient[0].bypassReverbZones = false;
        // Ambient sources ignore AudioListener.volume, so listener volume changes leave them at
        // their own level.
        m_Ambient[0].ignoreListenerVolume = true;

        child = new GameObject("Ambient_02");
        child.transform.SetParent(gameObject.transform);
        child.transform.localPosition = Vector3.zero;
        m_Ambient[1] = child.AddComponent<AudioSource>();
        m_Ambient[1].loop = true;
        m_Ambient[1].playOnAwake = false;
        m_Ambient[1].bypassReverbZones = false;
        m_Ambient[1].ignoreListenerVolume = true;

        // PlayMusic alternates between these two sources. Both ignore listener volume and reverb
        // zones.
        for (int source = 0; source < m_MusicSource.Length; source++)
        {
            child = new GameObject("Music_" + source);
            child.transform.SetParent(gameObject.transform);
            child.transform.localPosition = Vector3.zero;
            m_MusicSource[source] = child.AddComponent<AudioSource>();
            m_MusicSource[source].ignoreListenerVolume = true;
            m_MusicSource[source].playOnAwake = false;
            m_MusicSource[source].bypassReverbZones = true;
        }

        // Effect loading reads m_SoundsPath and music loading reads m_MusicClipInfo, so both calls
        // must come after the dictionaries are filled.
        LoadCommonSounds();
        LoadMusic();
        // Looks only below this object. If no listener is there, DisableListener does nothing.
        m_AudioListener = GetComponentInChildren<AudioListener>();
    }

    private void OnDestroy()
    {
        AdFrameworkManager.AdvertsHaveAudio -= AdvertsHaveAudio;
    }

    private void Start()
    {
        // Stored player settings replace the default enabled flags. This runs after Awake, so the
        // clips loaded there are unaffected.
        m_bMusicEnabled = !cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_AUDIO);
        m_bSoundEnabled = !cMasterManager.GetInstance().m_SaveDataPlayer.GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_SFX);
        // Reparenting to the listener at local zero keeps every child source at the listener's
        // position as it moves.
        if (m_AutoAttachToAudioListener)
        {
            AudioListener listener = FindObjectOfType<AudioListener>();
            if (listener != null)
            {
                transform.parent = listener.transform;
                transform.localPosition = Vector3.zero;
            }
            else
            {
                Debug.LogError("There is no Audio Listener in the scene!");
            }
        }
    }

    private void AdvertsHaveAudio(bool bHaveAudio)
    {
        // AudioListener.pause pauses all AudioSources at once while adverts play sound, including
        // the music and ambient sources.
        AudioListener.pause = bHaveAudio;
    }

    private void Update()
    {
        // Ambient switching halts while in-game sounds are paused, so fades resume from where they
        // stopped.
        if (m_AmbientSwitchState != eAmbientSwitchState.DONE && !m_bSoundsPaused)
        {
            switch (m_AmbientSwitchState)
            {
                // Fades whichever source still holds a clip at 6 units per second, so a volume of
                // 1 falls silent in about 0.17 s. FadeOutAmbient unloads the clip at zero. Once
                // both clips are null, the state moves to DONE if no ambient is wanted, or to
                // RELOAD otherwise.
                case eAmbientSwitchState.FADE_OUT:
                    if (m_Ambient[m_nActiveAmbient].clip != null)
                    {
                        FadeOutAmbient(m_nActiveAmbient, Time.deltaTime * 6f);
                    }
                    else if (m_Ambient[1 - m_nActiveAmbient].clip != null)
                    {
                        FadeOutAmbient(1 - m_nActiveAmbient, Time.deltaTime * 6f);
                    }
                    else if (m_CurrentAmbient == null)
                    {
                        m_AmbientSwitchState = eAmbientSwitchState.DONE;
                    }
                    else
                    {
                        m_AmbientSwitchState = eAmbientSwitchState.RELOAD;
                    }
                    break;

                case eAmbientSwitchState.RELOAD:
                    // Waits for the asynchronous load. FADE_OUT left the active source at volume
                    // 0, so FADE_IN starts from silence. When sound is disabled, the clip is
                    // assigned but not played.
                    if (m_AmbientRequest != null && m_AmbientRequest.isDone)
                    {
                        m_Ambient[m_nActiveAmbient].clip = (AudioClip)m_AmbientRequest.asset;
                        if (m_bSoundEnabled)
                            m_Ambient[m_nActiveAmbient].Play();
                        m_AmbientRequest = null;
                        m_AmbientSwitchState = eAmbientSwitchState.FADE_IN;
                    }
                    break;

                case eAmbientSwitchState.FADE_IN:
                    // Min clamps the volume to the target so the exact equality test below can
                    // succeed. For example, a target of 0.8 with volume 0.79 and a step of 0.1
                    // gives 0.8 and ends the fade.
                    m_Ambient[m_nActiveAmbient].volume = Mathf.Min(m_CurrentAmbient.volume, m_Ambient[m_nActiveAmbient].volume + Time.deltaTime * 6f);
                    if (m_Ambient[m_nActiveAmbient].volume == m_CurrentAmbient.volume)
                        m_AmbientSwitchState = eAmbientSwitchState.DONE;
                    break;

                case eAmbientSwitchState.CROSS_FADE:
                    // On the frame the load completes, the clip goes into the inactive source and
                    // no fading happens that frame.
                    if (m_AmbientRequest != null && m_AmbientRequest.isDone)
                    {
                        m_Ambient[1 - m_nActiveAmbient].clip = (AudioClip)m_AmbientRequest.asset;
                        if (m_bSoundEnabled)
                            m_Ambient[1 - m_nActiveAmbient].Play();
                        m_AmbientRequest = null;
                    }
                    else
                    {
                        // The step is 0.5 per second, so a fade from 1 to 0 takes about 2 s, while
                        // the incoming source rises by the same amount until it reaches its
                        // target.
                        float step = Time.deltaTime * 0.5f;
                        FadeOutAmbient(m_nActiveAmbient, step);
                        m_Ambient[1 - m_nActiveAmbient].volume = Mathf.Min(m_CurrentAmbient.volume, m_Ambient[1 - m_nActiveAmbient].volume + step);
                        // The cross-fade ends only when the incoming source is at its full target
                        // volume and the outgoing clip has been unloaded. At that point the
                        // incoming source becomes the active one.
                        if (m_Ambient[1 - m_nActiveAmbient].volume == m_CurrentAmbient.volume && m_Ambient[m_nActiveAmbient].clip == null)
                        {
                            m_nActiveAmbient = 1 - m_nActiveAmbient;
                            m_AmbientSwitchState = eAmbientSwitchState.DONE;
                        }
                    }
                    break;
            }
        }

        // Music fades freeze while music is disabled and keep their state until it is enabled
        // again.
        if (m_bMusicEnabled && m_MusicSwitchState != eMusicSwitchState.DONE && m_MusicSource[m_CurrentMusicSource] != null)
        {
            switch (m_MusicSwitchState)
            {
                case eMusicSwitchState.FADE_OUT:
                    // The timer advances by deltaTime divided by the fade time. With 0.5 s and a
                    // 0.02 s frame it gains 0.04 per frame and reaches 1 after 25 frames. A fade
                    // time of 0 gives an infinite quotient, which Min clamps to 1, so the fade
                    // finishes in one frame.
                    m_fMusicFadeTimer = Mathf.Min(1f, m_fMusicFadeTimer + Time.deltaTime / m_fCurrentMusicFadeTime);
                    m_MusicSource[m_CurrentMusicSource].volume = Mathf.Lerp(m_fMusicFadeStartVolume, 0f, m_fMusicFadeTimer);
                    if (m_fMusicFadeTimer == 1f)
                    {
                        m_MusicSource[m_CurrentMusicSource].Stop();
                        m_MusicSwitchState = eMusicSwitchState.DONE;
                    }
                    break;

                case eMusicSwitchState.FADE_IN:
                    m_fMusicFadeTimer = Mathf.Min(1f, m_fMusicFadeTimer + Time.deltaTime / m_fCurrentMusicFadeTime);
                    m_MusicSource[m_CurrentMusicSource].volume = Mathf.Lerp(m_fMusicFadeStartVolume, m_fMusicFadeEndVolume, m_fMusicFadeTimer);
                    if (m_fMusicFadeTimer == 1f)
                        m_MusicSwitchState = eMusicSwitchState.DONE;
                    break;

                // Fades the current source out, then stops it and flips to the source PlayMusic
                // prepared at volume 0. It then continues as FADE_IN from 0 to
                // m_fMusicFadeEndVolume with the timer reset.
                case eMusicSwitchState.FADE_OUT_THEN_IN:
                    m_fMusicFadeTimer = Mathf.Min(1f, m_fMusicFadeTimer + Time.deltaTime / m_fCurrentMusicFadeTime);
                    m_MusicSource[m_CurrentMusicSource].volume = Mathf.Lerp(m_fMusicFadeStartVolume, 0f, m_fMusicFadeTimer);
                    if (m_fMusicFadeTimer == 1f)
                    {
                        m_MusicSource[m_CurrentMusicSource].Stop();
                        m_MusicSwitchState = eMusicSwitchState.FADE_IN;
                        m_CurrentMusicSource = 1 - m_CurrentMusicSource;
                        m_fMusicFadeTimer = 0f;
                        m_fMusicFadeStartVolume = 0f;
                        if (m_bMusicEnabled)
                            m_MusicSource[m_CurrentMusicSource].Play();
                    }
                    break;
            }
        }

        // Channels that reach 0 are stopped, unlooped, marked empty and removed. After a removal
        // the index is not advanced, because the next entry shifts into the same slot, and
        // fadeCount is read again.
        int fadeCount = m_SoundsToFadeOut.Count;
        if (fadeCount > 0)
        {
            int index = 0;
            while (index < fadeCount)
            {
                AudioSource channel = m_Channels[m_SoundsToFadeOut[index]];
                // At 3 units per second, a channel at volume 0.5 falls silent in about 0.17 s.
                channel.volume = Mathf.Max(channel.volume - Time.deltaTime * 3f, 0f);
                if (channel.volume == 0f)
                {
                    channel.Stop();
                    channel.loop = false;
                    m_SoundsPlayedOnChannel[m_SoundsToFadeOut[index]] = eSound.COUNT;
                    m_SoundsToFadeOut.RemoveAt(index);
                    fadeCount = m_SoundsToFadeOut.Count;
                }
                else
                {
                    index++;
                }
            }
        }

        // The queue head starts only when no music switch is running. It starts either once the
        // current source has stopped, which a looping track never does on its own, or early once
        // playback time passes m_fFadeAfter.
        if (m_MusicQueue.Count > 0 && m_MusicSwitchState == eMusicSwitchState.DONE)
        {
            AudioSource source = m_MusicSource[m_CurrentMusicSource];
            sQueue next = m_MusicQueue[0];
            if (source == null || !source.isPlaying)
            {
                if (next.m_bOverrideFade)
                    PlayMusic(next.m_Music, next.m_bFade, next.m_fFadeTime);
                else
                    PlayMusic(next.m_Music);
                m_MusicQueue.RemoveAt(0);
            }
            else if (next.m_fFadeAfter.HasValue && source.time > next.m_fFadeAfter.Value)
            {
                if (next.m_bOverrideFade)
                    PlayMusic(next.m_Music, next.m_bFade, next.m_fFadeTime);
                else
                    PlayMusic(next.m_Music);
                m_MusicQueue.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Lowers one ambient source by step. At zero it stops the source and unloads its clip through
    /// Resources.UnloadAsset, and the ambient states read the resulting null clip as the end of a
    /// fade-out.
    /// </summary>
    private void FadeOutAmbient(int ambientIndex, float step)
    {
        AudioSource ambient = m_Ambient[ambientIndex];
        ambient.volume = Mathf.Max(0f, ambient.volume - step);
        if (ambient.volume == 0f)
        {
            if (m_bSoundEnabled)
                ambient.Stop();
            Resources.UnloadAsset(ambient.clip);
            ambient.clip = null;
        }
    }

    public void StopAllSounds()
    {
        // Each channel's recorded effect goes to StopSound, which stops the first channel holding
        // it. Earlier channels were already cleared, so that channel is the current one. Paused
        // flags are cleared too, so a later unpause does not resume these channels.
        for (int channel = 0; channel < m_AudioChannels; channel++)
        {
            m_ChannelAudioPaused[channel] = false;
            if (m_SoundsPlayedOnChannel[channel] != eSound.COUNT)
                StopSound(m_SoundsPlayedOnChannel[channel], false);
        }
    }

    /// <summary>
    /// Queues a track that will play with the no-argument PlayMusic settings. If fFadeAfter is set,
    /// Update starts it once the playing track passes that many seconds instead of waiting for it
    /// to stop.
    /// </summary>
    public void QueueMusic(eMusic music, float? fFadeAfter = null)
    {
        m_BatchQueue.m_bOverrideFade = false;
        m_BatchQueue.m_Music = music;
        m_BatchQueue.m_fFadeAfter = fFadeAfter;
        m_MusicQueue.Add(m_BatchQueue);
    }

    /// <summary>
    /// Queues a track with its own fade choice and duration, which Update passes to the
    /// three-argument PlayMusic.
    /// </summary>
    public void QueueMusic(eMusic music, bool bFade, float fFadeTime, float? fFadeAfter = null)
    {
        m_BatchQueue.m_bOverrideFade = true;
        m_BatchQueue.m_Music = music;
        m_BatchQueue.m_bFade = bFade;
        m_BatchQueue.m_fFadeTime = fFadeTime;
        m_BatchQueue.m_fFadeAfter = fFadeAfter;
        m_MusicQueue.Add(m_BatchQueue);
    }

    public void ClearQueue()
    {
        m_MusicQueue.Clear();
    }

    /// <summary>
    /// Starts a track using the global fade settings, returning early if the same track is already
    /// audible and no switch is running. Without fading, it stops the current source and plays on
    /// the other at once. With fading, it fades in on an idle current source, or prepares the other
    /// source at volume 0 and lets Update fade out and then in.
    /// </summary>
    public void PlayMusic(eMusic music)
    {
        if (m_Musiclips.Length == 0)
            return;

        AudioSource current = m_MusicSource[m_CurrentMusicSource];
        if (m_CurrentMusic == music && current.clip != null && current.isPlaying && current.volume != 0f && m_MusicSwitchState == eMusicSwitchState.DONE)
            return;

        if (!m_MusicShouldFadeInOut)
        {
            if (current.clip != null && m_bMusicEnabled)
                current.Stop();
            // The stopped source keeps its old clip after the flip, and the next switch overwrites
            // it.
            m_CurrentMusicSource = 1 - m_CurrentMusicSource;
            current = m_MusicSource[m_CurrentMusicSource];
            m_CurrentMusic = music;
            current.clip = m_Musiclips[(int)music];
            current.loop = m_MusicClipInfo[music].looped;
            current.volume = m_MusicClipInfo[music].volume;
            if (m_bMusicEnabled)
                current.Play();
        }
        else if ((current.clip != null && !current.isPlaying) || current.clip == null)
        {
            current.clip = m_Musiclips[(int)music];
            current.loop = m_MusicClipInfo[music].looped;
            current.volume = 0f;
            m_CurrentMusic = music;
            m_fCurrentMusicFadeTime = m_MusicFadeTime;
            if (m_bMusicEnabled)
                current.Play();
            m_MusicSwitchState = eMusicSwitchState.FADE_IN;
            m_fMusicFadeStartVolume = 0f;
            m_fMusicFadeEndVolume = m_MusicClipInfo[music].volume;
        }
        else
        {
            m_fCurrentMusicFadeTime = m_MusicFadeTime;
            // A track is audible, so the new clip waits on the other source unplayed. Update
            // starts it when the fade-out ends.
            AudioSource other = m_MusicSource[1 - m_CurrentMusicSource];
            other.clip = m_Musiclips[(int)music];
            other.loop = m_MusicClipInfo[music].looped;
            other.volume = 0f;
            m_MusicSwitchState = eMusicSwitchState.FADE_OUT_THEN_IN;
            m_fMusicFadeStartVolume = current.volume;
            m_fMusicFadeEndVolume = m_MusicClipInfo[music].volume;
            m_fMusicFadeTimer = 0f;
            m_CurrentMusic = music;
        }
    }

    /// <summary>
    /// Follows the same three paths as the global PlayMusic. The caller's bFade and fFadeTime
    /// replace m_MusicShouldFadeInOut and m_MusicFadeTime.
    /// </summary>
    public void PlayMusic(eMusic music, bool bFade, float fFadeTime)
    {
        AudioSource current = m_MusicSource[m_CurrentMusicSource];
        if (m_CurrentMusic == music && current.clip != null && current.isPlaying && current.volume != 0f && m_MusicSwitchState == eMusicSwitchState.DONE)
            return;

        if (!bFade)
        {
            if (current.clip != null && m_bMusicEnabled)
                current.Stop();
            m_CurrentMusicSource = 1 - m_CurrentMusicSource;
            current = m_MusicSource[m_CurrentMusicSource];
            m_CurrentMusic = music;
            current.clip = m_Musiclips[(int)music];
            current.loop = m_MusicClipInfo[music].looped;
            current.volume = m_MusicClipInfo[music].volume;
            if (m_bMusicEnabled)
                current.Play();
        }
        else if ((current.clip != null && !current.isPlaying) || current.clip == null)
        {
            current.clip = m_Musiclips[(int)music];
            current.loop = m_MusicClipInfo[music].looped;
            current.volume = 0f;
            m_CurrentMusic = music;
            m_fCurrentMusicFadeTime = fFadeTime;
            if (m_bMusicEnabled)
                current.Play();
            m_MusicSwitchState = eMusicSwitchState.FADE_IN;
            m_fMusicFadeStartVolume = 0f;
            m_fMusicFadeEndVolume = m_MusicClipInfo[music].volume;
        }
        else
        {
            m_fCurrentMusicFadeTime = fFadeTime;
            AudioSource other = m_MusicSource[1 - m_CurrentMusicSource];
            other.clip = m_Musiclips[(int)music];
            other.loop = m_MusicClipInfo[music].looped;
            other.volume = 0f;
            m_MusicSwitchState = eMusicSwitchState.FADE_OUT_THEN_IN;
            m_fMusicFadeStartVolume = current.volume;
            m_fMusicFadeTimer = 0f;
            m_CurrentMusic = music;
            m_fMusicFadeEndVolume = m_MusicClipInfo[music].volume;
        }
    }

    /// <summary>
    /// Either sets up a fade-out of the current source over fFadeOutTime, which Update ends by
    /// stopping the source, or stops the source at once. With clearQueue, pending tracks are
    /// discarded. Otherwise Update may start the queue head once the source has stopped.
    /// </summary>
    public void StopMusic(bool bFadeOut, float fFadeOutTime, bool clearQueue = false)
    {
        m_fCurrentMusicFadeTime = fFadeOutTime;
        if (bFadeOut)
        {
            m_fMusicFadeStartVolume = m_MusicSource[m_CurrentMusicSource].volume;
            m_fMusicFadeTimer = 0f;
            m_MusicSwitchState = eMusicSwitchState.FADE_OUT;
        }
        else if (m_MusicSource[m_CurrentMusicSource] != null)
        {
            m_MusicSource[m_CurrentMusicSource].Stop();
        }
        if (clearQueue)
            ClearQueue();
    }

    /// <summary>
    /// Behaves like the other StopMusic but uses the global fade flag and time, and never clears
    /// the queue.
    /// </summary>
    public void StopMusic()
    {
        m_fCurrentMusicFadeTime = m_MusicFadeTime;
        if (m_MusicShouldFadeInOut)
        {
            m_fMusicFadeStartVolume = m_MusicSource[m_CurrentMusicSource].volume;
            m_fMusicFadeTimer = 0f;
            m_MusicSwitchState = eMusicSwitchState.FADE_OUT;
        }
        else if (m_MusicSource[m_CurrentMusicSource] != null)
        {
            m_MusicSource[m_CurrentMusicSource].Stop();
        }
    }

    /// <summary>
    /// Loads each music clip synchronously from Resources. A path that loads nothing leaves a null
    /// slot.
    /// </summary>
    private void LoadMusic()
    {
        for (eMusic music = eMusic.MAIN_MENU; music < eMusic.COUNT; music++)
        {
            m_Musiclips[(int)music] = (AudioClip)Resources.Load(m_MusicClipInfo[music].filePath, typeof(AudioClip));
        }
    }

    /// <summary>
    /// Re-enabling calls PlayMusic on the last track, which plays it again because the source has
    /// stopped. Disabling stops both music sources but keeps m_CurrentMusic and the queue.
    /// </summary>
    public void ToggleMusicGlobal(bool bEnabled)
    {
        if (m_bMusicEnabled != bEnabled)
        {
            m_bMusicEnabled = bEnabled;
            if (bEnabled)
            {
                PlayMusic(m_CurrentMusic);
            }
            else
            {
                if (m_MusicSource[m_CurrentMusicSource].clip != null)
                    m_MusicSource[m_CurrentMusicSource].Stop();
                if (m_MusicSource[1 - m_CurrentMusicSource].clip != null)
                    m_MusicSource[1 - m_CurrentMusicSource].Stop();
            }
        }
        m_bMusicEnabled = bEnabled;
    }

    /// <summary>
    /// NOT_SET fades out whatever is playing and resets the active index to 0. A different ambient
    /// starts an asynchronous load and picks a state: RELOAD if nothing was wanted before,
    /// CROSS_FADE if that was requested, or FADE_OUT followed by RELOAD otherwise. Asking for the
    /// ambient that is already current does nothing.
    /// </summary>
    public void ChangeAmbient(eAmbient newAmbient, eAmbientTransitionType transitionType = eAmbientTransitionType.FADE_IN_OUT)
    {
        if (newAmbient == eAmbient.NOT_SET)
        {
            // FADE_OUT checks both sources, so resetting the index does not stop either one from
            // fading.
            m_nActiveAmbient = 0;
            m_CurrentAmbient = null;
            m_AmbientSwitchState = eAmbientSwitchState.FADE_OUT;
        }
        else if (m_CurrentAmbient == null || newAmbient != m_CurrentAmbient.ambient)
        {
            if (m_CurrentAmbient == null)
                m_AmbientSwitchState = eAmbientSwitchState.RELOAD;
            else if (transitionType == eAmbientTransitionType.CROSS_FADE)
                m_AmbientSwitchState = eAmbientSwitchState.CROSS_FADE;
            else
                m_AmbientSwitchState = eAmbientSwitchState.FADE_OUT;

            cAmbientClipInfo info = m_AmbientClipInfo[newAmbient];
            m_AmbientRequest = Resources.LoadAsync(info.filePath);
            m_CurrentAmbient = info;
        }
    }

    /// <summary>
    /// Unlike ChangeAmbient with NOT_SET, this keeps the active index, so a later ChangeAmbient
    /// reloads into the same source.
    /// </summary>
    public void StopAmbient()
    {
        m_CurrentAmbient = null;
        m_AmbientSwitchState = eAmbientSwitchState.FADE_OUT;
    }

    /// <summary>
    /// For an unloaded effect, TryGetValue leaves the scratch struct at its default with a null
    /// clip, so the call logs an error instead of playing. With allowDuplicates false, the call is
    /// dropped while any channel still plays the same effect. An explicit delay overrides the
    /// configured one, so passing 0 plays at once even when a delay is configured.
    /// </summary>
    public void TryPlaySound(eSound sound, float? delay = null, bool allowDuplicates = true, bool bypassReverb = true, float fPitch = 1f)
    {
        m_SoundsLoaded.TryGetValue(sound, out m_TemporarySoundData);
        if (!allowDuplicates)
        {
            for (int channel = 0; channel < m_AudioChannels; channel++)
            {
                if (m_SoundsPlayedOnChannel[channel] == sound && m_Channels[channel].isPlaying)
                    return;
            }
        }

        if (m_TemporarySoundData.m_AudioClip != null)
        {
            if (!delay.HasValue && m_SoundIsDelayed.ContainsKey(sound))
                delay = m_SoundIsDelayed[sound];
            PlaySound(m_TemporarySoundData.m_AudioClip, sound, m_TemporarySoundData.m_bLoop, delay, m_TemporarySoundData.volume, bypassReverb, fPitch);
        }
        else
        {
            Debug.LogError("Trying to play sound which was not loaded properly -> " + sound + ". Check sounds list.");
        }
    }

    /// <summary>
    /// Stops, or queues for fade-out, only the first channel found holding the effect and then
    /// breaks, so other channels playing it keep going. A channel queued for fading keeps its
    /// record until Update silences it.
    /// </summary>
    public void StopSound(eSound sound, bool bFadeOut = false)
    {
        if (!m_SoundsLoaded.ContainsKey(sound))
            return;

        for (int channel = 0; channel < m_AudioChannels; channel++)
        {
            if (m_SoundsPlayedOnChannel[channel] == sound)
            {
                if (!bFadeOut)
                {
                    m_Channels[channel].Stop();
                    m_Channels[channel].loop = false;
                    m_SoundsPlayedOnChannel[channel] = eSound.COUNT;
                }
                else
                {
                    m_SoundsToFadeOut.Add(channel);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Uses the channel at the cursor unless it is playing a looped sound. If it is, it walks
    /// forward with wrap-around for up to m_AudioChannels steps to find one that is not. For
    /// example, with 4 channels, cursor at 2 and only channels 2 and 3 looping, it checks 3 and
    /// settles on 0. If every channel loops, the walk returns to the starting channel and cuts that
    /// loop off.
    /// </summary>
    private void PlaySound(AudioClip soundToPlay, eSound sound, bool bLoop, float? delay, float fVolume, bool bBypassReverb, float fPitch)
    {
        AudioSource source = m_Channels[m_NextFreeChannel];
        if (source.loop && source.isPlaying)
        {
            for (int attempt = 0; attempt < m_AudioChannels; attempt++)
            {
                m_NextFreeChannel++;
                if (m_NextFreeChannel >= m_AudioChannels)
                    m_NextFreeChannel = 0;
                source = m_Channels[m_NextFreeChannel];
                if (!source.loop || !source.isPlaying)
                    break;
            }
        }

        if (source.isPlaying && m_bSoundEnabled)
            source.Stop();

        // When sound is disabled, the clip and record are still set but nothing plays, and the
        // channel keeps its earlier volume and pitch.
        m_SoundsPlayedOnChannel[m_NextFreeChannel] = sound;
        source.clip = soundToPlay;
        if (m_bSoundEnabled)
        {
            source.volume = fVolume;
            source.bypassReverbZones = bBypassReverb;
            source.pitch = fPitch;
            if (!delay.HasValue)
                source.Play();
            else
                source.PlayDelayed(delay.Value);
        }
        // Loop is set even when sound is disabled, and it is the flag the free-channel search
        // tests.
        source.loop = bLoop;

        m_NextFreeChannel++;
        if (m_NextFreeChannel >= m_AudioChannels)
            m_NextFreeChannel = 0;
    }

    /// <summary>
    /// Loads each effect that has a configured path synchronously and stores a copy of the scratch
    /// struct. Effects without a path stay out of m_SoundsLoaded, so TryPlaySound reports them as
    /// not loaded. The struct's delay field is not filled, since TryPlaySound reads delays from
    /// m_SoundIsDelayed.
    /// </summary>
    private void LoadCommonSounds()
    {
        string path;
        for (eSound sound = eSound.BUTTON_PRESS; sound < eSound.COUNT; sound++)
        {
            m_TemporarySoundData.m_Type = sound;
            if (m_SoundsPath.TryGetValue(sound, out path))
            {
                m_TemporarySoundData.m_AudioClip = (AudioClip)Resources.Load(path, typeof(AudioClip));
                m_TemporarySoundData.m_bLoop = m_SoundIsLooped.ContainsKey(sound);
                m_TemporarySoundData.volume = m_SoundVolume[sound];
                m_SoundsLoaded.Add(sound, m_TemporarySoundData);
            }
        }
    }

    public void RegisterInGameSound(cIngameSound sound)
    {
        m_IngameSounds.Add(sound);
    }

    public void ClearInGameSoundList()
    {
        m_IngameSounds.Clear();
    }

    /// <summary>
    /// Does nothing while sound is disabled, which also leaves m_bSoundsPaused unchanged. Pausing
    /// skips channels playing UI effects so menus stay audible, and records every channel it
    /// paused, so unpausing resumes only those. The ambient is paused or resumed only while one is
    /// wanted.
    /// </summary>
    public void PauseIngameSounds(bool bPaused)
    {
        if (!m_bSoundEnabled)
            return;

        int count = m_IngameSounds.Count;
        for (int index = 0; index < count; index++)
        {
            m_IngameSounds[index].SetSoundPaused(bPaused);
        }

        if (!bPaused)
        {
            if (m_CurrentAmbient != null)
                m_Ambient[m_nActiveAmbient].UnPause();
            for (int channel = 0; channel < m_AudioChannels; channel++)
            {
                if (m_ChannelAudioPaused[channel])
                {
                    m_ChannelAudioPaused[channel] = false;
                    m_Channels[channel].UnPause();
                }
            }
        }
        else
        {
            if (m_CurrentAmbient != null)
                m_Ambient[m_nActiveAmbient].Pause();
            for (int channel = 0; channel < m_AudioChannels; channel++)
            {
                if (m_Channels[channel].isPlaying && !m_SoundIsUsedInUI.ContainsKey(m_SoundsPlayedOnChannel[channel]))
                {
                    m_ChannelAudioPaused[channel] = true;
                    m_Channels[channel].Pause();
                }
            }
        }
        m_bSoundsPaused = bPaused;
    }

    /// <summary>
    /// Disabling stops every channel that has a clip and clears all channel records, and enabling
    /// does not restart earlier effects. The active ambient source is played or stopped on every
    /// call, even when the flag does not change.
    /// </summary>
    public void ToggleSoundsGlobal(bool bEnabled)
    {
        if (m_bSoundEnabled && !bEnabled)
        {
            for (int channel = 0; channel < m_AudioChannels; channel++)
            {
                if (m_Channels[channel].clip != null)
                    m_Channels[channel].Stop();
                m_SoundsPlayedOnChannel[channel] = eSound.COUNT;
            }
        }

        m_bSoundEnabled = bEnabled;
        int count = m_IngameSounds.Count;
        for (int index = 0; index < count; index++)
        {
            m_IngameSounds[index].SetSoundEnabled(bEnabled);
        }

        if (bEnabled)
            m_Ambient[m_nActiveAmbient].Play();
        else
            m_Ambient[m_nActiveAmbient].Stop();
    }

    public bool IsAudioEnabled()
    {
        return m_bSoundEnabled;
    }

    public bool IsMusicEnabled()
    {
        return m_bMusicEnabled;
    }

    public bool IsSoundPaused()
    {
        return m_bSoundsPaused;
    }

    /// <summary>
    /// Checks only the first channel recorded with the effect, and returns false for effects that
    /// were never loaded.
    /// </summary>
    public bool IsSoundPlaying(eSound sound)
    {
        if (m_SoundsLoaded.ContainsKey(sound))
        {
            for (int channel = 0; channel < m_AudioChannels; channel++)
            {
                if (m_SoundsPlayedOnChannel[channel] == sound)
                    return m_Channels[channel].isPlaying;
            }
        }
        return false;
    }

    /// <summary>
    /// Loops from BUTTON_PRESS to COUNT and matches the enum name exactly, including case. Returns
    /// NOT_SET when nothing matches, and a null name throws from the Equals call.
    /// </summary>
    public eSound GetSound(string soundName)
    {
        for (eSound sound = eSound.BUTTON_PRESS; sound < eSound.COUNT; sound++)
        {
            if (soundName.Equals(sound.ToString()))
                return sound;
        }
        return eSound.NOT_SET;
    }

    public void DisableListener()
    {
        if (m_AudioListener != null)
            m_AudioListener.enabled = false;
    }

    /// <summary>
    /// Returns the first modifier whose m_Sound matches, or null if none does.
    /// </summary>
    public cIngameSoundModifier GetIngameSoundModifier(eIngameSound sound)
    {
        for (int index = 0; index < m_IngameSoundModifiers.Count; index++)
        {
            if (m_IngameSoundModifiers[index].m_Sound == sound)
                return m_IngameSoundModifiers[index];
        }
        return null;
    }

    /// <summary>
    /// Each modifier forgets its tracked sources without restoring their values.
    /// </summary>
    public void ResetIngameSoundModifiers()
    {
        for (int index = 0; index < m_IngameSoundModifiers.Count; index++)
        {
            m_IngameSoundModifiers[index].Reset();
        }
    }

    /// <summary>
    /// Inspector entry for one effect, whose fields Awake splits into the per-sound dictionaries. A
    /// delay of 0 or less means no default delay.
    /// </summary>
    [Serializable]
    public class cSoundClipInfo
    {
        [HideInInspector]
        public string name;
        public eSound sound;
        [HideInInspector]
        public string filePath;
        public bool looped;
        public float delay;
        public bool UISound;
        public float volume = 0.5f;
    }

    /// <summary>
    /// Inspector entry for one music track. Its volume is the level that music fade-ins end at.
    /// </summary>
    [Serializable]
    public class cMusicClipInfo
    {
        [HideInInspector]
        public string name;
        public eMusic music;
        [HideInInspector]
        public string filePath;
        public bool looped;
        public float volume = 1f;
    }

    /// <summary>
    /// Inspector entry for one ambient. Its volume is where ambient fade-ins and cross-fades stop.
    /// </summary>
    [Serializable]
    public class cAmbientClipInfo
    {
        [HideInInspector]
        public string name;
        public eAmbient ambient;
        [HideInInspector]
        public string filePath;
        public float volume = 1f;
    }

    /// <summary>
    /// Offsets the volume and the minimum and maximum distance of the sources added to it. The four
    /// private lists are parallel and indexed together, and AddAudioSource captures each source's
    /// values at that moment as its baseline.
    /// </summary>
    [Serializable]
    public class cIngameSoundModifier
    {
        public eIngameSound m_Sound;
        [Range(-1f, 1f)]
        public float m_VolumeModifier;
        public float m_MinDistanceModifier;
        public float m_MaxDistanceModifier;
        private List<AudioSource> m_AudioSources = new List<AudioSource>();
        private List<float> m_DefaultVolumes = new List<float>();
        private List<float> m_DefaultMinDistances = new List<float>();
        private List<float> m_DefaultMaxDistances = new List<float>();

        public void AddAudioSource(AudioSource audioSource)
        {
            m_AudioSources.Add(audioSource);
            m_DefaultVolumes.Add(audioSource.volume);
            m_DefaultMinDistances.Add(audioSource.minDistance);
            m_DefaultMaxDistances.Add(audioSource.maxDistance);
        }

        /// <summary>
        /// Sets each value to baseline plus offset rather than adding to the current value, so
        /// calling it every frame does not build up. For example, a baseline volume of 0.6 with a
        /// modifier of -0.2 always gives 0.4.
        /// </summary>
        public void Update()
        {
            for (int index = 0; index < m_AudioSources.Count; index++)
            {
                m_AudioSources[index].volume = m_DefaultVolumes[index] + m_VolumeModifier;
                m_AudioSources[index].minDistance = m_DefaultMinDistances[index] + m_MinDistanceModifier;
                m_AudioSources[index].maxDistance = m_DefaultMaxDistances[index] + m_MaxDistanceModifier;
            }
        }

        /// <summary>
        /// Clears all four lists together so they stay aligned. The sources keep whatever values
        /// Update last set.
        /// </summary>
        public void Reset()
        {
            m_AudioSources.Clear();
            m_DefaultVolumes.Clear();
            m_DefaultMinDistances.Clear();
            m_DefaultMaxDistances.Clear();
        }
    }

    /// <summary>
    /// Per-effect data built once in LoadCommonSounds.
    /// </summary>
    private struct cSoundData
    {
        public eSound m_Type;
        public bool m_bLoop;
        public AudioClip m_AudioClip;
        public float delay;
        public float volume;
    }

    public enum eAmbient
    {
        NOT_SET = -1,
        CAVE = 0,
        DECK = 1,
        DUNGEON = 2,
        ISLAND = 3,
        ISLAND_2 = 4,
        SAILING = 5,
        COUNT = 6,
    }

    /// <summary>
    /// FADE_OUT empties both sources, RELOAD waits for the load into the active one, and FADE_IN
    /// raises it to target. CROSS_FADE does both at once on separate sources.
    /// </summary>
    private enum eAmbientSwitchState
    {
        FADE_OUT = 0,
        RELOAD = 1,
        FADE_IN = 2,
        CROSS_FADE = 3,
        DONE = 4,
    }

    public enum eAmbientTransitionType
    {
        FADE_IN_OUT = 0,
        CROSS_FADE = 1,
    }

    public enum eIngameSound
    {
        GATE_OPEN = 0,
        GATE_SMASH = 1,
        HAZARD_ARROW = 2,
        HAZARD_BARREL = 3,
        HAZARD_BEARTRAP_LOOP = 4,
        HAZARD_BOULDER_ROLL = 5,
        HAZARD_BUZZSAW = 6,
        HAZARD_FIRE_BALL = 7,
        HAZARD_FIRE_GRATE = 8,
        HAZARD_FIRE_GRATE_KNIFE = 9,
        HAZARD_FIRE_GRATE_KNIFE_2 = 10,
        HAZARD_FIRE_PILLAR = 11,
        HAZARD_FLOOR_CRUMBLING = 12,
        HAZARD_KRAKEN_ROAR = 13,
        HAZARD_KRAKEN_SMASH = 14,
        HAZARD_LAVA = 15,
        HAZARD_RIVER = 16,
        HAZARD_SHARK = 17,
        HAZARD_SMASHER_LOOP = 18,
        HAZARD_SPIKE = 19,
        HAZARD_TRAPDOOR = 20,
        HAZARD_TRIPWIRE = 21,
        MOVE_SKELETON = 22,
        HAZARD_SPIKE_WOOD = 23,
        HAZARD_STAMPING_BLOCK = 24,
        COUNT = 25,
    }

    public enum eMusic
    {
        NOT_SET = -1,
        MAIN_MENU = 0,
        RESULTS = 1,
        SAILING = 2,
        COUNT = 3,
    }

    /// <summary>
    /// FADE_OUT_THEN_IN fades out the current source and then switches to the other. DONE lets
    /// Update start queued music.
    /// </summary>
    private enum eMusicSwitchState
    {
        FADE_OUT_THEN_IN = 0,
        FADE_IN = 1,
        FADE_OUT = 2,
        DONE = 3,
    }

    /// <summary>
    /// COUNT also serves as the empty-channel marker in m_SoundsPlayedOnChannel. The aliases share
    /// values with other members, so loops from BUTTON_PRESS to COUNT visit each value once.
    /// </summary>
    public enum eSound
    {
        NOT_SET = -1,
        INVALID = NOT_SET,
        BUTTON_PRESS = 0,
        CANNON_BALL_FIRE = 1,
        CANNON_BALL_FIRE_2 = 2,
        DEATH_FALL = 3,
        DEATH_FIGHT = 4,
        DEATH_FLAME = 5,
        DEATH_LAVA = 6,
        DEATH_PROJECTILE = 7,
        DEATH_SAW = 8,
        DEATH_SHARK = 9,
        DEATH_SHIP = 10,
        DEATH_SHIP_CANNON_BALL = 11,
        DEATH_SHIP_CRASH = 12,
        DEATH_SHIP_KRAKEN = 13,
        DEATH_SPIKE_AND_KNIFE = 14,
        DEATH_SQUISH = 15,
        DEATH_WATER = 16,
        DIG = 17,
        MOVE_PLAYER = 18,
        PICKUP_COLLECT = 19,
        BUTTON_GIFT = 20,
        BUTTON_NEGATIVE = 21,
        BUTTON_POSITIVE = 22,
        CHARACTER_SELECT = 23,
        CHEST_OPEN = 24,
        CHEST_SHUFFLE = 25,
        CHEST_SHUT = 26,
        COLLECT_COIN = 27,
        COLLECT_MAP = 28,
        COLLECT_SPADE = 29,
        GAME_START = 30,
        MAP_COMPLETE = 31,
        UNLOCK_CHARACTER = 32,
        UNLOCK_CHARACTER_DUPLICATE = 33,
        UNLOCK_SHIP = 34,
        VO_TITLE_SCREEN = 35,
        VO_GIFT_CLAIMED_GENTLEMAN = 36,
        VO_GIFT_CLAIMED_BOUNTY = 37,
        VO_GIFT_CLAIMED_MOUNTAIN = 38,
        VO_CU_AHOY_MATEY = 39,
        VO_CU_AHOY_HEARTIES = 40,
        VO_CU_HANDHOY = 41,
        VO_PIRATE_LORD_LAUGH = 42,
        VO_DUP_CHARACTER = 43,
        VO_GACHA_FAIL = 44,
        VO_GAME_START_AVAST = 45,
        VO_GAME_START_HOIST = 46,
        VO_GAME_START_ADVENTURE = 47,
        VO_TREASURE_DIG_TREASURE = 48,
        VO_TREASURE_DIG_EIGHT = 49,
        VO_TREASURE_DIG_LOOT = 50,
        VO_GAME_OVER_TIMBERS = 51,
        VO_GAME_OVER_DJLOCKER = 52,
        VO_GAME_OVER_FEEDING_FISH = 53,
        VO_STAGE_COMPLETE_YOHO = 54,
        VO_STAGE_COMPLETE_MAINBRACE = 55,
        VO_STAGE_COMPLETE_QUARTER = 56,
        VO_SAILING_COMPLETE_LAND = 57,
        VO_START_SAILING = 58,
        VO_OPENING_TREASURE_CHEST = 59,
        VO_OCCASIONAL_DEATH_BISCUIT = 60,
        VO_OCCASIONAL_DEATH_SCALLYWAG = 61,
        VO_OCCASIONAL_HAZARD = 62,
        MOVE_SHIP_FORWARD = 63,
        MOVE_SHIP_SIDEWAYS = 64,
        MOVE_SHIP_SIDEWAYS_2 = 65,
        CHEST_SHAKE = 66,
        CHEST_SKELETON_THROW = 67,
        PLAYER_RESURRECTION = 68,
        SHOVEL_DIG = 69,
        SHOVEL_DEPLOY = 70,
        CHEST_BONUS = 71,
        MOVE_PLAYER_ON_TAP = 72,
        SCORE_COUNTUP = 73,
        CHEST_LANDING = 74,
        COUNT = 75,
        NUM_SFX_SOUNDS = COUNT,
        GACHA_PRIZE_SUCCESS = UNLOCK_CHARACTER,
        GACHA_PRIZE_DUPLICATE = UNLOCK_CHARACTER_DUPLICATE,
    }

    /// <summary>
    /// A null m_fFadeAfter means the entry waits for the current track to stop.
    /// </summary>
    private struct sQueue
    {
        public eMusic m_Music;
        public bool m_bOverrideFade;
        public float m_fFadeTime;
        public bool m_bFade;
        public float? m_fFadeAfter;
    }
}
