/*
 * Downloads the image at SPConstant.IMG_POKER into the logo texture on start. When tapped, it
 * opens the app link, or, if there is no link, shows the main menu banner and hides itself.
 */
using UnityEngine;
using System.Collections;

public class CustomAds : MonoBehaviour {

	private string url;

	[SerializeField] private UITexture logo;

	// Use this for initialization
	IEnumerator Start () {
		url = SPConstant.IMG_POKER;
		WWW www = new WWW (url);
		yield return www;
		// If the download fails, the logo keeps the texture it already had.
		if (www.error == null) {
			logo.mainTexture = www.texture;
		}
	}

	public void openlink(){
		string appLink = SPConstant.getAppLink ();
		MonoBehaviour.print ("================ appLink : " + appLink);
		if (string.IsNullOrEmpty (appLink)) {
			if(MainMenu.getBannerView() != null){
				MainMenu.getBannerView().Show();
			}
			gameObject.SetActive(false);
		} else {
			Application.OpenURL (appLink);
		}
	}
}
