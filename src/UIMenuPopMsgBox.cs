/*
 * Message box created from the "UI/UIMenuPopMsgBox" prefab the first time Instance is used. PopMsg
 * sets the text and the buttons for each type: close for confirm, yes and no for query, and none
 * for timed. A timed box destroys itself after a second. Closing destroys the object, and since
 * Unity treats a destroyed object as null, the next Instance access loads a new box.
 */
using UnityEngine;
using Game;

public class UIMenuPopMsgBox : UIMenuBase {
    public const int MSGBOX_CONFIRM = 0;//ok
    public const int MSGBOX_TIME = 1;//time
    public const int MSGBOX_QUERY = 2;//yes no

	public GameObject btn_close;
	public GameObject btn_yes;
	public GameObject btn_no;
	public UILabel label_hint;
	private int msg_box_type = 0;

	private float start_time;

	public static UIMenuPopMsgBox Instance {
		get {
			if (_instance == null) {
				LoadObj ();		
			}		
			return _instance;		
		}
	}

	// Use this for initialization
	void Start () {
		AddBtnDelegateEvent (btn_close, BtnEvent_Close);
		AddBtnDelegateEvent (btn_no,BtnEvent_Close);
	}
	
	// Update is called once per frame
	void Update () {
		if (msg_box_type == MSGBOX_TIME) 
		{
			// A timed box closes once more than one second has passed since PopMsg set start_time.
			if (Time.time - start_time > 1) 
			{
				DestroyImmediate (this.gameObject);
			}
		}
	}

	private static UIMenuPopMsgBox _instance;

	private static void LoadObj ()
	{
		GameObject obj_prefab = (GameObject)Resources.Load ("UI/UIMenuPopMsgBox");
		GameObject.Instantiate (obj_prefab);
		// The component is looked up after instantiation rather than read from the new object.
		_instance = GameObject.FindObjectOfType (typeof(UIMenuPopMsgBox)) as UIMenuPopMsgBox;
	}

	public void PopMsg(int _type ,string _text)
	{
		label_hint.text = _text;
		msg_box_type = _type;
		start_time = Time.time;
		// All buttons are hidden first so each type shows only its own set. The yes button gets no
		// handler here, so callers add one.
		btn_no.SetActive(false);
		btn_yes.SetActive(false);
		btn_close.SetActive(false);		
		if (_type == MSGBOX_CONFIRM)
		{
			btn_close.SetActive(true);
		}
		else if(_type == MSGBOX_QUERY)
		{
			btn_no.SetActive(true);
			btn_yes.SetActive(true);;
		}
	}

	public void BtnEvent_Close(GameObject _obj)
	{
		DestroyImmediate (this.gameObject);
	}
}
