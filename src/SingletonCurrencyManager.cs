/*
 * Keeps the player's gold and money totals in the Blackboard save slot and animates on-screen
 * counters toward them. ModifyCurrency is the entry point. It snapshots the old total as the
 * display value and writes the new total through a private setter, which logs an analytics event
 * and schedules a save. It then starts a DOTween counter whose every step raises the matching
 * display event. UpdateDisplays pushes the stored totals to listeners at once, with no animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ElmeNex.Core.Utils;
using DG.Tweening;
using DebugTools;

public class SingletonCurrencyManager : PersistentSingleton<SingletonCurrencyManager> {

    public delegate void UpdateGoldDisplayDelegate(int gold);
    public event UpdateGoldDisplayDelegate OnGoldDisplayUpdated;

    public delegate void UpdateMoneyDisplayDelegate(int money);
    public event UpdateMoneyDisplayDelegate OnMoneyDisplayUpdated;

    /// <summary>
    /// Each assignment logs a slot-save event and starts its own delayed save, so three changes
    /// within three seconds cause three saves.
    /// </summary>
    public int Gold {
        get { return Singleton<Blackboard>.Instance.slot.Gold; }
        private set {
            Singleton<Blackboard>.Instance.slot.Gold = value;
            Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("AddGold");
            StartCoroutine(DelayedSave(3.0f));
        }
    }

    public int Money {
        get { return Singleton<Blackboard>.Instance.slot.Money; }
        private set {
            Singleton<Blackboard>.Instance.slot.Money = value;
            Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("AddMoney");
            StartCoroutine(DelayedSave(3.0f));
        }
    }

    private float tweenTime = 1.5f;
    private Ease tweenEase = Ease.InOutQuad;

    private int _displayGold;
    private int _displayMoney;
    
    private Tween _goldTween;
    private Tween _moneyTween;

    /// <summary>
    /// Waits the given seconds and then saves the whole Blackboard, including any other changes
    /// made during the wait.
    /// </summary>
    IEnumerator DelayedSave(float time) {
        yield return new WaitForSeconds(time);
        Singleton<Blackboard>.Instance.Save();
    }

    /// <summary>
    /// Subtract makes the quantity negative, so with Gold at 100, subtracting 30 stores 70 and the
    /// counter tweens from 100 down to 70. The counter restarts from the old stored total even if
    /// an earlier tween had not reached it yet.
    /// </summary>
    public void ModifyCurrency(CurrencyAction currencyAction, Currency currency, int quantity) {
        if (currencyAction == CurrencyAction.Substract) {
            quantity = -quantity;
        }

        switch (currency) {
            case Currency.Gold:
                _displayGold = Gold;
                Gold += quantity;
                UpdateGoldCounter();
                break;
            case Currency.Money:
                _displayMoney = Money;
                Money += quantity;
                UpdateMoneyCounter();
                break;
        }
    }

    /// <summary>
    /// Divides by 200 and rounds up, so 1 gives 1, 200 gives 1, 250 gives 2 and 0 gives 0.
    /// </summary>
    public int MoneyToGoldConversion(float money) {
		return Mathf.CeilToInt(money / 200);
    }

    /// <summary>
    /// Sets listeners straight to the stored totals, skipping any running animation.
    /// </summary>
    public void UpdateDisplays() {
	    if (OnGoldDisplayUpdated != null) {
		    OnGoldDisplayUpdated(Gold);
	    }
	
	    if (OnMoneyDisplayUpdated != null) {
		    OnMoneyDisplayUpdated(Money);
	    }
    }

    private void UpdateGoldCounter() {
        // Counts the displayed gold to the current total over 1.5 seconds with InOutQuad and
        // reports each step through GoldTweenStep; a tween still running is killed first.
        _goldTween.Kill();
        _goldTween = DOTween.To(() => { return _displayGold; }, x => { _displayGold = x; }, Gold, tweenTime).SetEase(tweenEase).OnUpdate(GoldTweenStep);
    }

    /// <summary>
    /// Same counting as the gold counter, for money.
    /// </summary>
    private void UpdateMoneyCounter() {
        _moneyTween.Kill();
        _moneyTween = DOTween.To(() => { return _displayMoney; }, x => { _displayMoney = x; }, Money, tweenTime).SetEase(tweenEase).OnUpdate(MoneyTweenStep);
    }

    private void GoldTweenStep() {
        if (OnGoldDisplayUpdated != null) {
            OnGoldDisplayUpdated(_displayGold);
        }
    }

    private void MoneyTweenStep() {
        if (OnMoneyDisplayUpdated != null) {
            OnMoneyDisplayUpdated(_displayMoney);
        }
    }

    protected override void OnDestroy() {
        _goldTween.Kill();
        _moneyTween.Kill();

        base.OnDestroy();
    }
}
