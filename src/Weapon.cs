/*
 * Keeps ammo for one weapon as two counts: rounds in the magazine (w_cur_bullet_num) and a reserve
 * outside it (w_left_bullet_num). Subclasses set damage, type and magazine size. The base
 * constructor calls the virtual InitWeapon, so a subclass override sets damage and magazine size
 * before the base version fills the magazine. Reloads, refills and Shoot move rounds between
 * reserve and magazine, and ReadWeaponData and SaveWeaponData persist just those two counts.
 */
using UnityEngine;

public class Weapon
{
    /// <summary>
    /// The three spy ids are grouped by IsWeaponSpy; submachine sits apart at 99.
    /// </summary>
    public const int WEAPON_HEAD_GUN = 0;
    public const int WEAPON_SPY = 1;
    public const int WEAPON_GRENADE = 2;
    public const int WEAPON_SPYLV2 = 3;
    public const int WEAPON_SPYLV3 = 4;
    public const int WEAPON_SUBMACHINE = 99;

    /// <summary>
    /// 新建 Weapon对象时，必须通过各个子类的Init初期化全局变量
    /// </summary>
    protected float w_damage;
    protected int w_type;
    /// <summary>
    /// 当前弹夹里剩余子弹数量
    /// </summary>
    protected int w_cur_bullet_num;
    /// <summary>
    /// 总共子弹数量
    /// </summary>
    protected int w_total_bullet;
    /// <summary>
    /// 弹夹里子弹总数量
    /// </summary>
    protected int w_magazine_num;
    /// <summary>
    /// 除了当前弹夹里之外的剩余子弹数量
    /// </summary>
    protected int w_left_bullet_num;
    /// <summary>
    /// 武器的等级
    /// </summary>
    protected int w_curLevel;
    public Weapon()
    {
        // InitWeapon runs here, before a subclass constructor body, so w_type is still 0 while it
        // runs; the overrides set only constants.
        InitWeapon();
    }

    public virtual void InitWeapon()
    {
        // Starts with a full magazine, which needs w_magazine_num set first; subclass overrides
        // set it before calling base. The reserve stays 0 until bullets are added.
        w_cur_bullet_num = w_magazine_num;
        w_curLevel = 0;
    }

    public int GetWeaponType()
    {
        return w_type;
    }

    public float GetWeaponDamage()
    {
        return w_damage;
    }

    public int GetTotalBullet()
    {
        return w_total_bullet;
    }

    public int GetCurBullet()
    {
        return w_cur_bullet_num;
    }

    public int GetBulletMagazineNum()
    {
        return w_magazine_num;
    }

    /// <summary>
    /// 总子弹数量变成_total_num
    /// </summary>
    public void SetTotalBullet(int _total_num)
    {
        // Resets the reserve to the total and loads the magazine from it: magazine 10, current 0
        // and total 30 give current 10 and reserve 20, while w_total_bullet stays 30.
        w_total_bullet = _total_num;
        w_left_bullet_num = _total_num;

        FillCurMagazineBullet();
    }

    /// <summary>
    /// 当前弹夹内子弹变成_bullet_num
    /// </summary>
    public void SetCurBullet(int _bullet_num)
    {
        w_cur_bullet_num = _bullet_num;
    }

    public void AddTotalBullet(int _num)
    {
        w_total_bullet += _num;
        w_left_bullet_num += _num;

        FillCurMagazineBullet();
    }

    public bool IsWeaponSpy()
    {
        return (w_type == WEAPON_SPY) || (w_type == WEAPON_SPYLV2) || (w_type == WEAPON_SPYLV3);
    }

    public static bool IsWeaponSpy(int _type)
    {
        return (_type == WEAPON_SPY) || (_type == WEAPON_SPYLV2) || (_type == WEAPON_SPYLV3);
    }

    /// <summary>
    /// 弹夹里面子弹不满，则从左侧弹到当前弹夹
    /// </summary>
    public void FillCurMagazineBullet()
    {
        if (w_left_bullet_num <= 0)
        {
            return;
        }

        // 不需要弹子弹的时候
        if (w_cur_bullet_num == w_magazine_num)
        {
            return;
        }

        // Rounds still in the magazine go back to the reserve first, so cur 3, magazine 10 and
        // left 25 give cur 10, left 18.
        if (w_cur_bullet_num > 0)
        {
            w_left_bullet_num += w_cur_bullet_num;
        }
        int needBullet = 0;
        // A reserve smaller than the magazine is taken whole: current 0, reserve 4 and magazine 10
        // give current 4 and reserve 0.
        if (w_left_bullet_num > w_magazine_num)
        {
            needBullet = w_magazine_num;
        }
        else
        {
            needBullet = w_left_bullet_num;
        }

        w_cur_bullet_num = needBullet;
        w_left_bullet_num -= w_cur_bullet_num;
    }

    public bool IsReadyChangeMagzine()
    {
        return w_cur_bullet_num == 0;
    }

    public bool IsBulletEmpty()
    {
        // True only when the magazine and the reserve are both exactly zero.
        return (w_left_bullet_num == 0) && (w_cur_bullet_num == 0);
    }
    /// <summary>
    /// 获取玩家仓库里的当前武器子弹数量
    /// </summary>
    /// <returns></returns>
    public int GetLeftBulletNum()
    {
        return w_left_bullet_num;
    }
    /// <summary>
    /// 玩家总的当前武器子弹数量
    /// </summary>
    /// <returns></returns>
    public int GetTotalLeftBulletNum()
    {
        return GetLeftBulletNum() + GetCurBullet();
    }

    /// <summary>
    /// 弹夹里面子弹不满，则从左侧弹到当前弹夹
    /// </summary>
    public void ChangeMagazineBullet()
    {
        if (w_left_bullet_num <= 0)
        {
            return;
        }

        // An empty magazine reloads through FillCurMagazineBullet, and a partial one is topped up
        // by the gap. Current 7 and magazine 10 with reserve 5 give 10 and 2; with reserve 2 they
        // give 9 and 0. A full magazine is left alone.
        if (w_cur_bullet_num <= 0)
        {
            FillCurMagazineBullet();
        }
        else if (w_cur_bullet_num < w_magazine_num)
        {
            int interNum = w_magazine_num - w_cur_bullet_num;
            if (w_left_bullet_num > interNum)
            {
                w_cur_bullet_num += interNum;
                w_left_bullet_num -= interNum;

                if (w_left_bullet_num < 0)
                {
                    w_left_bullet_num = 0;
                }
            }
            else
            {
                w_cur_bullet_num += w_left_bullet_num;
                w_left_bullet_num = 0;
            }
        }        
    }

    public void Shoot()
    {
        if ((w_left_bullet_num <= 0) && (w_cur_bullet_num <= 0))
        {
            return;
        }

        // Firing with an empty magazine takes it to -1 and triggers a reload instead of spending a
        // round: current 0, reserve 25 and magazine 10 give 10 and 15.
        w_cur_bullet_num--;
        if (w_cur_bullet_num < 0)
        {
            // 打到没有子弹后，就自己换弹夹。
            FillCurMagazineBullet();
        }
    }

    public void ReadWeaponData(BytesBuffer _buff)
    {
        // Read order, reserve then magazine, must match SaveWeaponData; the total and the magazine
        // size are not stored.
        w_left_bullet_num = _buff.ReadInt();
        w_cur_bullet_num = _buff.ReadInt();
    }
    public void SaveWeaponData(BytesBuffer _buff)
    {
        _buff.AddInt(w_left_bullet_num);
        _buff.AddInt(w_cur_bullet_num);
    }
}
