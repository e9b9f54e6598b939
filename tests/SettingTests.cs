/*
 * Covers the settings panel and the online services through the Play harness. It tests the music
 * and sound toggles with their icons and saved mute state. It tests the Facebook login, share,
 * requests, invites and friends list, driven by the FB_USER and FB_GRAPH_DIR variables, and the
 * share suggestion shown from level 5. It tests the leaderboard, driven by GPG_PLAYER.
 * Play.Dispose clears these variables and signs out of both services after each test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingTests
{
    /// <summary>
    /// The first source carries the music and the second the sound effects, as the toggles below
    /// show.
    /// </summary>
    static AudioSource[] Sources()
    {
        return SoundManager.instance.GetComponents<AudioSource>();
    }

    [Fact]
    public void MusicAndSoundToggleTheirMuteAndIconAndPersist()
    {
        using (Play play = new Play())
        {
            string muted = play.Run("click SetActiveGameObj\nclick musicBtn\nclick soundBtn\nscreen");
            Assert.Contains("musicBtn: [button] sprite musicOff", muted);
            Assert.Contains("soundBtn: [button] sprite soundOff", muted);
            Assert.True(Sources()[0].mute && Sources()[1].mute);
            // With sound muted, a whole throw writes no Sound: line.
            Assert.DoesNotContain("Sound:", play.Run("click DeActiveGameObj\nkey space\nwait 2\nkey space\nwait 1.5"));
            play.Restart();
            // After Restart, MuteBG reads 1 and both sources come back muted, so the mute state is
            // read back from the prefs file.
            Assert.Equal(1, SoundManager.instance.MuteBG);
            Assert.True(Sources()[0].mute && Sources()[1].mute);
            Assert.Contains("musicBtn: [button] sprite musicOff", play.Run("click SetActiveGameObj\nscreen"));
            string unmuted = play.Run("click musicBtn\nscreen");
            Assert.Contains("musicBtn: [button] sprite musicOn", unmuted);
            Assert.False(Sources()[0].mute);
            Assert.True(Sources()[1].mute);
            // Turning sound back on makes the next throw write Sound: lines again.
            Assert.Contains("Sound: ", play.Run("click soundBtn\nclick DeActiveGameObj\nkey space\nwait 2\nkey space\nwait 0.5"));
        }
    }

    [Fact]
    public void AFacebookLoginGoesOnToTheShareWhichGrantsCharacter21()
    {
        using (Play play = new Play())
        {
            // Without FB_USER the login is cancelled and the share fails, so Sasuke stays locked
            // and the character index stays at 2.
            Assert.Contains("User cancelled login", play.Run("click SetActiveGameObj\nclick FacebookLogin\nwait 0.1"));
            Assert.Contains("ShareLink Error: ", play.Run("click FacebookShare\nwait 0.1"));
            Assert.False(PlayerPrefs.HasKey("Sasuke"));
            Assert.Equal(2, PlayerPrefs.GetInt("indexCharacter"));

            // With FB_USER set, the login succeeds with the listed permissions and goes on to the
            // share. Its success unlocks and equips Sasuke, index 21 = 2 * 9 + 3, which is page 2,
            // slot 3.
            Environment.SetEnvironmentVariable("FB_USER", "ann");
            string shared = play.Run("click FacebookLogin\nwait 0.1\nscreen");
            Assert.Contains("ann\npublic_profile\nemail\nuser_friends\n", shared);
            Assert.Contains("ShareLink success!", shared);
            Assert.True(PlayerPrefs.HasKey("Character:2/3") && PlayerPrefs.HasKey("Sasuke"));
            Assert.Equal(21, PlayerPrefs.GetInt("indexCharacter"));
            Assert.Equal(3, PlayerPrefs.GetInt("panelIndexCharacter"));
            Assert.Contains("player: anim Sasuke", shared);
            Assert.Contains("sliderCharacter: 2/27", shared);

            // After logout, a share fails again.
            Assert.Contains("ShareLink Error: ", play.Run("click SetActiveGameObj\nclick FacebookLogout\nclick FacebookShare"));
        }
    }

    [Fact]
    public void TheShareSuggestionOpensOnceAfterLevelFourWhileCharacter21IsLocked()
    {
        using (Play play = new Play())
        {
            play.Saved("Level", 4);
            // No suggestion panel shows at level 4; at level 5 it opens with the login button.
            Assert.DoesNotContain("fbSharePanel", play.Screen());
            play.Saved("Level", 5);
            string suggested = play.Screen();
            Assert.Contains("FacebookLogin: [button]", suggested);
            Assert.Contains("  gameOverPanel", play.Run("click DeActiveGameObj\nclick BlackListView\nclick xBtn\n" + Play.Killed + "wait 9\nscreen"));
            // After the game-over reload the suggestion stays shut, and once Sasuke is owned it
            // does not show on a restart either.
            string reloaded = play.Run("click ReLoadScene\nwait 0.1\nscreen");
            Assert.Contains("  mainPanel", reloaded);
            Assert.DoesNotContain("FacebookLogin: [button]", reloaded);
            play.Saved("Sasuke", 0);
            Assert.DoesNotContain("FacebookLogin: [button]", play.Screen());
        }
    }

    [Fact]
    public void TheFacebookDialogsSendAndTheFriendsListComesFromTheGraph()
    {
        // A temporary graph directory holding me/friends.json supplies the friends list;
        // FB_GRAPH_DIR is set before Restart, so the app activates as it starts.
        string graph = Path.Combine(Path.GetTempPath(), "graph-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(graph, "me"));
        File.WriteAllText(Path.Combine(graph, "me", "friends.json"), "{\"data\":[{\"name\":\"Ann\",\"id\":\"1\"},{\"name\":\"Bob\",\"id\":\"2\"}]}");
        using (Play play = new Play())
        {
            Environment.SetEnvironmentVariable("FB_GRAPH_DIR", graph);
            Assert.Contains("Facebook: app activated", play.Restart());
            // Strips the OpenURL prefix, keeping the store link for the invite check.
            string store = play.Run("click RateGame").Trim().Substring("OpenURL: ".Length);
            string sent = play.Run("click SetActiveGameObj\nclick FacebookGameRequest\nclick FacebookInvite\nclick GetFriendsPlayingThisGame\nscreen");
            Assert.Contains("Facebook: app request \"Reso Coder Tutorial\": Hey! Come and play this awesome game!", sent);
            // The invite links to the game's own store page, the one that the rate button opens.
            Assert.Contains("Facebook: app invite " + store + "\n", sent);
            Assert.Contains("FriendsText: \"Ann\nBob\n\"", sent);
        }
        // Removed only after the Play is disposed.
        Directory.Delete(graph, true);
    }

    [Fact]
    public void TheLeaderboardReportsTheBestScoreOnlyWhenSignedIn()
    {
        using (Play play = new Play())
        {
            // A best score saved before sign-in is not reported; with GPG_PLAYER set, sign-in
            // succeeds and posts it under the high-score leaderboard id.
            play.Saved("Best Score", 12);
            Assert.Contains("Login failed", play.Run("click OnShowLeaderBoard"));
            Environment.SetEnvironmentVariable("GPG_PLAYER", "p1");
            string shown = play.Run("click OnShowLeaderBoard");
            Assert.Contains("Login Success", shown);
            Assert.Contains("Leaderboard " + GPGSIds.leaderboard_ninja_throw_high_score + ": p1 12", shown);
            play.Saved("Best Score", 30);
            // A restart with a higher best score posts the new value on the next show.
            Assert.Contains("Leaderboard " + GPGSIds.leaderboard_ninja_throw_high_score + ": p1 30", play.Run("click SetActiveGameObj\nclick OnShowLeaderBoard 0"));
            play.Run("click OnLogOut");
            play.Saved("Best Score", 40);
            Environment.SetEnvironmentVariable("GPG_PLAYER", null);
            // After OnLogOut and with GPG_PLAYER cleared, login fails, and a later show reports
            // that no player is signed in, without the old player's name.
            Assert.Contains("Login failed", play.Run("click SetActiveGameObj\nclick LogIn\nclick OnShowLeaderBoard 1"));
            string signedOut = play.Run("click OnShowLeaderBoard 1");
            Assert.Contains("Leaderboard: no player is signed in", signedOut);
            Assert.DoesNotContain("p1", signedOut);
        }
    }
}
