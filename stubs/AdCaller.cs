// Stand-in for the ad service: says which ad it would show, and shows none.
public class AdCaller
{
	public static AdCaller instance = new AdCaller();
	public static BannerView bannerView = new BannerView();

	public void ShowAdChoice()
	{
		Console.WriteLine("Ad: interstitial");
	}

	public void ShowUnityAdsOnly()
	{
		Console.WriteLine("Ad: Unity ad");
	}
}

public class BannerView
{
	public void Hide()
	{
		Console.WriteLine("Ad: banner hidden");
	}
}
