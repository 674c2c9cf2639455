/*
 * Plays game sound effects and music through several AudioSource components, choosing a clip and a
 * source for each named sound type. PlaySound is the single entry point: it maps a type to a clip,
 * sometimes picked at random from an array, and to a source so that sounds on different sources
 * can overlap. Coin and bubble sounds keep state between calls, so rapid repeats climb in pitch.
 * Volume setters apply one level to every effect source and a separate level to the music source.
 * The quack helper limits how often the frog sound can play.
 */
using System;
using UnityEngine;

public class BackgroundPlayer : MonoBehaviour
{

    /// <summary>
    /// Each value is handled by a case in PlaySound; the declaration order has no effect on which
    /// clip or source is used.
    /// </summary>
    public enum EType
    {
        GameStart,
        StartCrocodileSound,
        SfxAudioTest,
        Jump,
        JumpOnTurtle,
        JumpOnStone,
        FrogQuack,
        FallInWater,
        BubbleBurst,
        LillyFlower,
        Trampoline,
        SpringShoes,
        DuckTakeoff,
        DragonflyTakeoff,
        CrocodileSnapAttack,
        DeathByCrocodile,
        Defeat,
        MenuNavigate,
        MenuChange,
        CoinPick,
        MagnetPickup,
        JumpOnWood,
        JumpOnLily,
        DangerCroco,
        JumpFromCroc,
        Dive,
        DiveEnd,
        BoostCharged,
        Screenshot,
        FreeCoins
    }

    [SerializeField]
    private AudioSource musicSource;
    /// <summary>
    /// Default source for any type whose case in PlaySound does not pick another; GetSoundVolume
    /// also reads its volume as the effects level.
    /// </summary>
    public AudioSource soundSource;
    /// <summary>
    /// Shared by FallInWater, Dive and DiveEnd, so starting one cuts off another, and
    /// PlayFallInWaterSoundIfNotPlaying also waits while a dive clip plays.
    /// </summary>
    [SerializeField]
    public AudioSource fallInWaterSoundSourse;
    public AudioSource duckAndDragonflySoundSourse;
    [SerializeField]
    private AudioSource pickCoinSoundSourse;
    [SerializeField]
    private AudioSource bubbleSoundSource;
    public AudioSource frogSoundSourse;
    /// <summary>
    /// Shared by StartCrocodileSound, CrocodileSnapAttack and DangerCroco; the latest of these
    /// replaces whatever that source was playing.
    /// </summary>
    [SerializeField]
    private AudioSource smallCrocSoundSourse;
    [SerializeField]
    private AudioSource jumpFromCrocSoundSourse;
    [SerializeField]
    private AudioSource caughtByCrocSoundSourse;
    [SerializeField]
    private AudioSource uiAdditionalSoundSourse;

    [SerializeField]
    private AudioClip gameStart;
    [SerializeField]
    private AudioClip startCrocodileSound;
    [SerializeField]
    private AudioClip sfxTestAudioClip;
    /// <summary>
    /// Array fields are picked from at random and must hold at least one clip, since an empty array
    /// makes the index lookup in SelectRandomClip throw.
    /// </summary>
    [SerializeField]
    private AudioClip[] jump;
    [SerializeField]
    private AudioClip jumpOnLily;
    [SerializeField]
    private AudioClip[] jumpOnTurtle;
    [SerializeField]
    private AudioClip jumpOnStone;
    [SerializeField]
    private AudioClip jumpOnWood;
    public AudioClip[] frogQuack;
    [SerializeField]
    private AudioClip[] fallInWater;
    [SerializeField]
    private AudioClip dive;
    [SerializeField]
    private AudioClip diveEnd;
    [SerializeField]
    private AudioClip bubbleBurst;
    [SerializeField]
    private AudioClip lillyFlower;
    [SerializeField]
    private AudioClip trampoline;
    [SerializeField]
    private AudioClip[] springShoes;
    [SerializeField]
    private AudioClip duckTakeoff;
    [SerializeField]
    private AudioClip dragonflyTakeoff;
    [SerializeField]
    private AudioClip crocodileSnapAttack;
    [SerializeField]
    private AudioClip jumpFromCroc;
    [SerializeField]
    private AudioClip deathByCrocodile;
    [SerializeField]
    private AudioClip defeat;
    public AudioClip record;
    // ui sounds
    [SerializeField]
    private AudioClip menuNavigate;
    [SerializeField]
    private AudioClip menuChange;
    [SerializeField]
    private AudioClip[] coinPick;
    [SerializeField]
    private AudioClip magnetPickup;
    [SerializeField]
    private AudioClip[] dangerCroco;
    [SerializeField]
    private AudioClip boostCharged;
    [SerializeField]
    private AudioClip screenshot;
    [SerializeField]
    private AudioClip freeCoins;



    //tweak
    const float QUACK_SOUND_SECONDS_BETWEEN = 5f;
    /// <summary>
    /// Real time of the last quack played; starting at 0 means the first quack can play only once
    /// more than 5 seconds have passed since startup.
    /// </summary>
    float m_lastQuackSoundPlayedTime = 0f;

    /// <summary>
    /// Cap for coin pitch: starting from 1.0 in 0.05 steps, the pitch reaches about 1.50 after ten
    /// quick picks, and the eleventh step would pass 1.51, so it is clamped.
    /// </summary>
    const float COIN_PICK_MAX_PITCH_INCREASE = 1.51f;
    const float COIN_PICK_PITCH_INCREASE_STEP = 0.05f;
    const float COIN_PICK_MAX_TIME_BETWEEN = 1.0f;

    /// <summary>
    /// State of the current coin streak, checked on every coin pick; a null clip forces the next
    /// pick to start a fresh streak.
    /// </summary>
    float coinPickLastPitch = 1.0f;
    float coinPickLastTime = 0;
    AudioClip coinPickLastClip = null;

    const float BUBBLE_PICK_MAX_PITCH_INCREASE = 1.51f;
    const float BUBBLE_PICK_PITCH_INCREASE_STEP = 0.05f;
    const float BUBBLE_PICK_MAX_TIME_BETWEEN = 1.0f;

    /// <summary>
    /// Same streak state for bubble bursts, kept separate so that coin and bubble streaks don't
    /// reset each other.
    /// </summary>
    float bubblePickLastPitch = 1.0f;
    float bubblePickLastTime = 0;
    AudioClip bubblePickLastClip = null;



    #region Public

    /// <summary>
    /// Checks the shared water source, so this also returns without playing while a Dive or DiveEnd
    /// clip is still sounding.
    /// </summary>
    public void PlayFallInWaterSoundIfNotPlaying()
    {
        if (!fallInWaterSoundSourse.isPlaying)
        {
            PlaySound(EType.FallInWater);
        }
    }

    /// <summary>
    /// Picks the clip and source for the type, then assigns and starts it; setting a new clip on a
    /// source that is already playing stops the old clip.
    /// </summary>
    public void PlaySound(EType type)
    {
        // Most types use the general source; cases that need to overlap with it or with each other
        // switch to their own source below.
        AudioSource sfxSource = soundSource;
        AudioClip clip = null;

        switch (type)
        {
            case EType.GameStart: clip = SelectRandomClip(gameStart); break;
            case EType.StartCrocodileSound: 
                clip = SelectRandomClip(startCrocodileSound);
                sfxSource = smallCrocSoundSourse;
                break;
            case EType.SfxAudioTest: clip = SelectRandomClip(sfxTestAudioClip); break;
            case EType.Jump: clip = SelectRandomClip(jump); break;
            case EType.JumpOnLily: clip = SelectRandomClip(jumpOnLily); break;
            case EType.JumpOnStone: clip = SelectRandomClip(jumpOnStone); break;
            case EType.JumpOnTurtle: clip = SelectRandomClip(jumpOnTurtle); break;
            case EType.JumpOnWood: clip = SelectRandomClip(jumpOnWood); break;
            case EType.FrogQuack:
                clip = SelectRandomClip(frogQuack);
                sfxSource = frogSoundSourse;
                break;

            case EType.FallInWater:
                clip = SelectRandomClip(fallInWater);
                sfxSource = fallInWaterSoundSourse;
                break;

            case EType.BubbleBurst:
                SelectRandomClipBubbleBurst(bubbleBurst, out clip, out sfxSource);
                break;

            case EType.LillyFlower: clip = SelectRandomClip(lillyFlower); break;
            case EType.Trampoline: clip = SelectRandomClip(trampoline); break;
            case EType.SpringShoes: clip = SelectRandomClip(springShoes); break;

            case EType.DuckTakeoff: 
                clip = SelectRandomClip(duckTakeoff);
                sfxSource = duckAndDragonflySoundSourse;
                break;
            case EType.DragonflyTakeoff:
                clip = SelectRandomClip(dragonflyTakeoff);
                sfxSource = duckAndDragonflySoundSourse;
                break;

            case EType.CrocodileSnapAttack:
                clip = SelectRandomClip(crocodileSnapAttack);
                sfxSource = smallCrocSoundSourse;
                break;
            case EType.JumpFromCroc:
                clip = SelectRandomClip(jumpFromCroc);
                sfxSource = jumpFromCrocSoundSourse;
                break;
            case EType.DeathByCrocodile:
                clip = SelectRandomClip(deathByCrocodile);
                sfxSource = caughtByCrocSoundSourse;
                break;

            case EType.Defeat: clip = SelectRandomClip(defeat); break;

            case EType.MenuChange: clip = SelectRandomClip(menuChange); break;
            case EType.MenuNavigate: clip = SelectRandomClip(menuNavigate); break;
            case EType.CoinPick: SelectRandomClipCoinPick(coinPick, out clip, out sfxSource); break;
            // Shares the coin source without setting pitch, so it plays at whatever pitch the last
            // coin pick left on that source.
            case EType.MagnetPickup: 
                clip = SelectRandomClip(magnetPickup);
                sfxSource = pickCoinSoundSourse;
                break;

            case EType.DangerCroco: 
                clip = SelectRandomClip(dangerCroco); 
                sfxSource = smallCrocSoundSourse;
                break;
            
            case EType.Dive:
                clip = SelectRandomClip(dive);
                sfxSource = fallInWaterSoundSourse;
                break;
            
            case EType.DiveEnd:
                clip = SelectRandomClip(diveEnd);
                sfxSource = fallInWaterSoundSourse;
                break;
            case EType.BoostCharged:
                clip = SelectRandomClip(boostCharged);
                sfxSource = uiAdditionalSoundSourse;
                break;

            case EType.Screenshot:
                clip = SelectRandomClip(screenshot);
                sfxSource = uiAdditionalSoundSourse;
                break;

            case EType.FreeCoins:
                clip = SelectRandomClip(freeCoins);
                sfxSource = uiAdditionalSoundSourse;
                break;
        }

        // Reached both when no case matches the type and when the matching clip field was left
        // unassigned.
        if (clip == null)
        {
            Debug.LogError("Unknown sound type '" + type.ToString() + "'");
            return;
        }

        sfxSource.clip = clip;
        sfxSource.Play();
    }

    /// <summary>
    /// Sets all ten effect sources to the same level and leaves the music source alone, since
    /// SetMusicVolume controls that one.
    /// </summary>
    public void SetupSoundsVolume(float volume)
    {
        soundSource.volume = volume;
        fallInWaterSoundSourse.volume = volume;
        duckAndDragonflySoundSourse.volume = volume; 
        pickCoinSoundSourse.volume = volume;
        bubbleSoundSource.volume = volume;
        frogSoundSourse.volume = volume;
        smallCrocSoundSourse.volume = volume;
        jumpFromCrocSoundSourse.volume = volume;
        caughtByCrocSoundSourse.volume = volume;
        uiAdditionalSoundSourse.volume = volume;
    }

    /// <summary>
    /// Returns only the general source's volume, which matches the other sources as long as volume
    /// is set through SetupSoundsVolume.
    /// </summary>
    public float GetSoundVolume()
    {
        return soundSource.volume;
    }

    public void SetMusicVolume(float volume)
    {
        musicSource.volume = volume;
    }

    public float GetMusicVolume()
    {
        return musicSource.volume;
    }

    /// <summary>
    /// Plays a quack only when the frog source is idle and more than five seconds of real time have
    /// passed since the last one; realtimeSinceStartup keeps the gap independent of time scale.
    /// </summary>
    public void PlayQuakSound()
    {
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        if (!frogSoundSourse.isPlaying && realtimeSinceStartup > m_lastQuackSoundPlayedTime + QUACK_SOUND_SECONDS_BETWEEN)
        {
            PlaySound(EType.FrogQuack);

            m_lastQuackSoundPlayedTime = realtimeSinceStartup;
        }
    }

    #endregion

    #region Non-Public

    /// <summary>
    /// Single-clip overload that returns its argument unchanged, so every case in PlaySound can
    /// call SelectRandomClip whether the field holds one clip or an array.
    /// </summary>
    private AudioClip SelectRandomClip(AudioClip clip)
    {
        return clip;
    }

    private AudioClip SelectRandomClip(AudioClip[] clips)
    {        
        // Random.Range with int arguments excludes the upper bound, giving an index from 0 to
        // Length - 1.
        return clips[UnityEngine.Random.Range(0, clips.Length)];
    }
    
    /// <summary>
    /// Picks a coin clip and pitch from the streak state. A pick within one second of the previous
    /// one reuses the same clip one step higher, while a longer gap or no previous clip restarts at
    /// pitch 1.0 with a new random clip. Example: picks at 0.0, 0.5 and 0.9 s play one clip at 1.0,
    /// 1.05 and 1.10; a pick at 2.5 s starts over.
    /// </summary>
    private void SelectRandomClipCoinPick(AudioClip[] clips, out AudioClip ret, out AudioSource source)
    {
        // Time.time is scaled game time, so the one-second window stretches when the game is
        // slowed.
        if (Time.time > coinPickLastTime + COIN_PICK_MAX_TIME_BETWEEN || coinPickLastClip == null)
        {
            coinPickLastPitch = 1.0f;
            ret = SelectRandomClip(clips);
        }
        else
        {
            coinPickLastPitch += COIN_PICK_PITCH_INCREASE_STEP;
            if (coinPickLastPitch > COIN_PICK_MAX_PITCH_INCREASE)
            {
                coinPickLastPitch = COIN_PICK_MAX_PITCH_INCREASE;
            }
            ret = coinPickLastClip;
        }

        // Pitch is set on the source before PlaySound calls Play, and the time and clip are saved
        // so the next call can compare against them.
        source = pickCoinSoundSourse;
        source.pitch = coinPickLastPitch;
        coinPickLastTime = Time.time;
        coinPickLastClip = ret;
    }

    /// <summary>
    /// Same streak rule as coin picks but with one clip, so a quick series of bursts replays that
    /// clip while the pitch climbs from 1.0 toward 1.51.
    /// </summary>
    private void SelectRandomClipBubbleBurst(AudioClip clip, out AudioClip ret, out AudioSource source)
    {
        if (Time.time > bubblePickLastTime + BUBBLE_PICK_MAX_TIME_BETWEEN || bubblePickLastClip == null)
        {
            bubblePickLastPitch = 1.0f;
            ret = SelectRandomClip(clip);
        }
        else
        {
            bubblePickLastPitch += BUBBLE_PICK_PITCH_INCREASE_STEP;
            if (bubblePickLastPitch > BUBBLE_PICK_MAX_PITCH_INCREASE)
            {
                bubblePickLastPitch = BUBBLE_PICK_MAX_PITCH_INCREASE;
            }
            ret = bubblePickLastClip;
        }

        source = bubbleSoundSource;
        source.pitch = bubblePickLastPitch;
        bubblePickLastTime = Time.time;
        bubblePickLastClip = ret;
    }

    #endregion
}
