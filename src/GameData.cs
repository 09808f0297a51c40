/*
 * Keeps the game's session and progress state in static fields shared by every caller, with get,
 * set and add helpers around them. InitGameData runs once per process: it builds the owned weapon
 * list and the weapon data list, then calls LoadGameData, and applies defaults if no save was
 * read. SaveGameData and LoadGameData write and read the same field order through BytesBuffer,
 * then the weapon data in list order. Changing either sequence on its own makes existing save
 * files misread.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class GameData
{
	/// <summary>
	/// Starting values for a first run; most are applied only when no save file is loaded.
	/// </summary>
	const int HP_BOX_INIT_NUM = 4;
	const int COIN_INIT_NUM = 1000;
	const int ENEMY_INIT_NUM = 10;
	const float SHOOT_SENSITIVITY_NUM = 0.5f;
	const int ENEMY_INTELLIGENT_NUM = 30;
	const int WEAPON_SPY_INIT_BULLET_NUM = 44;
	const int WEAPON_HEADGUN_INIT_BULLET_NUM = 40;
	const int WEAPON_GRENADE_INIT_BULLET_NUM = 5;
	const int WEAPON_SPY_LV2_INIT_BULLET_NUM = 50;
	const int WEAPON_SPY_LV3_INIT_BULLET_NUM = 60;
	public const int WEAPON_NUM = 5;
	public const int INIT_EACH_NEMEY_SCORE = 10;
	static int s_hp_box_num = 0;
	static int s_coin_num = 0;
	static int s_defence_num = 0;
	static int s_cur_weapon_type = 0;
	static float s_sensitivity_num = 0;
	static int s_enemy_num = 0;
	static int s_enemy_intelligent_num = 0;
	static int s_game_score = 0;
	static int s_enemy_each_score = 0;
	static int s_ad_coin_num = 0;
	static bool s_sound_on = false;
	public static List<Weapon> s_list_own_weapon = new List<Weapon>();
	public static List<WeaponData> s_list_weaponData = new List<WeaponData>();
	static bool s_back_menu = false;
	static int s_round_num = 0;
	static int s_dead_enemy_num = 0;
	static bool s_game_pause = false;
	/// <summary>
	/// Set on the first InitGameData call so that later calls leave state alone.
	/// </summary>
	static bool isLoadData = false;
	public static void InitGameData()
	{
		// Later calls return here, so changes made after the first call are not reset.
		if(isLoadData) return;
		isLoadData = true;
		s_enemy_num = ENEMY_INIT_NUM;
		s_enemy_each_score = INIT_EACH_NEMEY_SCORE;
		
		s_list_own_weapon.Clear();
		s_list_weaponData.Clear();
		
		// The order of these adds is the order weapon data is saved and loaded, so reordering them
		// misaligns existing save files.
		Weapon w = new WeaponHeadGun();
		w.SetTotalBullet(WEAPON_HEADGUN_INIT_BULLET_NUM);
		s_list_own_weapon.Add(w);
		
		w = new WeaponGrenade();
		w.SetTotalBullet(WEAPON_GRENADE_INIT_BULLET_NUM);
		s_list_own_weapon.Add(w);
		
		w = new WeaponSpy();
		w.SetTotalBullet(WEAPON_SPY_INIT_BULLET_NUM);
		s_list_own_weapon.Add(w);
		
		w = new WeaponSpyLv2();
		w.SetTotalBullet(WEAPON_SPY_LV2_INIT_BULLET_NUM);
		s_list_own_weapon.Add(w);
		
		w = new WeaponSpyLv3();
		w.SetTotalBullet(WEAPON_SPY_LV3_INIT_BULLET_NUM);
		s_list_own_weapon.Add(w);
		
		// Adds one WeaponData for each index 0 to WEAPON_NUM-1; GetCurWeaponData later matches
		// against each entry's w_type.
		for(int i = 0; i < WEAPON_NUM; i ++)
		{
			WeaponData data = new WeaponData(i);
			s_list_weaponData.Add(data);
		}
		
		// Sound is switched on at every start; its setting is not part of the save data.
		SetSoundOn(true);
		
		// A successful load overwrites the saved fields. Enemy count and per-enemy score are set
		// above and are never saved.
		if(!LoadGameData())
		{
			s_hp_box_num = HP_BOX_INIT_NUM;
			s_coin_num = COIN_INIT_NUM;
			s_cur_weapon_type = (int)IWeapon.WeaponType.w_headgun;
			s_sensitivity_num = SHOOT_SENSITIVITY_NUM;
			s_enemy_intelligent_num = ENEMY_INTELLIGENT_NUM;
			s_defence_num = 0;
		}
	}
	
	public static void SetGamePause(bool _pause)
	{
		s_game_pause = _pause;
	}
	
	public static bool GetGamePause()
	{
		return s_game_pause;
	}
	
	public static int GetDeadEnemyNum()
	{
		return s_dead_enemy_num;
	}
	
	public static void AddDeadEnemyNum()
	{
		s_dead_enemy_num ++;
	}
	
	public static void SetDeadEnemyNum(int _num)
	{
		s_dead_enemy_num = _num;
	}
	
	public static int GetRoundNum()
	{
		return s_round_num;
	}
	
	public static void SetRoundNum(int _round)
	{
		s_round_num = _round;
	}
	
	public static void AddRoundNum()
	{
		s_round_num ++;
	}
	
	public static void SetBackMenu(bool _back_menu)
	{
		s_back_menu = _back_menu;
	}
	
	public static bool GetBackMenu()
	{
		return s_back_menu;
	}
	
	public static Weapon GetCurWeapon()
	{
		return GetCurWeapon(s_cur_weapon_type);
	}
	
	public static void SetCurWeaponType(int _type)
	{
		s_cur_weapon_type = _type;
	}

	public static void SetSoundOn(bool _isOn)
	{
		s_sound_on = _isOn;
	}
	
	public static bool GetSoundOn()
	{
		return s_sound_on;
	}
	
	public static int GetCurWeaponType()
	{
		return s_cur_weapon_type;
	}
	
	/// <summary>
	/// Searches the owned list by type. If nothing matches, it returns a new WeaponSpy holding 40
	/// bullets that is not in the list, so changes to it are neither kept nor saved.
	/// </summary>
	public static Weapon GetCurWeapon(int _type)
	{
		for(int i = 0; i < s_list_own_weapon.Count; i ++)
		{
			if(s_list_own_weapon[i].GetWeaponType() == _type)
				return s_list_own_weapon[i];
		}
		Weapon w = new WeaponSpy();
		w.SetTotalBullet(WEAPON_HEADGUN_INIT_BULLET_NUM);
		return w;
	}
	
	/// <summary>
	/// Returns null when no entry has this type.
	/// </summary>
	public static WeaponData GetCurWeaponData(int _type)
	{
		for(int i = 0; i < s_list_weaponData.Count; i ++)
		{
			if(s_list_weaponData[i].w_type == _type)
				return s_list_weaponData[i];
		}
		return null;
	}
	
	public static int GetHpBoxNum()
	{
		return s_hp_box_num;
	}
	
	/// <summary>
	/// Adds stored coins and ad coins and clamps a negative sum to 0. For example, -1200 plus 200
	/// gives 0 rather than -1000. UseCoinNum can drive s_coin_num below zero.
	/// </summary>
	public static int GetCoinNum()
	{
		int _num = s_coin_num + s_ad_coin_num;
		if(_num < 0)
			_num = 0;
		return _num;
	}
	
	public static int GetDefenceNum()
	{
		return s_defence_num;
	}
	
	public static void SetDefenceNum(int _defence)
	{
		s_defence_num = _defence;
	}
	
	public static void AddDefenceNum(int _num)
	{
		s_defence_num += _num;
	}
	
	public static void UseDefenceNum(int _num)
	{
		s_defence_num -= _num;
	}
	
	public static void SetSensitivityNum(float _num)
	{
		s_sensitivity_num = _num;
	}
	
	/// <summary>
	/// Replaces a zero or negative value with 0.1 and stores it, so callers always get a positive
	/// sensitivity.
	/// </summary>
	public static float GetSensitivityNum()
	{
		if(s_sensitivity_num <= 0)
			s_sensitivity_num = 0.1f;
		return s_sensitivity_num;
	}
	
	public static void SetGameScoreNum(int _score)
	{
		s_game_score = _score;
	}
	
	/// <summary>
	/// Credits coins, not s_game_score. With a per-enemy score of 10, AddGameScore(3) below adds 30
	/// coins.
	/// </summary>
	public static void AddGameScore()
	{
		s_coin_num += s_enemy_each_score;
	}
	
	public static void AddGameScore(int _num)
	{
		s_coin_num += s_enemy_each_score * _num;
	}
	
	public static void AddGameCoin(int _coin)
	{
		s_coin_num += _coin;
	}
	
	public static int GetGameScore()
	{
		return s_game_score;
	}
	
	public static int GetAdCoinNum()
	{
		return s_ad_coin_num;
	}
	
	public static void SetAdCoinNum(int _coin)
	{
		s_ad_coin_num = _coin;
	}
	
	public static void SetEachEnemyScore(int _score)
	{
		s_enemy_each_score = _score;
	}
	
	public static int GetEachEnemyScore(int _extra_score)
	{
		return s_enemy_each_score + _extra_score;
	}
	
	public static void AddHpBox(int _num)
	{
		s_hp_box_num += _num;
	}
	
	/// <summary>
	/// Clamps at zero, so calling this with no boxes has no effect.
	/// </summary>
	public static void UseHpBox()
	{
		s_hp_box_num --;
		if(s_hp_box_num < 0)
			s_hp_box_num = 0;
	}
	
	public static void AddCoinNum(int _num)
	{
		s_coin_num += _num;
	}
	
	public static void UseCoinNum(int _num)
	{
		s_coin_num -= _num;
	}
	
	public static int GetEnemyNum()
	{
		return s_enemy_num;
	}
	
	public static void AddEnemyNum(int _num)
	{
		s_enemy_num += _num;
	}
	
	public static void SetEnemyNum(int _num)
	{
		s_enemy_num = _num;
	}
	
	public static int GetEnemyIntelligentNum()
	{
		return s_enemy_intelligent_num;
	}
	
	public static void AddEnemyIntelligentNum(int _num)
	{
		s_enemy_intelligent_num += _num;
	}
	
	public static void SetEnemyIntelligentNum(int _num)
	{
		s_enemy_intelligent_num = _num;
	}
	
	static int curLevel = 0;
	public static void SetCurLv(int _lv)
	{
		curLevel = _lv;
	}
	public static int GetCurLv()
	{
		return curLevel;
	}
	
	/// <summary>
	/// Reads in the same order SaveWeaponData writes: all WeaponData entries first, then each owned
	/// weapon.
	/// </summary>
	static void LoadWeaponData(BytesBuffer _buff)
	{
		for(int i = 0; i < s_list_weaponData.Count; i ++)
		{
			s_list_weaponData[i].ReadWeaponData(_buff);
		}
		
		for(int i = 0; i < s_list_own_weapon.Count; i ++)
		{
			s_list_own_weapon[i].ReadWeaponData(_buff);
		}
	}
	
	static void SaveWeaponData(BytesBuffer _buff)
	{
		for(int i = 0; i < s_list_weaponData.Count; i ++)
		{
			s_list_weaponData[i].SaveWeaponData(_buff);
		}
		
		for(int i = 0; i < s_list_own_weapon.Count; i ++)
		{
			s_list_own_weapon[i].SaveWeaponData(_buff);
		}
	}
	
	static string fileName = "gamedata";
	public static string GetRecPath()
	{
		// The save file lives in a Documents folder under Unity's persistentDataPath.
		string doc = Application.persistentDataPath + "/Documents/";
		return doc;
	}
	
	public static bool LoadGameData()
	{
		string targetFile = GetRecPath();
		if (File.Exists(targetFile + fileName)) 
		{
			Stream sw = null;
			try{
				sw = File.Open (targetFile + fileName, FileMode.Open);
				// Reads the whole file into memory and closes the stream before parsing.
				byte[] bufRead = GetBytesFromStream(sw);
				sw.Close();
				
				BytesBuffer buff = new BytesBuffer(bufRead);
				// Fields are read in exactly the order SaveGameData writes them.
				s_hp_box_num = buff.ReadInt();
				s_coin_num = buff.ReadInt();
				s_ad_coin_num = buff.ReadInt();
				s_defence_num = buff.ReadInt();
				s_cur_weapon_type = buff.ReadInt();
				s_sensitivity_num = buff.ReadFloat();
				s_enemy_intelligent_num = buff.ReadInt();
				
				LoadWeaponData(buff);
				
				return true;
			}catch (Exception){
				if (sw != null)
				{
					sw.Close();
				}
				File.Delete(targetFile + fileName);
				return false;
			}
		}
		return false;
	}
	
	public static void SaveGameData()
	{
		string targetFile = GetRecPath();
		// Creates the folder on the first save, because File.Open cannot create missing
		// directories.
		if (!Directory.Exists(targetFile)){ 
			Directory.CreateDirectory(targetFile); 
		}
		
		Stream sw = null;
		try
		{
			BytesBuffer buff = new BytesBuffer();
			buff.AddInt(s_hp_box_num);
			buff.AddInt(s_coin_num);
			buff.AddInt(s_ad_coin_num);
			buff.AddInt(s_defence_num);
			buff.AddInt(s_cur_weapon_type);
			buff.AddFloat(s_sensitivity_num);
			buff.AddInt(s_enemy_intelligent_num);
			
			SaveWeaponData(buff);
			
			byte[] bufWrite = buff.GetWritedBytes();
			// FileMode.Create truncates an existing file. The finally block closes the stream, but
			// exceptions still reach the caller because there is no catch.
			sw = File.Open(targetFile + fileName , FileMode.Create);
			sw.Write(bufWrite, 0, bufWrite.Length);
			sw.Flush();
		}
		finally
		{
			if (sw != null)
			{
				sw.Close();
			}
		}
	}
	
	/// <summary>
	/// Loops because Stream.Read may return fewer bytes than requested. If it returns 0 early, the
	/// loop stops and the rest of the array stays zero-filled.
	/// </summary>
	public static byte[] GetBytesFromStream(Stream stream)
	{
		byte[] result = new byte[stream.Length];
		int length = (int)stream.Length;
		int nleft = length;
		int nread = 0;
		
		while (nleft > 0)
		{
			int n = stream.Read(result, nread, nleft);
			if (n == 0)
				break;
			
			nread += n;
			nleft -= n;
		}
		
		return result;
	}
}
