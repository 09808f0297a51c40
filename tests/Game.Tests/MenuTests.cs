/*
 * Checks the menu scenes: the main menu, the level select, the option screen's shop and sliders,
 * message boxes, the sound toggle and saving progress. GameTest gives every test a new, empty save
 * folder, so each one starts from the default progress of 1000 coins and 4 HP boxes. Most tests
 * click through the screens and then compare lines of the "show" dump with GameData's getters.
 * Label and button names, including odd spellings, are matched exactly as the scene uses them.
 */
using System.IO;
using Xunit;
using UnityEngine;

public class MenuTests : GameTest
{
    /// <summary>
    /// The hint shown when a purchase needs more coins than the player has; it is matched as a
    /// substring because the dump puts "label " in front of it.
    /// </summary>
    private const string NO_COIN = "label_hint: coin is not enough !Wanna Get Free Coin Now?";

    /// <summary>
    /// Goes from the main menu through the level select to the option screen and returns the dump
    /// of that screen.
    /// </summary>
    private static string OpenOption()
    {
        Run("click btn_play");
        Run("click btn_option");
        return Run("show");
    }

    [Fact]
    public void StartShowsTheMainMenuWithDefaultProgress()
    {
        // The whole dump is compared, so the main menu must show exactly this one button and
        // nothing else.
        Assert.Equal("scene Menu\nfov -\nbutton btn_play\n", Run("show"));
        Assert.Equal(1000, GameData.GetCoinNum());
        Assert.Equal(4, GameData.GetHpBoxNum());
    }

    [Fact]
    public void PlayOpensTheLevelSelect()
    {
        Run("click btn_play");
        string screen = Run("show");
        Assert.Contains("button btn_level1\nbutton btn_level2\nbutton btn_level3\n", screen);
        Assert.Contains("button btn_option\n", screen);
    }

    [Fact]
    public void LevelSelectShowsCoinsAndHpBoxes()
    {
        // 1000 + 234 gives 1234 coins and 4 + 2 gives 6 boxes; buying at the default count of 4
        // boxes for 100 coins each then gives 10 boxes and 834 coins.
        GameData.AddCoinNum(234);
        GameData.AddHpBox(2);
        Run("click btn_play");
        string screen = Run("show");
        Assert.Contains("label label_hp_box_num: 6\n", screen);
        Assert.Contains("label label_coin_num: 1234\n", screen);
        Run("click btn_option");
        Run("click btn_buy_hpBox");
        Run("click Option/btn_close");
        screen = Run("show");
        Assert.Contains("label label_hp_box_num: 10\n", screen);
        Assert.Contains("label label_coin_num: 834\n", screen);
    }

    [Fact]
    public void SoundButtonSwitchesSpriteAndMute()
    {
        AudioManager audio = AudioManager.GetInstance();
        Run("click btn_play");
        // new_02 is the sprite for sound on and new_new01 the sprite for muted; one click mutes
        // both the music source and the sound source together.
        Assert.Contains("sprite sound_on: new_02\n", Run("show"));
        Assert.True(audio.music_source.isPlaying);
        Assert.False(audio.music_source.mute || audio.sound_source.mute);
        Run("click sound_on");
        Assert.Contains("sprite sound_on: new_new01\n", Run("show"));
        Assert.True(audio.music_source.mute && audio.sound_source.mute);
        Run("click sound_on");
        Assert.Contains("sprite sound_on: new_02\n", Run("show"));
        Assert.False(audio.music_source.mute || audio.sound_source.mute);
    }

    [Fact]
    public void FreeCoinGrantsOnlyThroughTheSdkReward()
    {
        Run("click btn_play");
        // Clicking free coin and waiting adds nothing; coins arrive only through the SDK reward
        // callback, here 300 coins, so 1000 becomes 1300.
        Run("click btn_freeCoin");
        Run("wait 1");
        Assert.Equal(1000, GameData.GetCoinNum());
        FacadeListener.OnGetFreeGoldSuccess(300);
        Assert.Equal(1300, GameData.GetCoinNum());
        Run("click btn_option");
        Assert.Contains("label coin_num: 1300\n", Run("show"));
    }

    [Fact]
    public void LevelButtonLoadsEmptyThenTheLevel()
    {
        Run("click btn_play");
        // A level button first loads the Empty scene and records the level as current; the level
        // itself loads one frame (0.034 seconds) later.
        Run("click btn_level2");
        Assert.Equal("Empty", Application.loadedLevelName);
        Assert.Equal(2, GameData.GetCurLv());
        Run("wait 0.034");
        Assert.Equal("Level2", Application.loadedLevelName);
    }

    [Fact]
    public void OptionScreenOpensAndClosesBackToLevelSelect()
    {
        // The option screen replaces the level select and closing it brings the level select back.
        // The path form picks the close button under Option.
        string screen = OpenOption();
        Assert.Contains("button btn_close\n", screen);
        Assert.DoesNotContain("btn_level1", screen);
        Run("click Option/btn_close");
        screen = Run("show");
        Assert.Contains("button btn_level1\n", screen);
        Assert.DoesNotContain("btn_buy_hpBox", screen);
    }

    [Fact]
    public void SensitivitySliderIsStoredRoundedToTwoDecimals()
    {
        // The sensitivity default shows as 0.50; a slide to 0.456 is stored and shown as 0.46.
        Assert.Contains("label option_sensitivity_num: 0.50\n", OpenOption());
        Run("slide option_sensitivity 0.456");
        Assert.Equal(0.46f, GameData.GetSensitivityNum());
        Assert.Contains("label option_sensitivity_num: 0.46\n", Run("show"));
    }

    [Fact]
    public void EnemyIntelligenceSliderMovesInStepsOfTen()
    {
        // Intelligence defaults to 30, and a slide to 0.46 lands on 50, a multiple of ten.
        Assert.Contains("label option_intelli_num: 30\n", OpenOption());
        Run("slide option_enemy_intelli 0.46");
        Assert.Equal(50, GameData.GetEnemyIntelligentNum());
        Assert.Contains("label option_intelli_num: 50\n", Run("show"));
    }

    [Fact]
    public void EnemyCountByButtonsOrTypedIgnoresNonNumbers()
    {
        // The count starts at 10: two clicks on option_button_add and one on option_button_plus
        // give 10 + 2 − 1 = 11.
        OpenOption();
        Run("click option_button_add");
        Run("click option_button_add");
        Run("click option_button_plus");
        Assert.Equal(11, GameData.GetEnemyNum());
        Assert.Contains("label option_enemy_num: 11\n", Run("show"));
        Run("type option_enemy_cnt_input 25");
        Assert.Equal(25, GameData.GetEnemyNum());
        Assert.Contains("label option_enemy_num: 25\n", Run("show"));
        // "3x" does not parse as a number, so the count stays at 25.
        Run("type option_enemy_cnt_input 3x");
        Assert.Equal(25, GameData.GetEnemyNum());
        Assert.Contains("label option_enemy_num: 25\n", Run("show"));
    }

    [Fact]
    public void CountsStopAtTheirLimits()
    {
        OpenOption();
        // 10 + 91 would give 101, but the count stops at 100; then 101 decreases stop at 0 instead
        // of going to −1.
        for (int i = 0; i < 91; i++)
        {
            Run("click option_button_add");
        }
        Assert.Equal(100, GameData.GetEnemyNum());
        for (int i = 0; i < 101; i++)
        {
            Run("click option_button_plus");
        }
        Assert.Equal(0, GameData.GetEnemyNum());
        // Five decreases from the default 4 boxes stop at 0, and the cost shows 0. Buying nothing
        // and upgrading by zero points must then change nothing and show no hint.
        for (int i = 0; i < 5; i++)
        {
            Run("click btn_plus_hpBox");
        }
        Run("click btn_buy_hpBox");
        Run("click btn_upgrade_defence");
        string screen = Run("show");
        Assert.Contains("label lable_hp_box_num: 0\nlabel label_hp_box_money: 0\n", screen);
        Assert.DoesNotContain("label_hint", screen);
        Assert.Equal(1000, GameData.GetCoinNum());
        Assert.Equal(4, GameData.GetHpBoxNum());
        Assert.Equal(0, GameData.GetDefenceNum());
    }

    [Fact]
    public void BuyingHpBoxesTakesCoinsOrAsksForFreeCoin()
    {
        OpenOption();
        // One increase gives 5 boxes for 500; two decreases give 3 boxes, so buying costs 300 and
        // moves 1000/4 to 700/7.
        Run("click btn_add_hpBox");
        Assert.Contains("label lable_hp_box_num: 5\nlabel label_hp_box_money: 500\n", Run("show"));
        Run("click btn_plus_hpBox");
        Run("click btn_plus_hpBox");
        Run("click btn_buy_hpBox");
        Assert.Equal(700, GameData.GetCoinNum());
        Assert.Equal(7, GameData.GetHpBoxNum());
        string screen = Run("show");
        Assert.Contains("label hp_box_num: 7\nlabel coin_num: 700\n", screen);
        Assert.Contains("label label_hp_box_money: 300\n", screen);
        // With 200 coins left, the next purchase of 3 boxes for 300 is accepted with btn_yes; the
        // screen then shows the no-coin query with btn_no and nothing is bought.
        GameData.UseCoinNum(500);
        Run("click btn_buy_hpBox");
        Run("click btn_yes");
        screen = Run("show");
        Assert.Contains(NO_COIN, screen);
        Assert.Contains("button btn_no\n", screen);
        Assert.Equal(200, GameData.GetCoinNum());
        Assert.Equal(7, GameData.GetHpBoxNum());
    }

    [Fact]
    public void UpgradingDefenceCostsOneCoinAPoint()
    {
        OpenOption();
        // Three points at one coin each turn 1000 coins into 997 and defence 0 into 3.
        Run("click btn_add_defence");
        Run("click btn_add_defence");
        Run("click btn_add_defence");
        Run("click btn_upgrade_defence");
        Assert.Equal(3, GameData.GetDefenceNum());
        Assert.Equal(997, GameData.GetCoinNum());
        string screen = Run("show");
        Assert.Contains("label coin_num: 997\n", screen);
        Assert.Contains("label lable_defence_num: Current Defence:3\n", screen);
        // Spending 995 leaves 2 coins, so the next upgrade shows the no-coin hint and leaves both
        // defence and coins as they are.
        GameData.UseCoinNum(995);
        Run("click btn_upgrade_defence");
        Assert.Contains(NO_COIN, Run("show"));
        Assert.Equal(3, GameData.GetDefenceNum());
        Assert.Equal(2, GameData.GetCoinNum());
    }

    [Fact]
    public void BuyingALockedGunUnlocksAndSelectsIt()
    {
        // 1000 + 9500 gives 10500 coins; Gun3 costs 10000, leaving 500, and buying it unlocks and
        // selects weapon type 3.
        GameData.AddCoinNum(9500);
        Assert.Contains("label Gun3/label_god: $10000Buy\n", OpenOption());
        Run("click Gun3/btn_buy");
        Assert.Equal(500, GameData.GetCoinNum());
        Assert.Equal(3, GameData.GetCurWeaponType());
        Assert.False(GameData.GetCurWeaponData(3).w_lock);
        string screen = Run("show");
        // After the purchase, Gun3's price label gives way to its bullet and select buttons.
        Assert.Contains("button Gun3/btn_bullet\n", screen);
        Assert.Contains("button Gun3/btn_selectGun\n", screen);
        Assert.DoesNotContain("Gun3/label_god", screen);
        Assert.Contains("label coin_num: 500\n", screen);
        // With 500 coins, buying Gun4 shows the no-coin hint and leaves it locked; btn_no closes
        // the box, and selecting Gun1 sets type 1 and returns to the level select.
        Run("click Gun4/btn_buy");
        Assert.Contains(NO_COIN, Run("show"));
        Assert.Equal(500, GameData.GetCoinNum());
        Assert.True(GameData.GetCurWeaponData(4).w_lock);
        Run("click btn_no");
        Run("click Gun1/btn_selectGun");
        Assert.Equal(1, GameData.GetCurWeaponType());
        Assert.Contains("button btn_level1\n", Run("show"));
    }

    [Fact]
    public void BuyingBulletsAddsThemToTheGun()
    {
        // With 3 rounds in the magazine, the default order of 10 bullets at 100 each costs 1000
        // coins, which uses up all the coins.
        GameData.GetCurWeapon(1).SetCurBullet(3);
        int before = GameData.GetCurWeapon(1).GetTotalLeftBulletNum();
        OpenOption();
        Run("click Gun1/btn_bullet");
        string screen = Run("show");
        Assert.Contains("label label_bullet_num: 10\nlabel label_bullet_money: 1000\n", screen);
        Assert.Contains("label label_bullet_price: Each Price:100\n", screen);
        Run("click btn_buy_bullets");
        Assert.Equal(0, GameData.GetCoinNum());
        Assert.Equal(before + 10, GameData.GetCurWeapon(1).GetTotalLeftBulletNum());
        screen = Run("show");
        Assert.Contains("label Gun1/btn_bullet/bullet_num: " + (before + 10) + "\n", screen);
        // A successful purchase closes the buy panel and shows a hint that is gone within a
        // second.
        Assert.Contains("label label_hint: buy successfull!\n", screen);
        Assert.DoesNotContain("btn_buy_bullets", screen);
        Run("wait 1");
        Assert.DoesNotContain("label_hint", Run("show"));
    }

    [Fact]
    public void MessageBoxesCloseByButtonOrTime()
    {
        // The three box kinds differ: CONFIRM has btn_close but no btn_no, QUERY has btn_no but no
        // btn_close, and TIME has neither and closes on its own between 0.9 and 1.1 seconds.
        UIMenuPopMsgBox.Instance.PopMsg(UIMenuPopMsgBox.MSGBOX_CONFIRM, "ok?");
        Run("wait 0.1");
        string screen = Run("show");
        Assert.Contains("button btn_close\n", screen);
        Assert.Contains("label label_hint: ok?\n", screen);
        Assert.DoesNotContain("btn_no", screen);
        Run("click btn_close");
        Assert.DoesNotContain("label_hint", Run("show"));
        UIMenuPopMsgBox.Instance.PopMsg(UIMenuPopMsgBox.MSGBOX_QUERY, "sure?");
        Run("wait 0.1");
        screen = Run("show");
        Assert.Contains("button btn_no\n", screen);
        Assert.Contains("label label_hint: sure?\n", screen);
        Assert.DoesNotContain("btn_close", screen);
        Run("click btn_no");
        Assert.DoesNotContain("label_hint", Run("show"));
        UIMenuPopMsgBox.Instance.PopMsg(UIMenuPopMsgBox.MSGBOX_TIME, "done");
        Run("wait 0.9");
        screen = Run("show");
        Assert.Contains("label label_hint: done\n", screen);
        Assert.DoesNotContain("btn_close", screen);
        Run("wait 0.2");
        Assert.DoesNotContain("label_hint", Run("show"));
    }

    [Fact]
    public void ProgressIsSavedOnQuitAndABrokenSaveIsReplacedByDefaults()
    {
        // The purchase costs 400 coins for 4 boxes; "quit" saves, and StartGame clears the load
        // flag so the data is read again from the file: 600 coins, 8 boxes and sensitivity 0.3.
        OpenOption();
        Run("click btn_buy_hpBox");
        Run("slide option_sensitivity 0.3");
        Run("quit");
        StartGame();
        Assert.Equal(600, GameData.GetCoinNum());
        Assert.Equal(0.3f, GameData.GetSensitivityNum());
        Run("click btn_play");
        Assert.Contains("label label_hp_box_num: 8\nlabel label_coin_num: 600\n", Run("show"));

        // Overwrites the save file with three bytes; on the next start the unreadable file is
        // deleted and every value returns to its default.
        string file = GameData.GetRecPath() + "gamedata";
        File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
        StartGame();
        Assert.False(File.Exists(file));
        Assert.Equal(1000, GameData.GetCoinNum());
        Assert.Equal(4, GameData.GetHpBoxNum());
        Assert.Equal(0.5f, GameData.GetSensitivityNum());
    }
}
