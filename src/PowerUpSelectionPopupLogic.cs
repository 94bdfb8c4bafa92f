/*
 * Builds one power-up entry for each entry in Constants.powerUpsDictionary when it starts, and
 * keeps their configurators so UpdateList can refresh them all. Before the popup hides, it reloads
 * the power-up on the player of the current MatchPlayers or TeamAndPlayerSelection window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ElmeNex.Core.Utils;

public class PowerUpSelectionPopupLogic : WindowLogic
{
	public GameObject powerupPrefab;
	public ScrollRect scrollRect;
	public GameObject content;

	private List<PowerUpConfigurator> powerUpConfigurators = new List<PowerUpConfigurator>();

    private void Start()
    {
		for (int i = 0; i < Constants.powerUpsDictionary.Count; i++) 
		{			
			Dictionary<string,string> powerUpDict = Constants.powerUpsDictionary[i];			

			GameObject powerupGameObject = GameObject.Instantiate(powerupPrefab);
			powerupGameObject.transform.SetParent(content.transform);
			// SetParent keeps world values by default, so scale and depth are reset afterwards to
			// sit flat at unit size in the content.
			powerupGameObject.transform.localScale = Vector3.one;
			powerupGameObject.transform.localPosition = new Vector3(powerupGameObject.transform.localPosition.x,
			                                                        powerupGameObject.transform.localPosition.y, 
			                                                        0); 		
			PowerUpConfigurator config = powerupGameObject.GetComponent<PowerUpConfigurator>();
			// The loop index ties each entry to the power-up at the same position in
			// Constants.powerUpsDictionary.
			config.SetPowerUpByIndex(i);
			powerUpConfigurators.Add(config);
		}

		// Starts the scroll view at its left edge.
		scrollRect.horizontalNormalizedPosition = 0;
    }

	public void UpdateList()
	{
		foreach(PowerUpConfigurator powerUpConf in powerUpConfigurators)
		{
			powerUpConf.UpdatePowerUpInfo();			
		}
	}

	protected override void WindowPreHide (Window window, bool forward)
	{			
		// Only these two window types get their player's power-up reloaded; any other current
		// window is left unchanged.
		if (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic is MatchPlayers) 
		{
			MatchPlayers matchPlayerLogic = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as MatchPlayers;				
			matchPlayerLogic.player.LoadPowerUp();

		}else if (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic is TeamAndPlayerSelection) 
		{
			TeamAndPlayerSelection teamSelection = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as TeamAndPlayerSelection;
			teamSelection.player.LoadPowerUp();
		}
	}
}
