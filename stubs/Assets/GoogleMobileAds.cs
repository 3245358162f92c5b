// Stand-in for the Google Mobile Ads plugin (namespace GoogleMobileAds.Api): shows nothing and logs
// what it is asked; only the members the scripts call are here.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize(0, 0) { smart = true };
		public int Width;
		public int Height;
		bool smart;

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public override string ToString()
		{
			return smart ? "SmartBanner" : Width + "x" + Height;
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		readonly string id;
		readonly AdSize size;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition adPosition)
		{
			id = adUnitId;
			size = adSize;
			position = adPosition;
			Debug.Log("Ads: banner " + id + " " + size + " at " + position);
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("Ads: banner " + id + " LoadAd");
		}

		public void Show()
		{
			Debug.Log("Ads: banner " + id + " Show");
		}

		public void Hide()
		{
			Debug.Log("Ads: banner " + id + " Hide");
		}

		public void Destroy()
		{
			Debug.Log("Ads: banner " + id + " Destroy");
		}
	}

	public class InterstitialAd
	{
		readonly string id;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			id = adUnitId;
			Debug.Log("Ads: interstitial " + id);
		}

		public void LoadAd(AdRequest request)
		{
			// Marks the ad as loaded at once, so IsLoaded is true right after LoadAd. The real
			// plugin loads over the network and reports success later.
			loaded = true;
			Debug.Log("Ads: interstitial " + id + " LoadAd");
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Debug.Log("Ads: interstitial " + id + " Show");
		}
	}
}
