using System;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// Watches the game pads plugged into the device and tells when one is connected or the last one
/// is removed.
/// </summary>
public class SingletonGamePadController : Singleton<SingletonGamePadController> {

	public event Action<bool> SingletonGamePadControllerChanged;

	public bool connected;

	private void Update() {

		bool padPlugged = Input.GetJoystickNames().Any(name => !string.IsNullOrEmpty(name));

		if (padPlugged != connected) {

			connected = padPlugged;

			if (SingletonGamePadControllerChanged != null) {

				SingletonGamePadControllerChanged(connected);
			}
		}
	}
}
