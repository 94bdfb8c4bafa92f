using System;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// The player editor's shared selection: one sprite path a body part, read by the editor, the menu
/// player and the match. Each part not chosen in this run is restored from the slot's BodyParts on
/// first read, or takes its default.
/// </summary>
public class PlayerEditorFather : MonoBehaviour
{
	public enum ClothesTag
	{
		Body,
		Shorts_Left,
		Shorts_Right,
		Shoulder_Left,
		Shoulder_Right,
		Foot,
		Foot_Left
	}

	/// <summary>
	/// The GameObject tags of the player's sprite renderers.
	/// </summary>
	public enum bodyTag
	{
		Head,
		Hair,
		Eye_Normal,
		Eye_Angry,
		Eye_Happy,
		Nose,
		Mouth_Normal,
		Mouth_Angry,
		Mouth_Happy,
		Mouth_Mouth,
		Beard,
		Arm_Left,
		Arm_Right,
		Hand_Left,
		Hand_Right,
		Leg_Left,
		Leg_Right
	}

	/// <summary>
	/// The keys of the slot's BodyParts.
	/// </summary>
	public enum pathsKeys
	{
		Head_path,
		Hair_path,
		Eyes_path,
		Nose_path,
		Mouth_path,
		Beard_path,
		Skin_path
	}

	public enum EditorButton
	{
		Head,
		Hair,
		Eyes,
		Nose,
		Mouth,
		Beard,
		Skin
	}

	/// <summary>
	/// Head shapes, named in the sprites by _HeadA, _HeadM, _HeadN, _HeadR, _HeadT (and _HA... in
	/// the hair and beard that fit them).
	/// </summary>
	public enum HeadType
	{
		Long,
		Chin,
		Normal,
		Round,
		Triangular
	}

	public enum SkinColor
	{
		White,
		Red,
		Brown,
		BrownMedium,
		Black,
		BlackEbony
	}

	public const string HeadsFolder = "Tex/BodyParts/Heads/";
	public const string HairsFolder = "Tex/BodyParts/Hairs/";
	public const string EyesFolder = "Tex/BodyParts/Eyes/";
	public const string NosesFolder = "Tex/BodyParts/Noses/";
	public const string MouthsFolder = "Tex/BodyParts/Mouths/";
	public const string BeardsFolder = "Tex/BodyParts/Beards/";
	public const string SkinsFolder = "Tex/BodyParts/Skins/";

	public static event Action<BodyPart, string> OnAssetSelected;

	private static string head, hair, eyes, nose, mouth, beard;
	private static string leftArm, rightArm, leftHand, rightHand, leftLeg, rightLeg;
	private static SkinColor? skinColor;
	private static bool? savenHair;

	/// <summary>
	/// The editor button this component stands for.
	/// </summary>
	public EditorButton buttonSelected;

	public static string headSelected
	{
		get { return head ?? (head = Saved(pathsKeys.Head_path, HeadsFolder + "B_HeadN_1")); }
		set { head = value; }
	}

	public static string hairSelected
	{
		get { return hair ?? (hair = Saved(pathsKeys.Hair_path, HairsFolder + "Hair_1")); }
		set { hair = value; }
	}

	public static string eyesSelected
	{
		get { return eyes ?? (eyes = Saved(pathsKeys.Eyes_path, EyesFolder + "Eyes_1_Normal_B")); }
		set { eyes = value; }
	}

	public static string noseSelected
	{
		get { return nose ?? (nose = Saved(pathsKeys.Nose_path, NosesFolder + "Nose_1")); }
		set { nose = value; }
	}

	public static string mouthSelected
	{
		get { return mouth ?? (mouth = Saved(pathsKeys.Mouth_path, MouthsFolder + "Mouth_Normal_1")); }
		set { mouth = value; }
	}

	public static string beardSelected
	{
		get { return beard ?? (beard = Saved(pathsKeys.Beard_path, BeardsFolder + "No_Beard")); }
		set { beard = value; }
	}

	public static SkinColor skinColorSelected
	{
		get
		{
			if (skinColor == null)
				skinColor = (SkinColor)Enum.Parse(typeof(SkinColor), Saved(pathsKeys.Skin_path, SkinColor.White.ToString()));
			return skinColor.Value;
		}
		set { skinColor = value; }
	}

	/// <summary>
	/// Whether the hair is one of the styles drawn for every head shape ("_Rap_"), which follow the
	/// head when it changes.
	/// </summary>
	public static bool isSavenHair
	{
		get { return savenHair ?? hairSelected.Contains("_Rap_"); }
		set { savenHair = value; }
	}

	public static string leftArmSelected
	{
		get { return leftArm ?? SkinPart(bodyTag.Arm_Left); }
		set { leftArm = value; }
	}

	public static string rightArmSelected
	{
		get { return rightArm ?? SkinPart(bodyTag.Arm_Right); }
		set { rightArm = value; }
	}

	public static string leftHandSelected
	{
		get { return leftHand ?? SkinPart(bodyTag.Hand_Left); }
		set { leftHand = value; }
	}

	public static string rightHandSelected
	{
		get { return rightHand ?? SkinPart(bodyTag.Hand_Right); }
		set { rightHand = value; }
	}

	public static string leftLegSelected
	{
		get { return leftLeg ?? SkinPart(bodyTag.Leg_Left); }
		set { leftLeg = value; }
	}

	public static string rightLegSelected
	{
		get { return rightLeg ?? SkinPart(bodyTag.Leg_Right); }
		set { rightLeg = value; }
	}

	/// <summary>
	/// The folder of a skin's limbs: the skin's letter and tone, as squad players name theirs
	/// ("B1", "M2"...).
	/// </summary>
	public static string SkinPath(SkinColor color)
	{
		switch (color)
		{
			case SkinColor.Red: return SkinsFolder + "R1/";
			case SkinColor.Brown: return SkinsFolder + "M1/";
			case SkinColor.BrownMedium: return SkinsFolder + "M2/";
			case SkinColor.Black: return SkinsFolder + "N1/";
			case SkinColor.BlackEbony: return SkinsFolder + "N2/";
			default: return SkinsFolder + "B1/";
		}
	}

	protected void TriggerOnAssetSelected(BodyPart bodyPart, string path)
	{
		if (OnAssetSelected != null)
			OnAssetSelected(bodyPart, path);
	}

	private static string SkinPart(bodyTag part)
	{
		return SkinPath(skinColorSelected) + part;
	}

	private static string Saved(pathsKeys key, string defaultPath)
	{
		string path;
		if (Singleton<Blackboard>.Instance.slot.BodyParts.TryGetValue(key.ToString(), out path) && !string.IsNullOrEmpty(path))
			return path;
		return defaultPath;
	}
}
