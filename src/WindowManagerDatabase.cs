/*
 * Asset that holds the canvas object and the list of WindowData entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WindowManagerDatabase : ScriptableObject
{	
	public GameObject canvas;	
	public List<WindowData> WindowsData = new List<WindowData>();	
}
