// Stand-in for the NGUI 2 widgets and events this project calls (global namespace, as NGUI has
// them): it keeps the values the game sets and delivers clicks; it draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIInput : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public float sliderValue = 1f;
}

public class UISlicedSprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The camera that sent the current event.
    /// </summary>
    public static Camera currentCamera;

    /// <summary>
    /// Sends an event such as "OnClick" to an active object, as seen by the first active UI camera.
    /// </summary>
    public static void Notify(GameObject _go, string _funcName, object _obj)
    {
        if (_go == null || !_go.activeInHierarchy)
        {
            return;
        }
        UICamera uiCamera = Object.FindObjectOfType(typeof(UICamera)) as UICamera;
        if (uiCamera != null)
        {
            currentCamera = uiCamera.camera;
        }
        _go.SendMessage(_funcName, _obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject _go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public static UIEventListener Get(GameObject _go)
    {
        UIEventListener listener = _go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = _go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
