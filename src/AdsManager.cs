/*
 * Runs interstitial ads as one persistent state machine that wraps GAdsLibManager calls and the
 * callbacks that arrive at this object's public handler methods. Init moves NotInitialized to
 * Initializing, and OnStartFromSDK or OnExceptionFromSDK then settles it at Ready or back at
 * NotInitialized. CacheInterstitial is accepted only from Ready or Idle and sets Caching;
 * OnInterstitialCached gives Cached, while a timeout or a load failure gives Idle. From Cached a
 * show request waits for the displayed callback, which sets Showing, and a dismiss returns to
 * Idle. Optional coroutine timers cover callbacks that never arrive, and each state assignment is
 * broadcast through OnStateChanged.
 */
using System;
using System.Collections;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class AdsManager : PersistentSingleton<AdsManager>
{
    /// <summary>
    /// Set true only in OnStartFromSDK; nothing in this class sets it back to false.
    /// </summary>
    public bool Initialized { get; private set; }

    /// <summary>
    /// Ready follows a successful init, and Idle is where a cache timeout, a load failure or a
    /// dismiss returns; both accept a new cache request.
    /// </summary>
    public enum States
    {
        NotInitialized,
        Initializing,
        Ready,
        Idle,
        Caching,
        Cached,
        Showing,
    }

    public delegate void AdsManagerStateHandler(States state);

    public delegate void AdsManagerTimeoutHandler(float time);

    public event AdsManagerStateHandler OnStateChanged;

    public event AdsManagerTimeoutHandler OnCacheTimeoutReached;

    public event AdsManagerTimeoutHandler OnInitTimeoutReached;

    private States adsManagerState;

    public States AdsManagerState
    {
        get { return adsManagerState; }
        // Raises OnStateChanged on every assignment, including one that repeats the current state,
        // so listeners can see the same state twice.
        private set
        {
            adsManagerState = value;
            if (OnStateChanged != null)
            {
                OnStateChanged(adsManagerState);
            }
        }
    }

    private bool simulateInEditor;

    private void Awake()
    {
    }

    /// <summary>
    /// The timeout is in seconds, and 0 starts no timer, so init then waits on the library's
    /// callback alone. When the state is anything but NotInitialized the call only logs a warning,
    /// although simulateInEditor has already been overwritten.
    /// </summary>
    public void Init(float timeout = 0f, bool simulateInEditor = true)
    {
        this.simulateInEditor = simulateInEditor;

        if (AdsManagerState == States.NotInitialized)
        {
            Debugger.LogInfo("Initializing AdsLib.");

            AdsManagerState = States.Initializing;

            if (timeout != 0)
            {
                timeoutInitCorutine = TimeoutInitCounter(timeout);
                StartCoroutine(timeoutInitCorutine);
            }
            GAdsLibManager.LoadAds(gameObject.name);
        }
        else
        {
            Debugger.LogWarning("AdsLib already initialized, skipping.");
        }
    }

    /// <summary>
    /// Accepted only from Ready or Idle; every other state logs and returns, so a request is never
    /// queued for later. The default branch is reached only by a value outside the enum.
    /// </summary>
    public void CacheInterstitial(float timeout = 0f)
    {
        switch (AdsManagerState)
        {
            case States.NotInitialized:
                Debugger.LogError("AdsLib not initialized, call init before make a request.");
                break;
            case States.Initializing:
                Debugger.LogWarning("AdsLib initializing in progress, skipping.");
                break;
            case States.Ready:
            case States.Idle:
                CacheInterstitialInternal(timeout);
                break;
            case States.Caching:
                Debugger.LogWarning("Already caching, skipping.");
                break;
            case States.Cached:
                Debugger.LogWarning("Already cached, skipping.");
                break;
            case States.Showing:
                Debugger.LogWarning("Showing interstitial, skipping.");
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Only asks the library to show; the state stays Cached until OnInterstitialDisplayed arrives.
    /// </summary>
    public void ShowCachedInterstitial()
    {
        switch (AdsManagerState)
        {
            case States.NotInitialized:
                Debugger.LogError("AdsLib not initialized, call init before make a request.");
                break;
            case States.Initializing:
                Debugger.LogWarning("AdsLib initializing in progress, skipping.");
                break;
            case States.Ready:
            case States.Idle:
                Debugger.LogWarning("There is no interstitial cached, skipping.");
                break;
            case States.Caching:
                Debugger.LogWarning("The interstitial is caching, skipping.");
                break;
            case States.Cached:
                ShowCacheInterstitialInternal();
                break;
            case States.Showing:
                Debugger.LogWarning("The interstitial is already showing, skipping.");
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void CacheInterstitialInternal(float timeout = 0f)
    {
        // A negative timeout clamps to 0, which means no timer: -2 becomes 0 and no coroutine
        // starts, while 5 stays 5.
        var clampTime = Mathf.Clamp(timeout, 0f, float.MaxValue);

        // Each request times itself from zero.
        cacheTime.Reset();
        cacheTime.Start();

        if (clampTime != 0)
        {
            timeoutCacheCorutine = TimeoutCacheCounter(clampTime);
            StartCoroutine(timeoutCacheCorutine);
        }

        GAdsLibManager.CacheInterstitial(gameObject.name);

        Debugger.LogInfo("Caching interstitial.");
        AdsManagerState = States.Caching;
    }

    private void ShowCacheInterstitialInternal()
    {
        GAdsLibManager.ShowCachedInterstitial(gameObject.name);
    }

    /// <summary>
    /// Kept so OnStartFromSDK and OnExceptionFromSDK can stop the enumerator that was started; the
    /// flag shows whether it is still waiting.
    /// </summary>
    private IEnumerator timeoutInitCorutine;
    private bool timeoutInitCounting;

    /// <summary>
    /// On expiry listeners get the timeout in seconds, and this reports an SDK exception, so a slow
    /// start is handled the same as a failed one.
    /// </summary>
    private IEnumerator TimeoutInitCounter(float timeout)
    {
        timeoutInitCounting = true;
        yield return new WaitForSeconds(timeout);
        Debugger.LogInfo("Init timeout reached: " + timeout + " seconds.");

        if (OnInitTimeoutReached != null)
        {
            OnInitTimeoutReached(timeout);
        }
        // Cleared before calling OnExceptionFromSDK so that method does not stop the coroutine
        // that is calling it. The reset to NotInitialized happens only if a start callback has not
        // already moved the state on.
        timeoutInitCounting = false;
        OnExceptionFromSDK();
    }

    private System.Diagnostics.Stopwatch cacheTime = new System.Diagnostics.Stopwatch();
    private IEnumerator timeoutCacheCorutine;
    private bool timeoutCacheCounting;

    private IEnumerator TimeoutCacheCounter(float timeout)
    {
        timeoutCacheCounting = true;
        yield return new WaitForSeconds(timeout);
        Debugger.LogInfo("Caching timeout reached: " + timeout + " seconds.");

        if (OnCacheTimeoutReached != null)
        {
            OnCacheTimeoutReached(timeout);
        }
        timeoutCacheCounting = false;

        // Idle lets a new CacheInterstitial through; a cached callback that arrives after this
        // still moves the state to Cached.
        AdsManagerState = States.Idle;
    }

    private void Update()
    {
        // Any touch while Showing counts as a dismiss, so the state returns to Idle even if the
        // library's own dismiss callback never comes.
        if (Input.touchCount != 0)
        {
            if (AdsManagerState == States.Showing)
            {
                OnInterstitialDismissed(String.Empty);
            }
        }
    }

    public void OnInterstitialCached(string message)
    {
        // A repeated cached callback is ignored. The check does not require Caching, so a callback
        // after a timeout or failure still gives Cached.
        if (AdsManagerState != States.Cached)
        {
            cacheTime.Stop();

            if (timeoutCacheCounting)
            {
                StopCoroutine(timeoutCacheCorutine);
                timeoutCacheCounting = false;
                Debugger.LogInfo("Interstitial cached in: " + cacheTime.Elapsed.TotalSeconds + " and timeout not reached.");
            }
            else
            {
                Debugger.LogInfo("Interstitial cached in: " + cacheTime.Elapsed.TotalSeconds);
            }

            cacheTime.Reset();

            AdsManagerState = States.Cached;
        }
    }

    public void OnInterstitialDisplayed(string message)
    {
        Debugger.LogInfo("Interstitial displayed.");
        AdsManagerState = States.Showing;
    }

    public void OnInterstitialDismissed(string message)
    {
        Debugger.LogInfo("Interstitial dismissed.");
        AdsManagerState = States.Idle;
    }

    /// <summary>
    /// Stops a pending cache timer so it cannot later fire OnCacheTimeoutReached for a request that
    /// has already ended.
    /// </summary>
    public void OnAdFailedToLoad(string message)
    {
        if (timeoutCacheCounting)
        {
            StopCoroutine(timeoutCacheCorutine);
            timeoutCacheCounting = false;
        }

        Debugger.LogWarning("Interstitial failed to load.");
        AdsManagerState = States.Idle;
    }

    /// <summary>
    /// Ignored unless Initializing, so a start callback that arrives after the init timeout has
    /// reset the state leaves it NotInitialized.
    /// </summary>
    public void OnStartFromSDK(string message)
    {
        if (AdsManagerState == States.Initializing)
        {
            if (timeoutInitCounting)
            {
                StopCoroutine(timeoutInitCorutine);
            }

            Debugger.LogInfo("AdsLib initialized. OnStartFromSDK.");
            Initialized = true;
            AdsManagerState = States.Ready;
        }
    }

    public void OnExceptionFromSDK()
    {
        if (AdsManagerState == States.Initializing)
        {
            if (timeoutInitCounting)
            {
                StopCoroutine(timeoutInitCorutine);
            }

            Debugger.LogInfo("AdsLib cant initialize. OnExceptionFromSDK.");
            AdsManagerState = States.NotInitialized;
        }
    }
}
