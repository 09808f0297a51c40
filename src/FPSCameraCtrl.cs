/*
 * Turns mouse movement on desktop, or the InputController's rotation on iPhone and Android, into
 * accumulated yaw and pitch for the main camera, then turns this object to the camera's yaw. Pitch
 * is clamped to minAngelV..maxAngelV every frame.
 */
using UnityEngine;

public class FPSCameraCtrl : MonoBehaviour 
{
    Vector2 cameraRotation = Vector2.zero;

    float angelH;
    float angelV;
    public float minAngelV;
    public float maxAngelV;

    protected Transform cameraTransform;

    float cameraSwingSpeed = 1.0f;

    InputController inputCtrl = new InputController();

	void Start () 
    {
        cameraTransform = Camera.mainCamera.transform;
        inputCtrl.Init();        
	}
    
	void Update () 
    {
        // Process runs every frame on every platform, although its result is read only on mobile.
        inputCtrl.Process();
        float _sensitivity = 5.0f;
        float tmprx = 0;
        float tmpry = 0;

        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            _sensitivity = 5.0f;
            tmprx = Input.GetAxis("Mouse X") * _sensitivity;
            tmpry = Input.GetAxis("Mouse Y") * _sensitivity;
            cameraRotation = new Vector2(tmprx, tmpry);
            Debug.Log("tmprx=============" + tmprx + "tmpry=================" + tmpry + "sensitivity=======" + _sensitivity);
        }
        else
        {
            cameraRotation = inputCtrl.CameraRotation;
        }

        float _HRotationAngle = cameraRotation.x;
        float _VRotationAngle = cameraRotation.y;

        // While Time.timeScale is zero, look input is not accumulated; the clamp and rotation
        // below still apply.
        if (Time.timeScale != 0)
        {
            angelH += _HRotationAngle * cameraSwingSpeed;
            angelV += _VRotationAngle * cameraSwingSpeed;
        }

        angelV = Mathf.Clamp(angelV, minAngelV, maxAngelV);
        // Pitch is negated because a positive Euler x tilts the view down, so moving the mouse up
        // looks up; for example angelV 10 gives an x rotation of -10.
        cameraTransform.rotation = Quaternion.Euler(-angelV, angelH, 0);
        
        //控制身体跟着相机走
        this.gameObject.transform.rotation = Quaternion.Euler(0.0f, cameraTransform.eulerAngles.y, 0.0f);
    }
}
