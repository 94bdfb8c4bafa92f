/*
 * Plays a challenge's unlock animations. Each trigger is set only while layer 0 is in the Idle
 * state, so calls made during another animation are dropped.
 */
using UnityEngine;
using ElmeNex.Core.Utils;
using UnityEngine.UI;

public class GUIChallenge : MonoBehaviour
{

    public Text text;

    [SerializeField]
    private Animator animator;

    public void Unlock()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            animator.SetTrigger("Unlock");
    }

    public void Unlocked()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            animator.SetTrigger("Unlocked");
    }
}
