/*
 * Declares concrete list and dictionary container types for the data framework. Each is tagged
 * with its own DataClass identifier at version 0, and each passes its constructors straight
 * through to the generic base. The slot and challenge code can then store bools, challenges,
 * matches and string-keyed matches through these types.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

[DataClass("HSBL", 0)]
public sealed class BoolList : DataContainerList<bool>
{
	/// <summary>
	/// Every type offers the same three constructors: empty, copied from an existing collection, or
	/// with a starting capacity.
	/// </summary>
	public BoolList() : base() {}
	public BoolList(IList<bool> list) : base(list) {}
	public BoolList(int capacity) : base(capacity) {}
}

[DataClass("HSCL", 0)]
public sealed class ChallengeList : DataContainerList<Challenge>
{
	public ChallengeList() : base() {}
	public ChallengeList(IList<Challenge> list) : base(list) {}
	public ChallengeList(int capacity) : base(capacity) {}
}

[DataClass("HSML", 0)]
public sealed class MatchList : DataContainerList<Match>
{
	public MatchList() : base() {}
	public MatchList(IList<Match> list) : base(list) {}
	public MatchList(int capacity) : base(capacity) {}
}

[DataClass("HSSMD", 0)]
public sealed class StringMatchDictionary : DataContainerDictionary<string, Match>
{
	public StringMatchDictionary() : base() {}
	public StringMatchDictionary(IDictionary<string, Match> dictionary) : base(dictionary) {}
	public StringMatchDictionary(int capacity) : base(capacity) {}
}
