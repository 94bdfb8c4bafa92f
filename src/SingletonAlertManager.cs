using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// The messages posted with the screenshots shared on Facebook: one picked at random for the
/// result of the match, and the level reached.
/// </summary>
public class SingletonAlertManager : Singleton<SingletonAlertManager> {

	public string[] victoryMessages = {
		"I have just won my match!",
		"Another victory! Who dares to challenge me?",
		"Nobody stops me: I won again!"
	};

	public string[] drawMessages = {
		"A hard-fought draw!",
		"Nobody won this time. The next match is mine!"
	};

	public string[] lostMessages = {
		"I lost this match, but I'll be back stronger!",
		"Defeated... time for revenge!"
	};

	public string levelUpMessage = "I have reached level XXXX!";

	public string facebookMessageVictory() {

		return RandomMessage(victoryMessages);
	}

	public string facebookMessageDraw() {

		return RandomMessage(drawMessages);
	}

	public string facebookMessageLost() {

		return RandomMessage(lostMessages);
	}

	public string facebookMessageLevelUp() {

		return levelUpMessage.Replace("XXXX", Singleton<Blackboard>.Instance.slot.UserLevel.ToString());
	}

	private string RandomMessage(string[] messages) {

		return messages[Random.Range(0, messages.Length)];
	}
}
