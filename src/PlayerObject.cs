using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

/// <summary>
/// One footballer of a team: read from the Players resource (team id to its players) and saved as
/// the slot's custom player. Head, Hair, Eyes, Mouth, Nose and Beard name sprites under
/// Tex/BodyParts; the limb fields are the skin variant joined to SkinColor.
/// </summary>
[DataClass("HSPO", 0, 0)]
public class PlayerObject : DataContainer
{
	[Data("TeamId", 0, "")]
	public string TeamId;

	[Data("PlayerId", 0, "")]
	public string PlayerId;

	[Data("Number")]
	public int Number;

	[Data("NickName", 0, "")]
	public string NickName;

	[Data("GoalKeeper")]
	public bool GoalKeeper;

	[Data("Custom")]
	public bool Custom;

	[Data("SkinColor", 0, "")]
	public string SkinColor;

	[Data("Head", 0, "")]
	public string Head;

	[Data("Hair", 0, "")]
	public string Hair;

	[Data("Eyes", 0, "")]
	public string Eyes;

	[Data("Mouth", 0, "")]
	public string Mouth;

	[Data("Nose", 0, "")]
	public string Nose;

	[Data("Beard", 0, "")]
	public string Beard;

	[Data("Arm_Left", 0, "")]
	public string Arm_Left;

	[Data("Arm_Right", 0, "")]
	public string Arm_Right;

	[Data("Hand_Left", 0, "")]
	public string Hand_Left;

	[Data("Hand_Right", 0, "")]
	public string Hand_Right;

	[Data("Leg_Left", 0, "")]
	public string Leg_Left;

	[Data("Leg_Right", 0, "")]
	public string Leg_Right;
}
