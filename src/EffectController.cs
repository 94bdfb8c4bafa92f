/*
 * Relays effect start and end to inspector-wired UnityEvents. Ending also deactivates this
 * GameObject after its listeners have run.
 */
using UnityEngine;
using UnityEngine.Events;

public class EffectController: MonoBehaviour{

    public UnityEvent effectDidStart;
    public UnityEvent effectDidEnd;

    public void EffectDidStart(){
        effectDidStart.Invoke();
    }

    public void EffectDidEnd(){
        effectDidEnd.Invoke();
        this.gameObject.SetActive(false);
    }

}
