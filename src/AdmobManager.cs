/*
 * Keeps one persistent object that shows a smart banner ad at the bottom of the screen and
 * requests it again on each scene load. Awake keeps the first instance across scenes and destroys
 * later copies. Start and each sceneLoaded event call RequestBanner, and the isRequestDone flag
 * allows only one request until a load failure or DestroyBannerAds clears it. When PlayData.NoAds
 * or the stored NoAds preference is set, any banner is destroyed instead.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class AdmobManager : MonoBehaviour
{
    [HideInInspector]
    public static AdmobManager instance;

    private BannerView bannerView;

    private bool isRequestDone = false;

    private void MakeSingleton() {
        if(instance != null) {
            // Disabled so that OnEnable does not subscribe this copy, which would request a banner of its own.
            this.enabled = false;
            Destroy(gameObject);
        }
        else {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void OnEnable() {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    public void Awake()
    {
        this.MakeSingleton();
    }

    void Start() {
        this.RequestBanner();
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode) {
        this.RequestBanner();
    }
    private void RequestBanner() {
        // Either no-ads condition removes an existing banner and skips the request; only a stored
        // value of exactly 7 counts.
        if(PlayData.NoAds || PlayerPrefs.GetInt("NoAds", 0) == 7) {
            this.DestroyBannerAds();
            return;
        }
        // Later scene loads stop here, so the banner built once stays up across scenes.
        if(this.isRequestDone) {
            return; 
        }
        this.isRequestDone = true;
        string appID = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appID);
        string bannerID = "YOUR_ADMOB_BANNER_UNIT_ID";
        if(this.bannerView != null) { this.bannerView.Destroy(); }
        this.bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Bottom);
        this.bannerView.OnAdLoaded += this.HandleOnAdLoad;
        this.bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        AdRequest request = new AdRequest.Builder().TagForChildDirectedTreatment(true).AddExtra("npa", "1").Build();
        this.bannerView.LoadAd(request);
    }

    public void HandleOnAdLoad(object sender, System.EventArgs args) {
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        // Clearing the flag lets the next scene load or ShowBannerAds try again.
        this.isRequestDone = false;
    }

    public void ShowBannerAds() {
        // This request can still leave bannerView null when ads are off, hence the second check.
        if(this.bannerView == null) { this.RequestBanner(); }
        if(this.bannerView != null) {
            bannerView.Show();
        }
    }
    public void HideBannerAds() {
        if(this.bannerView == null) { return; }
        this.bannerView.Hide();
    }
    public void DestroyBannerAds() {
        if(this.bannerView == null) { return; }
        this.bannerView.Destroy();
        this.bannerView = null;
        // Resetting the flag allows a fresh request later.
        this.isRequestDone = false;
    }
}
