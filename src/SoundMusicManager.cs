/*
 * Plays one-shot sound effects and looping background music on two AudioSources, with a separate
 * mute flag for each. Init must run before any PlaySound call, since it builds the map from sound
 * enum values to clips assigned in the Inspector; until then soundMap is null. Playback uses the
 * managed AudioSource extensions from the DigitalRuby sound manager namespace.
 */
using DigitalRuby.SoundManagerNamespace;
using System.Collections.Generic;
using UnityEngine;

public class SoundMusicManager : MonoBehaviour
{
    public AudioSource      audioSourceSound;
    public AudioSource      audioSourceMusic;

    public AudioClip        TOUCH_SOUND;
    public AudioClip        SLICE_ANI_APEAR_SOUND;
    public AudioClip        STAR_ANI_APEAR_SOUND;
    public AudioClip        PAUSE_SOUND;
    public AudioClip        REVIEW_SOUND;
    public AudioClip        MERGE_SUCCESS_SOUND;
    public AudioClip        MERGE_FAIL_SOUND;
    public AudioClip        SINGLE_BLAST_SOUND;
    public AudioClip        COMBO_BLAST_SOUND;
    public AudioClip        CLEAR_BLAST_SOUND;
    public AudioClip        ROTATE_GUIDE_SOUND;
    public AudioClip        ROTATE_ACTIVE_SOUND;
    public AudioClip        ROTATE_SOUND;
    public AudioClip        MORE_ROTATE_SOUND;
    public AudioClip        NO_MORE_ROTATE_SOUND;
    public AudioClip        PLAY_GIFT_READY_SOUND;
    public AudioClip        NO_MORE_MOVE_SOUND;
    public AudioClip        NEW_BEST_GAME_PLAY_SOUND;
    public AudioClip        WATCH_VIDEO_TIK_TOK_SOUND;
    public AudioClip        WATCH_VIDEO_TIME_OUT_SOUND;
    public AudioClip        GAME_OVER_SOUND;
    public AudioClip        SCORE_SLIDING_SOUND;
    public AudioClip        NEW_BEST_GAME_OVER_SOUND;
    public AudioClip        GIFT_OPEN_SOUND;
    public AudioClip        SLICE_SELECT_SOUND;
    public AudioClip        SLICE_SELECT_LOCK_SOUND;
    public AudioClip        SLICE_USE_SOUND;

    public AudioClip        outsideTheme;
    public AudioClip        insideTheme;

    /// <summary>
    /// Filled once in Init; an item whose clip field was left empty is stored as null.
    /// </summary>
    Dictionary<Common.SOUND_ITEM, AudioClip>     soundMap;
    bool                    isMuteSound;
    bool                    isMuteMusic;

    /// <summary>
    /// This setter only gates later PlaySound calls and stops nothing that is already playing.
    /// </summary>
    public bool MuteSound
    {
        get
        {
            return isMuteSound;
        }

        set
        {
            isMuteSound = value;
        }
    }

    /// <summary>
    /// Unlike SetMuteMusic, this setter changes only the flag, and nothing here stops music that is
    /// already playing.
    /// </summary>
    public bool IsMuteMusic
    {
        get
        {
            return isMuteMusic;
        }

        set
        {
            isMuteMusic = value;
        }
    }

    /// <summary>
    /// Muting stops the music outright, so unmuting calls PlayMusic rather than ResumeMusic.
    /// </summary>
    public void SetMuteMusic(bool isMute)
    {
        isMuteMusic = isMute;
        if(isMuteMusic)
        {
            StopMusic();
        }
        else
        {
            PlayMusic();
        }
    }

    public void SetInMusicVolume(float value)
    {
        
        audioSourceMusic.volume = value;
    }

    public void SetOutMusicVolume(float value)
    {
        
        audioSourceMusic.volume = value;
    }

    #region PUBLIC
    public void Init()
    {
        // Both mute flags start false on every Init; no saved setting is read here.
        isMuteSound = false;
        isMuteMusic = false;
        //Initialize music & sound map
        soundMap = new Dictionary<Common.SOUND_ITEM, AudioClip>();

        // Every SOUND_ITEM passed to PlaySound needs an entry here to be heard.
        soundMap[Common.SOUND_ITEM.TOUCH] = TOUCH_SOUND;
        soundMap[Common.SOUND_ITEM.SLICE_ANI_APEAR] = SLICE_ANI_APEAR_SOUND;
        soundMap[Common.SOUND_ITEM.STAR_ANI_APEAR] = STAR_ANI_APEAR_SOUND;
        soundMap[Common.SOUND_ITEM.PAUSE] = PAUSE_SOUND;
        soundMap[Common.SOUND_ITEM.REVIEW] = REVIEW_SOUND;
        soundMap[Common.SOUND_ITEM.MERGE_SUCCESS] = MERGE_SUCCESS_SOUND;
        soundMap[Common.SOUND_ITEM.MERGE_FAIL] = MERGE_FAIL_SOUND;
        soundMap[Common.SOUND_ITEM.SINGLE_BLAST] = SINGLE_BLAST_SOUND;
        soundMap[Common.SOUND_ITEM.COMBO_BLAST] = COMBO_BLAST_SOUND;
        soundMap[Common.SOUND_ITEM.CLEAR_BLAST] = CLEAR_BLAST_SOUND;
        soundMap[Common.SOUND_ITEM.ROTATE_ACTIVE] = ROTATE_ACTIVE_SOUND;
        soundMap[Common.SOUND_ITEM.ROTATE_GUIDE] = ROTATE_GUIDE_SOUND;
        soundMap[Common.SOUND_ITEM.ROTATE] = ROTATE_SOUND;
        soundMap[Common.SOUND_ITEM.MORE_ROTATE] = MORE_ROTATE_SOUND;
        soundMap[Common.SOUND_ITEM.NO_MORE_ROTATE] = NO_MORE_ROTATE_SOUND;
        soundMap[Common.SOUND_ITEM.PLAY_GIFT_READY] = PLAY_GIFT_READY_SOUND;
        soundMap[Common.SOUND_ITEM.NO_MORE_MOVE] = NO_MORE_MOVE_SOUND;
        soundMap[Common.SOUND_ITEM.NEW_BEST_GAME_PLAY] = NEW_BEST_GAME_PLAY_SOUND;
        soundMap[Common.SOUND_ITEM.WATCH_VIDEO_TIK_TOK] = WATCH_VIDEO_TIK_TOK_SOUND;
        soundMap[Common.SOUND_ITEM.WATCH_VIDEO_TIME_OUT] = WATCH_VIDEO_TIME_OUT_SOUND;
        soundMap[Common.SOUND_ITEM.GAME_OVER] = GAME_OVER_SOUND;
        soundMap[Common.SOUND_ITEM.SCORE_SLIDING] = SCORE_SLIDING_SOUND;
        soundMap[Common.SOUND_ITEM.NEW_BEST_GAME_OVER] = NEW_BEST_GAME_OVER_SOUND;
        soundMap[Common.SOUND_ITEM.GIFT_OPEN] = GIFT_OPEN_SOUND;
        soundMap[Common.SOUND_ITEM.SLICE_SELECT] = SLICE_SELECT_SOUND;
        soundMap[Common.SOUND_ITEM.SLICE_SELECT_LOCK] = SLICE_SELECT_LOCK_SOUND;
        soundMap[Common.SOUND_ITEM.SLICE_USE] = SLICE_USE_SOUND;
    }

    public void PlaySound(Common.SOUND_ITEM item)
    {
        // A muted sound, an enum value missing from the map, or an item with no clip assigned all
        // return without playing.
        if (isMuteSound || !soundMap.ContainsKey(item) || soundMap[item] == null)
        {
            return;
        }

        audioSourceSound.PlayOneShotSoundManaged(soundMap[item]);
    }

    public void PlaySound(Common.SOUND_ITEM item, float volumeScale)
    {
        if(isMuteSound)
        {
            return;
        }
        audioSourceSound.PlayOneShotSoundManaged(soundMap[item], volumeScale);
    }


    /// <summary>
    /// While music is muted, PlayMusic, ReplayMusic, PauseMusic and ResumeMusic do nothing; only
    /// StopMusic acts regardless of the flag.
    /// </summary>
    public void PlayMusic()
    {
        if (isMuteMusic)
            return;
        audioSourceMusic.PlayLoopingMusicManaged(0.5f, 1f, true);
    }

    public void ReplayMusic() {
        PlayMusic();
    }

    public void PauseMusic()
    {
        if (!isMuteMusic)
            audioSourceMusic.Pause();
    }

    public void ResumeMusic()
    {
        if (!isMuteMusic)
            audioSourceMusic.UnPause();
    }

    public void StopMusic()
    {
        audioSourceMusic.Stop();
    }
    #endregion PUBLIC
}
