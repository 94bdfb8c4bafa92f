/*
 * Loads the slot's editor player name into the field on Awake and saves edits back in upper case.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class EditorNameController : MonoBehaviour
{
  public InputField input;

  private void Awake()
  {
    input.text = Singleton<Blackboard>.Instance.slot.EditorPlayerName;
  }

  public void NameChanged()
  {
    // An emptied field is reset to "PLAYER", so this never stores an empty name.
    if (string.IsNullOrEmpty(input.text))
    {
      input.text = "PLAYER";
    }

    Singleton<Blackboard>.Instance.slot.EditorPlayerName = input.text.ToUpper();
  }
}
