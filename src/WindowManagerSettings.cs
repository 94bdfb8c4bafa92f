/*
 * Stores the paths to the database, flow chart, canvas, windows and common animation folders. It
 * also stores the animation subfolder name and the default animation durations for navigation
 * windows and popups. Set overwrites all twelve fields in one call.
 */
using DebugTools;
using UnityEngine;

public class WindowManagerSettings : ScriptableObject
{
	public string databasePath;
	public string databaseFullPath;
	public string flowChartPath;
	public string flowChartFullPath;
	public string canvasPath;
	public string canvasFullPath;	
	public string windowsPath;
	public string animationCommonNavigationPath;
	public string animationCommonPopupPath;
	public string animationsSubfolderName;
	public float navigationDefaultDuration;
	public float popupDefaultDuration;
	
	public void Set(string databasePath, string databaseFullPath, string flowChartPath, string flowChartFullPath, string canvasPath, string canvasFullPath, string windowsPath, string animationCommonNavigationPath, string animationCommonPopupPath, string animationsSubfolderName, float navigationDefaultDuration, float popupDefaultDuration )
	{		
		this.databasePath = databasePath;
		this.databaseFullPath = databaseFullPath;
		this.flowChartPath = flowChartPath;
		this.flowChartFullPath = flowChartFullPath;
		this.canvasPath = canvasPath;
		this.canvasFullPath = canvasFullPath;
		this.windowsPath = windowsPath;
		this.animationCommonNavigationPath = animationCommonNavigationPath;
		this.animationCommonPopupPath = animationCommonPopupPath;
		this.animationsSubfolderName = animationsSubfolderName;
		this.navigationDefaultDuration = navigationDefaultDuration;
		this.popupDefaultDuration = popupDefaultDuration;
	}
}
