using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FacebookScript : MonoBehaviour {

	public Text FriendsText;

	void Awake () {
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init (InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp ();
		}
	}

	private void InitCallback () {
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	private void OnHideUnity (bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// A successful login goes straight on to the share dialog in AuthCallback.
	/// </summary>
	public void FacebookLogin () {
		var permissions = new List<string> () { "public_profile", "email", "user_friends" };
		FB.LogInWithReadPermissions (permissions, AuthCallback);
	}

	private void AuthCallback (ILoginResult result) {
		if (FB.IsLoggedIn) {
			// AccessToken class will have session details
			var aToken = AccessToken.CurrentAccessToken;
			// Print current access token's User ID
			Debug.Log (aToken.UserId);
			// Print current access token's granted permissions
			foreach (string perm in aToken.Permissions) {
				Debug.Log (perm);
			}
			FacebookShare ();
		} else {
			Debug.Log ("User cancelled login");
		}
	}

	public void FacebookLogout () {
		FB.LogOut ();
	}

	//share
	public void FacebookShare () {
		string description = "Let's Play game with favorite characters!";
		string title = "Are you a good throw ninja? Let’s find out!";
		Uri contentUrl = new Uri ("https://play.google.com/store/apps/details?id=com.MelneZa.NinjaThrow");
		Uri imageUrl = new Uri ("https://cdn.example/ninjathrow/share-image.png");
		FB.ShareLink (contentUrl, title, description, imageUrl, ShareCallback);
	}

	private void ShareCallback (IShareResult result) {
		// A cancelled share, or one with an error, gives no reward.
		if (result.Cancelled || !String.IsNullOrEmpty (result.Error)) {
			Debug.Log ("ShareLink Error: " + result.Error);
		} else if (!string.IsNullOrEmpty (result.PostId)) {
			// Print post identifier of the shared content
			Debug.Log (result.PostId);
			RewardForPlayer (21);
		} else {
			// Share succeeded without postID
			Debug.Log ("ShareLink success!");
			RewardForPlayer (21);
		}
	}

	/// <summary>
	/// Character index 21 works out to panel 21 / 9 = 2 and slot 21 % 9 = 3, giving the unlock key
	/// "Character:2/3".
	/// </summary>
	private void RewardForPlayer (int indexCharacter) {
		int getPanelIndexCharacter = indexCharacter / 9;
		int getIndexCharacter = indexCharacter % 9;
		CharacterManganer.instance.SetIndexCharacterForUse (indexCharacter);
		PlayerPrefs.SetInt ("indexCharacter", indexCharacter);
		// This key receives the slot within the panel, here 3, not the panel number.
		PlayerPrefs.SetInt ("panelIndexCharacter", getIndexCharacter);
		string characterCodeCheck = "Character:" + getPanelIndexCharacter + "/" + getIndexCharacter;
		Debug.Log (characterCodeCheck);
		if (!PlayerPrefs.HasKey (characterCodeCheck)) {
			PlayerPrefs.SetString (characterCodeCheck, characterCodeCheck);
		}
		string nameCharacter = CharacterManganer.instance.GetCharacterForShow (indexCharacter).nameCharacter;
		if (!PlayerPrefs.HasKey (nameCharacter)) {
			PlayerPrefs.SetInt (nameCharacter, 0);
		}
		PlayerPrefs.Save ();
		// Scene 0 is reloaded so the newly granted character is picked up.
		SceneManager.LoadScene (0);
	}

	public void FacebookGameRequest () {
		FB.AppRequest (
			"Hey! Come and play this awesome game!", // message
			null, // to 
			null, // filters
			null, // excludeIds
			null, // maxRecipients
			string.Empty, // data
			"Reso Coder Tutorial", // title
			null // callback
		);
	}

	public void FacebookInvite () {
		FB.Mobile.AppInvite (new Uri ("https://play.google.com/store/apps/details?id=com.MelneZa.NinjaThrow"));
	}

	public void GetFriendsPlayingThisGame () {
		string query = "/me/friends";
		// A failed request leaves FriendsText as it was; otherwise each name goes on its own line.
		FB.API (query, HttpMethod.GET, result => {
			if (!String.IsNullOrEmpty (result.Error)) {
				return;
			}
			var dictionary = (Dictionary<string, object>) Json.Deserialize (result.RawResult);
			var friendsList = (List<object>) dictionary["data"];
			FriendsText.text = string.Empty;
			foreach (var dict in friendsList)
				FriendsText.text += ((Dictionary<string, object>) dict)["name"] + "\n";
		});
	}

}
