/*
 * Plays the slice game through the host: taps on bases and the spawner, button clicks and direct
 * calls into the map and level managers, then reads the board, pieces, score, HUD and saved
 * preferences. A run either starts fresh from the main menu, where the director's tutorial list
 * feeds the pieces, or from a state SaveRun writes before Play, which the game resumes on start.
 * Each board entry is a six-bit mask of the slices a base holds, and pieces are masks in the same
 * form.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>Writes a run in progress as MapManager.SaveGame and the HUD keep it.</summary>
    static void SaveRun(int[] bases, int piece, int next, int score, int rotations = 1)
    {
        int baseData = 0;
        // Base i is shifted by FULL_SLICES_SIZE times i; with six-bit bases, {0, 31, 31, 31, 31}
        // puts 31<<6 = 1984 for base 1 and 31<<12 for base 2, all in one int.
        for (int i = 0; i < bases.Length; i++) baseData |= bases[i] << (Common.FULL_SLICES_SIZE * i);
        PlayerPrefs.SetInt(Common.PREF_IS_PLAYING, 1);
        PlayerPrefs.SetInt(Common.PREF_BASE_LIST_SAVE_KEY, baseData);
        PlayerPrefs.SetInt(Common.PREF_SPAWN_LIST_SAVE_KEY, piece | (next << Common.FULL_SLICES_SIZE));
        PlayerPrefs.SetInt(Common.PREF_CUR_SCORE_KEY, score);
        PlayerPrefs.SetInt(Common.PREF_CUR_ROTATION_KEY, rotations);
    }

    /// <summary>One move left: the piece {0,3} fits only base 0, then the next piece {0,1,2} fits nowhere, turned or not.</summary>
    void PlayToNoMoreMove(int score)
    {
        // 31 fills slices 0 to 4 of every other base, leaving only slice 5 free, and 0 saved
        // rotations leaves no rotate charge.
        SaveRun(new[] { 0, 31, 31, 31, 31 }, 0b001001, 0b000111, score, 0);
        Play();
        Tap(0);
    }

    [Fact]
    public void MergeMovesAFittingPieceInAndReturnsAnOverlappingOne()
    {
        Play();
        Tap(0);
        Assert.Equal(new[] { 0b100011, 0, 0, 0, 0 }, Board);
        Assert.Equal(3, Scene.bases[0].holder.transform.childCount);
        Assert.Equal(0b000111, Scene.spawner.IdFlag);
        Assert.Equal(0b100001, Scene.spawner.NextIdFlag);
        Assert.True(SoundPlayed("MERGE_SUCCESS_SOUND"));

        // 0b000111 shares slices 0 and 1 with 0b100011 (AND gives 0b000011), so the tap fails: the
        // board stays as it was and the piece, still three slices, goes back to the spawner's
        // position.
        Tap(0);
        Assert.Equal(new[] { 0b100011, 0, 0, 0, 0 }, Board);
        Assert.Equal(0b000111, Scene.spawner.IdFlag);
        Assert.Equal(3, Scene.spawner.holder.transform.childCount);
        Assert.Equal(Scene.spawner.transform.position, Scene.spawner.holder.transform.position);
        Assert.True(SoundPlayed("MERGE_FAIL_SOUND"));
    }

    [Fact]
    public void CompletingABaseBlastsItsNeighboursDoublesAtDistanceTwoAndPaysTheAllClear()
    {
        Play();
        // These taps build the board shown; base 0 then lacks only slices 2, 3 and 4, and the next
        // tap on it completes it.
        foreach (int b in new[] { 0, 1, 2, 2, 3, 3 }) Tap(b);
        Assert.Equal(new[] { 0b100011, 0b000111, 0b100111, 0b001111, 0 }, Board);

        Tap(0);
        Run(2);
        Assert.All(Board, flag => Assert.Equal(0, flag));
        // 10 for the completed base, 3 for base 1, twice 4 for base 2, 4 for base 3, 50 for the empty board.
        Assert.Equal(10 + 3 + 8 + 4 + Common.ALL_CLEAR_SCORE, Manager.Map.CurScore);
        Assert.Equal("75", Scene.ui.gamePlayScreen.scoreText.text);
        // One completed base is one of the BASE_DONE_FOR_ROTATE completions needed for the next
        // rotate charge.
        Assert.Equal(1f / Common.BASE_DONE_FOR_ROTATE, Scene.ui.gamePlayScreen.rotateBt.getOneMoreProgressImg.fillAmount, 3);
        Assert.Equal(0, Scene.bases[0].holder.transform.childCount);
        Assert.Equal("Sprites/GameObject/Scores/8", Scene.bases[2].pointOb.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ThePhaseFollowsTheScore()
    {
        Play();
        Manager.Level.CheckPhase(Common.PHASE3_POINT);
        Assert.Equal(DIRECTOR_SPAWN.PHASE3, Manager.Level.curPhase);
        Manager.Level.CheckPhase(Common.PHASE6_POINT);
        Assert.Equal(DIRECTOR_SPAWN.PHASE6, Manager.Level.curPhase);
        for (int i = 0; i < 50; i++)
        {
            int piece = Manager.Level.GetDirectorSlice();
            Assert.InRange(piece, 1, 63);
            Assert.InRange(System.Numerics.BitOperations.PopCount((uint)piece), 1, Common.MAX_SLICES_SPAWN_SIZE);
        }
    }

    [Fact]
    public void TheTutorialListGivesWayToPhaseTwo()
    {
        Play();
        int[] expected = { 0b100001, 0b000110, 0b000011, 0b001100, 0b011100, 0b011000, 0b110000 };
        // The first seven draws after Play are the fixed tutorial pieces in order, and once they
        // are drawn the phase is 2.
        foreach (int piece in expected) Assert.Equal(piece, Manager.Level.GetDirectorSlice());
        Assert.Equal(DIRECTOR_SPAWN.PHASE2, Manager.Level.curPhase);
    }

    [Fact]
    public void TheDirectorNeverGivesTheSamePieceAThirdTimeInARow()
    {
        Play();
        Manager.Level.Reset();
        int previous = -1, repeats = 0;
        for (int i = 0; i < 300; i++)
        {
            int piece = Manager.Level.GetDirectorSlice();
            // repeats counts how many draws in a row equalled the one before, so reaching 2 would
            // mean three identical pieces running.
            repeats = piece == previous ? repeats + 1 : 0;
            Assert.True(repeats < 2);
            previous = piece;
        }
    }

    [Fact]
    public void RotateSpendsAChargeAndEachTapTurnsThePiece()
    {
        // Every base holds slice 0, so the piece {0,1} fits only when turned.
        SaveRun(new[] { 1, 1, 1, 1, 1 }, 0b000011, 0b000011, 0, 1);
        Play();
        RotateButton rotate = Scene.ui.gamePlayScreen.rotateBt;
        Assert.True(rotate.IsGuideActive);
        Assert.Equal(1, Scene.ui.gamePlayScreen.animator.GetInteger("Guide"));

        Assert.Equal("", host.Tap("spawner"));
        Assert.Equal("Use rotate beside", Scene.warning.warningMsg.text);
        Assert.Equal(0b000011, Scene.spawner.IdFlag);

        // Clicking rotate spends the one charge and turns on rotate mode, in which spawner taps
        // turn the piece.
        Click("play/rotate");
        Assert.Equal(0, rotate.RotateCount);
        Assert.True(Manager.Map.IsActiveRotate);
        host.Tap("spawner");
        // Each turn moves the mask one slice up, 0b000011 to 0b000110 to 0b001100, and the holder
        // turns -60 degrees per slice, so two turns read -120.
        Assert.Equal(0b000110, Scene.spawner.IdFlag);
        host.Tap("spawner");
        Run(0.5f);
        Assert.Equal(0b001100, Scene.spawner.IdFlag);
        Assert.Equal(-120f, Scene.spawner.holder.transform.eulerAngles.z, 3);

        // Base 2 held slice 0, and 0b000001 | 0b001100 = 0b001101; placing the piece also ends
        // rotate mode.
        Tap(2);
        Assert.Equal(0b001101, Scene.bases[2].idFlag);
        Assert.False(Manager.Map.IsActiveRotate);

        Click("play/rotate");
        Assert.Equal("No more rotation", Scene.warning.warningMsg.text);
        Assert.Equal(0, rotate.RotateCount);

        // A restart while the guide shows starts the new run without it.
        SaveRun(new[] { 1, 1, 1, 1, 1 }, 0b000011, 0b000011, 0, 1);
        Play();
        Click("play/pause");
        Run(0.5f);
        Click("pause/restart");
        Run(0.1f);
        Assert.False(Scene.ui.gamePlayScreen.rotateBt.IsGuideActive);
        Assert.Equal(0, Scene.ui.gamePlayScreen.animator.GetInteger("Guide"));
        Assert.Equal("", host.Tap("spawner"));
        Assert.Equal("Put slice below", Scene.warning.warningMsg.text);
    }

    [Fact]
    public void CompletedBasesEarnAChargeAndScoreEarnsAVideoOffer()
    {
        Play();
        RotateButton rotate = Scene.ui.gamePlayScreen.rotateBt;
        for (int i = 0; i < Common.BASE_DONE_FOR_ROTATE; i++)
        {
            Manager.Map.BaseComplete();
            Run(0.3f);
        }
        Run(1);
        Assert.Equal(2, rotate.RotateCount);
        Assert.Equal(0f, rotate.getOneMoreProgressImg.fillAmount);
        Assert.False(rotate.watchVideoBt.activeSelf);

        // BaseComlete with SCORE_FOR_VIDEO_ROTATE raises the score, so the next completion shows
        // the video button; watching it adds a third charge and hides the button.
        Manager.Map.BaseComlete(Common.SCORE_FOR_VIDEO_ROTATE);
        Manager.Map.BaseComplete();
        Run(0.5f);
        Assert.True(rotate.watchVideoBt.activeSelf);
        Click("play/rotateVideo");
        Run(0.1f);
        Assert.Equal(3, rotate.RotateCount);
        Assert.False(rotate.watchVideoBt.activeSelf);
    }

    [Fact]
    public void NoMoreMoveOffersTheContinueAndTheVideoClearsTheBoard()
    {
        PlayToNoMoreMove(Common.SCORE_FOR_VIDEO_CLEAR);
        // Base 0 took the piece, keeping slices 0 and 3, and the next piece fits nowhere, so the
        // warning shows at once.
        Assert.Equal("NO MORE MOVE", Scene.warning.warningMsg.text);
        Run(1.5f);
        Assert.Equal("ContinueState", State);
        Run(Scene.ClipLength + 1.1f);
        Assert.Equal("4", Scene.ui.continueScreen.videoPanel.countDownTx.text);
        Assert.True(SoundPlayed("WATCH_VIDEO_TIK_TOK_SOUND"));

        // The connection drops and comes back, as a new run's check finds it, so the ads start again.
        Application.internetReachability = NetworkReachability.NotReachable;
        // Going offline then online through FrequenceCheckInternet lets the ad side see the
        // connection return before the video is asked for.
        Manager.Game.FrequenceCheckInternet();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Manager.Game.FrequenceCheckInternet();
        // Watching clears every base, one point per slice removed, and records in preferences that
        // the video continue was used.
        Click("continue/watch");
        Run(1);
        Assert.Equal("GamePlayState", State);
        Assert.All(Board, flag => Assert.Equal(0, flag));
        // Base 0 held 2 slices, the others 5 each.
        Assert.Equal(Common.SCORE_FOR_VIDEO_CLEAR + 2 + 4 * 5, Manager.Map.CurScore);
        Assert.Equal(1, PlayerPrefs.GetInt(Common.PREF_IS_USED_VIDEO_KEY));
    }

    [Fact]
    public void NoMoreMoveEndsTheGameWhenTheContinueRunsOutOrIsNotOffered()
    {
        PlayToNoMoreMove(Common.SCORE_FOR_VIDEO_CLEAR);
        // 1.5 s to the continue screen, the clip, then 6 s: the countdown runs out, the time-out
        // sound plays and the game ends.
        Run(1.5f + Scene.ClipLength + 6);
        Assert.True(SoundPlayed("WATCH_VIDEO_TIME_OUT_SOUND"));
        Assert.Equal("GameOverState", State);

        // One point under SCORE_FOR_VIDEO_CLEAR no continue is offered, so the no-more-move leads
        // straight to game over.
        PlayToNoMoreMove(Common.SCORE_FOR_VIDEO_CLEAR - 1);
        Run(1.6f);
        Assert.Equal("GameOverState", State);
    }

    [Fact]
    public void GameOverCountsTheScoreUpAndKeepsANewBest()
    {
        PlayToNoMoreMove(60);
        Run(1.6f);
        Click("continue/watch");
        Run(1);
        Manager.Map.GameOver();
        Run(Scene.ClipLength + 0.5f);
        GameOverScreen over = Scene.ui.gameOverScreen;
        // Right after the clip the shown score is still counting up, somewhere between 1 and one
        // below the final score; a second later it has reached it.
        Assert.InRange(int.Parse(over.scoreTx.text), 1, Manager.Map.CurScore - 1);
        Run(1);
        Assert.Equal(Manager.Map.CurScore.ToString(), over.scoreTx.text);
        Assert.Equal("0", over.bestScoreTx.text);
        Assert.True(over.IsNewBest);
        Assert.Equal(Manager.Map.CurScore, PlayerPrefs.GetInt(Common.PREF_CUR_BEST_SCORE_KEY));
        Assert.Equal(Manager.Map.CurScore, PlayGamesPlatform.board.Values.Single());
        Assert.Equal(0, PlayerPrefs.GetInt(Common.PREF_IS_PLAYING));

        Click("gameOver/share");
        Assert.Contains("[share]", log.ToString());
        Click("gameOver/play");
        Run(0.1f);
        Assert.Contains("interstitial shown", log.ToString());
        Assert.Equal("GamePlayState", State);
        Assert.Equal(0, Manager.Map.CurScore);
        Assert.All(Board, flag => Assert.Equal(0, flag));

        Tap(0);
        Manager.Map.GameOver();
        Run(0.1f);
        Click("gameOver/home");
        Assert.Equal("MainMenuState", State);
        Run(0.5f);
        Click("menu/play");
        Run(1);
        Assert.Equal(0, Manager.Map.CurScore);
        Assert.All(Board, flag => Assert.Equal(0, flag));
        // Two pieces after splitting means the interstitial was logged exactly once: Play again
        // showed it, while Home and then Play did not.
        Assert.Equal(2, log.ToString().Split("interstitial shown").Length);
    }

    [Fact]
    public void TheThirdGameOverOfASessionAsksForAReview()
    {
        Play();
        // Two game overs with Play again between them; the third of this session is the one that
        // opens the review prompt.
        for (int i = 0; i < 2; i++)
        {
            Manager.Map.GameOver();
            Run(1);
            Assert.Equal("GameOverState", State);
            Click("gameOver/play");
            Run(1);
        }
        Manager.Map.CurScore = 30;
        Manager.Map.GameOver();
        Run(1);
        Assert.Equal("ReviewState", State);
        Assert.Equal(30, PlayerPrefs.GetInt(Common.PREF_CUR_BEST_SCORE_KEY));

        Click("review/ok");
        Assert.Equal(1, PlayerPrefs.GetInt(Common.PREF_IS_REVIEWED));
        Assert.Equal(Common.GAME_PLAY_STORE_URL.Split('=')[0], Application.openedURLs.Last().Split('=')[0]);
        PlayerLoop.Focus(true);
        Assert.Equal("GameOverState", State);
        Run(2);
        Assert.Equal("30", Scene.ui.gameOverScreen.scoreTx.text);
    }

    [Fact]
    public void PausePausesTheMusicAndRestartStartsAFreshRun()
    {
        Play();
        Tap(0);
        Click("play/pause");
        Run(0.5f);
        Assert.Equal("GamePauseState", State);
        Assert.True(Manager.Sound.audioSourceMusic.isPaused);
        // While paused a base tap reaches nothing, and the host reports that it went nowhere.
        Assert.Contains("went nowhere", host.Tap("base 1"));

        Click("pause/resume");
        Run(0.5f);
        Assert.Equal("GamePlayState", State);
        Assert.False(Manager.Sound.audioSourceMusic.isPaused);

        Click("play/pause");
        Run(0.5f);
        Click("pause/restart");
        Run(0.1f);
        Assert.Equal("GamePlayState", State);
        Assert.All(Board, flag => Assert.Equal(0, flag));

        Click("play/pause");
        Run(0.5f);
        Click("pause/home");
        Run(0.5f);
        Assert.Equal("MainMenuState", State);
    }

    [Fact]
    public void ARunQuitMidwayComesBackOnTheNextStart()
    {
        Play();
        Tap(0);
        Tap(1);
        Manager.Map.BaseComlete(20);
        Manager.Map.CheckStatus();
        Run(1);
        // Quit while the charge earned by the completed bases is still on its way.
        for (int i = 0; i < Common.BASE_DONE_FOR_ROTATE; i++)
        {
            Manager.Map.BaseComplete();
            Run(0.3f);
        }
        int score = Manager.Map.CurScore;
        int[] board = Board;
        int piece = Scene.spawner.IdFlag, next = Scene.spawner.NextIdFlag;

        // Start makes a new host without any quit; board, both pieces, score, two charges with an
        // empty bar and base 0's three slice objects must all come back from what the game saved.
        Start();
        Click("menu/play");
        Run(1);
        Assert.Equal(board, Board);
        Assert.Equal(piece, Scene.spawner.IdFlag);
        Assert.Equal(next, Scene.spawner.NextIdFlag);
        Assert.Equal(score, Manager.Map.CurScore);
        Assert.Equal(score.ToString(), Scene.ui.gamePlayScreen.scoreText.text);
        Assert.Equal(2, Scene.ui.gamePlayScreen.rotateBt.RotateCount);
        Assert.Equal(0f, Scene.ui.gamePlayScreen.rotateBt.getOneMoreProgressImg.fillAmount);
        Assert.Equal(3, Scene.bases[0].holder.transform.childCount);
    }

    [Fact]
    public void TheSavePacksSixBitsABaseAndBothPieces()
    {
        Play();
        Tap(0);
        // Base 0 sits in the lowest six bits; the current piece 0b000111 sits below the next piece
        // 0b100001 shifted up by 6.
        Assert.Equal(0b100011, PlayerPrefs.GetInt(Common.PREF_BASE_LIST_SAVE_KEY));
        Assert.Equal(0b000111 | (0b100001 << 6), PlayerPrefs.GetInt(Common.PREF_SPAWN_LIST_SAVE_KEY));
    }
}
