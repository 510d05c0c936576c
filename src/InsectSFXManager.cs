/*
 * Drives in-game audio from a running count of active insects. AddInsect and RemoveInsect adjust
 * flying_count, then ManageSound picks which of four flying loops plays and how loud, and
 * ManageMusic sets the music loop's volume from an inspector curve over that count. The
 * AudioClipConfig handles are fetched once in Awake and shared by the other methods, so Awake must
 * run before them. ManageSound, ManageMusic and the stop methods return early when the player's
 * sound or music toggle in Globals is off. One instance survives scene loads, and duplicates
 * destroy themselves.
 */
using System;
using UnityEngine;

public class InsectSFXManager : MonoBehaviour
{

    private static InsectSFXManager _instance;

    // Music
    [Header("Music")]
    public AnimationCurve curve;
    private AudioClipConfig music;

    // Sounds
    [Header("Sound")]
    public int flying_count = 0;
    /// <summary>
    /// Loops layered by crowd size: solo for 1 to 4 insects, flying_2 for 5 to 9, flying_3 for 10
    /// to 14 and flying_all from 15.
    /// </summary>
    private AudioClipConfig flying_solo;
    private AudioClipConfig flying_2;
    private AudioClipConfig flying_3;
    private AudioClipConfig flying_all;

    void Awake()
    {
        // A second copy destroys itself and its GameObject before caching anything, so only the
        // first instance holds audio handles.
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(this);

        // Looked up once and reused. The flying loops are started and stopped through these
        // handles, while Frozen and StopSound stop them through their AudioCollection keys.
        music = SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music);

        flying_solo = SoundEventManager.I.findcfg(AudioCollection.Instance.flying_solo);
        flying_2 = SoundEventManager.I.findcfg(AudioCollection.Instance.flying_2);
        flying_3 = SoundEventManager.I.findcfg(AudioCollection.Instance.flying_3);
        flying_all = SoundEventManager.I.findcfg(AudioCollection.Instance.flying_all);
    }

    public static InsectSFXManager instance
    {
        get
        {
            return _instance;
        }
        // The setter ignores the assigned value and instead re-finds the scene instance, marking
        // it to survive scene loads.
        set
        {
            _instance = FindObjectOfType<InsectSFXManager>();

            DontDestroyOnLoad(_instance);
        }
    }

    public void AddInsect(GlobalEnums.eInsectType type)
    {

        // Eggs and cocoons are not counted, so they never change the flying loops or the music.
        if (type == GlobalEnums.eInsectType.Egg || type == GlobalEnums.eInsectType.Cocoon)
        {
            return;
        }

        

        flying_count++;

        // Capped at the size of GameMode.sp_insects. Example: with 3 entries, a fourth add leaves
        // the count at 3.
        if (flying_count > GameMode.sp_insects.Count)
        {
            flying_count = GameMode.sp_insects.Count;
        }


        // Sound is updated before music, and both read the new count.
        ManageSound();
        ManageMusic();
    }

    public void RemoveInsect(GlobalEnums.eInsectType type)
    {

        if (type == GlobalEnums.eInsectType.Egg || type == GlobalEnums.eInsectType.Cocoon)
        {
            return;
        }

        flying_count--;
        // Floored at zero so an unmatched remove cannot leave a negative count, for which
        // ManageSound has no case.
        if (flying_count < 0)
        {
            flying_count = 0;
        }

        ManageSound();
        ManageMusic();
    }

    /// <summary>
    /// Stops every flying loop that is playing, without checking the sound toggle, then plays the
    /// freeze sound only when sound is enabled. flying_count is left unchanged.
    /// </summary>
    public void Frozen()
    {
        if (flying_solo.isPlaying)
        {
            SoundEventManager.I.StopLoop(AudioCollection.Instance.flying_solo, -1);
        }

        if (flying_2.isPlaying)
        {
            SoundEventManager.I.StopLoop(AudioCollection.Instance.flying_2, -1);
        }

        if (flying_3.isPlaying)
        {
            SoundEventManager.I.StopLoop(AudioCollection.Instance.flying_3, -1);
        }

        if (flying_all.isPlaying)
        {
            SoundEventManager.I.StopLoop(AudioCollection.Instance.flying_all, -1);
        }

        if (Globals.Instance.playSound.val)
        {
            SoundEventManager.I.Play(AudioCollection.Instance.freeze, 0);
        }
    }

    /// <summary>
    /// Ducks the music to at most 0.1 while it plays. A value already below 0.1 is kept, and
    /// UpMusic later restores the count-based level.
    /// </summary>
    public void LowerMusic()
    {
        if (!Globals.Instance.playMusic.val || !SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music).isPlaying)
        {
            return;
        }

        if (SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music).globalMulVolume > 0.1f)
        {
            SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music).globalMulVolume = 0.1f;
        }
    }

    public void UpMusic()
    {
        if (!Globals.Instance.playMusic.val || !SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music).isPlaying)
        {
            return;
        }
        // Recomputes the volume from the current count rather than restoring a saved value.
        ManageMusic();
    }

    void ManageMusic()
    {
        if (!Globals.Instance.playMusic.val)
        {
            return;
        }
        // Music that is not running is started and set to 0 first. The curve value below then
        // replaces that 0 in the same call.
        if (!SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music).isPlaying)
        {
                SoundEventManager.I.PlayLoop(AudioCollection.Instance.ig_music, 0);
                
                SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music).globalMulVolume = 0;
        }

        // Maps the count onto 0..1, saturating at 25 insects. Example: 10 insects give 10 / 25 =
        // 0.4, so the volume is curve.Evaluate(0.4). 30 insects clamp to 25 and give 1.
        var lerp = Mathf.Clamp(flying_count, 0, 25) / 25f;

        SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music).globalMulVolume = curve.Evaluate(lerp);
    }

    /// <summary>
    /// Only the band edges have cases. A step of one entering a band from either side switches the
    /// loop, and counts inside a band leave the current loop playing. Example: going from 9 to 10
    /// stops flying_2 and starts flying_3, and going from 10 to 9 does the reverse.
    /// </summary>
    void ManageSound()
    {
        if (!Globals.Instance.playSound.val)
        {
            return;
        }

        switch (flying_count)
        {
            // No insects, so every loop is stopped, which is also the path Reset takes.
            case 0:
                if (flying_2.isPlaying)
                {
                    SoundEventManager.I.StopLoopNow(flying_2, 1);
                }
                if (flying_3.isPlaying)
                {
                    SoundEventManager.I.StopLoopNow(flying_3, 1);
                }
                if (flying_all.isPlaying)
                {
                    SoundEventManager.I.StopLoopNow(flying_all, 1);
                }
                if (flying_solo.isPlaying)
                {
                    SoundEventManager.I.StopLoopNow(flying_solo, 1);
                }
                break;
            case 1:
                if (flying_2.isPlaying)
                {
                    SoundEventManager.I.StopLoopNow(flying_2, 1);
                }
                if (flying_3.isPlaying)
                {
                    SoundEventManager.I.StopLoopNow(flying_3, 1);
                }
                if (flying_all.isPlaying)
                {
                    SoundEventManager.I.StopLoopNow(flying_all, 1);
                }
                if (!flying_solo.isPlaying)
                {
                    SoundEventManager.I.PlayLoop(flying_solo, () => { }, 0);
                }
                // Within the solo band the volume grows with the count: 0.15, 0.4, 0.75, then 1 at
                // four insects.
                flying_solo.globalMulVolume = 0.15f;
                break;
            case 2:
                // Counts 2 and 3 only adjust volume and rely on solo already playing from case 1
                // or case 4.
                flying_solo.globalMulVolume = 0.4f;
                break;
            case 3:
                flying_solo.globalMulVolume = 0.75f;
                break;
            case 4:
                // Coming down from 5, solo is not playing, so the larger loops are stopped and
                // solo restarts. Coming up from 3, solo only gets full volume.
                if (!flying_solo.isPlaying)
                {
                    if (flying_2.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_2, 1);
                    }
                    if (flying_3.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_3, 1);
                    }
                    if (flying_all.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_all, 1);
                    }

                    SoundEventManager.I.PlayLoop(flying_solo, () => { }, 0);
                }

                flying_solo.globalMulVolume = 1f;
                break;
            case 5:
                if (!flying_2.isPlaying)
                {
                    if (flying_solo.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_solo, 1);
                    }
                    if (flying_3.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_3, 1);
                    }
                    if (flying_all.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_all, 1);
                    }
                    SoundEventManager.I.PlayLoop(flying_2, () => { }, 0);
                }
                break;
            case 9:
                // Upper edge of the flying_2 band, reached when coming down from 10.
                if (!flying_2.isPlaying)
                {
                    if (flying_solo.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_solo, 1);
                    }
                    if (flying_3.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_3, 1);
                    }
                    if (flying_all.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_all, 1);
                    }
                    SoundEventManager.I.PlayLoop(flying_2, () => { }, 0);
                }
                break;
            case 10:
                if (!flying_3.isPlaying)
                {
                    if (flying_2.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_2, 1);
                    }
                    if (flying_solo.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_solo, 1);
                    }
                    if (flying_all.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_all, 1);
                    }
                    SoundEventManager.I.PlayLoop(flying_3, () => { }, 0);
                }
                break;
            // Upper edge of the flying_3 band, reached when coming down from 15.
            case 14:
                if (!flying_3.isPlaying)
                {
                    if (flying_2.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_2, 1);
                    }
                    if (flying_solo.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_solo, 1);
                    }
                    if (flying_all.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_all, 1);
                    }
                    SoundEventManager.I.PlayLoop(flying_3, () => { }, 0);
                }
                break;
            case 15:
                // Counts above 15 have no case, so flying_all keeps playing as the count grows
                // further.
                if (!flying_all.isPlaying)
                {
                    if (flying_2.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_2, 1);
                    }
                    if (flying_3.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_3, 1);
                    }
                    if (flying_solo.isPlaying)
                    {
                        SoundEventManager.I.StopLoopNow(flying_solo, 1);
                    }

                    SoundEventManager.I.PlayLoop(flying_all, () => { }, 0);
                }
                break;
        }
    }

    /// <summary>
    /// Each half runs only when its toggle is on, so audio the player has turned off is neither
    /// muted nor restored.
    /// </summary>
    public void PauseAll(bool paused)
    {
        if (Globals.Instance.playMusic.val)
        {
            PauseMusic(paused);
        }
        if (Globals.Instance.playSound.val)
        {
            PauseSfx(paused);
        }
    }

    void PauseMusic(bool paused)
    {
        if (paused)
        {
            // Pausing mutes by zeroing the multiplier rather than stopping the loop, so resuming
            // only recomputes the level through ManageMusic.
            SoundEventManager.I.findcfg(AudioCollection.Instance.ig_music).globalMulVolume = 0.0f;
        }
        else
        {
            ManageMusic();
        }
    }

    public void PauseSfx(bool paused)
    {
        // Mutes by zeroing multipliers and restores on resume: the night ambience goes to 0.4,
        // solo goes through ManageSound because its volume depends on the count, and the larger
        // loops go to 1. Loops that are not playing are left alone.
        if(SoundEventManager.I.findcfg(AudioCollection.Instance.night).isPlaying)
        {
            if (paused)
            {
                SoundEventManager.I.findcfg(AudioCollection.Instance.night).globalMulVolume = 0;
            }
            else
            {
                SoundEventManager.I.findcfg(AudioCollection.Instance.night).globalMulVolume = 0.4f;
            }
        }

        if (flying_solo.isPlaying)
        {
            if (paused)
            {
                flying_solo.globalMulVolume = 0;
            }
            else
            {
                ManageSound();
            }
        }
        if (flying_2.isPlaying)
        {
            if (paused)
            {
                flying_2.globalMulVolume = 0;
            }
            else
            {
                flying_2.globalMulVolume = 1;
            }
        }
        if (flying_3.isPlaying)
        {
            if (paused)
            {
                flying_3.globalMulVolume = 0;
            }
            else
            {
                flying_3.globalMulVolume = 1;
            }
        }
        if (flying_all.isPlaying)
        {
            if (paused)
            {
                flying_all.globalMulVolume = 0;
            }
            else
            {
                flying_all.globalMulVolume = 1;
            }
        }
    }

    /// <summary>
    /// A zero count makes ManageSound stop every flying loop. ManageMusic then sets the music to
    /// curve.Evaluate(0), starting it first if it was not playing.
    /// </summary>
    public void Reset()
    {
        flying_count = 0;
        ManageSound();
        ManageMusic();
    }

    public void Stop()
    {
        StopSound();
        StopMusic();
    }

    void StopMusic()
    {
        if (!Globals.Instance.playMusic.val)
        {
            return;
        }
        SoundEventManager.I.StopLoopNow(AudioCollection.Instance.ig_music);
    }

    /// <summary>
    /// Stops loops through their AudioCollection keys with StopLoop, unlike ManageSound's
    /// StopLoopNow on the handles. flying_count is not reset.
    /// </summary>
    public void StopSound()
    {
        if (!Globals.Instance.playSound.val)
        {
            return;
        }
        if (flying_solo.isPlaying)
        {
            SoundEventManager.I.StopLoop(AudioCollection.Instance.flying_solo, -1);
        }
        if (flying_2.isPlaying)
        {
            SoundEventManager.I.StopLoop(AudioCollection.Instance.flying_2, -1);
        }
        if (flying_3.isPlaying)
        {
            SoundEventManager.I.StopLoop(AudioCollection.Instance.flying_3, -1);
        }
        if (flying_all.isPlaying)
        {
            SoundEventManager.I.StopLoop(AudioCollection.Instance.flying_all, -1);
        }
    }
}
