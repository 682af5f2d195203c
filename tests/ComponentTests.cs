/*
 * Drives single components and small game behaviours frame by frame and checks what they show: the
 * screen fader, the Bezier and straight mover, the next-slice preview, main-menu mouse input and
 * the main camera. The first three clear the player loop and build a bare GameObject, so only that
 * component runs; the others start the whole game through GameTest. Time moves only through Step
 * or Run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ComponentTests : GameTest
{
    static void Step(float seconds)
    {
        // Rounds the seconds to a whole count of fixed Host.FrameTime steps; a span under half a
        // frame steps nothing.
        for (int i = 0; i < (int)System.Math.Round(seconds / Host.FrameTime); i++) PlayerLoop.Step(Host.FrameTime);
    }

    [Fact]
    public void FadingCoversCallsBackAndUncoversAtTimeScaleOne()
    {
        PlayerLoop.Clear();
        var fading = new GameObject("Fading").AddComponent<Fading>();
        fading.fadeOutTexture = new Texture2D(4, 4);
        Step(1.5f);
        Assert.Equal(0f, GUI.lastColor.a);

        Time.timeScale = 0;
        int calls = 0;
        // With time stopped, the fade sets timeScale to 1 so it can run, calls back between 0.4 s
        // and 0.6 s in with the screen over 90% covered, and puts the old scale of 0 back at that
        // moment.
        fading.PlayFadeEffect(() => calls++, 2f);
        Assert.Equal(1f, Time.timeScale);
        Step(0.4f);
        Assert.Equal(0, calls);
        Step(0.2f);
        Assert.Equal(1, calls);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GUI.lastColor.a > 0.9f);
        Time.timeScale = 1;
        Step(0.6f);
        Assert.Equal(0f, GUI.lastColor.a);

        fading.PlayFadeInEffect(() => calls++);
        Step(0.6f);
        Assert.Equal(2, calls);
        Assert.Equal(1f, GUI.lastColor.a);
        fading.PlayFadeOutEffect(() => calls++);
        Step(0.6f);
        Assert.Equal(3, calls);
        Assert.Equal(0f, GUI.lastColor.a);
    }

    [Fact]
    public void BezierCurveMovesAlongTheCurveOrALineAndCallsBackOnceAtTheEnd()
    {
        PlayerLoop.Clear();
        var curve = new GameObject("Mover").AddComponent<MyBezierCurve>();
        int calls = 0;
        Vector3 end = new Vector3(10, 4, 0);
        // Control points (0.4,1) and (0.63,1) give an ease-out, so most of the ten units in x are
        // covered early in the one-second move.
        curve.DoCubicBezierMove(Vector3.zero, end, 1f, new Vector2(0, 0), new Vector2(0.4f, 1), new Vector2(0.63f, 1), new Vector2(1, 1), () => calls++);
        Step(0.5f);
        // The eased curve is well ahead of a straight line at half time.
        Assert.InRange(curve.transform.position.x, 6f, 9.9f);
        Step(0.6f);
        Assert.Equal(end, curve.transform.position);
        Assert.Equal(1, calls);

        curve.DoLinearMove(end, Vector3.zero, 1f, () => calls++);
        Step(0.5f);
        Assert.InRange(curve.transform.position.x, 4.5f, 5.5f);
        Step(0.6f);
        Assert.Equal(Vector3.zero, curve.transform.position);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void NextSlicesShowTheirPositionsWrappingPastTheLast()
    {
        PlayerLoop.Clear();
        var next = new GameObject("Next").AddComponent<NextSlicesController>();
        next.sliceList = new GameObject[Common.FULL_SLICES_SIZE];
        for (int i = 0; i < next.sliceList.Length; i++) next.sliceList[i] = new GameObject("Next" + i, typeof(SpriteRenderer));
        // Six slots, start 4, count 3: slots 4 and 5 show, then the count wraps to slot 0; slots 1
        // to 3 stay hidden.
        next.SetNextSlices(4, 3);
        bool[] shown = System.Array.ConvertAll(next.sliceList, s => s.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new[] { true, false, false, false, true, true }, shown);
    }

    [Fact]
    public void MouseInputStartsPlayFromTheMainMenuOnlyOutsideTheUi()
    {
        Start();
        InputManager input = Manager.Input;
        input.inputType = InputMethod.MouseInput;
        Input.PressMouse(new Vector3(500, 500));
        Run(0.1f);
        Assert.Equal("MainMenuState", State);

        input.ActiveInput = true;
        // This makes IsPointerOverGameObject true, so the press counts as one on the UI and must
        // not start play.
        EventSystem.pointerOverUI = true;
        Input.PressMouse(new Vector3(500, 500));
        Run(0.1f);
        Assert.Equal("MainMenuState", State);

        EventSystem.pointerOverUI = false;
        Input.PressMouse(new Vector3(500, 500));
        Run(0.1f);
        Assert.Equal("GamePlayState", State);
    }

    [Fact]
    public void CameraFitsTheScreenWidthAndItsWorldRaycasterFollowsTheState()
    {
        Start();
        Assert.Equal(9.8f, Camera.main.orthographicSize);
        var raycaster = Camera.main.GetComponent<Physics2DRaycaster>();
        Click("menu/play");
        Assert.True(raycaster.enabled);
        Click("play/pause");
        Assert.False(raycaster.enabled);

        Screen.width = 720;
        try
        {
            Manager.Game.MainCameraCtrl.Init();
            // Narrowing the screen from 1080 to 720 pixels multiplies the size by 1.5, from 9.8 to
            // 14.7, so the same world width still fits across.
            Assert.Equal(Common.SCREEN_WIDTH_IN_WORLD * 1920 / (2 * 720f), Camera.main.orthographicSize, 3);
        }
        finally
        {
            Screen.width = 1080;
        }
    }
}
