using ElmeNex.Core.Utils;

/// <summary>
/// The match window's logic. Its on-screen controls act on the user's player while held: the
/// view's EventTrigger calls Left, Right, Jump, Kick and PowerUp with true on pointer down and
/// false on pointer up.
/// </summary>
public class MatchGUI : WindowLogic {

	/// <summary>
	/// Asks the ads manager for an interstitial, so one is ready when the match ends; not when the ads are removed.
	/// </summary>
	public void CacheInterstitial() {

		if (Singleton<Blackboard>.Instance.MustShowAds()) {

			Singleton<AdsManager>.Instance.CacheInterstitial(Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout);
		}
	}

	public void Left(bool pressed) {

		UserPlayer().Left(pressed);
	}

	public void Right(bool pressed) {

		UserPlayer().Right(pressed);
	}

	public void Jump(bool pressed) {

		UserPlayer().Jump(pressed);
	}

	public void Kick(bool pressed) {

		UserPlayer().Kick(pressed);
	}

	public void PowerUp(bool pressed) {

		UserPlayer().PowerUp(pressed);
	}

	public void Pause() {

		Singleton<GameManager>.Instance.PauseGamePlay();
	}

	private PlayerController UserPlayer() {

		return Singleton<GameManager>.Instance.playerUserController;
	}
}
