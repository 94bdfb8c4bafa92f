using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

/// <summary>
/// One cup of the Tournament resource, with the slot's progress in it. name is a Localization
/// key; matches is the number of teams, 8, 16 or 32.
/// </summary>
[DataClass("HSTC", 0, 0)]
public class TournamentCup : DataContainer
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
