/*
 * Runs one game's board, which holds the base slots and the spawner. After each move it decides
 * whether the current piece can merge as it is, only after a rotation, or not at all. Merges add
 * score and can award a board-clear bonus. When no move remains, play goes to the continue state
 * or to game over, where the best score is stored and reported. The board is packed into two
 * PlayerPrefs integers on every status check, and Init unpacks them when a game is in progress.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public  Transform           map;
    public  SpawnerController   spawnerCtrl;
    public  GameObject          Bg;
    public  CameraController    camCtrl;
    public  GameObject[]        baseSliceList;
    public  NextSlicesController nextSlicesCtrl;

    public  Common.GAME_STATE   gameState;
    int                         curLevel;
    bool                        isSpawning = false;
    int                         curScore;
    int                         curBestScore;
    /// <summary>
    /// Records whether the reward-video rescue was used this game. VideoClearHelp sets it, Restart
    /// clears it, RestoreGame reloads it from prefs, and NoMoreMove skips the continue offer once
    /// it is set.
    /// </summary>
    bool                        isUseVideo = false;
    bool                        isActiveRotate = false;

    [HideInInspector]
    public int                  baseCount;
    int                         levelPlayCount;
    /// <summary>
    /// Counts game overs since this component was created; Restart does not reset it.
    /// </summary>
    int                         gameOverCount = 0;

    #region PROPERTIES
    public int CurScore
    {
        get
        {
            return curScore;
        }

        set
        {
            curScore = value;
        }
    }
    public int CurBestScore
    { 
        get
        {
            return curBestScore;
        }
        set
        {
            curBestScore = value;
        }
    }
    public bool IsActiveRotate
    {
        get
        {
            return isActiveRotate;
        }

        set
        {
            isActiveRotate = value;
        }
    }
    public bool IsSpawning
    {
        get
        {
            return isSpawning;
        }

        set
        {
            isSpawning = value;
        }
    }
    public Common.GAME_STATE GameState
    {
        get
        {
            return gameState;
        }

        set
        {
            gameState = value;
        }
    }
    #endregion PROPERIES

    /// <summary>
    /// The best score is loaded and the spawner initialised before either branch, because
    /// RestoreGame writes into the spawner's holders and LoadLevel spawns its first pieces.
    /// RestoreGame also sets curScore before the play screen's Restore runs.
    /// </summary>
    public void Init()
    {
        camCtrl.Init();
        Bg.GetComponent<ResolutionAdjust>().ResAdjust();
        baseCount = baseSliceList.Length;
        LoadBestScore();
        spawnerCtrl.Init();

        if (Manager.Game.IsPlaying)
        {
            RestoreGame();
            Manager.UI.gamePlayScreen.Restore();
        } else
        {
            LoadLevel();
        }
    }

    public void Merge(int baseID)
    {
        Debug.Log("Merge to base " + baseID);
        spawnerCtrl.Merge(baseSliceList[baseID]);
    }

    public void MergeComplete(bool isSuccess)
    {
        // Only a successful merge advances the spawner to its next piece and turns rotate mode
        // off; a failed merge changes nothing here.
        if (isSuccess) {
            spawnerCtrl.MoveFromNext();

            SetActiveRotate(false);

            // The clear effect and ALL_CLEAR_SCORE are applied 0.15 s later through ExecuteDelay,
            // not in this call.
            if (CheckClear())
            {
                Manager.Game.ExecuteDelay(0.15f, () =>
                {
                    spawnerCtrl.ShowClear();
                    GetScore(Common.ALL_CLEAR_SCORE);
                });
            }
        }
    }

    /// <summary>
    /// The board counts as clear only when every base's idFlag is 0. An empty baseSliceList returns
    /// true.
    /// </summary>
    bool CheckClear()
    {
        for (int i = 0; i < baseSliceList.Length; i++)
        {
            if (baseSliceList[i].GetComponent<BaseController>().idFlag != 0)
            {
                return false;
            }
        }

        return true;
    }

    public void BaseComplete()
    {
        GetScore(Common.BASE_CLEAR_SCORE);
        Manager.UI.gamePlayScreen.rotateBt.GetMoreEffect();
    }

    public void BaseComlete(int score)
    {
        GetScore(score);
    }

    /// <summary>
    /// All awards pass through here, so the shown score and the level phase both follow the new
    /// total in curScore.
    /// </summary>
    void GetScore(int score)
    {
        CurScore += score;


        Manager.UI.gamePlayScreen.UpdateScore();
        Manager.Level.CheckPhase(curScore);

    }

    public void SetActiveRotate(bool isActive)
    {
        isActiveRotate = isActive;
        spawnerCtrl.SetShowRotateSign(isActive);
    }

    /// <summary>
    /// Saves first, so every check also stores the board. It returns POSIBLE if some base fits the
    /// piece unrotated. If the caller is mid-rotation it returns POSIBLE_WITH_ROTATE without
    /// testing further. Otherwise a rotated fit counts only while the rotate button has uses left,
    /// and every other case ends in NoMoreMove.
    /// </summary>
    public MERGE_STATUS CheckStatus(bool isRotating = false)
    {
        SaveGame();

        if (IsMergePosible())
        {
            return MERGE_STATUS.POSIBLE;
        }
        else if (isRotating)
        {
            return MERGE_STATUS.POSIBLE_WITH_ROTATE;
        }
        else if (IsMergePosibleAcceptRotate())
        {
            // Example: a fit exists only after rotating and RotateCount is 0, so the guide is
            // skipped and the result is NO_MORE_MOVE.
            if (Manager.UI.gamePlayScreen.rotateBt.RotateCount > 0)
                Manager.UI.gamePlayScreen.rotateBt.ActiveGuide();
            else
            {
                NoMoreMove();
                return MERGE_STATUS.NO_MORE_MOVE;
            }

            return MERGE_STATUS.POSIBLE_WITH_ROTATE;
        }
        else
        {
            NoMoreMove();
            return MERGE_STATUS.NO_MORE_MOVE;
        }
    }

    /// <summary>
    /// The decision runs in the warning's callback, after the message. The continue state is
    /// offered only when a reward video is ready, the rescue is unused and the score reaches
    /// SCORE_FOR_VIDEO_CLEAR; otherwise the game ends.
    /// </summary>
    void NoMoreMove()
    {
        Manager.UI.warningMessage.ShowNoMoreMove(() =>
        {
            if (Manager.ADS.IsRewardVideoReady() && !isUseVideo && curScore >= Common.SCORE_FOR_VIDEO_CLEAR)
            {
                Manager.Game.CallState(typeof(ContinueState));
                return;
            }

            GameOver();
        });
    }

    public bool IsMergePosible()
    {
        bool isMergePosible = false;
        for (int i = 0; i < baseSliceList.Length; i++)
        {
            if (baseSliceList[i].GetComponent<BaseController>().CheckCanMerge())
            {
                isMergePosible = true;
            }
        }

        return isMergePosible;
    }

    public bool IsMergePosibleAcceptRotate()
    {
        bool isMergePosible = false;

        // Tries each nonzero rotation, from 1 to FULL_SLICES_SIZE - 1 steps, against every base;
        // rotation 0 is already covered by IsMergePosible.
        for (int i = 1; i < Common.FULL_SLICES_SIZE; i++)
        {
            int curIdFlag = RotateID(spawnerCtrl.IdFlag, i);
            for (int j = 0; j < baseSliceList.Length; j++)
            {
                if (baseSliceList[j].GetComponent<BaseController>().CheckCanMergeWithRotate(curIdFlag))
                {
                    isMergePosible = true;
                }
            }
        }


        return isMergePosible;
    }

    public void ChangeSprite()
    {
        // The spawner switches its slice first, because each base then copies
        // spawnerCtrl.SliceSprite.
        spawnerCtrl.ChangeSlice();
        for (int i = 0; i < baseSliceList.Length; i++)
        {
            baseSliceList[i].GetComponent<BaseController>().ChangeSprite(spawnerCtrl.SliceSprite);
        }
    }

    public void LoadLevel() {
        Manager.Game.FrequenceCheckInternet();
        Manager.UI.gamePlayScreen.Reset();
        SetActiveRotate(false);
        spawnerCtrl.FirstSpawn();
        CheckStatus(false);
    }

    public void Restart()
    {
        if(!Manager.ADS.IsBannerShow())
        {
            Manager.ADS.showBannerAd();
        }
        // Score, rescue flag, level, spawner and bases are reset before LoadLevel spawns again;
        // the best score and gameOverCount are kept.
        Manager.Game.IsPlaying = false;
        curScore = 0;
        isUseVideo = false;
        PlayerPrefs.SetInt(Common.PREF_IS_USED_VIDEO_KEY, 0);
        Manager.Level.Reset();
        spawnerCtrl.Restart(false);
        for (int i = 0; i < baseSliceList.Length; i++)
        {
            baseSliceList[i].GetComponent<BaseController>().Restart(false);
        }
        LoadLevel();
    }

    public void VideoClearHelp()
    {
        isUseVideo = true;
        PlayerPrefs.SetInt(Common.PREF_IS_USED_VIDEO_KEY, 1);
        for (int i = 0; i < baseSliceList.Length; i++)
        {
            baseSliceList[i].GetComponent<BaseController>().BlastVideo();
        }

        SaveGame();
    }

    public void GamePlayEnd()
    {
        StartCoroutine(GameEndTask());
    }

    IEnumerator GameEndTask()
    {
        yield return new WaitForEndOfFrame();
    }

   

    public void GameOver()
    {
        // Clearing PREF_IS_PLAYING first means a relaunch starts a new level instead of restoring
        // this board. Example: a score of 120 against a best of 100 stores 120, reports it to the
        // leaderboard and flags a new best. A tie or a lower score keeps the old best.
        PlayerPrefs.SetInt(Common.PREF_IS_PLAYING, 0);
        gameOverCount++;
        if (curScore > curBestScore)
        {
            Manager.UI.gameOverScreen.PreBestScore = curBestScore;
            Manager.UI.gameOverScreen.IsNewBest = true;
            curBestScore = curScore;
            PlayerPrefs.SetInt(Common.PREF_CUR_BEST_SCORE_KEY, curBestScore);
            Manager.PlayGame.PutScoreToLeaderBoard(curBestScore);
        }
        else
        {
            Manager.UI.gameOverScreen.PreBestScore = curBestScore;
            Manager.UI.gameOverScreen.IsNewBest = false;
        }
        // The best-score step runs on every game over. On the third one of the session, while not
        // yet reviewed, the review state comes before the game-over screen.
        if(!Manager.Game.IsReviewed && gameOverCount == 3)
        {
            Manager.Game.CallState(typeof(ReviewState));
        }
        else
        {
            Manager.Game.CallState(typeof(GameOverState));
        }
        
    }

    void LoadBestScore()
    {
        // On first run the key is created with 0 and curBestScore keeps its default 0; later runs
        // read the stored value.
        if(!PlayerPrefs.HasKey(Common.PREF_CUR_BEST_SCORE_KEY))
        {
            PlayerPrefs.SetInt(Common.PREF_CUR_BEST_SCORE_KEY, 0);
        } else
        {
            CurBestScore = PlayerPrefs.GetInt(Common.PREF_CUR_BEST_SCORE_KEY);
        }
    }

    public void SetShow(bool isShow)
    {
        if(isShow)
        {
            map.DOMoveY(0f, 0.3f).SetDelay(0.15f);
        } else
        {
            map.DOMoveY(-18f, 0.3f);
        }
    }

    #region SAVE_RESTORE_GAME_STATE
    /// <summary>
    /// Rotates a piece's bit pattern within its field. Bits shifted past the low six (mask 63) land
    /// in the next six (mask 4032, which is 63 &lt;&lt; 6), and FULL_SLICES_SIZE moves them back
    /// down. With FULL_SLICES_SIZE 6, idFlag 33 (100001) shifted by 1 gives 66. Then 66 &amp; 4032
    /// = 64, which moves down to 1, and 66 &amp; 63 = 2, so the result is 3 (000011).
    /// </summary>
    int RotateID(int idFlag, int shiftPos)
    {
        int result = idFlag << shiftPos;
        result = ((result & 4032) >> Common.FULL_SLICES_SIZE) | (result & 63);

        return result;
    }

    public void SaveGame()
    {
        int baseData = 0;
        for (int i = 0; i < baseSliceList.Length; i++)
        {
            // Base i takes FULL_SLICES_SIZE bits starting at bit FULL_SLICES_SIZE * i of one int.
            // With a size of 6, base 0 holding 5 and base 1 holding 3 pack to 5 | (3 << 6) = 197.
            baseData |= (baseSliceList[i].GetComponent<BaseController>().idFlag << (Common.FULL_SLICES_SIZE * i));
        }

        int spawnData = spawnerCtrl.IdFlag;
        spawnData |= (spawnerCtrl.NextIdFlag << Common.FULL_SLICES_SIZE);

        PlayerPrefs.SetInt(Common.PREF_BASE_LIST_SAVE_KEY, baseData);
        PlayerPrefs.SetInt(Common.PREF_SPAWN_LIST_SAVE_KEY, spawnData);

        PlayerPrefs.SetInt(Common.PREF_IS_PLAYING, 1);
    }

    void RestoreGame()
    {
        int baseData = PlayerPrefs.GetInt(Common.PREF_BASE_LIST_SAVE_KEY);

        for (int i = 0; i < baseSliceList.Length; i++)
        {
            // Each field is cut back out with mask 63, reversing the packing in SaveGame; the
            // spawn data uses the same layout, current piece low and next piece above.
            int id = ((baseData >> (Common.FULL_SLICES_SIZE * i)) & 63);
            baseSliceList[i].GetComponent<BaseController>().PutSlice(id);
        }

        int spawnData = PlayerPrefs.GetInt(Common.PREF_SPAWN_LIST_SAVE_KEY);
        spawnerCtrl.IdFlag = spawnData & 63;
        spawnerCtrl.NextIdFlag = (spawnData >> Common.FULL_SLICES_SIZE) & 63;
        spawnerCtrl.PutSliceToHolder(spawnerCtrl.IdFlag);
        spawnerCtrl.PutSliceToNextHolder(spawnerCtrl.NextIdFlag);

        // The score is not part of the packed data. It is read from its own key, and the level
        // phase is recomputed from it.
        curScore = PlayerPrefs.GetInt(Common.PREF_CUR_SCORE_KEY);
        isUseVideo = (PlayerPrefs.GetInt(Common.PREF_IS_USED_VIDEO_KEY) == 1) ? true : false;
        Manager.Level.CheckPhase(curScore);
    }
    #endregion RESTORE_GAME
}
