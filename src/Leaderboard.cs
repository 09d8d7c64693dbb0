/*
 * Hands leaderboard display to SocialGameSystem whenever Open is invoked.
 */
using UnityEngine;


public class Leaderboard : MonoBehaviour {
	
	public void Open(){
		SocialGameSystem.ShowLeaderboard();
	}
}
