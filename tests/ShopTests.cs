/*
 * Exercises the weapon and character shops through the Play harness. It covers item lists with
 * lock icons and mission progress, paging by drag, and equipping owned items. It covers random
 * unlocks costing 250 coins for weapons and 500 for characters, the notify panel for completed
 * missions, and the page and slot keys a choice stores in prefs. Coins come from the q key, or
 * from Saved, which writes the pref and restarts the host.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheWeaponShopEquipsOwnedWeaponsAndUnlocksOneAtRandomFor250()
    {
        using (Play play = new Play())
        {
            // Opening the weapon shop moves the player to (0.5, -2); 27 items show with 26 of them
            // locked, leaving only the starting weapon 011 open.
            string list = play.Run("click shopWeaponBtn\nwait 1.5\nscreen");
            Assert.Equal(new Vector3(0.5f, -2), GamePlayController.instance.player.transform.position);
            Assert.Equal(27, Play.Count(list, "^ *itemWeapon\\(Clone\\): \\[button\\]"));
            Assert.Equal(26, Play.Count(list, "^ *lock: sprite lock"));
            Assert.Matches("icon: sprite Icon011\n *frame\n *panelIndexWeapon: sprite", list);
            // 27 items at 9 a page make three pages, so there are three random buttons, all
            // disabled at 0 coins.
            Assert.Equal(3, Play.Count(list, "randomBtnRD: \\[button disabled\\]"));
            Assert.Contains("content: page 0", list);
            // A drag of -1000 snaps the list to page 1.
            Assert.Contains("content: page 1", play.Run("drag listViewWeapon -1000\nwait 1\nscreen"));
            // Clicking a locked item opens its mission instead of equipping it.
            Assert.Contains("titleMission: \"DEFEAT NINJA TO UNLOCK\"", play.Run("click itemWeapon(Clone) 2\nscreen"));

            // With 1000 coins from q, the page-0 draw costs 250, leaving 750, and equips the new
            // weapon 012, whose info reads damage 3 and bullet 3.
            string unlocked = play.Run("click DeActiveGameObj\nclick ReturnMainMenu\nkey q\nwait 0.1\nclick shopWeaponBtn\nwait 1.5\nclick randomBtnRD 0\nwait 4\nscreen");
            Assert.Contains("jpyTxt: \"750\"", unlocked);
            Assert.Matches("icon: sprite Icon012\n *frame\n *panelIndexWeapon: sprite", unlocked);
            Assert.Contains("  012(Clone): sprite Weapon012", unlocked);
            string info = play.Run("click Active\nscreen");
            Assert.Contains("    icon: sprite Icon012", info);
            Assert.Contains("damageTxt: \"Damage: 3\"", info);
            Assert.Contains("bulletTxt: \"Bullet: 3\"", info);
            Assert.Contains("bestScoreTxt", play.Run("click DeActive\nclick ReturnMainMenu\nscreen"));

            // A layout group left at its default spacing keeps the centred page at full size.
            play.Restart();
            SnapScrolling snap = GamePlayController.instance.snapScrollingWeapon;
            snap.GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().spacing = 0;
            play.Run("click shopWeaponBtn\nwait 1.5");
            Assert.Equal(1f, snap.transform.GetChild(0).localScale.x);
        }
    }

    [Fact]
    public void TheCharacterShopShowsMissionsTheNewBadgeAndUnlocksFor500()
    {
        using (Play play = new Play())
        {
            // The character list is built before the weapon unlock completes a mission.
            string list = play.Run("click shopCharacterBtn\nwait 1.5\nclick ReturnMainMenu\nkey q\nwait 0.1\nclick shopWeaponBtn\nwait 1.5\nclick randomBtnRD 0\nwait 4\nclick ReturnMainMenu\nclick shopCharacterBtn\nwait 1.5\nscreen");
            // Anbu Female carries the new badge, and Anbu Male's mission reads 2/3 once 011 and
            // the drawn 012 are owned.
            Assert.Matches("nameCharacter: \"Anbu Female\"\n.*\n *new: sprite new", list);
            Assert.Matches("nameCharacter: \"Anbu Male\"\n.*\n.*sliderMission: 2/3\n(.*\n){2} *valueMission: \"2/3\"", list);
            // Character 3 is locked, so its item opens its headshot mission.
            Assert.Contains("titleMission: \"THROW 100 HEADSHOT\"", play.Run("click itemCharacter(Clone) 3\nscreen"));

            // Choosing character 0 clears its new badge and equips it.
            string chosen = play.Run("click DeActiveGameObj\nclick itemCharacter(Clone) 0\nwait 1\nscreen");
            Assert.DoesNotMatch("nameCharacter: \"Anbu Female\"\n.*\n *new: sprite new", chosen);
            Assert.Contains("player: anim Anbu Female", chosen);

            // The draw takes 500 of the 750 coins, leaving 250, which is too few for any random
            // button.
            string unlocked = play.Run("click randomBtnRD 0\nwait 4\nscreen");
            Assert.Contains("jpyTxt: \"250\"", unlocked);
            Assert.DoesNotContain("randomBtnRD: [button]", unlocked);
            int index = CharacterManganer.instance.IndexCharacter;
            // Indices 0 and 2 are already owned here, so the draw lands on another slot of page 0.
            Assert.InRange(index, 1, 8);
            Assert.NotEqual(2, index);
            string drawn = "player: anim " + CharacterManganer.instance.GetCharacterForShow(index).nameCharacter;
            Assert.Contains(drawn, unlocked);
            // The drawn character's item now equips it and no longer opens its mission.
            string clicked = play.Run("click itemCharacter(Clone) 0\nwait 1\nclick itemCharacter(Clone) " + index + "\nwait 1\nscreen");
            Assert.Contains(drawn, clicked);
            Assert.DoesNotContain("titleMission", clicked);
        }
    }

    [Fact]
    public void CompletedMissionsUnlockTheirCharacterOnTheNotifyPanel()
    {
        using (Play play = new Play())
        {
            // One headshot, a death, a continue and a second death end the game; the notify panel
            // then shows Anbu Female for her completed mission and clears 3 s later.
            string over = play.Run("key space\nwait 2\nkey space\nwait 0.3\nhit enemy head\nwait 1.5\nkey space\nwait 1.2\nhit player\nwait 3\nclick continueBtn\nwait 1.5\nkey space\nwait 1.2\nhit player\nwait 3\nscreen");
            Assert.Contains("animNotify: anim Anbu Female", over);
            Assert.Contains("Sound: Notify", over);
            Assert.DoesNotContain("animNotify", play.Run("wait 3\nscreen"));
            Assert.True(PlayerPrefs.HasKey("Anbu Female"));
            Assert.Equal(1, GameManager.instance.GetMissionByIndex(3).value);
            Assert.Equal(3, GameManager.instance.GetMissionByIndex(15).value);
            Assert.Equal("REACH LEVEL 25", GameManager.instance.GetMissionByIndex(4).title);

            // Owning a third weapon completes "UNLOCK 3 SHURIKEN" at the next weapon unlock.
            string third = play.Run("click ReStartBtn\nwait 0.1\nkey q\nwait 0.1\nclick shopWeaponBtn\nwait 1.5\nclick randomBtnRD 0\nwait 4\nscreen\nclick ReturnMainMenu\nclick shopWeaponBtn\nwait 1.5\nclick randomBtnRD 0\nwait 4");
            // After the restart q gives 1000 coins: the first draw leaves 750 and owns a second
            // weapon, and only the draw after that, which owns a third, plays the notify sound and
            // unlocks Anbu Male.
            Assert.Contains("Sound: Notify", third.Substring(third.IndexOf("jpyTxt: \"750\"")));
            Assert.Equal("Anbu Male", GamePlayController.instance.animNotify.runtimeAnimatorController.name);
            Assert.True(PlayerPrefs.HasKey("Anbu Male"));
        }
    }

    [Fact]
    public void TheRandomButtonFollowsCoinsAndHidesOnAFullPage()
    {
        using (Play play = new Play())
        {
            // Owning 012 to 019 along with 011 fills all nine slots of page 0, so only the other
            // two pages keep a random button.
            foreach (string name in new[] { "012", "013", "014", "015", "016", "017", "018", "019" })
            {
                PlayerPrefs.SetInt(name, 0);
            }
            play.Saved("JPY Coin", 249);
            string poor = play.Run("click shopWeaponBtn\nwait 1.5\nscreen");
            // At 249 coins, one short of the price, both buttons are disabled, and clicking leaves
            // the coins at 249.
            Assert.Equal(2, Play.Count(poor, "randomBtnRD: \\[button disabled\\]"));
            Assert.DoesNotContain("randomBtnRD: [button]", poor);
            Assert.Contains("no active button", play.Run("click randomBtnRD 2"));
            Assert.Contains("jpyTxt: \"249\"", play.Run("click randomBtnRD 0\nwait 4\nscreen"));
            play.Saved("JPY Coin", 250);
            // At exactly 250 both buttons are enabled.
            Assert.Equal(2, Play.Count(play.Run("click shopWeaponBtn\nwait 1.5\nscreen"), "randomBtnRD: \\[button\\]"));
            // A draw on one page leaves too few coins for the other page's button as well.
            Assert.DoesNotContain("randomBtnRD: [button]", play.Run("click randomBtnRD 0\nwait 4\nscreen"));
        }
    }

    [Fact]
    public void ARandomUnlockCostsTheLimitAndLandsOnASlotNotYetDrawn()
    {
        using (Play play = new Play())
        {
            // The preset Weapon:0/1 and one key that already exists make two before any draw, so
            // three draws must raise the count from 2 to 5 on slots other than 1.
            PlayerPrefs.SetString("Weapon:0/1", "Weapon:0/1");
            play.Saved("JPY Coin", 2000);
            play.Run("click shopWeaponBtn\nwait 1.5");
            for (int draw = 1; draw <= 3; draw++)
            {
                play.Run("click randomBtnRD 0\nwait 4");
                // Each draw costs 250: 2000, then 1750, 1500 and 1250.
                Assert.Equal(2000 - 250 * draw, GameManager.instance.JpyCoin);
                Assert.Equal(2 + draw, Enumerable.Range(0, 9).Count(slot => PlayerPrefs.HasKey("Weapon:0/" + slot)));
                int weapon = WeaponManager.instance.IndexWeapon;
                Assert.NotEqual(1, weapon);
                Assert.Equal(weapon, PlayerPrefs.GetInt("panelIndexWepon"));
                Assert.True(PlayerPrefs.HasKey(WeaponManager.instance.GetDataWeapon().nameShuriken));
            }
            // Characters 10 to 16 are owned, as missions unlock them, but were never chosen.
            for (int owned = 10; owned <= 16; owned++)
            {
                PlayerPrefs.SetInt(CharacterManganer.instance.GetCharacterForShow(owned).nameCharacter, 0);
            }
            // Page 1 holds indices 9 to 17; with 10 to 16 owned, the draw lands on 9 or 17 and
            // takes 500, from 1250 to 750.
            string drawn = play.Run("click ReturnMainMenu\nclick shopCharacterBtn\nwait 1.5\nclick randomBtnRD 1\nwait 4\nscreen");
            Assert.Equal(750, GameManager.instance.JpyCoin);
            int character = CharacterManganer.instance.IndexCharacter;
            Assert.Contains(character, new[] { 9, 17 });
            // Of page 1 only the character left locked still shows its mission progress.
            string page = drawn.Substring(drawn.IndexOf("pageCharacter10"), drawn.IndexOf("pageCharacter19") - drawn.IndexOf("pageCharacter10"));
            Assert.Equal(1, Play.Count(page, "sliderMission"));
            // The key is Character:page/slot, with the slot being the index less 9 on page 1, so
            // index 17 gives Character:1/8.
            Assert.True(PlayerPrefs.HasKey("Character:1/" + (character - 9)));
        }
    }

    [Fact]
    public void AChoiceSavesItsPageAndSlotKeysAndTheListsOpenOnIt()
    {
        using (Play play = new Play())
        {
            // Weapon 022 and Kakashi are marked owned in prefs before weapon item 11 and character
            // item 10 are clicked.
            PlayerPrefs.SetInt("022", 0);
            play.Saved("Kakashi", 0);
            play.Run("click shopWeaponBtn\nwait 1.5\nclick itemWeapon(Clone) 11\nwait 1");
            Assert.Equal(11, PlayerPrefs.GetInt("indexWeapon"));
            // Index 11 at 9 a page is page 1, slot 2, which gives panelIndexWepon 2 and the key
            // Weapon:1/2; index 10 likewise gives page 1, slot 1.
            Assert.Equal(2, PlayerPrefs.GetInt("panelIndexWepon"));
            Assert.True(PlayerPrefs.HasKey("Weapon:1/2"));
            play.Run("click ReturnMainMenu\nclick shopCharacterBtn\nwait 1.5\nclick itemCharacter(Clone) 10\nwait 1");
            Assert.Equal(10, PlayerPrefs.GetInt("indexCharacter"));
            Assert.Equal(1, PlayerPrefs.GetInt("panelIndexCharacter"));
            Assert.True(PlayerPrefs.HasKey("Character:1/1"));
            // Restart checks that both choices are read back from prefs.
            play.Restart();
            Assert.Equal("022", WeaponManager.instance.GetDataWeapon().nameShuriken);
            Assert.Contains("player: anim Kakashi", play.Screen());
            // The lists open on the equipped items' page.
            Assert.Matches("listViewWeapon\n *content: page 1", play.Run("click shopWeaponBtn\nwait 1.5\nscreen"));
            Assert.Matches("listViewCharacter\n *content: page 1", play.Run("click ReturnMainMenu\nclick shopCharacterBtn\nwait 1.5\nscreen"));
        }
    }
}
