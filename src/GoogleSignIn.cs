using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms; // Add this include

public class GoogleSignIn : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The flag is cleared on every start and set to 7 only after a successful sign-in.
		PlayerPrefs.SetInt ("google",0);
		PlayGamesPlatform.DebugLogEnabled = false;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		
		// Sign-in is delayed half a second after the platform is activated.
		Invoke ("signIn",0.5f);
	}

	void signIn () {
		Social.localUser.Authenticate(success => {
			if (success) {PlayerPrefs.SetInt("google",7);}
		});
	}
}
