// Stand-in for Google Mobile Ads (the AdMob Unity plug-in, GoogleMobileAds.Api): there is no ad network.
// Ads load at once; a banner only keeps its visibility (printing a line when it changes); an interstitial that is
// shown opens and closes at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
		private AdSize() { }
	}

	public enum AdPosition { Bottom }

	public class AdRequest
	{
		private AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class BannerView
	{
		internal bool visible;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request) { visible = true; }
		public void Show() { SetVisible(true); }
		public void Hide() { SetVisible(false); }

		private void SetVisible(bool visible)
		{
			if (visible != this.visible) Debug.Log("[ad] banner " + (visible ? "shown" : "hidden"));
			this.visible = visible;
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosed;

		private bool loaded;
		private bool destroyed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			if (destroyed) return;
			loaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded && !destroyed; }

		public void Show()
		{
			if (!IsLoaded()) return;
			loaded = false;
			Debug.Log("[ad] interstitial shown");
			AdOpened?.Invoke(this, EventArgs.Empty);
			AdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			destroyed = true;
			loaded = false;
		}
	}
}
