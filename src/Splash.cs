/*
 * Runs the splash sequence. On enable it starts the menu music, sets up languages and the
 * localized official-app image. It then goes to the main window straight away when no ads are due.
 * When an ad is due, it listens for ad state changes and asks for an interstitial to be cached,
 * using the server-configured request timeout. The ad states then drive the rest of the flow.
 * Ready requests another cache, Cached shows the ad, and Idle navigates to Main. OnDisable removes
 * the listener again.
 */
using UnityEngine;
using ElmeNex.Core.Utils;
using UnityEngine.UI;

public class Splash : WindowLogic
{
    public RawImage officialApp;

    void OnEnable()
    {
        Singleton<SoundManager>.Instance.playMusic("Music_Menu");
        Singleton<Blackboard>.Instance.HandleLanguages();

        ManageOfficialAppImage();

        if (!Singleton<Blackboard>.Instance.MustShowAds())
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.Main);
            return;
        }

        Singleton<AdsManager>.Instance.OnStateChanged += AdsManager_Instance_OnStateChanged;
        Singleton<AdsManager>.Instance.CacheInterstitial(Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout);
    }

    void OnDisable()
    {
        // The validity check avoids reaching for the AdsManager singleton when it no longer
        // exists, for example during shutdown.
        if (Singleton<AdsManager>.IsInstanceValid) {
            Singleton<AdsManager>.Instance.OnStateChanged -= AdsManager_Instance_OnStateChanged;
        }
    }

    private void AdsManager_Instance_OnStateChanged(AdsManager.States state)
    {
        switch (state) {
            case AdsManager.States.Ready:
                Singleton<AdsManager>.Instance.CacheInterstitial(Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout);
                break;
            case AdsManager.States.Cached:
                Singleton<AdsManager>.Instance.ShowCachedInterstitial();
                break;
            case AdsManager.States.Idle:
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.Main);
                break;
        }
    }

    private void ManageOfficialAppImage() {
        if (this.officialApp != null) {
            this.officialApp.texture = Localization.LoadLocalizedImage("Splash.OfficialApp");
        }
    }
}
