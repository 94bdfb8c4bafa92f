/*
 * Drives the character editor's on-screen player by swapping sprites on tagged child
 * SpriteRenderers as body parts are picked, keeping related parts consistent and writing each
 * choice into the Blackboard save slot. The current selections live in fields inherited from
 * PlayerEditorFather (headSelected, hairSelected and the rest). The selection handler updates one
 * field, reloads its sprite and derives any dependent part: beard and saved hair follow the head
 * type, and head, limbs and eyes follow the skin. It then stores the resulting paths under
 * pathsKeys entries. InitialPlayerLoader rebuilds everything from the fields, then the skin, then
 * the team kit, and Save persists the slot and leaves the window.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class EditorPlayerLoader : PlayerEditorFather
{
    /// <summary>
    /// Source of the current skin color, head type and skin texture folder; the skin, eye, hair and
    /// beard rewriting reads these from here rather than from the selected paths.
    /// </summary>
    public BodyPartSelectorController selectorController;

    void Start()
    {
        // Builds the player from the inherited selections before listening for picks, so the first
        // pick lands on a fully loaded character.
        InitialPlayerLoader();
        OnAssetSelected += HandleOnAssetSelected;
    }

    void OnDestroy()
    {
        // Detaches the handler so a selection raised after this component is destroyed does not
        // reach it.
        OnAssetSelected -= HandleOnAssetSelected;
    }

    /// <summary>
    /// Reacts to one editor pick: stores the path in the matching selection field, reloads that
    /// sprite by its tag, then writes the field, which may differ from the raw path, to the save
    /// slot. Paths containing "No_Hair" or "No_Beard" clear the sprite instead of loading one, and
    /// that marker path is still what gets saved.
    /// </summary>
    void HandleOnAssetSelected(BodyPart bodyPart, string path)
    {
        switch (bodyPart)
        {
            case BodyPart.Head:
                PlayerEditorFather.headSelected = path;
                // Unlike the skin case, the picked head path is loaded as given, with no
                // skin-token rewriting.
                LoadAssetToPlayer(bodyTag.Head.ToString(), headSelected);
                // The beard is checked before it is adapted, so a "No_Beard" marker is never
                // reshaped by BeardDependingOnHeadChange and the beard slot stays empty.
                if (beardSelected.Contains("No_Beard"))
                {
                    LoadNothingToPlayer(bodyTag.Beard.ToString());
                }
                else
                    LoadAssetToPlayer(bodyTag.Beard.ToString(), BeardDependingOnHeadChange());
                // Hair follows the new head only when isSavenHair is set;
                // SavenHairDependingOnHeadChange also writes the adapted path back into
                // hairSelected, which is why Hair_path is saved right after it.
                if (isSavenHair)
                {
                    LoadAssetToPlayer(bodyTag.Hair.ToString(), SavenHairDependingOnHeadChange());
                    Blackboard.Instance.slot.BodyParts[pathsKeys.Hair_path.ToString()] = hairSelected;
                }
                Blackboard.Instance.slot.BodyParts[pathsKeys.Head_path.ToString()] = headSelected;
                // Beard_path is saved even for "No_Beard", since BeardDependingOnHeadChange may
                // have rewritten beardSelected above.
                Blackboard.Instance.slot.BodyParts[pathsKeys.Beard_path.ToString()] = beardSelected;
                break;
            case BodyPart.Hair:
                PlayerEditorFather.hairSelected = path;
                // Hair checks its own "No_Hair" marker; the picked path is saved even when it only
                // clears the sprite.
                if (hairSelected.Contains("No_Hair"))
                {
                    LoadNothingToPlayer(bodyTag.Hair.ToString());
                }
                else
                    LoadAssetToPlayer(bodyTag.Hair.ToString(), hairSelected);
                Blackboard.Instance.slot.BodyParts[pathsKeys.Hair_path.ToString()] = hairSelected;
                break;
            case BodyPart.Eyes:
                PlayerEditorFather.eyesSelected = path;
                // Eyes load onto the renderer tagged Eye_Normal; EyesSkinChange later writes to
                // the same tag, so a skin change can swap this pick's Normal_B or Normal_N token.
                LoadAssetToPlayer(bodyTag.Eye_Normal.ToString(), eyesSelected);
                Blackboard.Instance.slot.BodyParts[pathsKeys.Eyes_path.ToString()] = eyesSelected;
                break;
            case BodyPart.Nose:
                PlayerEditorFather.noseSelected = path;
                LoadAssetToPlayer(bodyTag.Nose.ToString(), noseSelected);
                Blackboard.Instance.slot.BodyParts[pathsKeys.Nose_path.ToString()] = noseSelected;
                break;
            case BodyPart.Mouth:
                PlayerEditorFather.mouthSelected = path;
                LoadAssetToPlayer(bodyTag.Mouth_Normal.ToString(), mouthSelected);
                Blackboard.Instance.slot.BodyParts[pathsKeys.Mouth_path.ToString()] = mouthSelected;
                break;
            case BodyPart.Beard:
                PlayerEditorFather.beardSelected = path;
                if (beardSelected.Contains("No_Beard"))
                {
                    LoadNothingToPlayer(bodyTag.Beard.ToString());
                }
                else
                    LoadAssetToPlayer(bodyTag.Beard.ToString(), beardSelected);
                Blackboard.Instance.slot.BodyParts[pathsKeys.Beard_path.ToString()] = beardSelected;
                break;
            case BodyPart.Skin:
                // SkinChange rewrites headSelected (the current head shape in the new skin) and
                // eyesSelected, and those are what is saved.
                SkinChange(path);
                Blackboard.Instance.slot.BodyParts[pathsKeys.Head_path.ToString()] = headSelected;
                Blackboard.Instance.slot.BodyParts[pathsKeys.Skin_path.ToString()] = skinColorSelected.ToString();
                // eyesSelected is saved after SkinChange, so the stored path carries the
                // skin-matched eye token.
                Blackboard.Instance.slot.BodyParts[pathsKeys.Eyes_path.ToString()] = eyesSelected;
                break;
        }
    }

    public void Save()
    {
        // Persists the slot that the handlers above have been filling, then returns to the
        // previous window.
        Blackboard.Instance.SaveEditorPlayer();
        Singleton<WindowManager>.Instance.Back();
    }

    /// <summary>
    /// Rebuilds the player when the menu named exactly "Editor Menu" is shown; string Equals is
    /// case-sensitive, so any other spelling is ignored.
    /// </summary>
    void HandleOnMenuChanged(string menuName)
    {
        if (menuName.Equals("Editor Menu"))
        {
            InitialPlayerLoader();
        }
    }

    /// <summary>
    /// Rebuilds the whole player from the current selections. An empty team id falls back to "BRIBERIX"
    /// so the kit paths below have a folder to point at.
    /// </summary>
    private void InitialPlayerLoader()
    {
        // The fallback is written into the slot itself rather than kept locally, so later reads of
        // TeamId also see it.
        if (string.IsNullOrEmpty(Blackboard.Instance.slot.CustomPlayer.TeamId))
        {
            Blackboard.Instance.slot.CustomPlayer.TeamId = "BRIBERIX";
        }

        // The head is loaded here from the raw selection; SkinChange below reloads it after
        // aligning its skin token.
        LoadAssetToPlayer(bodyTag.Head.ToString(), headSelected);
        if (hairSelected.Contains("No_Hair"))
        {
            LoadNothingToPlayer(bodyTag.Hair.ToString());
        }
        else
            LoadAssetToPlayer(bodyTag.Hair.ToString(), hairSelected);
        LoadAssetToPlayer(bodyTag.Eye_Normal.ToString(), eyesSelected);
        LoadAssetToPlayer(bodyTag.Nose.ToString(), noseSelected);
        LoadAssetToPlayer(bodyTag.Mouth_Normal.ToString(), mouthSelected);
        if (beardSelected.Contains("No_Beard"))
        {
            LoadNothingToPlayer(bodyTag.Beard.ToString());
        }
        else
            LoadAssetToPlayer(bodyTag.Beard.ToString(), beardSelected);
        // Passing headSelected itself makes HeadSkinChange keep the head as is (same token, so it
        // is assigned to itself), while limbs and eyes are still re-derived from the selector's
        // current skin.
        SkinChange(headSelected);
        // Clothes come last and use the TeamId fallback set at the top.
        LoadClothesToPlayer();
    }

    /// <summary>
    /// Only HeadSkinChange reads and updates headSelected; the limb and eye updates read the
    /// selector, not the head path.
    /// </summary>
    private void SkinChange(string headPath)
    {
        HeadSkinChange(headPath);
        BodySkinChange();
        EyesSkinChange();
    }

    /// <summary>
    /// Aligns headSelected to the skin token (B_Head, M_Head, N_Head or R_Head) found in path,
    /// checked in that order. If the current head already has that token, the whole path replaces
    /// it; otherwise only the token is swapped and the rest of the current head path is kept.
    /// Example: headSelected "H/B_Head_4" with path "S/N_Head_1" gives "H/N_Head_4". A path with
    /// none of the tokens, or a head with none, leaves headSelected unchanged, and the head is
    /// reloaded either way.
    /// </summary>
    private void HeadSkinChange(string path)
    {
        if (path.Contains("B_Head"))
        {
            if (headSelected.Contains("B_Head"))
                headSelected = path;
            else if (headSelected.Contains("M_Head"))
                headSelected = headSelected.Replace("M_Head", "B_Head");
            else if (headSelected.Contains("N_Head"))
                headSelected = headSelected.Replace("N_Head", "B_Head");
            else if (headSelected.Contains("R_Head"))
                headSelected = headSelected.Replace("R_Head", "B_Head");
        }
        else if (path.Contains("M_Head"))
        {
            if (headSelected.Contains("B_Head"))
                headSelected = headSelected.Replace("B_Head", "M_Head");
            else if (headSelected.Contains("M_Head"))
                headSelected = path;
            else if (headSelected.Contains("N_Head"))
                headSelected = headSelected.Replace("N_Head", "M_Head");
            else if (headSelected.Contains("R_Head"))
                headSelected = headSelected.Replace("R_Head", "M_Head");
        }
        else if (path.Contains("N_Head"))
        {
            if (headSelected.Contains("B_Head"))
                headSelected = headSelected.Replace("B_Head", "N_Head");
            else if (headSelected.Contains("M_Head"))
                headSelected = headSelected.Replace("M_Head", "N_Head");
            else if (headSelected.Contains("N_Head"))
                headSelected = path;
            else if (headSelected.Contains("R_Head"))
                headSelected = headSelected.Replace("R_Head", "N_Head");
        }
        else if (path.Contains("R_Head"))
        {
            if (headSelected.Contains("B_Head"))
                headSelected = headSelected.Replace("B_Head", "R_Head");
            else if (headSelected.Contains("M_Head"))
                headSelected = headSelected.Replace("M_Head", "R_Head");
            else if (headSelected.Contains("N_Head"))
                headSelected = headSelected.Replace("N_Head", "R_Head");
            else if (headSelected.Contains("R_Head"))
                headSelected = path;
        }
        LoadAssetToPlayer(bodyTag.Head.ToString(), headSelected);
    }

    /// <summary>
    /// Rebuilds all six limb paths by appending each tag name to the selector's skin folder, so a
    /// skin path "P/" gives "P/Arm_Left", then loads them. It also stores the skin color in the
    /// slot, so InitialPlayerLoader records it without going through the selection handler.
    /// </summary>
    private void BodySkinChange()
    {
        string skinPath = selectorController.GetSkinPath();
        Blackboard.Instance.slot.BodyParts[pathsKeys.Skin_path.ToString()] = skinColorSelected.ToString();
        leftArmSelected = skinPath + bodyTag.Arm_Left.ToString();
        rightArmSelected = skinPath + bodyTag.Arm_Right.ToString();
        leftHandSelected = skinPath + bodyTag.Hand_Left.ToString();
        rightHandSelected = skinPath + bodyTag.Hand_Right.ToString();
        leftLegSelected = skinPath + bodyTag.Leg_Left.ToString();
        rightLegSelected = skinPath + bodyTag.Leg_Right.ToString();

        LoadAssetToPlayer(bodyTag.Arm_Left.ToString(), leftArmSelected);
        LoadAssetToPlayer(bodyTag.Arm_Right.ToString(), rightArmSelected);
        LoadAssetToPlayer(bodyTag.Hand_Left.ToString(), leftHandSelected);
        LoadAssetToPlayer(bodyTag.Hand_Right.ToString(), rightHandSelected);
        LoadAssetToPlayer(bodyTag.Leg_Left.ToString(), leftLegSelected);
        LoadAssetToPlayer(bodyTag.Leg_Right.ToString(), rightLegSelected);
    }

    /// <summary>
    /// Switches the eye path's skin token to match the selector's skin color: White and Red use
    /// "Normal_B", and the four other listed colors use "Normal_N". Replace swaps every occurrence,
    /// so "E/Normal_B_2" under Brown becomes "E/Normal_N_2". A path already holding the wanted
    /// token, or a color not listed, keeps its path; the eyes are reloaded in every case.
    /// </summary>
    private void EyesSkinChange()
    {
        switch (selectorController.skinColor)
        {
            case SkinColor.White:
                if (eyesSelected.Contains("Normal_N"))
                    eyesSelected = eyesSelected.Replace("Normal_N", "Normal_B");
                break;

            case SkinColor.Brown:
                if (eyesSelected.Contains("Normal_B"))
                    eyesSelected = eyesSelected.Replace("Normal_B", "Normal_N");
                break;

            case SkinColor.Black:
                if (eyesSelected.Contains("Normal_B"))
                    eyesSelected = eyesSelected.Replace("Normal_B", "Normal_N");
                break;

            case SkinColor.BlackEbony:
                if (eyesSelected.Contains("Normal_B"))
                    eyesSelected = eyesSelected.Replace("Normal_B", "Normal_N");
                break;

            case SkinColor.BrownMedium:
                if (eyesSelected.Contains("Normal_B"))
                    eyesSelected = eyesSelected.Replace("Normal_B", "Normal_N");
                break;

            case SkinColor.Red:
                if (eyesSelected.Contains("Normal_N"))
                    eyesSelected = eyesSelected.Replace("Normal_N", "Normal_B");
                break;
        }

        LoadAssetToPlayer(bodyTag.Eye_Normal.ToString(), eyesSelected);
    }

    /// <summary>
    /// Returns the saved hair path reshaped for the selector's head type and stores it back in
    /// hairSelected. Each head type owns one suffix: Long _HA, Chin _HM, Normal _HN, Round _HR and
    /// Triangular _HT. The first other suffix found is replaced by it, so "Hair_3_HN" with Round
    /// gives "Hair_3_HR". A path with no suffix, or one already using the wanted suffix, comes back
    /// unchanged.
    /// </summary>
    private string SavenHairDependingOnHeadChange()
    {
        // Guard for callers outside the isSavenHair branch: it logs and hands back the current
        // hair without touching it.
        if (!isSavenHair)
        {
            Debugger.LogError("Method: SavenHairDependingOnHeadChange shouldn't be called if hair isn't saved");
            return hairSelected;
        }

        string hairPath = hairSelected;

        switch (selectorController.headType)
        {
            case HeadType.Long:
                if (hairPath.Contains("_HM"))
                {
                    hairPath = hairPath.Replace("_HM", "_HA");
                }
                else if (hairPath.Contains("_HN"))
                {
                    hairPath = hairPath.Replace("_HN", "_HA");
                }
                else if (hairPath.Contains("_HR"))
                {
                    hairPath = hairPath.Replace("_HR", "_HA");
                }
                else if (hairPath.Contains("_HT"))
                {
                    hairPath = hairPath.Replace("_HT", "_HA");
                }
                break;
            case HeadType.Chin:
                if (hairPath.Contains("_HA"))
                {
                    hairPath = hairPath.Replace("_HA", "_HM");
                }
                else if (hairPath.Contains("_HN"))
                {
                    hairPath = hairPath.Replace("_HN", "_HM");
                }
                else if (hairPath.Contains("_HR"))
                {
                    hairPath = hairPath.Replace("_HR", "_HM");
                }
                else if (hairPath.Contains("_HT"))
                {
                    hairPath = hairPath.Replace("_HT", "_HM");
                }
                break;
            case HeadType.Normal:
                if (hairPath.Contains("_HA"))
                {
                    hairPath = hairPath.Replace("_HA", "_HN");
                }
                else if (hairPath.Contains("_HM"))
                {
                    hairPath = hairPath.Replace("_HM", "_HN");
                }
                else if (hairPath.Contains("_HR"))
                {
                    hairPath = hairPath.Replace("_HR", "_HN");
                }
                else if (hairPath.Contains("_HT"))
                {
                    hairPath = hairPath.Replace("_HT", "_HN");
                }
                break;
            case HeadType.Round:
                if (hairPath.Contains("_HA"))
                {
                    hairPath = hairPath.Replace("_HA", "_HR");
                }
                else if (hairPath.Contains("_HM"))
                {
                    hairPath = hairPath.Replace("_HM", "_HR");
                }
                else if (hairPath.Contains("_HN"))
                {
                    hairPath = hairPath.Replace("_HN", "_HR");
                }
                else if (hairPath.Contains("_HT"))
                {
                    hairPath = hairPath.Replace("_HT", "_HR");
                }
                break;
            case HeadType.Triangular:
                if (hairPath.Contains("_HA"))
                {
                    hairPath = hairPath.Replace("_HA", "_HT");
                }
                else if (hairPath.Contains("_HM"))
                {
                    hairPath = hairPath.Replace("_HM", "_HT");
                }
                else if (hairPath.Contains("_HN"))
                {
                    hairPath = hairPath.Replace("_HN", "_HT");
                }
                else if (hairPath.Contains("_HR"))
                {
                    hairPath = hairPath.Replace("_HR", "_HT");
                }
                break;
        }
        // Written back so a later save or head change starts from the reshaped path.
        hairSelected = hairPath;
        return hairPath;
    }

    /// <summary>
    /// Uses the same suffix mapping as the hair method, applied to beardSelected with no
    /// isSavenHair guard, and stores the result back in beardSelected before returning it. The
    /// head-pick caller skips it for "No_Beard", so the marker path is not reshaped there.
    /// </summary>
    private string BeardDependingOnHeadChange()
    {
        string beardPath = beardSelected;

        switch (selectorController.headType)
        {
            case HeadType.Long:
                if (beardPath.Contains("_HM"))
                {
                    beardPath = beardPath.Replace("_HM", "_HA");
                }
                else if (beardPath.Contains("_HN"))
                {
                    beardPath = beardPath.Replace("_HN", "_HA");
                }
                else if (beardPath.Contains("_HR"))
                {
                    beardPath = beardPath.Replace("_HR", "_HA");
                }
                else if (beardPath.Contains("_HT"))
                {
                    beardPath = beardPath.Replace("_HT", "_HA");
                }
                break;
            case HeadType.Chin:
                if (beardPath.Contains("_HA"))
                {
                    beardPath = beardPath.Replace("_HA", "_HM");
                }
                else if (beardPath.Contains("_HN"))
                {
                    beardPath = beardPath.Replace("_HN", "_HM");
                }
                else if (beardPath.Contains("_HR"))
                {
                    beardPath = beardPath.Replace("_HR", "_HM");
                }
                else if (beardPath.Contains("_HT"))
                {
                    beardPath = beardPath.Replace("_HT", "_HM");
                }
                break;
            case HeadType.Normal:
                if (beardPath.Contains("_HA"))
                {
                    beardPath = beardPath.Replace("_HA", "_HN");
                }
                else if (beardPath.Contains("_HM"))
                {
                    beardPath = beardPath.Replace("_HM", "_HN");
                }
                else if (beardPath.Contains("_HR"))
                {
                    beardPath = beardPath.Replace("_HR", "_HN");
                }
                else if (beardPath.Contains("_HT"))
                {
                    beardPath = beardPath.Replace("_HT", "_HN");
                }
                break;
            case HeadType.Round:
                if (beardPath.Contains("_HA"))
                {
                    beardPath = beardPath.Replace("_HA", "_HR");
                }
                else if (beardPath.Contains("_HM"))
                {
                    beardPath = beardPath.Replace("_HM", "_HR");
                }
                else if (beardPath.Contains("_HN"))
                {
                    beardPath = beardPath.Replace("_HN", "_HR");
                }
                else if (beardPath.Contains("_HT"))
                {
                    beardPath = beardPath.Replace("_HT", "_HR");
                }
                break;
            case HeadType.Triangular:
                if (beardPath.Contains("_HA"))
                {
                    beardPath = beardPath.Replace("_HA", "_HT");
                }
                else if (beardPath.Contains("_HM"))
                {
                    beardPath = beardPath.Replace("_HM", "_HT");
                }
                else if (beardPath.Contains("_HN"))
                {
                    beardPath = beardPath.Replace("_HN", "_HT");
                }
                else if (beardPath.Contains("_HR"))
                {
                    beardPath = beardPath.Replace("_HR", "_HT");
                }
                break;
        }
        beardSelected = beardPath;
        return beardPath;
    }

    private void LoadClothesToPlayer()
    {
		// A player with no team (index -1) in TeamChallenge gets a neutral kit from fixed texture
		// paths and skips the TeamId-based paths below.
		if (Blackboard.Instance.slot.PlayerTeamIndex == -1 && Blackboard.Instance.gameMode==Blackboard.GameMode.TeamChallenge)
        {
			LoadAssetToPlayer(ClothesTag.Body.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Body");
			LoadAssetToPlayer(ClothesTag.Shorts_Left.ToString(), "Tex/Team/EURO/Val/Cloth/Val_Shorts_Left");
			LoadAssetToPlayer(ClothesTag.Shorts_Right.ToString(), "Tex/Team/EURO/Val/Cloth/Val_Shorts_Right");
			LoadAssetToPlayer(ClothesTag.Shoulder_Left.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Shoulder_Left");
			LoadAssetToPlayer(ClothesTag.Shoulder_Right.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Shoulder_Right");
			LoadAssetToPlayer(ClothesTag.Foot_Left.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Foot");
			LoadAssetToPlayer(ClothesTag.Foot.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Foot");
			return;
        }

        string path;
		// Each kit texture is found at Tex/Team/{teamID}/Cloth/[kit folder/]{teamID}_{tag}; with
		// the "BRIBERIX" fallback the body is "Tex/Team/BRIBERIX/Cloth/BRIBERIX_Body".
		string teamID = Blackboard.Instance.slot.CustomPlayer.TeamId;
        //Load Jersey tshirt
		switch (Blackboard.Instance.slot.EditorPlayerEQ)
        {
            // EditorPlayerEQ 0, and any value handled by default, use the base Cloth folder; 1
            // uses the "2a Equipacion" subfolder and 2 uses "3a Equipacion".
            case 0:
				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Body.ToString();
                LoadAssetToPlayer(ClothesTag.Body.ToString(), path);

                //Load Shorts
				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Shorts_Left.ToString();
                LoadAssetToPlayer(ClothesTag.Shorts_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Shorts_Right.ToString();
                LoadAssetToPlayer(ClothesTag.Shorts_Right.ToString(), path);

                //Load Shoulders
				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Shoulder_Left.ToString();
                LoadAssetToPlayer(ClothesTag.Shoulder_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Shoulder_Right.ToString();
                LoadAssetToPlayer(ClothesTag.Shoulder_Right.ToString(), path);

                //Load Boots
				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Foot.ToString();
                // Both feet share the single Foot texture; only the renderer tag differs
                // (Foot_Left and Foot).
                LoadAssetToPlayer(ClothesTag.Foot_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Foot.ToString();
                LoadAssetToPlayer(ClothesTag.Foot.ToString(), path);

                break;

            case 1:

				path = "Tex/Team/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + ClothesTag.Body.ToString();
                LoadAssetToPlayer(ClothesTag.Body.ToString(), path);

                //Load Shorts
				path = "Tex/Team/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + ClothesTag.Shorts_Left.ToString();
                LoadAssetToPlayer(ClothesTag.Shorts_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + ClothesTag.Shorts_Right.ToString();
                LoadAssetToPlayer(ClothesTag.Shorts_Right.ToString(), path);

                //Load Shoulders
				path = "Tex/Team/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + ClothesTag.Shoulder_Left.ToString();
                LoadAssetToPlayer(ClothesTag.Shoulder_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + ClothesTag.Shoulder_Right.ToString();
                LoadAssetToPlayer(ClothesTag.Shoulder_Right.ToString(), path);

                //Load Boots
                path = "Tex/Team/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + ClothesTag.Foot.ToString();
                LoadAssetToPlayer(ClothesTag.Foot_Left.ToString(), path);

                path = "Tex/Team/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + ClothesTag.Foot.ToString();
                LoadAssetToPlayer(ClothesTag.Foot.ToString(), path);

                break;

            case 2:

				path = "Tex/Team/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + ClothesTag.Body.ToString();
                LoadAssetToPlayer(ClothesTag.Body.ToString(), path);

                //Load Shorts
				path = "Tex/Team/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + ClothesTag.Shorts_Left.ToString();
                LoadAssetToPlayer(ClothesTag.Shorts_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + ClothesTag.Shorts_Right.ToString();
                LoadAssetToPlayer(ClothesTag.Shorts_Right.ToString(), path);

                //Load Shoulders
				path = "Tex/Team/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + ClothesTag.Shoulder_Left.ToString();
                LoadAssetToPlayer(ClothesTag.Shoulder_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + ClothesTag.Shoulder_Right.ToString();
                LoadAssetToPlayer(ClothesTag.Shoulder_Right.ToString(), path);

                //Load Boots
				path = "Tex/Team/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + ClothesTag.Foot.ToString();
                LoadAssetToPlayer(ClothesTag.Foot_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + ClothesTag.Foot.ToString();
                LoadAssetToPlayer(ClothesTag.Foot.ToString(), path);

                break;

            default:
				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Body.ToString();
                LoadAssetToPlayer(ClothesTag.Body.ToString(), path);

                //Load Shorts
				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Shorts_Left.ToString();
                LoadAssetToPlayer(ClothesTag.Shorts_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Shorts_Right.ToString();
                LoadAssetToPlayer(ClothesTag.Shorts_Right.ToString(), path);

                //Load Shoulders
				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Shoulder_Left.ToString();
                LoadAssetToPlayer(ClothesTag.Shoulder_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Shoulder_Right.ToString();
                LoadAssetToPlayer(ClothesTag.Shoulder_Right.ToString(), path);

                //Load Boots
				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Foot.ToString();
                LoadAssetToPlayer(ClothesTag.Foot_Left.ToString(), path);

				path = "Tex/Team/" + teamID + "/Cloth/" + teamID + "_" + ClothesTag.Foot.ToString();
                LoadAssetToPlayer(ClothesTag.Foot.ToString(), path);
                break;
        }
    }

    /// <summary>
    /// Gives the sprite at assetPath, loaded through Resources, to the first child renderer whose
    /// tag equals tag, inactive children included, and unloads the renderer's previous sprite
    /// first. Resources.Load yields null for a missing path, which leaves that part blank. If no
    /// renderer carries the tag, nothing changes. Tags come from enum names, so those names must
    /// match the Unity tags exactly.
    /// </summary>
    private void LoadAssetToPlayer(string tag, string assetPath)
    {
        SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer.transform.tag == tag)
            {
                Sprite sprite = (Sprite)Resources.Load(assetPath, typeof(Sprite));
                Resources.UnloadAsset(renderer.sprite);
                renderer.sprite = null;
                renderer.sprite = sprite;
                // Stops at the first match, so only one renderer per tag is updated.
                return;
            }
        }
    }

    /// <summary>
    /// Clears the sprite on every renderer with this tag, not just the first, unloading each
    /// previous sprite.
    /// </summary>
    private void LoadNothingToPlayer(string tag)
    {
        SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer.transform.tag == tag)
            {
                Resources.UnloadAsset(renderer.sprite);
                renderer.sprite = null;
            }
        }
    }
}
