/*
 * Turns each action of the user's player into a text command, appends it to sentActions in call
 * order and logs it through Debugger at debug level. Nothing in this component transmits the list.
 */
using System.Collections.Generic;
using DebugTools;
using UnityEngine;

/// <summary>
/// In an online match, records each action of the user's player in order, as the actions to send
/// to the rival's device.
/// </summary>
public class OnlineComponent : MonoBehaviour {

	public List<string> sentActions = new List<string>();

	public Vector2 runVelocity;										//The last running velocity sent.

	public void ActionDash() { Send("Dash"); }

	public void ActionStopDashing() { Send("StopDashing"); }

	public void ActionRunWithVelocity(Vector2 velocity) {

		runVelocity = velocity;

		// The floats format in the current culture, so a velocity of (1.5, 0) gives
		// "RunWithVelocity 1.5 0", or "1,5" in a culture that uses a comma for decimals.
		Send("RunWithVelocity " + velocity.x + " " + velocity.y);
	}

	public void ActionStopRunning() { Send("StopRunning"); }

	public void ActionJump() { Send("Jump"); }

	public void ActionHeadshot() { Send("Headshot"); }

	public void ActionKick() { Send("Kick"); }

	public void ActionReadyToPowerUp() { Send("ReadyToPowerUp"); }

	public void ActionStartThePowerUp() { Send("StartThePowerUp"); }

	public void ActionPowerUp() { Send("PowerUp"); }

	public void ActionPowerUpEnds() { Send("PowerUpEnds"); }

	public void ActionForbidThePowerUp() { Send("ForbidThePowerUp"); }

	public void ActionStunTheUser() { Send("StunTheUser"); }

	public void ActionStunStateEnded() { Send("StunStateEnded"); }

	private void Send(string action) {

		sentActions.Add(action);

		// Logs, for example, "[DEBUG][white] [ONLINE] Jump".
		Debugger.LogDebug("[ONLINE] " + action);
	}
}
