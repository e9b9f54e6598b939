/*
 * Drives whole games through the Play harness with typed key, wait, hit and click commands, then
 * checks the printed screen, live engine objects and saved prefs. Each test opens its own Play, so
 * the random seed and the prefs file start fresh. Play.Killed, KillEnemies and Saved bring a game
 * to a death, to the boss, or to a restart with a chosen pref. The tests cover the first launch, a
 * level played to its boss, the throw modes, returning stars, the continue offer after death, the
 * camera, the ground stack, scoring and boss damage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Lists the root objects tagged Shuriken on the named layer: "Player" gives the stars the
    /// player threw and "Enemy" the stars the enemies threw.
    /// </summary>
    static GameObject[] Stars(string layer)
    {
        return Engine.Roots.Where(r => r.tag == "Shuriken" && r.layer == LayerMask.NameToLayer(layer)).ToArray();
    }

    [Fact]
    public void FirstLaunchSeedsDefaultsOnceAndShowsTheMainMenu()
    {
        using (Play play = new Play())
        {
            // The second pass runs after Restart on the same prefs file, so it checks that the
            // values seeded on the first launch read back unchanged.
            for (int launch = 0; launch < 2; launch++)
            {
                string screen = play.Screen();
                foreach (string shown in new[] { "bestScoreTxt: \"BEST:0\"", "sliderWeapon: 1/27", "sliderCharacter: 1/27", "sliderBlackList: 0/3",
                    "levelTxt: \"LEVEL:1\"", "jpyTxt: \"0\"", "player: anim Choji", "  011(Clone): sprite Weapon011" })
                {
                    Assert.Contains(shown, screen);
                }
                string blackList = play.Run("click BlackListView\nscreen");
                Assert.Contains("title: \"List No.1\"", blackList);
                // The blacklist view shows three bosses, each with its own nameBoss line.
                Assert.Equal(3, Play.Count(blackList, "^ *nameBoss: "));
                play.Restart();
            }
        }
    }

    [Fact]
    public void PlayingALevelKillsEnemiesThenTheBossAndRaisesTheLevel()
    {
        using (Play play = new Play())
        {
            string started = play.Run("key space\nwait 2\nscreen");
            Assert.DoesNotContain("bestScoreTxt", started);
            Assert.Contains("scoreTxt: \"0\"", started);
            Assert.Contains("enemy(Clone): anim", started);
            // EnemyCount is read only after the game starts, so the loop kills exactly the number
            // of enemies drawn before the boss appears.
            int enemies = GameManager.instance.EnemyCount;
            for (int i = 1; i <= enemies; i++)
            {
                // Two presses 0.1 s apart must leave exactly one 011(Clone)(Clone) line, at the
                // root or nested, and each body hit at level 1 adds one point, so the score equals
                // the kill count.
                string killed = play.Run("key space\nwait 0.1\nkey space\nwait 0.2\nhit enemy\nwait 1.5\nscreen");
                Assert.Equal(1, Play.Count(killed, "^011\\(Clone\\)\\(Clone\\)") + Play.Count(killed, "^  +011\\(Clone\\)\\(Clone\\)"));
                Assert.Contains("scoreTxt: \"" + i + "\"", killed);
            }
            string boss = play.Run("wait 1\nscreen");
            Assert.Contains("nameBoss: \"" + BlackListScript.instance.GetBossInBlackList().nameCharacter + "\"", boss);
            // At level 1 the boss starts at 16 HP, which is 15 + level as in the GameManager
            // tests, and the body hit that follows takes it to 13.
            Assert.Contains("sliderHpBoss: 16/16", boss);
            Assert.Contains("boss(Clone): anim", boss);
            play.Run("key space\nwait 0.3\nhit boss\nwait 1.5");
            Assert.Equal(13, GamePlayController.instance.bossActive.GetComponent<BossScript>().Hp);
            // Hits the boss until its death raises the level; the cap of ten ends the loop even if
            // the level never changes.
            for (int i = 0; i < 10 && GameManager.instance.Level == 1; i++)
            {
                play.Run("key space\nwait 0.3\nhit boss\nwait 1.5");
            }
            // The 6 s wait covers the reload after the boss dies, after which level 2 and the
            // second blacklist slot show.
            string next = play.Run("wait 6\nscreen");
            Assert.Contains("levelTxt: \"LEVEL:2\"", next);
            Assert.Contains("sliderBlackList: 1/3", next);
            Assert.Equal(1, BlackListScript.instance.GetBossIndex);
        }
    }

    [Fact]
    public void EachThrowModeFiresAsItsCodeSays()
    {
        using (Play play = new Play())
        {
            // These are the expected star counts in the air 0.7 s after a throw for weapon indices
            // 0 to 4; Saved restarts the host with each index stored.
            int[] bullets = { 1, 3, 4, 4, 5 };
            for (int weapon = 0; weapon < 5; weapon++)
            {
                play.Saved("indexWeapon", weapon);
                play.Run("key space\nwait 2\nkey space\nwait 0.7");
                Assert.Equal(bullets[weapon], Stars("Player").Length);
            }
            // Mode 5 sweeps the aim up after SwitchArrowBotton and down after SwitchArrowTop.
            foreach (string arrowEvent in new[] { "SwitchArrowBotton", "SwitchArrowTop" })
            {
                play.Restart();
                play.Run("key space\nwait 2\nsend spawner " + arrowEvent + "\nkey space\nwait 0.7");
                float[] aims = Stars("Player").Select(s => s.GetComponent<Rigidbody2D>().velocity.y).ToArray();
                // Sorting by y after SwitchArrowBotton, or by -y after SwitchArrowTop, must leave
                // the root order unchanged, so the vertical speeds rise in turn after the first
                // event and fall after the second.
                Assert.Equal(aims.OrderBy(y => arrowEvent == "SwitchArrowBotton" ? y : -y), aims);
            }
        }
    }

    [Fact]
    public void AComeBackStarFliesOnAndReturnsAndABigStarResumesPlayWhenBack()
    {
        using (Play play = new Play())
        {
            play.Saved("indexWeapon", 5);
            // Weapon index 5 gives a star that still has velocity after it hits the enemy.
            play.Run("key space\nwait 2\nkey space\nwait 0.3\nhit enemy");
            GameObject star = Stars("Player").Single();
            Vector2 outward = star.GetComponent<Rigidbody2D>().velocity;
            Assert.NotEqual(Vector2.zero, outward);
            play.Run("wait 1");
            Vector2 returning = star.GetComponent<Rigidbody2D>().velocity;
            // A negative dot product between the outward velocity and the later one means the star
            // has turned back toward the thrower.
            Assert.True(outward.x * returning.x + outward.y * returning.y < 0);
            play.Run("wait 2");
            // Unity's overloaded == makes a destroyed object equal null, so this checks that the
            // star was destroyed once it came back.
            Assert.True(star == null);

            // Weapon 22 throws one star; its return must remove it, add a buffEff effect and move
            // the player away from the position taken while the star was out.
            play.Saved("indexWeapon", 22);
            play.Run("key space\nwait 2\nkey space\nwait 0.3\nhit enemy");
            Vector3 before = GamePlayController.instance.player.transform.position;
            Assert.Single(Stars("Player"));
            string back = play.Run("wait 2\nscreen");
            Assert.Empty(Stars("Player"));
            Assert.Contains("buffEff(Clone)", back);
            Assert.NotEqual(before, GamePlayController.instance.player.transform.position);
        }
    }

    [Fact]
    public void DeathOffersAContinueThenEndsOnTheGameOverPanel()
    {
        using (Play play = new Play())
        {
            // After the hit from Play.Killed and a 3 s wait, the died animation plays and the
            // continue button is offered.
            string offer = play.Run(Play.Killed + "wait 3\nscreen");
            Assert.Contains("player: anim Choji:Died", offer);
            Assert.Contains("continueBtn: [button]", offer);
            // Continuing plays a rewarded video, hides the offer and puts the player back on the
            // Player layer, so a second hit can kill again.
            string revived = play.Run("click continueBtn\nwait 1.5\nscreen");
            Assert.Contains("Ad: rewarded video", revived);
            Assert.DoesNotContain("continueBtn", revived);
            Assert.Equal(LayerMask.NameToLayer("Player"), GamePlayController.instance.player.layer);
            // A second death goes to the game-over panel, showing the best score and the level,
            // with no new continue offer.
            string over = play.Run("key space\nwait 1.2\nhit player head\nwait 3\nscreen");
            Assert.Contains("bestScoreTxt2: \"0\"", over);
            Assert.Contains("levelTxt2: \"LEVEL:1\"", over);
            Assert.DoesNotContain("continueBtn", over);
            // ReStartBtn returns to the main menu, where the best-score text shows again.
            Assert.Contains("bestScoreTxt: \"BEST:0\"", play.Run("click ReStartBtn\nwait 0.1\nscreen"));
        }
    }

    [Fact]
    public void TheOfferRunsOutIntoAnInterstitialAndTheGameOverPanel()
    {
        using (Play play = new Play())
        {
            play.Run(Play.Killed + "wait 3");
            // The interstitial must not play within 4.5 s of the offer showing but must play
            // within the next 1.5 s, which puts the offer's run-out between the two waits.
            string before = play.Run("wait 4.5");
            Assert.DoesNotContain("Ad: interstitial", before);
            string after = play.Run("wait 1.5\nscreen");
            Assert.Contains("Ad: interstitial", after);
            Assert.Contains("bestScoreTxt2", after);
        }
    }

    [Fact]
    public void TheNoButtonClosesTheOfferAndEndsTheGame()
    {
        using (Play play = new Play())
        {
            // noBtn, clicked 5 s after the hit while the offer is still showing, closes it and
            // goes to the game-over panel.
            string over = play.Run(Play.Killed + "wait 5\nclick noBtn\nscreen");
            Assert.DoesNotContain("continueBtn", over);
            Assert.Contains("levelTxt2: \"LEVEL:1\"", over);
        }
    }

    [Fact]
    public void WithoutALoadedVideoDeathGoesStraightToGameOver()
    {
        using (Play play = new Play())
        {
            // With no rewarded video marked as loaded, a death skips the continue offer.
            ShowAdsMaganer.instance.isLoadVideoReward = false;
            string over = play.Run(Play.Killed + "wait 3\nscreen");
            Assert.DoesNotContain("continueBtn", over);
            Assert.Contains("levelTxt2", over);
        }
    }

    [Fact]
    public void TheCameraFollowsUpAndTheReleaseDestroysWhatFallsIn()
    {
        using (Play play = new Play())
        {
            // The rate button opens the store page, the q key grants 1000 coins, and a visit to
            // the weapon shop with no purchase leaves the coins as they were.
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", play.Run("click RateGame"));
            Assert.Contains("jpyTxt: \"1000\"", play.Run("key q\nwait 0.1\nscreen"));
            Assert.Contains("jpyTxt: \"1000\"", play.Run("click shopWeaponBtn\nwait 1.5\nclick ReturnMainMenu\nscreen"));
            Transform camera = Engine.Roots.Single(r => r.name == "Main Camera").transform;
            // Two kills and a third throw move the player up the stack; the camera must end above
            // zero and above the player.
            play.Run("key space\nwait 2\nkey space\nwait 0.3\nhit enemy\nwait 1.5\nkey space\nwait 0.3\nhit enemy\nwait 1.5\nkey space\nwait 3");
            Assert.True(camera.position.y > 0 && camera.position.y > GamePlayController.instance.player.transform.position.y);
            play.Run("key space\nwait 1.2");
            // Last() takes the most recent enemy star in root order, which must compare equal to
            // null, that is be destroyed, 15 s later.
            GameObject enemyStar = Stars("Enemy").Last();
            play.Run("wait 15");
            Assert.True(enemyStar == null);
        }
    }

    [Fact]
    public void ReadyTeleportShiftsTheStackAndCallBossPicksEnemyOrBoss()
    {
        using (Play play = new Play())
        {
            GamePlayController game = GamePlayController.instance;
            // Ground positions are read before the first press so they can be compared once the
            // stack has shifted.
            Vector3 third = game.FindGround(3), top = game.FindGround(7);
            play.Run("key space\nwait 0.1");
            // After one press the ground that was third sits where the second was, and the top
            // ground has moved to the other side of x = 0.
            Assert.Equal(third, game.FindGround(2));
            Assert.Equal(Mathf.Abs(top.x) / top.x, -Mathf.Abs(game.FindGround(7).x) / game.FindGround(7).x);
            Assert.Equal(LayerMask.NameToLayer("Ground"), game.GetGroundActive(4).gameObject.layer);
            Assert.Equal(game.FindGround(3) + new Vector3(0, 0.8f), game.enemyActive.transform.position);
            Assert.True(game.bossActive == null);
            // A full level slider makes the next call summon the boss instead of an enemy; the
            // boss exists but is inactive right after the hit and is active 1 s later.
            game.sliderLevel.value = game.sliderLevel.maxValue;
            play.Run("wait 2\nkey space\nwait 0.1");
            // The player is mirrored toward the middle, so its aim and its star head for the enemy.
            float toEnemy = System.Math.Sign(game.enemyActive.transform.position.x - game.player.transform.position.x);
            Assert.Equal(toEnemy, System.Math.Sign(Stars("Player").Single().GetComponent<Rigidbody2D>().velocity.x));
            play.Run("wait 0.2\nhit enemy\nwait 0.1");
            Assert.True(game.bossActive != null && !game.bossActive.activeSelf);
            play.Run("wait 1");
            Assert.True(game.bossActive.activeSelf);
        }
    }

    [Fact]
    public void BodyAndHeadHitsScoreTheLevelAndHeadshotsCombo()
    {
        using (Play play = new Play())
        {
            // The stored enemy count is deleted and the game restarted at level 3, so the count is
            // drawn afresh for that level.
            PlayerPrefs.DeleteKey("Enemy Count");
            play.Saved("Level", 3);
            string first = play.Run("key space\nwait 2\nkey space\nwait 0.3\nhit enemy head\nwait 1.5\nscreen");
            Assert.Contains("scoreTxt: \"6\"", first);
            Assert.Contains("headShotTxt: \"HEADSHOT\"", first);
            Assert.Contains("coin(Clone)", first);
            string second = play.Run("key space\nwait 0.3\nhit enemy head\nwait 1.5\nscreen");
            Assert.Contains("headShotTxt: \"HEADSHOT x2\"", second);
            string body = play.Run("key space\nwait 0.3\nhit enemy\nwait 1.5\nkey space\nwait 0.3\nhit enemy head\nwait 1.5\nscreen");
            // 6 + 6 + 3 + 6 = 21: each headshot scores twice the level and a body hit scores the
            // level, the x2 combo adds nothing, and the body hit resets the text to plain
            // HEADSHOT.
            Assert.Contains("scoreTxt: \"21\"", body);
            Assert.Contains("headShotTxt: \"HEADSHOT\"", body);
            Assert.Equal(21, GameManager.instance.GetBestScore());
        }
    }

    [Fact]
    public void TheBossTakesTheWeaponsDamageTwiceOnTheHeadAndDiesAtZero()
    {
        using (Play play = new Play())
        {
            // KillEnemies brings out the level-1 boss at 16 HP; a head hit takes 6, leaving 10 on
            // the slider, and the floating text reads -6.
            play.KillEnemies();
            BossScript boss = GamePlayController.instance.bossActive.GetComponent<BossScript>();
            play.Run("key space\nwait 0.3\nhit boss head\nwait 1.5");
            Assert.Equal(10, boss.Hp);
            Assert.Equal("-6", GamePlayController.instance.pointHp[1].text);
            Assert.Equal(10, GamePlayController.instance.sliderHpBoss.value, 0);
            // A second head hit (6) and a body hit (3) leave 1 HP, and the level stays at 1 until
            // a last body hit brings the HP to zero.
            play.Run("key space\nwait 0.3\nhit boss head\nwait 1.5\nkey space\nwait 0.3\nhit boss\nwait 1.5");
            Assert.Equal(1, boss.Hp);
            Assert.Equal(1, GameManager.instance.Level);
            play.Run("key space\nwait 0.3\nhit boss\nwait 0.5");
            Assert.Equal(2, GameManager.instance.Level);
            // The dead boss is untagged and no IndexWeaponBoss key is left in prefs.
            Assert.Equal("Untagged", boss.tag);
            Assert.False(PlayerPrefs.HasKey("IndexWeaponBoss"));
        }
    }
}
