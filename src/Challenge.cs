/*
 * Persisted data record with Completed and Showed flags, stored under the HSCHALLENGE class key.
 */
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

[DataClass("HSCHALLENGE", 0, 0)]
public class Challenge : DataContainer
{
    [Data("Completed")]
    public bool Completed;

    [Data("Showed")]
    public bool Showed;
}
