using UnityEngine;

/// <summary>
/// Price and lock state come from parallel tables indexed by w_type; an out-of-range type leaves
/// w_price at 0 and w_lock false.
/// </summary>
public class WeaponData {
	/// <summary>
	/// Each table needs one entry per weapon type, in the same order as the lock table.
	/// </summary>
	int[] w_all_weapon_prices = new int[]{0, 0, 0, 10000, 20000};
	// 对应于 WeaponType 这个枚举
	int[] w_all_weapon_lock   = new int[]{0, 0, 0, 1, 1};
	/// <summary>
	/// Initializes a new instance of the <see cref="WeaponData"/> class.
	/// </summary>
	/// <param name="_type">武器的类型</param>	
	public WeaponData(int _type)
	{
		w_type = _type;
		SetPrice();
		SetLockInfo();
	}

	// 武器类型
	public int w_type { get; set; }
	// 武器价格
	public int w_price { get; set; }
	// 武器是否锁定
	public bool w_lock { get; set; }

	public void SetLockInfo()
	{
		if(w_type < 0 || w_type >= w_all_weapon_lock.Length)
		{
			return;
		}

		int lockValue = w_all_weapon_lock[w_type];
		if(lockValue > 0)
		{
			w_lock = true;
		}
		else
		{
			w_lock = false;
		}
	}

	/// <summary>
	/// 给武器设置价格
	/// </summary>
	public void SetPrice()
	{
		if(w_type < 0 || w_type >= w_all_weapon_prices.Length)
		{
			return;
		}

		w_price = w_all_weapon_prices[w_type];
	}

	/// <summary>
	/// 读取武器信息
	/// </summary>
	/// <param name="_bbuff">_bbuff.</param>
	public void ReadWeaponData(BytesBuffer _bbuff)
	{
		// Reads one byte per weapon; any nonzero value counts as locked, matching the 1/0 written
		// by SaveWeaponData.
		byte read = _bbuff.ReadByte();
		if(read > 0)
		{
			w_lock = true;
		}
		else
		{
			w_lock = false;
		}
	}

	/// <summary>
	/// 保存武器信息
	/// </summary>
	/// <param name="_buff">_buff.</param>
	public void SaveWeaponData(BytesBuffer _buff)
	{
		// Writes exactly one byte, so the read and save order across weapons must match.
		if(w_lock)
		{
			_buff.AddByte(1);
		}
		else
		{
			_buff.AddByte(0);
		}
	}
}
