/*
 * Shows a cross-promotion popup for a PromoApp with title text, a random promo line and an
 * interstitial image downloaded from the app's least-viewed URL. Clicking opens the app's store
 * page. The downloaded texture belongs to this object, and Clean destroys it when a new image
 * arrives and after the close tween.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class CrossPromoUI : WelrinorSingletonSafe<CrossPromoUI>
{
	public WelrinorText titleTxt;
	public WelrinorText descriptionTxt;
	public WelrinorText myPromoTxt;
	public Image img;
	public TweenMe footer;

	PlaneTweener myTweener;
	RectTransform myRect;

	Texture2D downloadedInterstitial;
	int? loadViewTimeout;

	void Awake(){
		base.Awake();
		myRect = GetComponent<RectTransform>();
		myTweener = GetComponent<PlaneTweener>();
		// The panel and footer start hidden; Show brings them in.
		myTweener.gameObject.SetActive(false);
		footer.gameObject.SetActive(false);
	}

	PromoApp myApp;
	public void Show(PromoApp app, bool autoOpen, WelrinorPivot pivot = WelrinorPivot.None){
		
		img.overrideSprite = null;
		myApp = app;

		// In English the app's own name and description are shown. In other languages a random
		// localized headline is shown, with the app name as the description.
		if(WelrinorSingleton<TextStrings>.Instance.IsEnglish()){
			titleTxt.Set(app.name);
			descriptionTxt.Set(app.description);
		}else{

			titleTxt.Set(TextStrings.Get(
				WelrinorRandom.pickRandom(Google2u.Localization.rowIds.ID_UNLOCKED,
                    Google2u.Localization.rowIds.ID_AWARDED,
                    Google2u.Localization.rowIds.ID_YOU_WIN)));
			
			descriptionTxt.Set(app.name);
		}
	
		myPromoTxt.Set(TextStrings.Get(
			WelrinorRandom.pickRandom(Google2u.Localization.rowIds.ID_NEWAPP_1,
                Google2u.Localization.rowIds.ID_NEWAPP_2,
                Google2u.Localization.rowIds.ID_NEWAPP_3)));
		
		// The least-viewed URL rotates the interstitials, and a view is recorded only after a
		// download arrives.
		var interstitialUrl = WelrinorSingleton<AppInstallChecker>.Instance.GetLowestViewed(app.interstitialUrls);
		if(!string.IsNullOrEmpty(interstitialUrl)){
			WelrinorSingleton<DownloadImage>.Instance.DownloadValid(interstitialUrl, tex2D=>{
				// Frees the previous texture before storing the new one.
				Clean();
				downloadedInterstitial = tex2D;
				WelrinorSingleton<AppInstallChecker>.Instance.Viewed(interstitialUrl);
				img.overrideSprite = tex2D.SpriteFromTexture2d();

			}, false);
		}

		if(!pivot.IsNone())
			myRect.pivot = pivot.ToVector2();
		
		// The footer stays hidden until the popup has finished showing.
		footer.gameObject.SetActive(false);

		myTweener.Show(()=>{
			if(this != null && footer != null){
				footer.Show();
			}
		});
	}

	public void Close(){
		if(this != null && footer != null){
			footer.CloseDisable();
		}

		if(this != null && myTweener != null)
			myTweener.Close(Clean);
	}

	public void Clean(){
		// Only a texture downloaded by Show is destroyed. The sprite override is cleared first so
		// the image stops using it.
		if(this != null && downloadedInterstitial != null){
			img.overrideSprite = null;
			Destroy(downloadedInterstitial);
		}
	}

	void OnDisable(){
		LeanTween.cancel(gameObject);
	}

	void ViewLoaded(){
		CancelTween();
		WelrinorSingletonSafe<WelrinorLoading>.Instance.Hide();
	}
	
	string GetGoogleStoreUrl(string path, string toApp, string fromApp){

		// The referrer carries the promoted app's id and uses the calling app's package as the
		// URL-encoded campaign.
		string storeUrl = string.Format("{0}?id={1}&referrer=utm_source%3Dcalvolin%26utm_medium%3Dinappcross%26utm_campaign%3D{2}",
			path, toApp, fromApp);

		WelrinorLog.Info("Store Url = " + storeUrl);
		return storeUrl;
	}

	void CancelTween(){
		if(loadViewTimeout != null)
			LeanTween.cancel(loadViewTimeout.Value);
	}

	public void OpenApp(PromoApp toOpen){
		if(toOpen == null)
			return;

        // Stops when ShowEnableInternet returns true.
        if (WelrinorSingleton<BuyDialog>.Instance.ShowEnableInternet())
        {
            return;
        }
		
		try{
			// Amazon builds try the Amazon app-store scheme and fall back to its web page. Other
			// builds use the market scheme, and any exception falls back to the Google Play web
			// URL.
			if(WelrinorLibSetting.IsAmazon() && !string.IsNullOrEmpty(toOpen.amazonPackage)) {
				try{
					Application.OpenURL("amzn://apps/android?p=" + toOpen.amazonPackage);
				}catch(System.Exception){
					Application.OpenURL("https://www.amazon.com/gp/mas/dl/android?" + toOpen.amazonPackage);
				}
			}else{
				Application.OpenURL(GetGoogleStoreUrl("market://details", toOpen.package, Communicator.PACKAGE));
			}
		}catch(System.Exception){
			Application.OpenURL(GetGoogleStoreUrl("https://play.google.com/store/apps/details", toOpen.package, Communicator.PACKAGE));
		}
	}

	public void Click(){
		if(myApp != null){
			OpenApp(myApp);
		}
	}
}
