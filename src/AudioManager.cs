/*
 * Central audio singleton that owns the music, UI and scene AudioSources and the ambient
 * controller. It keeps their enabled state in line with music and sound flags saved in
 * PlayerPrefs, where 1 means muted. UI and scene one-shot sounds are looked up by name in
 * AudioDataBase assets from the "audio" asset bundle. The UI database is kept in a field, and
 * scene databases are cached by container name. Scene changes turn scene sounds on only in the zoo
 * scene and stop music in the match-3 scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoSingleton<AudioManager>
{
    private const string UI_AUDIO_CONTAINER = "UiAudioContainer";
    private const string UI_BUTTON = "ui_button";
    private const string UI_CLICK = "ui_click";
    private const string UI_WINDOW_CLOSE = "ui_window_close";
    private const string UI_WINDOW_OUT = "ui_window_out";
    private const string UI_WINDOW_IN = "ui_window_in";

    private const string APPEAR_OBJECTS = "appear_objects";
    private const string APPEAR_ROADS = "appear_roads";
    private const string APPEAR_PLANTS = "appear_plants";
   
    public AudioSource gameMusic;
    public AudioSource uiAudioSource;
    public AudioSource sceneAudioSource;
    public AmbientSoundPlayerController ambientPlayers;
	private bool m_musicOn;
	private bool m_soundOn;
    /// <summary>
    /// True while the zoo scene is active; scene sounds play only when both this and the sound flag
    /// are set.
    /// </summary>
    private bool m_scene;
    /// <summary>
    /// Scene sound databases by container name; only successful loads are stored, so a name that
    /// fails to load is retried on every call.
    /// </summary>
    private Dictionary<string, AudioDataBase> audioContainers = new Dictionary<string, AudioDataBase>();
    private AudioDataBase uiAudioContainer;

    private void Start()
    {
        this.UpdateAll();
        MonoSingleton<SceneLoader>.Instance.OnSceneChanged += SceneManager_activeSceneChanged;
    }

    public void UpdateAll()
    {
        // A stored 0 or a missing key means on. Both flags start false, so the Switch calls only
        // change state when the saved value is on; the explicit Update calls that follow cover the
        // unchanged case.
        this.SwitchMusic(PlayerPrefs.GetInt("PlayerPrefs.MuteMusic") == 0, false);
        this.UpdateMusicPlayers();
        this.SwitchSound(PlayerPrefs.GetInt("PlayerPrefs.MuteSound") == 0, false);
        this.UpdateUISource();
        this.UpdateSoundSources();
        // Music is stopped even if UpdateMusicPlayers just started it; it starts again when the
        // zoo scene becomes active.
        this.StopMusic();
    }

    public void PlayDefaultUISound(AudioClipType clipType)
    {
        // An unmapped enum value leaves the name empty, so PlayUISound may load the database but
        // plays nothing.
        string audioClipName = string.Empty;
        switch (clipType)
        {
            case AudioClipType.None:
                return;
            
            case AudioClipType.DefaultButton:
                audioClipName = UI_BUTTON;
                break;
            case AudioClipType.DefaultClick:
                audioClipName = UI_CLICK;
                break;
            case AudioClipType.DefaultCloseButton:
                audioClipName = UI_WINDOW_CLOSE;
                break;
            case AudioClipType.DefaultWindowClose:
                audioClipName = UI_WINDOW_OUT;
                break;
            case AudioClipType.DefaultWindowOpen:
                audioClipName = UI_WINDOW_IN;
                break;
            
            case AudioClipType.AppearObject:
                audioClipName = APPEAR_OBJECTS;
                break;
            case AudioClipType.AppearRoads:
                audioClipName = APPEAR_ROADS;
                break;
            case AudioClipType.ApprearPlants:
                audioClipName = APPEAR_PLANTS;
                break;
        }

        this.PlayUISound(audioClipName);
    }

    public void PlayDefaultUISound(string clipName)
    {
        this.PlayUISound(clipName);
    }

    public void PlayUISound(string clipName)
    {
        // Returns early only when nothing is cached and the bundle is not loaded; once loaded, the
        // cached database is used whatever the bundle state.
        if (!uiAudioContainer && !MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded("audio"))
            return;
        
        if (!uiAudioContainer)
            uiAudioContainer = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioDataBase>("audio", UI_AUDIO_CONTAINER, true);
        if (string.IsNullOrEmpty(clipName))
            return;
        
        var audio = uiAudioContainer.GetAudioData(clipName);
        this.PlayUISound(audio.GetSource(), audio.volumeScale);
    }

    public void PlaySceneSound(string audioContainerName, string clipName)
    {
        if (!MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded("audio"))
            return;
        
        if (string.IsNullOrEmpty(audioContainerName) || string.IsNullOrEmpty(clipName))
            return;
        AudioDataBase audioContainer;
        // First request per container name loads it from the bundle; later requests use the cache.
        if (!audioContainers.TryGetValue(audioContainerName, out audioContainer))
        {
            audioContainer = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioDataBase>("audio", audioContainerName, true);
            if (audioContainer)
                audioContainers.Add(audioContainerName, audioContainer);
        }
        if (!audioContainer)
            return;
        var audio = audioContainer.GetAudioData(clipName);
        PlaySceneSound(audio.GetSource(), audio.volumeScale);
    }

    public void PlaySceneSound(AudioClip clip, float volumeScale = 1f)
    {
        // A disabled source means sound is muted or the scene is not the zoo, so the one-shot is
        // dropped.
        if (!this.sceneAudioSource.enabled)
            return;
        this.sceneAudioSource.PlayOneShot(clip, volumeScale);
    }

    public void PlayUISound(AudioClip clip, float volumeScale = 1f)
    {
        if (!this.uiAudioSource.enabled)
            return;
        this.uiAudioSource.PlayOneShot(clip, volumeScale);
    }

    public void SwitchMusic(bool value, bool fromMatch3 = false)
    {
        // Only a real change is saved; with fromMatch3 the preference is saved but the music
        // source is left as it is.
        if (this.m_musicOn != value)
			{
                this.m_musicOn = value;
                PlayerPrefs.SetInt("PlayerPrefs.MuteMusic", !this.m_musicOn ? 1 : 0);
                PlayerPrefs.Save();
                if (fromMatch3)
                    return;
                this.UpdateMusicPlayers();
            }
    }

    public void SwitchSound(bool value, bool fromMatch3 = false)
    {
        if (this.m_soundOn != value)
            {
                this.m_soundOn = value;
                PlayerPrefs.SetInt("PlayerPrefs.MuteSound", !this.m_soundOn ? 1 : 0);
                PlayerPrefs.Save();
                // UI and scene sources follow the new value even with fromMatch3; only ambient
                // playback is skipped then.
                this.UpdateUISource();
                this.UpdateSceneSource();
                if (fromMatch3)
                    return;
                this.UpdateSoundSources();
            }
    }

    public bool IsMusicOn()
    {
        return this.m_musicOn;
    }

    public bool IsSoundOn()
    {
        return this.m_soundOn;
    }

    public void PlayMusic()
    {
        // Skips when music is disabled or already playing, so repeated calls do not restart the
        // track.
        if (!this.gameMusic.enabled || this.gameMusic.isPlaying)
            return;
        this.gameMusic.Play();
    }

    private void StopMusic()
    {
        this.gameMusic.Stop();
    }

    private void UpdateMusicPlayers()
    {
        this.gameMusic.enabled = this.m_musicOn;
        if (this.m_musicOn)
            this.PlayMusic();
        else
            this.StopMusic();
    }

    private void UpdateUISource()
    {
        this.uiAudioSource.enabled = this.m_soundOn;
    }

    private void UpdateSceneSource()
    {
        this.sceneAudioSource.enabled = this.m_soundOn && m_scene;
    }

    private void UpdateSoundSources()
    {
        // Turning sound on starts ambient playback only if the ambient controller's own conditions
        // hold.
        if (this.m_soundOn)
            this.ambientPlayers.PlayAmbient();
        else
            this.ambientPlayers.StopAmbient();
    }

    private void SceneManager_activeSceneChanged(string arg0, string arg1)
    {
        // Scene names other than these two leave music and the scene flag unchanged.
        if ("Match3Scene".Equals(arg1))
        {
            m_scene = false;
            this.StopMusic();
            this.UpdateSceneSource();
        }
        if ("ZooScene".Equals(arg1))
        {
            m_scene = true;
            this.UpdateMusicPlayers();
            this.UpdateSceneSource();
        }
    }
}
