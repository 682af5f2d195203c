/*
 * Holds references to every UI screen and routes show and hide requests by SCREEN_TYPE to the
 * matching screen, so game states pass only an enum value. It also tints the main menu's
 * leaderboard button to show whether the player is signed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public MainMenuScreen       mainMenuScreen;
    public GamePlayScreen       gamePlayScreen;
    public GamePauseScreen      gamePauseScreen;
    public GameLoadScreen       gameLoadScreen;
    public ContinueScreen       continueScreen;
    public GameOverScreen       gameOverScreen;
    public SliceScreen          sliceScreen;
    public GiftScreen           giftScreen;
    public WarningMessage       warningMessage;
    public CrossAdsPanel        crossAdsPanel;
    public ReviewScreen         reviewScreen;

    /// <summary>
    /// Initialises nine of the screens; warningMessage and crossAdsPanel get no Init call here.
    /// </summary>
    public void Init()
    {
        mainMenuScreen.Init();
        gamePlayScreen.Init();
        gameLoadScreen.Init();
        continueScreen.Init();
        gamePauseScreen.Init();
        gameOverScreen.Init();
        sliceScreen.Init();
        giftScreen.Init();
        reviewScreen.Init();
    }

    #region SHOW_HIDE_SCREEN
    /// <summary>
    /// SPLASH maps to gameLoadScreen. A value without a case falls to the default branch and does
    /// nothing, so a new SCREEN_TYPE needs a case here and in HideScreen.
    /// </summary>
    public void ShowScreen(Common.SCREEN_TYPE type)
    {
        switch (type)
        {
            case Common.SCREEN_TYPE.MAIN_MENU:
                mainMenuScreen.Show();
                break;

            case Common.SCREEN_TYPE.GAME_PLAY:
                gamePlayScreen.Show();
                break;

            case Common.SCREEN_TYPE.PAUSE:
                gamePauseScreen.Show();
                break;

            case Common.SCREEN_TYPE.CONTINUE:
                continueScreen.Show();
                break;

            case Common.SCREEN_TYPE.SLICE:
                sliceScreen.Show();
                break;

            case Common.SCREEN_TYPE.GAME_OVER:
                gameOverScreen.Show();
                break;

            case Common.SCREEN_TYPE.REVIEW:
                reviewScreen.Show();
                break;

            case Common.SCREEN_TYPE.SPLASH:
                gameLoadScreen.Show();
                break;

            case Common.SCREEN_TYPE.GIFT:
                giftScreen.Show();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Mirrors ShowScreen case for case; keep the two switches in step.
    /// </summary>
    public void HideScreen(Common.SCREEN_TYPE type)
    {
        switch (type)
        {
            case Common.SCREEN_TYPE.MAIN_MENU:
                mainMenuScreen.Hide();
                break;

            case Common.SCREEN_TYPE.GAME_PLAY:
                gamePlayScreen.Hide();
                break;

            case Common.SCREEN_TYPE.PAUSE:
                gamePauseScreen.Hide();
                break;

            case Common.SCREEN_TYPE.CONTINUE:
                continueScreen.Hide();
                break;

            case Common.SCREEN_TYPE.SLICE:
                sliceScreen.Hide();
                break;

            case Common.SCREEN_TYPE.GAME_OVER:
                gameOverScreen.Hide();
                break;

            case Common.SCREEN_TYPE.REVIEW:
                reviewScreen.Hide();
                break;

            case Common.SCREEN_TYPE.SPLASH:
                gameLoadScreen.Hide();
                break;

            case Common.SCREEN_TYPE.GIFT:
                giftScreen.Hide();
                break;

            default:
                break;
        }
    }
    #endregion SHOW_HIDE_SCREEN

    #region WIDGETS
    /// <summary>
    /// PlayServiceManager calls this with true after a successful sign-in. Full white shows the
    /// button as enabled and light grey (220) as disabled; only the image colour changes, not
    /// whether the button responds.
    /// </summary>
    public void SetEnableLeaderBoardBt(bool isEnable)
    {
        if(isEnable)
        {
            Manager.UI.mainMenuScreen.leaderBoardBt.gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        } else
        {
            Manager.UI.mainMenuScreen.leaderBoardBt.gameObject.GetComponent<Image>().color = new Color32(220, 220, 220, 255);
        }
    }
    #endregion WIDGTES
}
