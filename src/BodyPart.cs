/// <summary>
/// The parts of the player the editor changes.
/// </summary>
public enum BodyPart
{
	Head,
	Hair,
	Eyes,
	Nose,
	Mouth,
	Beard,
	Skin
}
