/*
 * Drives the game through a host that advances simulated time, checking that startup passes from
 * the load state to the main menu with the saved best score, music and a banner, and that play
 * opens the board with its first pieces.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartUpLoadsEverythingAndShowsTheMainMenuWithItsIntro()
    {
        // The best score is stored before the host starts, so the menu later shows 42.
        PlayerPrefs.SetInt(Common.PREF_CUR_BEST_SCORE_KEY, 42);
        host = Host.Start();
        // At 0.1 seconds loading is still under way; three more seconds let it finish.
        host.Run(0.1f);
        Assert.Equal("GameLoadState", State);
        Assert.DoesNotContain("Gameload End", log.ToString());

        host.Run(3);
        Assert.Contains("Gameload End", log.ToString());
        Assert.Equal("MainMenuState", State);
        Assert.False(Scene.ui.gameLoadScreen.gameObject.activeSelf);
        Assert.Equal("42", Scene.ui.mainMenuScreen.bestScore.text);
        Assert.Equal(1f, Scene.ui.mainMenuScreen.slice.fillAmount);
        Assert.True(Manager.Sound.audioSourceMusic.isPlaying);
        Assert.NotNull(BannerView.Showing);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void PlayShowsTheBoardWithTheTutorialPieces()
    {
        Start();
        // Before play, a tap on the board reaches nothing.
        Assert.Equal("the tap on base 0 went nowhere", host.Tap("base 0"));
        Click("menu/play");
        Run(1);
        Assert.Equal("GamePlayState", State);
        Assert.Equal(0f, Scene.map.map.position.y);
        Assert.True(Scene.ui.gamePlayScreen.GetComponent<Canvas>().enabled);
        Assert.False(Scene.ui.mainMenuScreen.GetComponent<Canvas>().enabled);
        // Both flags have three bits set, matching the three pieces in each holder.
        Assert.Equal(0b100011, Scene.spawner.IdFlag);
        Assert.Equal(0b000111, Scene.spawner.NextIdFlag);
        Assert.Equal(3, Scene.spawner.holder.transform.childCount);
        Assert.Equal(3, Scene.spawner.nextHolder.transform.childCount);
        // Every board entry starts at zero.
        Assert.All(Board, flag => Assert.Equal(0, flag));
    }
}
