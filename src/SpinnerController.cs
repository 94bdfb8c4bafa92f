/*
 * Starts a loading animation and relays its start and end to events assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class SpinnerController : MonoBehaviour
{
    public Animator animator;
    
    public UnityEvent spinnerDidStart;
    
    public UnityEvent spinnerDidEnd;

    public void StartSpinner(float timeout)
    {
        animator.SetTrigger("Loading");
        // Speed is the inverse of timeout, so a timeout of 2 plays the animation at half speed.
        animator.speed = 1.0f / timeout;
    }
 
    public void SpinnerDidStart()
    {
        spinnerDidStart.Invoke();
    }
    
    public void SpinnerDidFinish()
    {
        spinnerDidEnd.Invoke();
    }
}
