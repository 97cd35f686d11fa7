// Stand-in for the AdMob ad plug-in, with no ad network: ShowInterstitialAd prints that an interstitial
// shows, only when one was loaded.
public class AdmobAd {

	static AdmobAd instance = new AdmobAd();
	bool loaded;

	public static AdmobAd Instance()
	{
		return instance;
	}

	public void LoadInterstitialAd(bool preload)
	{
		loaded = true;
	}

	public void ShowInterstitialAd()
	{
		if (!loaded) return;
		loaded = false;
		System.Console.WriteLine("interstitial ad shows");
	}
}
