/*
 * Reads player input each frame in one of three modes chosen by inputType, and only while isActive
 * is set. Update dispatches to the keyboard, mouse or touch handler. A primary press that does not
 * land on UI records a start point, marks a drag, and moves Manager.Game from MainMenuState to
 * GamePlayState. TouchObjectInput gives outside callers the same menu-to-gameplay switch, and
 * ActiveInput turns the component on or off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Dectect Touch Mouse Input
/// </summary>
public class InputManager : MonoBehaviour
{
    public bool isActive = false;
    public InputMethod inputType;
    private Vector3 clickPosition;
    private bool isDragging;
    private Vector2 startPoint, endPoint;
    private Vector2 swipeDelta;

    private void Start()
    {
        if(inputType == InputMethod.TouchInput)
        {
            // Without this, Unity also reports each touch through the mouse API while in touch
            // mode.
            Input.simulateMouseWithTouches = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        switch (inputType)
        {
            case InputMethod.KeyboardInput:
                if(isActive)
                    KeyboardInput();
                break;
            case InputMethod.MouseInput:
                if (isActive)
                    MouseInput();
                break;
            case InputMethod.TouchInput:
                if (isActive)
                    TouchInput();
                break;
            default:
                break;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }

    private void KeyboardInput()
    {

    }

    public bool IsTouch()
    {
        // This is true on every frame the primary mouse button is held, not only on the frame it
        // is pressed, and it ignores isActive.
        if(Input.GetMouseButton(0))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A press while MainMenuState is current switches to GamePlayState, as the polled handlers do,
    /// but the caller drives it. Nothing happens while isActive is false.
    /// </summary>
    public void TouchObjectInput(bool isDown)
    {
        if (isActive == false)
            return;

        if(isDown)
        {
            if(Manager.Game.CurrentState() == typeof(GamePlayState))
            {
            }
            else if(Manager.Game.CurrentState() == typeof(MainMenuState))
            {
                Manager.Game.CallState(typeof(GamePlayState));
            }
        }
        else
        {
            if(Manager.Game.CurrentState() == typeof(GamePlayState))
            {
            }
        }
    }

    /// <summary>
    /// MOUSE INPUT FOR MOUSE INPUT
    /// </summary>
    private void MouseInput()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // A click on a UI element is left to the event system: the method returns before
            // recording a start point or changing state.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            startPoint = Input.mousePosition;
            isDragging = true;

            if (Manager.Game.CurrentState() == typeof(GamePlayState))
            {
            }
            else if (Manager.Game.CurrentState() == typeof(MainMenuState))
            {
                Manager.Game.CallState(typeof(GamePlayState));
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            
        }
    }

    /// <summary>
    /// TOUCH INPUT FOR MOBILE INPUT
    /// </summary>
    private void TouchInput()
    {
        if (Input.touchCount > 0)
        {
            // Only the frame in which the first touch begins is handled. If any current touch is
            // over UI, that frame is skipped entirely.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                foreach (var touch in Input.touches)
                {
                    if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    {
                        return;
                    }
                }

                startPoint = Input.mousePosition;
                isDragging = true;

                if (Manager.Game.CurrentState() == typeof(GamePlayState))
                {
                }
                else if (Manager.Game.CurrentState() == typeof(MainMenuState))
                {
                    Manager.Game.CallState(typeof(GamePlayState));
                }
                return;
            }
        }

        // input phase in Ended state
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended &&
                Manager.Game.CurrentState() == typeof(GamePlayState))
            {
            }
        }
    }

    public bool ActiveInput
    {
        get { return isActive; }
        set
        {
            // Changing the flag in either direction also drops any drag in progress, so a drag
            // cannot carry over.
            isActive = value;
            isDragging = false;
        }
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset. It clears the start
    /// point, swipe delta and drag flag.
    /// </summary>
    private void Reset()
    {
        startPoint = swipeDelta = Vector2.zero;
        isDragging = false;
    }
}
