/*
 * Shows a bottom AdMob banner and, in the JsonInit coroutine, downloads a JSON list of house ads,
 * deserializes it into Reklam and loads ad images into adImage and adImageSmall. The "AtTheBegin"
 * PlayerPrefs flag decides whether a run loads ads: JsonInit loads when the key is missing or
 * equals 1, then writes 0. The quit handler and the parameterless pause handler write 1, and the
 * bool pause handler writes 0 on resume. The key named by the JSON's playerprefs field picks the
 * content. Before that key exists, both images show entry 0. After that, the large image shows a
 * random entry and the small one shows entry 0. The click handlers open the matching entry's link
 * and send an analytics event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using EasyJSON;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Menu : MonoBehaviour {

	/// <summary>
	/// Static, so the banner outlives this Menu instance and a later Start can destroy it before
	/// making a new one.
	/// </summary>
	public static BannerView bannerView;

	/// <summary>
	/// Compared with the JSON invisibleIn value, and the ad images stay hidden when they are equal.
	/// </summary>
	public string thisgame;

	Reklam wwwReklam;

	bool isReady, showOwnAd;

	/// <summary>
	/// Set in JsonInit and reused by AcceptJsonAd, so the opened link matches the large image; it
	/// is 0 until a random pick happens.
	/// </summary>
	int randomAd;


	public Image adImage, adImageSmall;

	private void Start()
    {
        StartCoroutine("JsonInit");

		AdMobBanner ();
    }

	void AdMobBanner(){
		// Replaces any earlier banner instead of stacking a second one.
		if (bannerView != null)
			bannerView.Destroy ();
		bannerView = new BannerView ("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX",AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build ();
		bannerView.LoadAd (request);
		bannerView.Show ();
	}

    public void QuitButton()
    {
        Application.Quit();
    }

    public void RateButton()
    {
		Application.OpenURL ("market://details?id=com.Landalor.parkingsimulator");
    }

    public void PlayButton()
    {
		Application.LoadLevel ("Level Select Scene");
    }
        
	IEnumerator JsonInit() {
		

		WWW www = new WWW("https://www.lorvanor.example/LandscapeAndroid2.json");
		yield return www;
		// On a failed download the coroutine ends here, wwwReklam stays null and both ad images
		// keep their current active state.
		if (!string.IsNullOrEmpty(www.error))
			yield break;

		wwwReklam = Serializer.Deserialize<Reklam>(www);

		// A missing key means no earlier run wrote the flag, so ads load unconditionally.
		if (!PlayerPrefs.HasKey("AtTheBegin"))
		{
			PlayerPrefs.SetInt("AtTheBegin", 1);

			if (!PlayerPrefs.HasKey(wwwReklam.playerprefs)) { //ilk seferde sallamaya gerek yok
				PlayerPrefs.SetInt(wwwReklam.playerprefs, 1);

				WWW adimg = new WWW(wwwReklam.reklamlar[0].image);
				yield return adimg;
				isReady = string.IsNullOrEmpty(adimg.error);
				showOwnAd = true;

				Texture2D sprites = adimg.texture;
				Rect rec = new Rect(0, 0, sprites.width , sprites.height );
				Sprite.Create(sprites, rec, new Vector2(0, 0), 1);
				// Pivot (0,0) anchors the sprite at the texture's bottom-left corner; 0.01 pixels
				// per unit makes it very large in world units.
				adImage.sprite = Sprite.Create(sprites, rec, new Vector2(0, 0), 0.01f);
				adImageSmall.sprite = Sprite.Create(sprites, rec, new Vector2(0, 0), 0.01f);
			}else {
				// The int overload excludes the upper bound, so with 3 entries randomAd is 0, 1 or
				// 2.
				randomAd = Random.Range(0, wwwReklam.quantity);
				WWW adimg = new WWW(wwwReklam.reklamlar[randomAd].image);
				yield return adimg;


				WWW adimgSmall = new WWW(wwwReklam.reklamlar[0].image);
				yield return adimgSmall;

				// Both downloads must succeed before the images can be shown.
				isReady = string.IsNullOrEmpty(adimg.error) && string.IsNullOrEmpty(adimgSmall.error);
				showOwnAd = true;

				Texture2D sprites = adimg.texture;
				Texture2D spritesSmall = adimgSmall.texture;
				Rect rec = new Rect(0, 0, sprites.width , sprites.height );
				Rect recSmall = new Rect(0, 0, spritesSmall.width , spritesSmall.height );
				Sprite.Create(sprites, rec, new Vector2(0, 0), 1);
				Sprite.Create(spritesSmall, recSmall, new Vector2(0, 0), 1);
				adImage.sprite = Sprite.Create(sprites, rec, new Vector2(0, 0), 0.01f);
				adImageSmall.sprite = Sprite.Create(spritesSmall, recSmall, new Vector2(0, 0), 0.01f);
			}

			// Clears the flag so that later JsonInit runs load nothing until a pause or quit
			// writes 1 again.
			PlayerPrefs.SetInt ("AtTheBegin", 0);
		}
		else 
		{
			// When the key exists, ads load only while the flag is 1.
			if (PlayerPrefs.GetInt ("AtTheBegin") == 1) {

				if (!PlayerPrefs.HasKey(wwwReklam.playerprefs)) { //ilk seferde sallamaya gerek yok
					PlayerPrefs.SetInt(wwwReklam.playerprefs, 1);
					WWW adimg = new WWW(wwwReklam.reklamlar[0].image);
					yield return adimg;
					isReady = string.IsNullOrEmpty(adimg.error);
					showOwnAd = true;
					Texture2D sprites = adimg.texture;
					Rect rec = new Rect(0, 0, sprites.width , sprites.height );
					Sprite.Create(sprites, rec, new Vector2(0, 0), 1);
					adImage.sprite = Sprite.Create(sprites, rec, new Vector2(0, 0), 0.01f);
					adImageSmall.sprite = Sprite.Create(sprites, rec, new Vector2(0, 0), 0.01f);
				}else {
					randomAd = Random.Range(0, wwwReklam.quantity);
					WWW adimg = new WWW(wwwReklam.reklamlar[randomAd].image);
					yield return adimg;


					WWW adimgSmall = new WWW(wwwReklam.reklamlar[0].image);
					yield return adimgSmall;

					isReady = string.IsNullOrEmpty(adimg.error) && string.IsNullOrEmpty(adimgSmall.error);
					showOwnAd = true;

					Texture2D sprites = adimg.texture;
					Texture2D spritesSmall = adimgSmall.texture;
					Rect rec = new Rect(0, 0, sprites.width , sprites.height );
					Rect recSmall = new Rect(0, 0, spritesSmall.width , spritesSmall.height );
					Sprite.Create(sprites, rec, new Vector2(0, 0), 1);
					Sprite.Create(spritesSmall, recSmall, new Vector2(0, 0), 1);
					adImage.sprite = Sprite.Create(sprites, rec, new Vector2(0, 0), 0.01f);
					adImageSmall.sprite = Sprite.Create(spritesSmall, recSmall, new Vector2(0, 0), 0.01f);
				}


				PlayerPrefs.SetInt ("AtTheBegin", 0);
			}
		}

		Debug.Log("isReady: " + isReady);
		// Requires successful downloads, a game not excluded by invisibleIn, and a load branch
		// having run in this call.
		if (isReady && wwwReklam.invisibleIn != thisgame && showOwnAd) {
			adImage.gameObject.SetActive(true);
			adImageSmall.gameObject.SetActive(true);
		}
	}

	public void JsonAdSmallFrame()
	{
		// The small frame always shows entry 0, so its link is entry 0 too.
		Application.OpenURL(wwwReklam.reklamlar[0].link);

		Analytics.gua.sendEventHit("Json Clicks(Small Frame)", wwwReklam.reklamlar[0].link);
	}

	public void AcceptJsonAd()
	{
		Application.OpenURL(wwwReklam.reklamlar[randomAd].link);

		adImage.gameObject.SetActive (false);

		Analytics.gua.sendEventHit("Json Clicks", wwwReklam.reklamlar[randomAd].link);
	}

	public void RejectJsonAd()
	{
		adImage.gameObject.SetActive (false);

		Analytics.gua.sendEventHit("Json Clicks", "Rejected");
	}

	void OnApplicationPause()
	{
		PlayerPrefs.SetInt("AtTheBegin", 1);
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("AtTheBegin", 1);
	}

	/// <summary>
	/// On resume (pause false) the flag becomes 0, so a JsonInit run after returning loads nothing.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (!pause)
			PlayerPrefs.SetInt("AtTheBegin", 0);
	}

	public class Reklam
	{
		public string invisibleIn;

		public string playerprefs;

		/// <summary>
		/// Derived from the list, so it always matches the number of deserialized entries.
		/// </summary>
		public int quantity
		{
			get
			{
				return reklamlar.Count;
			}
		}
		public List<Content> reklamlar = new List<Content>();
	}

	public class Content
	{
		public string image;
		public string link;
	}

}
