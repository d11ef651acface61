/*
 * Plays randomly chosen ambient clips while the zoo scene is active, alternating between two pairs
 * of AudioSource and mixer snapshot. A scene-change event records the active scene name. Entering
 * the zoo scene subscribes PlayAmbient to the game-ready event, and any other scene stops
 * playback. Once the component is enabled, Update polls TrySwitchAmbient every frame. When the
 * current clip's length has elapsed, it swaps the two players, loads the clip database from the
 * "audio" bundle on first need, starts a random clip on the new primary and moves to its snapshot.
 * StopAmbient disables the component, so polling stops.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AmbientSoundPlayerController : MonoBehaviour
{
    /// <summary>
    /// Asset name of the ambient clip database inside the "audio" asset bundle.
    /// </summary>
    public static string AMBIENT_AUDIO_CONTAINER = "AmbientAudioContainer";
    
    public AmbientSoundPlayerController.AmbientSoundPlayer player1;
    public AmbientSoundPlayerController.AmbientSoundPlayer player2;
    private AudioDataBase ambientSounds;
    public float transitionDuration;
    private string _activeSceneName;
    private AmbientSoundPlayerController.AmbientType _currentAmbientType;
    /// <summary>
    /// Time.time at which the current clip ends; StopAmbient resets it to 0, so the first check
    /// after re-enabling switches at once.
    /// </summary>
    private float _nextSwapTime;
    /// <summary>
    /// Player currently meant to be heard; the other one waits and becomes primary on the next
    /// switch.
    /// </summary>
    private AmbientSoundPlayerController.AmbientSoundPlayer _primaryPlayer;
    private AmbientSoundPlayerController.AmbientSoundPlayer _waitingPlayer;

    private void Awake()
    {
        // Assigns the player roles before any scene event can reach StopAmbient, which
        // dereferences both players.
        this.InitPlayers();
        MonoSingleton<SceneLoader>.Instance.OnSceneChanged += new Action<string, string>(this.SceneManager_activeSceneChanged);
    }

    private void Update()
    {
        this.TrySwitchAmbient();
    }

    public void PlayAmbient()
    {
        // When sound is muted the component is not enabled, so Update never polls.
        if (!MonoSingleton<AudioManager>.Instance.IsSoundOn())
            return;
        try
        {
            this.TrySwitchAmbient();
            this.enabled = true;
        }
        catch (Exception ex)
        {
            // On failure playback stops and the controller unsubscribes from scene changes before
            // the exception propagates to the caller.
            this.StopAmbient();
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= new Action<string, string>(this.SceneManager_activeSceneChanged);
            throw ex;
        }
    }

    public void StopAmbient()
    {
        this._primaryPlayer.source.Stop();
        this._waitingPlayer.source.Stop();
        this._currentAmbientType = AmbientSoundPlayerController.AmbientType.None;
        this._nextSwapTime = 0.0f;
        this.enabled = false;
    }

    private void InitPlayers()
    {
        this._primaryPlayer = this.player1;
        this._waitingPlayer = this.player2;
    }

    private void SwapPlayers()
    {
        AmbientSoundPlayerController.AmbientSoundPlayer primaryPlayer = this._primaryPlayer;
        this._primaryPlayer = this._waitingPlayer;
        this._waitingPlayer = primaryPlayer;
    }

    private bool TrySwitchAmbient()
    {
        // Switching needs all of: the zoo scene, the clip time elapsed, the game started, and a
        // loaded clip database.
        if (!this.ShouldSwitchClip())
            return false;
        if (!GameController.GameStarted)
            return false;
        
        if ((bool) (UnityEngine.Object) this.ambientSounds == false)
            this.ambientSounds = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioDataBase>("audio", AmbientSoundPlayerController.AMBIENT_AUDIO_CONTAINER, true);
        if ((bool) (UnityEngine.Object) this.ambientSounds == false)
            return false;
        // Swapping first makes the previous primary the waiting player; it is not stopped here,
        // and the snapshot transition over transitionDuration shifts the mix to the new primary.
        this.SwapPlayers();
        this._currentAmbientType = this.GetNewAmbientType();
        this._primaryPlayer.source.clip = this.ambientSounds.GetRandomClip();
        // Example: a 30 s clip started at Time.time 12 sets the next switch to 42.
        this._nextSwapTime = Time.time + this._primaryPlayer.source.clip.length;
        this._primaryPlayer.source.Play();
        this._primaryPlayer.snaphot.TransitionTo(this.transitionDuration);
        return true;
    }

    private bool ShouldSwitchClip()
    {
        return "ZooScene".Equals(this._activeSceneName) && (double)Time.time >= (double)this._nextSwapTime;
    }

    private AmbientSoundPlayerController.AmbientType GetNewAmbientType()
    {
        // Outside the zoo scene the type is None; inside it is AmbientSound, and Music is never
        // chosen here.
        return !"ZooScene".Equals(this._activeSceneName) ? AmbientSoundPlayerController.AmbientType.None : AmbientSoundPlayerController.AmbientType.AmbientSound;
    }

    private void SceneManager_activeSceneChanged(string arg0, string arg1)
    {
        this._activeSceneName = arg1;
        // Only the new scene name (second argument) is used; entering the zoo scene defers
        // playback until the game-ready event fires.
        if ("ZooScene".Equals(this._activeSceneName))
            GameController.OnGameReady += new Action(this.PlayAmbient);
        else
            this.StopAmbient();
    }

    [Serializable]
    public class AmbientSoundPlayer
    {
        public AudioSource source;
        public AudioMixerSnapshot snaphot;
    }

    private enum AmbientType
    {
        None,
        Music,
        AmbientSound,
    }
}
