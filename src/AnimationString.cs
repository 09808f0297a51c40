/// <summary>
/// Holds animation clip names as public static strings: enemy walk, run, idle, death, reload and
/// shooting clips in pistol (Gun1) and rifle (Gun2) variants, then player and weapon clips for the
/// sniper, grenade and pistol. The fields are neither const nor readonly, so any code can reassign
/// them while the game runs.
/// </summary>
public class AnimationString
{
	/// <summary>
	/// 敌人行走动作名称
	/// </summary>
	public static string EnemyWalk_Gun1 = "walk_pistol";
	public static string EnemyWalk_Gun2 = "walk_rifle";
	public static string EnemyRun_Gun1 = "run_pistol";
	public static string EnemyRun_Gun2 = "run_rifle";
	public static string EnemyIdle1 = "idle01";//普通站姿动作
	public static string EnemyIdle2 = "idle02";//等待瞄准的站姿动作
	public static string EnemyDeath_Gun1 = "death01";
	public static string EnemyDeath_Gun2 = "death02";
	/// <summary>
	/// Holds the same clip name as EnemyIdle1, so playing it shows the plain standing pose rather
	/// than a shooting clip.
	/// </summary>
	public static string Enemy_Attack = "idle01";
	public static string EnemyReload1_Gun1 = "reload_stand_pistol";
	public static string EnemyReload1_Gun2 = "reload_stand_rifle";
	/// <summary>
	/// Reload2 and Attack2 fields use the squatting clips, while Reload1 and the Attack fields use
	/// the standing ones.
	/// </summary>
	public static string EnemyReload2_Gun1 = "reload_squat_pistol";
	public static string EnemyReload2_Gun2 = "reload_squat_rifle";
	public static string Enemy_Attack_Gun1 = "shoot_stand_pistol";
	public static string Enemy_Attack_Gun2 = "shoot_stand_rifle";
	public static string Enemy_Attack2_Gun1 = "shoot_squat_pistol";
	public static string Enemy_Attack2_Gun2 = "shoot_squat_rifle";
	
	/// <summary>
	/// Player clips end in _shou or _hand; the matching weapon clips share the action name but end
	/// with the weapon's own name.
	/// </summary>
	public static string playerShootSniper = "shoot_sniper_shou";
	public static string playerSwapSniper = "exchange_sniper_shou";
	public static string playerReloadSniper = "reload_sniper_shou";
	public static string playeridleSniper = "idle_sniper_shou";
	public static string sniperIdle = "";
	public static string sniperShoot = "shoot_sniper_sniper";
	public static string sniperSwap = "";
	public static string sniperReloadBullet = "reload_sniper_sniper";//换弹
	
	public static string playerShootGrenade = "shoot_grenade";
	public static string playerSwapGrenade = "exchange_grenade";
	public static string playeridleGrenade = "idle_grenade";
	public static string grenadeSwap = "";
	public static string grenadeShoot = "";
	public static string grenadeIdle = "";
	
	public static string playerShootPistol = "shoot_pistol_hand";
	public static string playerSwapPistol = "exchange_pistol_hand";
	public static string playeridlePistol = "idle_pistol_hand";
	public static string playereloadPistol = "reload_pistol_hand";
	public static string pistolSwap = "";
	public static string pistolShoot = "";
	public static string pistolIdle = "";
	public static string pistolReload = "reload_pistol_pistol";
}
