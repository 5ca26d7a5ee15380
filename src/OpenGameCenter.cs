/*
 * Opens the leaderboard UI on click only when the int stored under google equals 7; GetInt returns
 * 0 for a missing key.
 */
using UnityEngine;

public class OpenGameCenter : MonoBehaviour 
{
	void OnClick () 
	{
		if( PlayerPrefs.GetInt( "google" ) == 7 )
		{
			Social.ShowLeaderboardUI();
		}
	}
}
