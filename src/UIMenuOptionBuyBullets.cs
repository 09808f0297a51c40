/*
 * Bullet purchase panel for one gun. Before opening it, the buy-gun panel passes the weapon type
 * and the label to update through SetGunType and SetPreGunBullet. The player picks a quantity,
 * which is reset to 10 on each enable, and pays 100 coins per bullet. The bullets are then added
 * to that weapon from GameData, the caller's label is refreshed and the panel hides itself.
 */
using UnityEngine;
using Game;
 
public class UIMenuOptionBuyBullets : UIMenuBase {

	private const int bullet_price = 100;

	public GameObject btn_buy_bullets;
	public GameObject btn_add_bullets;
	public GameObject btn_plus_bullets;
	public GameObject btn_close;

	public UILabel label_bullet_num;
	public UILabel label_bullet_money;
	public UILabel label_bullet_price;

	private GameObject option_gun_bullet_num;
	private int gun_type;
	
	/// <summary>
	/// Quantity to buy, never below 0. Both OnEnable and OnDisable reset it to 10.
	/// </summary>
	private int cur_bullet_num = 10;

	// Use this for initialization
	void Start () {
		AddBtnDelegateEvent (btn_buy_bullets , BtnEvent_BuyBullet);
		AddBtnDelegateEvent (btn_add_bullets , BtnEvent_AddBullet);
		AddBtnDelegateEvent (btn_plus_bullets , BtnEvent_PlusBullet);
		AddBtnDelegateEvent (btn_close , BtnEvent_Close);

		UpdateBulletsMoney ();
		// The price is constant, so its label is set only once.
		label_bullet_price.text = "Each Price:" + bullet_price;
	}

	void OnDisable()
	{
		cur_bullet_num = 10;
	}

	void OnEnable()
	{
		cur_bullet_num = 10;
		UpdateBulletsMoney ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void BtnEvent_BuyBullet(GameObject _obj)
	{

		int need_money = GetBulletsMoney ();
		// Example: 10 bullets cost 1000. With fewer coins the query popup appears and the panel
		// stays open.
		if (need_money > GameData.GetCoinNum ()) {
			UIMenuPopMsgBox.Instance.PopMsg(UIMenuPopMsgBox.MSGBOX_QUERY ,"coin is not enough !Wanna Get Free Coin Now?");	
			AddBtnDelegateEvent(UIMenuPopMsgBox.Instance.btn_yes , BtnEvent_GetFreeCoin);
			return;
		}
		// At quantity 0 nothing is charged, but AddTotalBullet(0) still runs and the success
		// message still shows.
		if (need_money > 0) 
		{
			GameData.UseCoinNum(need_money);
		}
		// gun_type must have been set through SetGunType first, otherwise it keeps its default of
		// 0.
		Weapon _weapon = GameData.GetCurWeapon (gun_type);
		_weapon.AddTotalBullet (cur_bullet_num);
		SetGunBulletNum (_weapon);
		UIMenuOption.Instance.UpdateCoinNum ();
		UIMenuPopMsgBox.Instance.PopMsg(UIMenuPopMsgBox.MSGBOX_TIME,"buy successfull!");	
		// Hiding the panel triggers OnDisable, which resets the quantity to 10.
		this.gameObject.SetActive (false);
	}

	public void BtnEvent_AddBullet(GameObject _obj)
	{
		cur_bullet_num ++;
		UpdateBulletsMoney ();
	}

	public void BtnEvent_PlusBullet(GameObject _obj)
	{
		cur_bullet_num --;
		if (cur_bullet_num < 0) {
			cur_bullet_num = 0;		
		}
		UpdateBulletsMoney ();
	}

	public void BtnEvent_Close(GameObject _obj)
	{
		this.gameObject.SetActive (false);
		// Closing also refreshes the caller's bullet label from the weapon's current total.
		Weapon _weapon = GameData.GetCurWeapon (gun_type);
		SetGunBulletNum (_weapon);
	}

    public void BtnEvent_GetFreeCoin(GameObject _obj)
    {
        TaltetixFacade.Instance.ShowFreeCoin();
    }

	private int GetBulletsMoney ()
	{
		return cur_bullet_num * bullet_price;		
	}

	private void UpdateBulletsMoney ()
	{
		label_bullet_num.text = "" + cur_bullet_num;
		label_bullet_money.text = "" + GetBulletsMoney ();
	}

	public void SetGunType (int _type)
	{
		gun_type = _type;
	}

	public void SetPreGunBullet (GameObject _obj)
	{
		option_gun_bullet_num = _obj;
	}

	public void SetGunBulletNum (Weapon _weapon)
	{
		// option_gun_bullet_num must be set through SetPreGunBullet before buy or close. The null
		// check covers objects that have no UILabel.
		UILabel lb = option_gun_bullet_num.GetComponent<UILabel> ();
		if (lb != null) {
			lb.text = "" + _weapon.GetTotalLeftBulletNum();		
		}
	}
}
