/*
 * Fills a native ad panel's icon, title and cover image from a reformed native ad and links its
 * AdChoices to the underlying Facebook ad; showAd toggles the animator and closeAd destroys the
 * panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AudienceNetwork;
using SSNativeAdsManagerNameSpace;

public class BigwinAdComponent : MonoBehaviour {

	public GameObject titleBg;
	public Image titleImg;
	public Text titleLab;
	public Image contentImage;
	public Animator animator;
	public AdChoices adChoices;

	public void loadNativeAd(SSReformedNativeAd nativeAd) {
		this.titleImg.sprite = nativeAd.iconImage;
		this.titleLab.text = nativeAd.title;
		this.contentImage.sprite = nativeAd.coverImage;

		adChoices.SetNativeAd (nativeAd.fbNativeAd);
	}

	public void showAd(bool animation) {
		animator.enabled = animation;
	}

	public void hideAd(bool animation) {
	}

	public void closeAd() {
		GameObject.Destroy (this.gameObject);
	}

}
