/*
 * Shows one day's reward tile. Init fills the day label, quantity and sprites, SetState shows the
 * one matching state object, and ShowX2 plays a doubling animation, but only from Idle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIDailyReward : MonoBehaviour
{

    public enum State
    {
        Previous = 0,
        Current = 1,
        Next = 2,
        Future = 3
    }

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Text dayLabel;
    [SerializeField]
    private Text rewardQuantity;
    [SerializeField]
    private Image bigImage;
    [SerializeField]
    private Image smallImage;

    public List<GameObject> states = new List<GameObject>();

    public void Init(int day, int quantity, Sprite big, Sprite small)
    {

        dayLabel.text = Localization.Get("DAY") + " " + day;
        // The quantity gets a leading plus sign, e.g. 50 shows as +50.
        rewardQuantity.text = "+" + quantity;
        bigImage.sprite = big;
        smallImage.sprite = small;
    }

    /// <summary>
    /// The enum value is used as an index into states, so the list must be ordered Previous,
    /// Current, Next, Future. If no entry matches the value, all entries are hidden.
    /// </summary>
    public void SetState(State state)
    {
        for (int i = 0; i < states.Count; i++)
        {
            states[i].SetActive(i == (int)state);
        }
    }

    public void ShowX2()
    {
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            animator.SetTrigger("ShowX2");
    }

}
