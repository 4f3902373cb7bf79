/*
 * Grants gems for confirmed purchases and offerwall rewards, shares a gameplay screenshot to
 * Facebook or Twitter, sells rebirths for gems, and tests how close stage objects are. Sharing is
 * a two-step path: TakeSnapshot fills playScrShot, then a share method either starts a login and
 * records the provider in network or uploads the image. onLoginFinished uses network to call the
 * same share method again, and onSocialActionFinished pays the reward and closes the share panel.
 * A rebirth starts with ClickRebirth, which sets requireGems and opens the panel; Rebirth then
 * spends those gems and reloads the scene after a delay.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Soomla.Profile;
using IgaworksUnityAOS;
using EasyMobile;
using LitJson;
using GoogleMobileAds.Api;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// START = PLAY gives START the same underlying value as PLAY, so the two compare equal.
	/// </summary>
	public enum GameState {PLAY, SHOP, GAMEOVER, BREAKTIME, PAUSE, GETARTIFACT, CLEAR, START = PLAY};

	////////////////////////////////////

	public void InappConfirm(string id)
	{
		// Each known product id shows the success message, adds its gem count and calls
		// SuccessRemoveAds; an unknown id matches no case and does nothing.
		switch(id)
		{
		case "sku_bka_inapp1":
			DisplayError(Localization.Get("PurchaseSucceed"), 1f);
			CharacterManager.Instance.AddGem(25);
			SuccessRemoveAds ();
			break;
		case "sku_bkafree_inapp2":
			DisplayError(Localization.Get("PurchaseSucceed"), 1f);
			CharacterManager.Instance.AddGem(120);
			SuccessRemoveAds ();
			break;
		case "sku_bka_inapp3":
			DisplayError(Localization.Get("PurchaseSucceed"), 1f);
			CharacterManager.Instance.AddGem(350);
			SuccessRemoveAds ();
			break;
		case "sku_bkafree_inapp4":
			DisplayError(Localization.Get("PurchaseSucceed"), 1f);
			CharacterManager.Instance.AddGem(800);
			SuccessRemoveAds ();
			break;
		case "sku_bka_inapp5":
			DisplayError(Localization.Get("PurchaseSucceed"), 1f);
			CharacterManager.Instance.AddGem(2250);
			SuccessRemoveAds ();
			break;
		}
	}

	public void ClickOfferwall1()
	{
		TnkAd.Plugin.Instance.showAdList ();
	}

	public void ClickOfferwall2()
	{
		Debug.Log ("ClickOfferwall2");
		IgaworksUnityPluginAOS.Adpopcorn.openOfferwall ();
	}


	void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey) 
	{
		//보상지급처리가 완료되면 Adpopcorn.didGiveRewardItem API 를 호출하여
		//보상지급처리가 완료되었다는 것을 Adpopcorn 에게 전달해주세요.
		//When reward is provided succesfully, please call the method IgaworksUnityPluginAOS.Adpopcorn.didGiveRewardItem
		//to notice Adpopcorn that reward is provided successfully.
		Debug.Log ("****** mOnGetRewardInfo");
		// Gems are added before the reward is confirmed; quantity goes through int.Parse, so a
		// non-numeric string throws before didGiveRewardItem is called.
		CharacterManager.Instance.AddGem(int.Parse(quantity));
		IgaworksUnityPluginAOS.Common.didGiveRewardItem (cv, rewardkey);
	}

	void mOnDidGiveRewardItemRequestResult(bool isSuccess, string rewardkey) 
	{
		//didGiveRewardItem 의 요청결과를 확인 할 수 있습니다.
		//Can confirm the result of didGiveRewardItem request
		Debug.Log("****** mOnDidGiveRewardItemRequestResult");
		// Only a successful result shows the gem message; a failure shows nothing.
		if (isSuccess) DisplayError (Localization.Get ("GetGems"), 1f);
	}

	void mOnClosedOfferwallPage() 
	{
		//오퍼월이 종료되는 이벤트(delegate) 입니다.
		//This is event(delegate) that offerwall is closed.
		Debug.Log ("****** mOnClosedOfferwallPage");

		// Closing the offerwall asks for any rewards that are still pending.
		IgaworksUnityPluginAOS.Common.getClientPendingRewardItems ();
	}

	public void ShareFacebook()
	{
		Debug.Log ("ShareFacebook");
		// When not logged in, network records the provider (1 here) so onLoginFinished can call
		// this method again; the upload happens only on that later call.
		if (!Soomla.Profile.SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)) {
			network = 1;
			Soomla.Profile.SoomlaProfile.Login(Provider.FACEBOOK);
		}else{
			Debug.Log ("UploadImage Facebook");
			if(isAdmob){
				// The two branches differ only in the link appended to the message, chosen by
				// isAdmob.
				Soomla.Profile.SoomlaProfile.UploadImage(Provider.FACEBOOK, Localization.Get("BeatBoss")  + " " + Localization.Get("YourTurn")  + " " + Localization.Get("GameTitle") + " http://share.example/fb1" , "beat_boss.jpg", playScrShot, "", null);
			}else{
				Soomla.Profile.SoomlaProfile.UploadImage(Provider.FACEBOOK, Localization.Get("BeatBoss")  + " " + Localization.Get("YourTurn")  + " " + Localization.Get("GameTitle") + " http://share.example/fb2" , "beat_boss.jpg", playScrShot, "", null);
			}
			// The screenshot is destroyed after the upload, so TakeSnapshot must run again before
			// another share.
			DestroyImmediate(playScrShot);
		}
	}

	public void ShareTwitter()
	{
		Debug.Log ("ShareTwitter");
		if (!Soomla.Profile.SoomlaProfile.IsLoggedIn(Provider.TWITTER)) {
			Debug.Log ("Login Twitter");
			network = 2;
			Soomla.Profile.SoomlaProfile.Login (Provider.TWITTER);
		} else {
			Debug.Log ("UploadImage Twitter");

			// The link choice here is the reverse of ShareFacebook's: the first branch runs when
			// isAdmob is false.
			if(!isAdmob){
				Soomla.Profile.SoomlaProfile.UploadImage(Provider.TWITTER, Localization.Get("BeatBoss")  + " " + Localization.Get("YourTurn")  + " " + Localization.Get("GameTitle") + " http://share.example/tw1" , "beat_boss.jpg", playScrShot, "", null);
			}else{
				Soomla.Profile.SoomlaProfile.UploadImage(Provider.TWITTER, Localization.Get("BeatBoss")  + " " + Localization.Get("YourTurn")  + " " + Localization.Get("GameTitle") + " http://share.example/tw2" , "beat_boss.jpg", playScrShot, "", null);
			}
			DestroyImmediate(playScrShot);
		}
	}

	/// <summary>
	/// Waiting for the end of the frame lets ReadPixels copy the finished frame; the whole screen
	/// goes into an RGB24 texture without mipmaps, and Apply uploads it.
	/// </summary>
	public IEnumerator TakeSnapshot () {
		// Wait for screen rendering to complete
		yield return new WaitForEndOfFrame();
				
		// Take screenshot
		int width = Screen.width;
		int height = Screen.height;
		playScrShot = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		playScrShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		playScrShot.Apply();
	}

	/// <summary>
	/// Any finished social action closes the share panel, adds 5 gems and writes the gem count to
	/// storage at once.
	/// </summary>
	void onSocialActionFinished(Provider provider, SocialActionType action, string payload){
		DeactiveShare ();
		CharacterManager.Instance.AddGem (5);
		Debug.Log("Add Gem");
		CharacterManager.Instance.SaveItem(saveTempString + "gem", CharacterManager.Instance.GetGem());
		DisplayError (Localization.Get ("GetGems"), 2f);
		Debug.Log("Get Gems");
	}

	void onLoginFinished(UserProfile userProfileJson, bool autoLogin, string payload){
		switch(network){
			case 1: 
				ShareFacebook();
				break;
			case 2:
				Debug.Log ("LoginFinished Twitter");
				ShareTwitter ();
				break;
		}
		// Resetting network to 0 stops a later login that sharing did not start from triggering a
		// share.
		network = 0;
	}

	void onLoginFailed(Provider provider, string message, bool autoLogin, string payload){
		Debug.Log ("Login Failed : " + message);
	}


	public void ActiveShare()
	{
		objShare.SetActive(true);
		SetState(GameState.PAUSE);
		// Setting timeScale to 0 halts time-scaled gameplay while the share panel is open;
		// DeactiveShare sets it back to 1.
		Time.timeScale = 0f;
	}

	public void DeactiveShare()
	{
		objShare.SetActive(false);
		SetState(GameState.PLAY);
		Time.timeScale = 1f;
		DestroyImmediate(playScrShot);
		if(posStage == 0 && tutorialViral3 == 0)
		{
			ActiveTutorialViral3();
		}
	}

	public void ClickRebirth()
	{
		if(objTipShop.activeSelf == true)
			return;

		if(objRebirth.activeSelf == true)
			return;

		// Rebirths 0 to 8 read their price from RebirthGems, so that array needs at least nine
		// entries; rebirths 9 to 99 cost 500, and 100 or more are refused.
		if (rebirthCount >= 100) {
			DisplayError (Localization.Get ("LimitRebirth"), 2f);
			return;
		}

		if (rebirthCount > 8) {
			requireGems = 500;
		} else {
			requireGems = RebirthGems [rebirthCount];
		}
		objRebirth.gameObject.transform.FindChild ("Gem").FindChild ("Label").GetComponent<UILabel> ().text = requireGems.ToString ();

		objRebirth.SetActive(true);
	}

	public void CancelRebirth()
	{
		objRebirth.SetActive(false);
	}

	public void Rebirth()
	{
		// The panel closes before the gem check, so a shortfall leaves it closed and shows
		// MoreGem.
		objRebirth.SetActive(false);

		if (CharacterManager.Instance.GetGem() < requireGems) {
			DisplayError (Localization.Get ("MoreGem"), 2f);
			return;
		}
		CharacterManager.Instance.AddGem(-requireGems);

		RebirthSetData();
		CharacterManager.Instance.OnReviveEffect();
		CharacterManager.Instance.ReviveAnimation();

		SoundManager.Instance.StopBGM ();
		SoundManager.Instance.Play_Effect_Sound ("sfx_se_revive");

		rebirthCount++;
		// The incremented count is stored under RebirthCount before the scene reloads.
		EncryptedPlayerPrefs.SetInt (saveTempString + "RebirthCount", rebirthCount);
		Debug.Log ("Set RebirthCount : " + rebirthCount);

		objGameover.SetActive(false);
		GetArtifactForEndless(2);
		// Invoke finds RebirthRetry by name, so renaming that method stops the reload.
		Invoke("RebirthRetry", 8f);
		InitRetryCount ();
	}

	private void ReviveCharacter()
	{
		CharacterManager.Instance.gameObject.SetActive(true);
	}

	public float GetRateRebirthAbility()
	{
		// Each rebirth adds 0.2. Example: rebirthCount 3 gives 1 + 0.6 = 1.6.
		return 1 + (rebirthCount)*0.2f;
	}

	public void RebirthRetry()
	{
		System.GC.Collect();
		Application.LoadLevel("MainScene");
	}

	private long GetRewardGold()
	{
		// The reward is half the gold earned since startGold, truncated. Example: 1000 to 1501
		// gives 250.
		return (long)((gameOverGold - startGold) * 0.5f);
	}

	public void ClickVideoForGem()
	{
		ShowVideoAds (1);
	}

	public void ClickVideoForGold()
	{
		ShowVideoAds (2);
	}

	void OnVideoFinished(bool ad_was_shown)
	{
		Debug.Log ("On Video Finished");
		// VideoFinish runs only when the ad was actually shown.
		if (ad_was_shown) VideoFinish ();
	}

	public bool IsSwordDistance()
	{
		Transform[] childs =  GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		foreach(Transform child in childs){
			// Dead monsters are ignored, but a Deco counts whatever its state; the first match
			// with local x below 0 ends the scan with true.
			if(child.name == "Monster(Clone)" && child.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD){
				if(child.localPosition.x < 0){
					return true;
				}
			}
			if(child.name == "Deco(Clone)"){
				if(child.localPosition.x < 0){
					return true;
				}
			}
		}

		return false;
	}

	public bool IsFireballDistance()
	{
		Transform[] childs =  GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		foreach(Transform child in childs){
			// Uses the same rules as IsSwordDistance with a threshold of 560.
			if(child.name == "Monster(Clone)" && child.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD){
				if(child.localPosition.x < 560){
					return true;
				}
			}
			if(child.name == "Deco(Clone)"){
				if(child.localPosition.x < 560){
					return true;
				}
			}
		}
		
		return false;
	}

	public void DisplayRetryCount()
	{
		string str = Localization.Get ("RetryCount");
		// Every occurrence of "Count" in the localized text is replaced by retryCount.
		str = str.Replace ("Count", retryCount.ToString());

		DisplayError(str, 2f, 4);
	}

	private void DisplaySpecialItem(int type)
	{
		// Types 1 to 6 each show a tip; any other value shows nothing.
		switch (type) {
		case 1:
			DisplayError (Localization.Get ("MushroomTip"), 2f);
			break;
		case 2:
			DisplayError (Localization.Get ("ScrollTip"), 2f);
			break;
		case 3:
			DisplayError (Localization.Get ("ShoesTip"), 2f);
			break;
		case 4:
			DisplayError (Localization.Get ("SwordTip"), 2f);
			break;
		case 5:
			DisplayError (Localization.Get ("PotionTip"), 2f);
			break;
		case 6:
			DisplayError (Localization.Get ("BombTip"), 2f);
			break;
		}

	}

	private void InitRetryCount()
	{
		// Resets 12 keys, idx 0 to 11, to 0. Example: idx 3 gives the key saveTempString +
		// "3retryCount".
		for (int idx = 0; idx < 12; idx++) 
		{
			EncryptedPlayerPrefs.SetInt(saveTempString + idx + "retryCount", 0);
		}
	}
}
