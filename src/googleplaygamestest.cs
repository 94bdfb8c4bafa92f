/*
 * Logs into the social gaming platform at start, then opens the leaderboard once, on the first
 * frame the user is authenticated.
 */
using ElmeNex.HeadSoccer.Social.Gaming;
using UnityEngine;

public class googleplaygamestest : MonoBehaviour {

	ISocialGaming platform ;
	bool leaderboardShowed = false ;

	void Start(){	

		platform = SocialGamingFactory.Build(false);
		platform.LoginToService();

	}

	void Update(){

		if(platform != null && platform.IsUserAuthenticated() && !leaderboardShowed){
			platform.ShowLeaderBoard(string.Empty);
			leaderboardShowed = true ;
		}
	}
	
}
