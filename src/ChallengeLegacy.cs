/*
 * Holds an old challenge record and converts it to a Challenge, keeping only its completed and
 * shown flags.
 */
using System;

public class ChallengeLegacy
{
	public string Type;
	public string Description;
	public int Goals;
	public bool Completed;
	public bool Showed;

	public ChallengeLegacy() {}

	public Challenge ToChallenge()
	{
		return new Challenge() { Completed = this.Completed, Showed = this.Showed };
	}
}
