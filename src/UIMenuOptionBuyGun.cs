/*
 * Shop slot for the gun of type gun_type. On the first Update after it is enabled, it reads that
 * gun's WeaponData and shows either a locked state with a price and buy button, or an unlocked
 * state with bullet and select buttons. Buying spends the price, selects the gun, unlocks its data
 * and redraws the slot. The bullet button opens the option menu's bullet panel for this gun.
 */
using UnityEngine;
using Game;

public class UIMenuOptionBuyGun : UIMenuBase {

	public GameObject btn_buy;
	public GameObject btn_bullet;
	public GameObject btn_selectGun;

	public GameObject gun_object;
	public GameObject gun_lock;

	public int gun_type;
	public UILabel label_god;

	private UILabel bullet_num;
	private WeaponData gun_data;
	/// <summary>
	/// Counts enables since the last refresh. Update refreshes only when the count is exactly 1 and
	/// then resets it. OnDisable also resets it to 0.
	/// </summary>
	private int show_index  = 0;

	// Use this for initialization
	void Start ()
	{
	}

	void Update()
	{
		if (show_index == 1) {
			show_index = 0;
			InitBuyGunInfo();			
		}
	}

	void OnEnable()
	{
		show_index ++;
	}

	void OnDisable()
	{
		show_index = 0;
	}

	void InitBuyGunInfo()
	{
		gun_data = GameData.GetCurWeaponData (gun_type); 
		InitGunInfo (gun_data);
	}

	void InitGunInfo(WeaponData _weaponData )
	{
		// Everything is hidden first, so only the buttons for the current lock state end up
		// visible.
		btn_bullet.SetActive (false);
		btn_selectGun.SetActive (false);
		btn_buy.SetActive (false);
		label_god.gameObject.SetActive (false);

		if (_weaponData.w_lock) {
			InitLockedInfo ();
		} 
		else 
		{
			InitUnLockInfo( );
		}
	}

	void InitLockedInfo()
	{
		if (gun_lock != null) {
			gun_lock.SetActive (true);
		}				
		btn_buy.SetActive (true);
		AddBtnDelegateEvent (btn_buy , BtnEvent_BuyGun);			

		label_god.gameObject.SetActive (true);
		// Example: a price of 500 shows "$500Buy".
		label_god.text = "$" + gun_data.w_price + "Buy";
	}

	void InitUnLockInfo()
	{
		if (gun_lock != null) {
			gun_lock.SetActive (false);
		}
		btn_bullet.SetActive (true);
		btn_selectGun.SetActive (true);
		AddBtnDelegateEvent (btn_bullet , BtnEvent_Bullet);
		AddBtnDelegateEvent (btn_selectGun , BtnEvent_SelectGun);

		// The bullet count label is the first UILabel under the bullet button. It is kept so the
		// bullet panel can update it.
		bullet_num = btn_bullet.GetComponentInChildren<UILabel> ();
		if (bullet_num != null) {
			Weapon cur_weapon = GameData.GetCurWeapon(gun_data.w_type);	
			if(cur_weapon != null){
				bullet_num.text = "" + cur_weapon.GetTotalLeftBulletNum ();
			}
		}
	}

	public void BtnEvent_Bullet(GameObject _obj)
	{
		UIMenuOption.Instance.option_buy_bullets.SetActive (true);

		UIMenuOptionBuyBullets obb = UIMenuOption.Instance.option_buy_bullets.GetComponent<UIMenuOptionBuyBullets> ();
		if (obb != null) 
		{
			obb.SetGunType(gun_data.w_type);
			// Passing the label lets the bullet panel show the new total after a purchase or
			// close.
			obb.SetPreGunBullet(bullet_num.gameObject);
		}
	}

	public void BtnEvent_SelectGun(GameObject _obj)
	{
		GameData.SetCurWeaponType (gun_type);
		// Reuses the option menu's close handler, which hides the options and shows level select.
		UIMenuOption.Instance.BtnEvent_Close (null);
	}

    public void BtnEvent_GetFreeCoin(GameObject _obj)
    {
        TaltetixFacade.Instance.ShowFreeCoin();
    }

	public void BtnEvent_BuyGun(GameObject _obj)
	{
		int coin_count = GameData.GetCoinNum ();
		// Example: a price of 500 with 499 coins shows the popup. With exactly 500 coins the
		// purchase goes ahead and leaves 0.
		if (coin_count < gun_data.w_price) {
			UIMenuPopMsgBox.Instance.PopMsg(UIMenuPopMsgBox.MSGBOX_QUERY ,"coin is not enough !Wanna Get Free Coin Now?");
			AddBtnDelegateEvent(UIMenuPopMsgBox.Instance.btn_yes , BtnEvent_GetFreeCoin);

			return;
		}

		GameData.UseCoinNum (gun_data.w_price);	
		GameData.SetCurWeaponType (gun_type);
		UIMenuOption.Instance.UpdateCoinNum ();
		// Clearing the lock before InitGunInfo makes the slot redraw in its unlocked state right
		// away.
		gun_data.w_lock = false;
		InitGunInfo (gun_data);
		UIMenuPopMsgBox.Instance.PopMsg (UIMenuPopMsgBox.MSGBOX_TIME ,"buy successfull!");
	}
}
