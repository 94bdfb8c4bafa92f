using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

/// <summary>
/// One league of the League resource, with the slot's progress in it. name is a Localization
/// key; a league of N matches has N / 2 + 1 teams.
/// </summary>
[DataClass("HSLC", 0, 0)]
public class LeagueCup : DataContainer
{
	[Data("name", 0, "")]
	public string name;

	[Data("prize")]
	public int prize;

	[Data("matches")]
	public int matches;

	[Data("locked")]
	public bool locked;

	[Data("won")]
	public bool won;

	[Data("TimesStarted")]
	public int TimesStarted;

	[Data("TimesEnded")]
	public int TimesEnded;
}
