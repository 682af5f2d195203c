/*
 * Boots the game and holds a simple state machine. Start sets the frame rate and orientation and
 * enters GameLoadState. CallState switches between BaseState components found among the children
 * by type, and remembers the previous type so BackToPreviousState can return to it. LoadGame reads
 * the persisted flags and then initializes the other managers in a fixed order; the ones that need
 * the network run only when it is reachable, and FrequenceCheckInternet runs them later if
 * connectivity returns. Coroutine helpers run callbacks after a delay or after the current frame.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

    private BaseState currentState;
    System.Type preStateType;
    System.Type curStateType;
    CameraController mainCameraCtrl;

    private int goldNumber;

    bool isRemoveAds;
    bool isReviewed;

    /// <summary>
    /// Starts false, so a device that is offline during LoadGame has its network managers
    /// initialized by the first FrequenceCheckInternet call that finds a connection.
    /// </summary>
    bool isHasInternet;
    bool isPlaying;

    public CameraController MainCameraCtrl
    {
        get { return mainCameraCtrl; }
    }

    /// <summary>
    /// The setter changes only the in-memory flag; persisting the purchase is done separately with
    /// the same PlayerPrefs key.
    /// </summary>
    public bool IsRemoveAds
    {
        get { return isRemoveAds; }
        set { isRemoveAds = value; }
    }

    public bool IsReviewed
    {
        get { return isReviewed; }
        set { isReviewed = value; }
    }

    public bool IsPlaying
    {
        get { return isPlaying; }
        // Unlike the other flags, each assignment is written straight to PlayerPrefs as 1 or 0.
        set 
        {
            isPlaying = value;
            PlayerPrefs.SetInt(Common.PREF_IS_PLAYING, isPlaying ? 1 : 0);
        }
    }

    void Start()
    {
        Debug.Log("Gameload Start");
        Application.targetFrameRate = 60;
        Screen.orientation = ScreenOrientation.Portrait;
        mainCameraCtrl = Camera.main.gameObject.GetComponent<CameraController>();
        CallState(typeof(GameLoadState));        
    }

    void OnApplicationFocus(bool focus)
    {
        // Regaining focus while the review state is active moves the game on to the game-over
        // state.
        if ((focus) && (Manager.Game.CurrentState() == typeof(ReviewState)))
        {
            Manager.Game.CallState(typeof(GameOverState));
        }
    }

    public void CallState(System.Type newStateType)
    {
        // Asking for the current state does nothing, so OnDeactive and OnActive do not fire again
        // for the same state.
        if (newStateType == curStateType)
        {
            return;
        }
        // Only the type is remembered. After A then B, previous is A; BackToPreviousState then
        // makes A current and B previous, so repeated calls switch between the two.
        preStateType = curStateType;
        curStateType = newStateType;

        if (currentState != null)
        {
            currentState.OnDeactive();
        }

        // If no child has a component of that type, currentState becomes null while curStateType
        // still records the new type.
        currentState = GetComponentInChildren(newStateType) as BaseState;
        if (currentState != null)
        {
            currentState.OnActive();
        }

    }

    public System.Type PreState()
    {
        return preStateType;
    }

    public void BackToPreviousState()
    {
        CallState(preStateType);
    }

    public System.Type CurrentState()
    {
        return curStateType;
    }

    public void ExecuteDelay(float time, ExecuteCallBack callBack)
    {
        StartCoroutine(DelayTask(time, callBack));
    }

    IEnumerator DelayTask(float time, ExecuteCallBack callBack)
    {
        yield return new WaitForSeconds(time);
        if (callBack != null)
        {
            callBack();
        }
    }

    public void CallOnNextFrame(NextFrameCallBack callBack)
    {
        StartCoroutine(NextFrameTask(callBack));
    }

    IEnumerator NextFrameTask(NextFrameCallBack callBack)
    {
        // Resumes after the current frame has finished rendering, then runs the callback if one
        // was given.
        yield return new WaitForEndOfFrame();
        if (callBack != null)
        {
            callBack();
        }
    }

    bool CheckInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Internet connection error.");
            isHasInternet = false;
            return false;
        }
        Debug.Log("Internet connection ok.");
        isHasInternet = true;
        return true;
    }

    public void FrequenceCheckInternet()
    {


        // Only a change from offline to online starts the network managers again; otherwise the
        // check just refreshes isHasInternet.
        if (!isHasInternet)
        {
            if (CheckInternet())
            {
                Manager.ADS.Init();
                Manager.PlayGame.Init();
                Manager.Loader.Init();
            }
        }
        else
        {
            CheckInternet();
        }

    }

    public void LoadGame()
    {

        if (PlayerPrefs.HasKey(Common.PREF_IS_REMOVE_ADS))
        {
            // A stored 1 means true and any other value means false; a missing key is treated as
            // false and written as 0.
            isRemoveAds = (PlayerPrefs.GetInt(Common.PREF_IS_REMOVE_ADS) == 1) ? true : false;
        }
        else
        {
            isRemoveAds = false;
            PlayerPrefs.SetInt(Common.PREF_IS_REMOVE_ADS, 0);
        }
        Debug.Log("Is remove ads: " + isRemoveAds);


        if (PlayerPrefs.HasKey(Common.PREF_IS_REVIEWED))
        {
            isReviewed = (PlayerPrefs.GetInt(Common.PREF_IS_REVIEWED) == 1) ? true : false;
        }
        else
        {
            isReviewed = false;
            PlayerPrefs.SetInt(Common.PREF_IS_REVIEWED, 0);
        }


        if (PlayerPrefs.HasKey(Common.PREF_IS_PLAYING))
        {
            isPlaying = (PlayerPrefs.GetInt(Common.PREF_IS_PLAYING) == 1) ? true : false;
        }
        else
        {
            isPlaying = false;
            PlayerPrefs.SetInt(Common.PREF_IS_PLAYING, 0);
        }

        // Localization and resources are initialized first, before the managers below.
        Manager.Local.Init();
        

        Manager.Resource.Init();

        // Check Internet
        if (Manager.Game.CheckInternet())
        {
            Manager.PlayGame.Init();
            Manager.ADS.Init();
            Manager.IAP.Init();
            Manager.Loader.Init();
        }

        Manager.Firebase.Init();
        
        Manager.Sound.Init();
        
        Manager.Shop.Init();

        Manager.Level.Init();
        
        Manager.UI.Init();
        Manager.Map.Init();

        // The splash screen is hidden only after every manager has been initialized.
        Manager.UI.HideScreen(Common.SCREEN_TYPE.SPLASH);

        Debug.Log("Gameload End");
    }

}
