using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The editor's list of choices for one body part. Each choice is a button with an EditorAssetInput
/// holding its sprite path; heads, eyes and skins follow the skin colour, hair and beards the head
/// shape (only the "_Rap_" hair), so the list is rebuilt after every choice.
/// </summary>
public class BodyPartSelectorController : MonoBehaviour
{
	public PlayerEditorFather.HeadType headType = PlayerEditorFather.HeadType.Normal;
	public PlayerEditorFather.SkinColor skinColor = PlayerEditorFather.SkinColor.White;

	/// <summary>
	/// A choice: Button, Image and EditorAssetInput.
	/// </summary>
	public GameObject partButtonPrefab;
	public Transform content;
	public PlayerEditorFather.EditorButton part = PlayerEditorFather.EditorButton.Head;

	public List<string> headShapes = new List<string> { "HeadA_1", "HeadM_1", "HeadN_1", "HeadR_1", "HeadT_1" };
	public List<string> hairs = new List<string> { "No_Hair", "Hair_1", "Hair_2", "Hair_3", "Hair_Rap_1", "Hair_Rap_2" };
	public List<string> eyes = new List<string> { "Eyes_1", "Eyes_2", "Eyes_3" };
	public List<string> noses = new List<string> { "Nose_1", "Nose_2", "Nose_3" };
	public List<string> mouths = new List<string> { "Mouth_Normal_1", "Mouth_Normal_2", "Mouth_Normal_3" };
	public List<string> beards = new List<string> { "No_Beard", "Beard_1", "Beard_2" };

	private static readonly string[] skinLetters = { "B", "M", "N", "R" };
	private static readonly string[] headLetters = { "A", "M", "N", "R", "T" };

	void Awake()
	{
		this.skinColor = PlayerEditorFather.skinColorSelected;
		string head = PlayerEditorFather.headSelected;
		for (int i = 0; i < headLetters.Length; i++)
		{
			if (head.Contains("_Head" + headLetters[i]))
				this.headType = (PlayerEditorFather.HeadType)i;
		}
	}

	void Start()
	{
		SelectorInitializer();
	}

	/// <summary>
	/// Shows the choices of another part; the view's tabs pass the EditorButton value.
	/// </summary>
	public void ShowPart(int editorButton)
	{
		this.part = (PlayerEditorFather.EditorButton)editorButton;
		SelectorInitializer();
	}

	public string GetSkinPath()
	{
		return PlayerEditorFather.SkinPath(this.skinColor);
	}

	/// <summary>
	/// Rebuilds the buttons of the current part for the current skin colour and head shape.
	/// </summary>
	public void SelectorInitializer()
	{
		this.content.DestroyChildren();
		foreach (string path in Choices())
		{
			GameObject button = Instantiate(this.partButtonPrefab);
			button.name = path.Substring(path.LastIndexOf('/') + 1);
			button.transform.SetParent(this.content);
			button.transform.localScale = Vector3.one;

			EditorAssetInput input = button.GetComponent<EditorAssetInput>();
			input.selectorController = this;
			input.mainSpritePath = path;
			input.buttonSelected = this.part;
			button.GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
			button.GetComponent<Button>().onClick.AddListener(input.Select);
		}
	}

	private List<string> Choices()
	{
		List<string> paths = new List<string>();
		switch (this.part)
		{
			case PlayerEditorFather.EditorButton.Head:
				foreach (string shape in this.headShapes)
					paths.Add(PlayerEditorFather.HeadsFolder + SkinLetter() + "_" + shape);
				break;
			case PlayerEditorFather.EditorButton.Skin:
				string current = PlayerEditorFather.headSelected.Substring(PlayerEditorFather.headSelected.IndexOf("_Head"));
				foreach (string letter in skinLetters)
					paths.Add(PlayerEditorFather.HeadsFolder + letter + current);
				break;
			case PlayerEditorFather.EditorButton.Hair:
				foreach (string hair in this.hairs)
					paths.Add(PlayerEditorFather.HairsFolder + (hair.Contains("_Rap_") ? ForHeadShape(hair) : hair));
				break;
			case PlayerEditorFather.EditorButton.Beard:
				foreach (string beard in this.beards)
					paths.Add(PlayerEditorFather.BeardsFolder + (beard == "No_Beard" ? beard : ForHeadShape(beard)));
				break;
			case PlayerEditorFather.EditorButton.Eyes:
				foreach (string eye in this.eyes)
					paths.Add(PlayerEditorFather.EyesFolder + eye + "_Normal_" + EyesTone());
				break;
			case PlayerEditorFather.EditorButton.Nose:
				foreach (string nose in this.noses)
					paths.Add(PlayerEditorFather.NosesFolder + nose);
				break;
			case PlayerEditorFather.EditorButton.Mouth:
				foreach (string mouth in this.mouths)
					paths.Add(PlayerEditorFather.MouthsFolder + mouth);
				break;
		}
		return paths;
	}

	/// <summary>
	/// The letter of the skin colour in head sprites: B_Head, M_Head, N_Head, R_Head.
	/// </summary>
	private string SkinLetter()
	{
		switch (this.skinColor)
		{
			case PlayerEditorFather.SkinColor.Red: return "R";
			case PlayerEditorFather.SkinColor.Brown:
			case PlayerEditorFather.SkinColor.BrownMedium: return "M";
			case PlayerEditorFather.SkinColor.Black:
			case PlayerEditorFather.SkinColor.BlackEbony: return "N";
			default: return "B";
		}
	}

	/// <summary>
	/// Light skins have the Normal_B eyes, dark ones Normal_N, as the editor swaps them.
	/// </summary>
	private string EyesTone()
	{
		return this.skinColor == PlayerEditorFather.SkinColor.White || this.skinColor == PlayerEditorFather.SkinColor.Red ? "B" : "N";
	}

	/// <summary>
	/// The variant drawn for the current head shape: _HA, _HM, _HN, _HR or _HT.
	/// </summary>
	private string ForHeadShape(string name)
	{
		return name + "_H" + headLetters[(int)this.headType];
	}
}
