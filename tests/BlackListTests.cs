/*
 * Drives the game through Play sessions to check the boss black list: which bosses it holds, how
 * their count grows with the level, that the list survives a restart, and the reward spin that
 * opens once every boss of a list is defeated. Run takes newline-separated commands such as click,
 * wait and screen, and returns the screen as text, from which Bosses reads the listed boss names.
 * Spin sets up a saved game at a given level with getBossIndex at 3, then clicks rewardBtn and
 * waits 7. The last tests cover the re-spin and coin videos and the interstitials.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BlackListTests
{
    /// <summary>
    /// Each match is a line of leading spaces, then nameBoss: and a quoted name; group 1 is the
    /// name without its quotes, so the array keeps the screen's order.
    /// </summary>
    static string[] Bosses(string screen)
    {
        return Regex.Matches(screen, "^ *nameBoss: \"(.*)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
    }

    /// <summary>A saved game at the level with every boss of its list defeated, opened on the spin.</summary>
    static Play Spin(int level, int seed = 1)
    {
        Play play = new Play(seed);
        PlayerPrefs.SetInt("Level", level);
        // Level is written straight to PlayerPrefs, while getBossIndex goes through Saved; the
        // spin then opens from rewardBtn, which the whole-list test shows once all of a list's
        // bosses are beaten.
        play.Saved("getBossIndex", 3);
        play.Run("click rewardBtn\nwait 7");
        return play;
    }

    [Fact]
    public void DefeatingTheWholeListOpensTheRewardSpinAndANewList()
    {
        using (Play play = new Play())
        {
            string[] first = Bosses(play.Run("click BlackListView\nscreen"));
            play.Run("click xBtn");
            for (int level = 1; level <= 3; level++)
            {
                // The boss met at level n is the nth name on the list screen, so the list's order
                // is the fight order.
                Assert.Equal(first[level - 1], BlackListScript.instance.GetBossInBlackList().nameCharacter);
                play.WinLevel();
            }
            string list = play.Screen();
            Assert.Equal(first, Bosses(list));
            // After three wins each boss shows its defeated sprite, the reward button plays its
            // Switch animation, and the close button and the player entry are gone.
            Assert.Equal(3, Regex.Matches(list, "defeated: sprite defeated").Count);
            Assert.Contains("rewardBtn: [button] anim :Switch", list);
            Assert.DoesNotContain("xBtn", list);
            Assert.DoesNotContain("player:", list);

            string spin = play.Run("click rewardBtn\nwait 7\nscreen");
            // Three panels show 25, 50 or 75 coins, and the coins won must be one of those amounts
            // and appear in jpyTxt.
            Assert.Equal(3, Regex.Matches(spin, "numCoin: \"\\+ (25|50|75)\"").Count);
            Assert.Contains("okBtn: [button]", spin);
            int coins = GameManager.instance.JpyCoin;
            Assert.Contains(coins, new[] { 25, 50, 75 });
            Assert.Contains("jpyTxt: \"" + coins + "\"", spin);

            string respin = play.Run("click reSpinBtn\nwait 7\nscreen");
            Assert.Contains("Ad: rewarded video", respin);
            Assert.Equal(3, Regex.Matches(respin, "(numCoin|item): ").Count);
            Assert.DoesNotContain("reSpinBtn", respin);
            // A re-spin plays a rewarded video and removes its own button; its prize is more coins
            // or a weapon, so JpyCoin rises or IndexWeapon leaves 0.
            Assert.True(GameManager.instance.JpyCoin > coins || WeaponManager.instance.IndexWeapon != 0);

            string next = play.Run("click okBtn\nwait 0.1\nclick BlackListView\nscreen");
            // After okBtn a second list opens with three new bosses and an empty progress slider.
            Assert.Contains("title: \"List No.2\"", next);
            Assert.Equal(3, Bosses(next).Length);
            Assert.Contains("sliderBlackList: 0/3", next);
        }
    }

    /// <summary>
    /// Levels 1 to 5 give 3 bosses, 6 to 13 give 4, and 14 gives 5; the cases sit at the edges of
    /// each step.
    /// </summary>
    [Theory]
    [InlineData(1, 3)]
    [InlineData(5, 3)]
    [InlineData(6, 4)]
    [InlineData(13, 4)]
    [InlineData(14, 5)]
    public void TheBossCountGrowsWithTheLevel(int level, int count)
    {
        using (Play play = new Play())
        {
            // With the saved list deleted, the load builds a new list from the saved Level; its
            // title reads List No.2 at every level tested.
            PlayerPrefs.DeleteKey("BlackListScriptSave");
            play.Saved("Level", level);
            Assert.Equal(count, BlackListScript.instance.TotalBoss);
            Assert.Equal("List No.2", BlackListScript.instance.title.text);
        }
    }

    [Fact]
    public void AListNeverStartsWithThePlayersOwnCharacterAndIsKeptAcrossLoads()
    {
        using (Play play = new Play())
        {
            // Twenty draws cycle the saved character through 0, 1 and 2 (draw % 3); each new list
            // must not open with that character as its first boss.
            for (int draw = 0; draw < 20; draw++)
            {
                PlayerPrefs.DeleteKey("BlackListScriptSave");
                play.Saved("indexCharacter", draw % 3);
                string own = CharacterManganer.instance.SelecCharacter().nameCharacter;
                Assert.NotEqual(own, BlackListScript.instance.GetBossInBlackList().nameCharacter);
                string[] bosses = Bosses(play.Run("click BlackListView\nscreen"));
                // After a restart the same bosses must come back in the same order, so the list is
                // read back rather than drawn again.
                play.Restart();
                Assert.Equal(bosses, Bosses(play.Run("click BlackListView\nscreen")));
            }
        }
    }

    [Theory]
    [InlineData(7)]
    [InlineData(10)]
    [InlineData(30)]
    public void TheSpinLandsOnTheItemAtLevelSevenAndEveryTenUpToForty(int level)
    {
        using (Play play = Spin(level))
        {
            Assert.Equal(0, GameManager.instance.JpyCoin);
            // An IndexCharacter other than 2 is taken as a character prize, checked by its key
            // Character:page/slot with 9 per page; index 11, for example, gives Character:1/2 and
            // panel 2.
            if (CharacterManganer.instance.IndexCharacter != 2)
            {
                int character = CharacterManganer.instance.IndexCharacter;
                Assert.True(PlayerPrefs.HasKey("Character:" + character / 9 + "/" + character % 9));
                Assert.Equal(character % 9, PlayerPrefs.GetInt("panelIndexCharacter"));
                Assert.Equal(character, PlayerPrefs.GetInt("indexCharacter"));
                return;
            }
            // Otherwise the prize is a weapon: IndexWeapon must not be 0, its key uses the same
            // 9-per-page split, and below level 15 it must be weapon 11, that is Weapon:1/2 and
            // panel 2.
            int weapon = WeaponManager.instance.IndexWeapon;
            Assert.NotEqual(0, weapon);
            Assert.True(PlayerPrefs.HasKey("Weapon:" + weapon / 9 + "/" + weapon % 9));
            Assert.Equal(weapon % 9, PlayerPrefs.GetInt("panelIndexWepon"));
            Assert.True(PlayerPrefs.HasKey(WeaponManager.instance.GetDataWeapon().nameShuriken));
            string screen = play.Screen();
            Assert.Contains("damageTxt: \"Damage: " + WeaponManager.instance.GetDataWeapon().damage + "\"", screen);
            // An item prize offers no re-spin.
            Assert.DoesNotContain("reSpinBtn", screen);
            if (level < 15)
            {
                Assert.Equal(11, weapon);
            }
        }
    }

    [Theory]
    [InlineData(4)]
    [InlineData(8)]
    [InlineData(21)]
    [InlineData(45)]
    public void TheSpinNeverLandsOnTheItemAtOtherLevels(int level)
    {
        using (Play play = Spin(level))
        {
            Assert.Contains(GameManager.instance.JpyCoin, new[] { 25, 50, 75 });
            Assert.Equal(0, WeaponManager.instance.IndexWeapon);
            Assert.Contains("reSpinBtn: [button] anim :Switch", play.Screen());
        }
    }

    [Fact]
    public void TheSpinLandsOnAnyPanelFromLevelFifty()
    {
        // Seeds 1 to 12 cycle levels 50, 60 and 70 (seed 4 gives 50 + 10 × 1 = 60); a JpyCoin of 0
        // counts as an item, and the range 1 to 11 needs at least one item and at least one coin
        // prize.
        int items = 0;
        for (int seed = 1; seed <= 12; seed++)
        {
            using (Spin(50 + 10 * (seed % 3), seed))
            {
                items += GameManager.instance.JpyCoin == 0 ? 1 : 0;
            }
        }
        Assert.InRange(items, 1, 11);
    }

    [Fact]
    public void NoReSpinIsOfferedWithoutALoadedVideo()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("Level", 4);
            play.Saved("getBossIndex", 3);
            // With no video loaded the spin offers only okBtn.
            ShowAdsMaganer.instance.isLoadVideoReward = false;
            string spin = play.Run("click rewardBtn\nwait 7\nscreen");
            Assert.Contains("okBtn", spin);
            Assert.DoesNotContain("reSpinBtn", spin);
        }
    }

    [Fact]
    public void ACoinsVideoAddsThirtyAndInterstitialsShowWhileBossesRemain()
    {
        using (Play play = new Play())
        {
            // The weapon shop is opened and given 1.5 before the video button; the video's 30
            // coins must show in jpyTxt and in CountJPY.
            string reward = play.Run("click shopWeaponBtn\nwait 1.5\nclick RewardVideoAds 1\nscreen");
            Assert.Contains("Ad: rewarded video", reward);
            Assert.Contains("jpyTxt: \"30\"", reward);
            Assert.Equal(30, GameManager.instance.CountJPY);
            // Clicking DeActiveGameObj takes it off the screen.
            Assert.DoesNotContain("DeActiveGameObj", play.Run("click DeActiveGameObj\nscreen"));
            // A restart shows an interstitial while bosses remain; with getBossIndex at 3, so that
            // the whole list is beaten, a restart shows none.
            Assert.Contains("Ad: interstitial", play.Restart());
            PlayerPrefs.SetInt("getBossIndex", 3);
            Assert.DoesNotContain("Ad: interstitial", play.Restart());
        }
    }
}
