using UnityEngine;

/// <summary>
/// Turns a one-finger drag into a view rotation, scaled by the sensitivity set on the option
/// screen.
/// </summary>
public class InputController
{
    /// <summary>
    /// Degrees turned per dragged pixel at sensitivity 1.
    /// </summary>
    private const float DEGREE_PER_PIXEL = 0.2f;

    private Vector2 camera_rotation = Vector2.zero;

    public Vector2 CameraRotation
    {
        get
        {
            return camera_rotation;
        }
    }

    public void Init()
    {
        camera_rotation = Vector2.zero;
    }

    public void Process()
    {
        camera_rotation = Vector2.zero;
        if (Input.touchCount != 1)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Moved)
        {
            camera_rotation = touch.deltaPosition * (GameData.GetSensitivityNum() * DEGREE_PER_PIXEL);
        }
    }
}
