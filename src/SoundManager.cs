/*
 * Plays all game audio through five AudioSources: music, one-shot effects, a motor loop, a skid
 * loop and a nitro loop. Race state events swap the music and start or silence the car loops.
 * Update ties motor pitch and skid volume to static CarPlayer values each frame. Mute settings are
 * read from preferences in Awake and written back when toggled. Music mute affects only the music
 * source, while effects mute covers the other four.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : Singleton<SoundManager>
{
    //Muting
    public static bool musicMuteState = false;
    /// <summary>
    /// Both mute states are static, so other code can read them without an instance.
    /// </summary>
    public static bool sfxMuteState;

    //Sound Holders
    [SerializeField]
    private AudioSource MusicPlayer;
    [SerializeField]
    private AudioSource SFXPlayer;
    [SerializeField]
    private AudioSource MotorSoundPlayer;
    [SerializeField]
    private AudioSource CarSkidPlayer;
    [SerializeField]
    private AudioSource NosLoopPlayer;

    //Music Sounds
    [SerializeField]
    private AudioClip ingameMusic;
    [SerializeField]
    private AudioClip menuMusic;

    //SFX Sounds
    [SerializeField]
    private AudioClip[] countdownSFX;
    [SerializeField]
    private AudioClip shieldActivateSFX;
    [SerializeField]
    private AudioClip shieldDeflectSFX;
    [SerializeField]
    private AudioClip[] oilDropSFX;
    [SerializeField]
    private AudioClip missileShootSFX;
    [SerializeField]
    private AudioClip missileFlightSFX;
    [SerializeField]
    private AudioClip mineLaySFX;
    [SerializeField]
    private AudioClip mineExplosionSFX;
    [SerializeField]
    private AudioClip meteorExplosionSFX;
    [SerializeField]
    private AudioClip finishWinSFX;
    [SerializeField]
    private AudioClip finishLoseSFX;
    [SerializeField]
    private AudioClip coinBuySFX;
    [SerializeField]
    private AudioClip carHitTreeSFX;
    [SerializeField]
    private AudioClip carHitTireSFX;
    [SerializeField]
    private AudioClip carHitBarrelSFX;
    [SerializeField]
    private AudioClip carMotorStartSFX;
    [SerializeField]
    private AudioClip nosStartSFX;
    [SerializeField]
    private AudioClip bonusPickupSFX;
    [SerializeField]
    private AudioClip menuButtonSFX;

    void Awake()
    {
        //Control Mute From Pref
        _ControlPlayerMute();

        //Regular Sounds
        PlayMusic_Menu();
        // The motor stays silent until _MotorStarted runs after the start clip.
        MotorSoundPlayer.volume = 0;
    }

    #region Game Events
    private void OnEnable()
    {
        EventManager.StateChangeEvent += HandleStateChangeEvent;
    }

    private void OnDisable()
    {
        EventManager.StateChangeEvent -= HandleStateChangeEvent;
    }

    private void HandleStateChangeEvent(EventManager.States newState)
    {
        if (newState == EventManager.States.Countingdown)
        {
            PlayMusic_InGame();
            ToggleNosLoop(false);
            PlaySFX_MotorStart();

            // StopCoroutine by name stops only coroutines started by name, which is how
            // PlayRaceButtonSkidSound starts this one.
            StopCoroutine("_DisableRaceButtonSkidSound");
            // The delay equals the start clip's length, so the motor loop rises to 0.5 right as
            // the start sound ends.
            Invoke("_MotorStarted", carMotorStartSFX.length);
        }
        if (newState == EventManager.States.Finished)
        {
            MotorSoundPlayer.volume = 0;
            // With skid at zero, Update silences the skid source on the next frame.
            CarPlayer.carSkid = 0;
            ToggleNosLoop(false);
        }
    }

    private void _MotorStarted()
    {
        MotorSoundPlayer.volume = 0.5f;
    }
    #endregion

    #region Streamed Sounds
    public void PlayMusic_Menu()
    {
        MusicPlayer.clip = menuMusic;
        MusicPlayer.Play();
    }

    public void PlayMusic_InGame()
    {
        MusicPlayer.clip = ingameMusic;
        MusicPlayer.Play();
    }
    #endregion

    #region Pre-Load SFX
    public void PlaySFX_Countdown(int number)
    {
        // The number indexes countdownSFX directly, so it must be within that array.
        SFXPlayer.PlayOneShot(countdownSFX[number]);
    }

    public void PlaySFX(AudioClip clip)
    {
        // PlayOneShot lets clips overlap on the one source without replacing its clip.
        SFXPlayer.PlayOneShot(clip);
    }

    public void PlaySFX_ShieldActivate()
    {
        SFXPlayer.PlayOneShot(shieldActivateSFX);
    }

    public void PlaySFX_ShieldDeflect()
    {
        SFXPlayer.PlayOneShot(shieldDeflectSFX);
    }

    public void PlaySFX_OilDrop()
    {
        // The integer Random.Range excludes its upper bound, so any clip in the array can be
        // picked.
        SFXPlayer.PlayOneShot(oilDropSFX[Random.Range(0, oilDropSFX.Length)]);
    }

    public void PlaySFX_MissileShoot()
    {
        SFXPlayer.PlayOneShot(missileShootSFX);
    }

    public void PlaySFX_MissileFlight()
    {
        SFXPlayer.PlayOneShot(missileFlightSFX);
    }

    public void PlaySFX_MineLay()
    {
        SFXPlayer.PlayOneShot(mineLaySFX);
    }

    public void PlaySFX_MineExplosion()
    {
        SFXPlayer.PlayOneShot(mineExplosionSFX);
    }

    public void PlaySFX_MeteorExplosion()
    {
        SFXPlayer.PlayOneShot(meteorExplosionSFX);
    }

    public void PlaySFX_NosStart()
    {
        SFXPlayer.PlayOneShot(nosStartSFX);
    }

    public void ToggleNosLoop(bool active)
    {
        if (active)
        {
            NosLoopPlayer.Play();
        }
        else
        {
            NosLoopPlayer.Stop();
        }
    }

    public void PlaySFX_FinishWin()
    {
        SFXPlayer.PlayOneShot(finishWinSFX);
    }

    public void PlaySFX_FinishLose()
    {
        SFXPlayer.PlayOneShot(finishLoseSFX);
    }

    public void PlaySFX_CoinBuy()
    {
        SFXPlayer.PlayOneShot(coinBuySFX);
    }

    public void PlaySFX_CarHitBarrel()
    {
        SFXPlayer.PlayOneShot(carHitBarrelSFX);
    }

    public void PlaySFX_CarHitTree()
    {
        SFXPlayer.PlayOneShot(carHitTreeSFX);
    }

    public void PlaySFX_CarHitTire()
    {
        SFXPlayer.PlayOneShot(carHitTireSFX);
    }

    public void PlaySFX_BonusPickup()
    {
        SFXPlayer.PlayOneShot(bonusPickupSFX);
    }

    public void PlaySFX_MenuButton()
    {
        SFXPlayer.PlayOneShot(menuButtonSFX);
    }

    //SFX
    public void PlaySFX_MotorStart()
    {
        SFXPlayer.PlayOneShot(carMotorStartSFX);
    }
    #endregion

    public void PlayRaceButtonSkidSound()
    {
        // Skid starts at 0.75, and Update turns it into the skid volume.
        CarPlayer.carSkid = 0.75f;
        StartCoroutine("_DisableRaceButtonSkidSound");
    }

    IEnumerator _DisableRaceButtonSkidSound()
    {
        // Skid drops by 0.05 every 0.05 seconds; from 0.75 that is about sixteen steps, or roughly
        // 0.8 seconds. The loop exits on a small negative value, so skid is set back to 0
        // afterwards.
        while (CarPlayer.carSkid >= 0)
        {
            CarPlayer.carSkid -= 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        CarPlayer.carSkid = 0;
    }

    #region Update Loop
    void Update()
    {
        // A throttle of 0 gives a pitch of 1, and the pitch rises with throttle.
        MotorSoundPlayer.pitch = CarPlayer.carThrottle / 70 + 1;
        CarSkidPlayer.volume = CarPlayer.carSkid * 1.5f;
    }
    #endregion

    #region Mute Controls
    public void ToggleMusicMute(bool active)
    {
        musicMuteState = active;

        CryptoPlayerPrefsX.SetBool(Constants.PPStrings.MusicMute, musicMuteState);

        _TogglePlayerMute();
    }

    public void ToggleSFXMute(bool active)
    {
        sfxMuteState = active;

        CryptoPlayerPrefsX.SetBool(Constants.PPStrings.SFXMute, sfxMuteState);

        _TogglePlayerMute();
    }

    private void _ControlPlayerMute()
    {
        // Both settings default to unmuted.
        musicMuteState = CryptoPlayerPrefsX.GetBool(Constants.PPStrings.MusicMute, false);
        sfxMuteState = CryptoPlayerPrefsX.GetBool(Constants.PPStrings.SFXMute, false);

        _TogglePlayerMute();
    }

    private void _TogglePlayerMute()
    {
        MusicPlayer.mute = musicMuteState;

        SFXPlayer.mute = sfxMuteState;
        MotorSoundPlayer.mute = sfxMuteState;
        CarSkidPlayer.mute = sfxMuteState;
        NosLoopPlayer.mute = sfxMuteState;
    }
    #endregion
}
