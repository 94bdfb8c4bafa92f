/*
 * Holds static team data and a static emblem-selection event; TriggerOnEmblemSelected records the
 * picked team as the Blackboard opponent index and then notifies listeners.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class EmblemFather : MonoBehaviour {

	/// <summary>
	/// teamNames and teamPowerups each hold 32 entries.
	/// </summary>
	public static string[] teamNames = { "ALBANIA", "AUSTRIA", "BELGIUM", "BULGARIA", "CROATIA", "DENMARK", "ENGLAND", "SCOTLAND", "SLOVAKIA", "ESTONIA", "FINLAND", "FRANCE", "WALES", "GERMANY", "GREECE", "HUNGARY", "IRELAND", "NORTHERN IRELAND", "ICELAND", "ITALY", "NETHERLANDS", "NORWAY", "POLAND", "PORTUGAL", "CZECH REPUBLIC", "ROMANIA", "RUSSIA", "SPAIN", "SWEDEN", "SWITZERLAND", "TURKEY", "UKRAINE" };
	public static string[] teamPowerups = { "Crossbar3" , "ScissorKick" , "MediumHeadElectric", "Crossbar" , "MediumHeadTele", "MediumHeadFire", "ScissorKickIce", "Ease_MB", "MultiKick", "ScissorKickThunder", "Crossbar_Bubble", "MassiveThunder", "BackFoot" , "Bubble", "BackFootLine", "Poison", "Multishot" , "Multishot_Rock", "Ice" , "MediumHeadPoison", "Metal", "MediumHeadPoison" , "Rock_ice" , "Shield", "MediumHeadBlue" , "Bull" , "wave", "StraightIce", "MediumHeadYellow" , "Crossbar2" , "Electric" , "Rock"};
	public static bool createEmblems = false;
	public static event System.Action<string,int> OnEmblemSelected;

	public static void TriggerOnEmblemSelected (string emblemTag, int emblemIndex){
		// Runs only when someone is subscribed: the opponent index is the position in
		// Constants.teams of the team from GetTeamByID, and Array.IndexOf gives -1 when it is
		// absent.
		if (OnEmblemSelected != null) {
			Blackboard.Instance.IndexOpponent=System.Array.IndexOf(Constants.teams, Team.GetTeamByID(emblemTag));
			OnEmblemSelected (emblemTag, emblemIndex);
		}
	}

}
