// A stand-in of the mobile ad service: no network and no ads, each call is logged; an
// interstitial shows once for each load, as a real one does.
using UnityEngine;

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class BannerView {
		AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.position = position;
		}

		public void LoadAd(AdRequest request) { Debug.Log("Banner loaded"); }
		public void Show() { Debug.Log("Banner shown at " + position); }
		public void Hide() { Debug.Log("Banner hidden"); }
		public void Destroy() { Debug.Log("Banner destroyed"); }
	}

	public class InterstitialAd {
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) {
			loaded = true;
			Debug.Log("Interstitial loaded");
		}

		public bool IsLoaded() { return loaded; }

		public void Show() {
			if (loaded)
				Debug.Log("Interstitial shown");
			loaded = false;
		}

		public void Destroy() { Debug.Log("Interstitial destroyed"); }
	}
}
