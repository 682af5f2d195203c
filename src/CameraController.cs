/*
 * Sets the main camera's orthographic size at startup and toggles the Physics2DRaycaster that
 * delivers pointer events to scene objects.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public bool isMoving;

    public void Init()
    {
        AdjustSize();
    }
    void AdjustSize()
    {
        // Orthographic size is half the visible height, so W*h/(2*w) makes the visible width
        // exactly SCREEN_WIDTH_IN_WORLD. The size 9.8 is kept unless this value is larger.
        float minSize = Common.SCREEN_WIDTH_IN_WORLD * Screen.height / (2 * Screen.width);
        float currentSize = 9.8f;
        if (currentSize < minSize)
            currentSize = minSize;
        Camera.main.orthographicSize = currentSize;
    }

    public void SetEnableObjectRayCaster(bool isEnable)
    {
        gameObject.GetComponent<UnityEngine.EventSystems.Physics2DRaycaster>().enabled = isEnable;
    }

}
