/*
 * Shop panel for health boxes and defence. The player sets a health box quantity and a defence
 * amount with +/- buttons. The buy and upgrade buttons spend coins through GameData and refresh
 * the option menu's labels. When coins run short, a query popup offers free coins and nothing is
 * bought.
 */
using UnityEngine;
using Game;
 
public class UIMenuOptionAddHp : UIMenuBase {

	private const int defence_offset = 1;
	private const int hp_box_price = 100;

	public GameObject btn_buy_hpBox;
	public GameObject btn_add_hpBox;
	public GameObject btn_plus_hpBox;

	public UILabel lable_hp_box_num;
	public UILabel label_hp_box_money;

	public UILabel lable_defence_num;
	public UILabel lable_defence_add_num;
	public GameObject btn_add_defence;
	public GameObject btn_plus_defence;
	public GameObject btn_upgrade_defence;

	/// <summary>
	/// Defence points chosen for purchase. It is also the coin cost, at one coin per point.
	/// </summary>
	private int cur_defence_num;

	/// <summary>
	/// Quantity chosen for purchase, not the number owned. It starts at 4, never goes below 0 and
	/// has no upper limit.
	/// </summary>
	private int cur_hp_box_num = 4;

	// Use this for initialization
	void Start () {
		AddBtnDelegateEvent (btn_buy_hpBox , BtnEvent_BuyHpBox);
		AddBtnDelegateEvent (btn_add_hpBox , BtnEvent_AddHpBox);
		AddBtnDelegateEvent (btn_plus_hpBox , BtnEvent_PlusHpBox);

		AddBtnDelegateEvent (btn_add_defence , BtnEvent_AddDefence);
		AddBtnDelegateEvent (btn_plus_defence , BtnEvent_PlusDefence);
		AddBtnDelegateEvent (btn_upgrade_defence , BtnEvent_UpgradeDefence);

		// Start fills the labels once. Later changes go through UpdateHpBox and UpdateDefence.
		lable_hp_box_num.text = "" + cur_hp_box_num;
		lable_defence_add_num.text = "" + 0;
		UpdateCurDefene ();
		label_hp_box_money.text = "" + GetHpBoxMoney ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void UpdateCurDefene ()
	{
		lable_defence_num.text = "Current Defence:" + GameData.GetDefenceNum ();
	}

	public void BtnEvent_BuyHpBox(GameObject _obj)
	{
		// Example: 4 boxes cost 400. With 350 coins the popup opens and nothing is bought.
		int need_money = GetHpBoxMoney ();
		if (need_money > GameData.GetCoinNum ()) {           
			UIMenuPopMsgBox.Instance.PopMsg(UIMenuPopMsgBox.MSGBOX_QUERY ,"coin is not enough !Wanna Get Free Coin Now?"); 
			// PopMsg only sets the text and shows buttons, so the caller binds the yes button to
			// the free-coin offer here.
			AddBtnDelegateEvent(UIMenuPopMsgBox.Instance.btn_yes , BtnEvent_GetFreeCoin);	
			return;
		}
        // A quantity of 0 costs 0, so no coins are spent and no boxes are added, but the labels
        // still refresh.
        if (need_money > 0)
        {
			GameData.UseCoinNum(need_money);    
            GameData.AddHpBox(cur_hp_box_num);  
        }        
		// Going through UIMenuOption.Instance builds that menu from its prefab if none exists.
		UIMenuOption.Instance.UpdateHpBoxNum ();
		UIMenuOption.Instance.UpdateCoinNum ();       
	}

	public void BtnEvent_AddHpBox(GameObject _obj)
	{
		cur_hp_box_num ++;
		UpdateHpBox ();
	}

	public void BtnEvent_PlusHpBox(GameObject _obj)
	{
		cur_hp_box_num --;
		if (cur_hp_box_num < 0) {
			cur_hp_box_num = 0;
		}
		UpdateHpBox ();
	}

	public void BtnEvent_AddDefence(GameObject _obj)
	{
		cur_defence_num ++;
		UpdateDefence ();
	}

	public void BtnEvent_PlusDefence(GameObject _obj)
	{
		cur_defence_num --;
		if (cur_defence_num < 0) {
			cur_defence_num = 0;
		}
		UpdateDefence ();
	}

	public void BtnEvent_UpgradeDefence(GameObject _obj)
	{
		// The cost equals the chosen points, so upgrading by 5 costs 5 coins. A value of 0 does
		// nothing.
		int need_coin = cur_defence_num;
		if (need_coin <= 0) {
			return;		
		}
		if (need_coin > GameData.GetCoinNum ()) 
		{

			UIMenuPopMsgBox.Instance.PopMsg(UIMenuPopMsgBox.MSGBOX_QUERY ,"coin is not enough !Wanna Get Free Coin Now?");
			AddBtnDelegateEvent(UIMenuPopMsgBox.Instance.btn_yes , BtnEvent_GetFreeCoin);     
			return;
        }
        if (need_coin > 0)
        {
			GameData.UseCoinNum(need_coin);
            // The chosen amount is not reset after purchase, so pressing upgrade again buys the
            // same amount.
            GameData.AddDefenceNum(cur_defence_num);
            UpdateCurDefene();
            UIMenuOption.Instance.UpdateCoinNum();
        }          

	}

	public void BtnEvent_GetFreeCoin(GameObject _obj)
	{
        TaltetixFacade.Instance.ShowFreeCoin();        
	}

	private int GetHpBoxMoney ()
	{
		return cur_hp_box_num * hp_box_price;		
	}

	private void UpdateHpBox ()
	{
		// Every change to cur_hp_box_num after Start passes through here, which keeps the quantity
		// and price labels in step.
		lable_hp_box_num.text = "" + cur_hp_box_num;
		label_hp_box_money.text = "" + GetHpBoxMoney ();
	}

	private void UpdateDefence ()
	{
		lable_defence_add_num.text = "" + cur_defence_num;
	}


}
