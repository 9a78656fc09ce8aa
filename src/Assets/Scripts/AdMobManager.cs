/*
 * The static constructor runs on first use of the class, hooks the reward and close handlers once,
 * and starts the first loads. loadMain and loadGame reload later and set forGame, which picks
 * whether the reward goes to the Game or the Main object found in the scene. Closing the
 * interstitial always calls goMain on the Game object found.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

//動画広告とインタースティシャル。見終わった報酬は読み込みを頼んだシーンへ渡す
public static class AdMobManager {
	public static RewardBasedVideoAd rewardBasedVideo;
	public static InterstitialAd interstitial;
	/// <summary>
	/// Set only by loadMain and loadGame, and false until one of them runs.
	/// </summary>
	private static bool forGame;

	static AdMobManager () {
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += (sender, args) => {
			if (forGame) {
				UnityEngine.Object.FindObjectOfType<Game>().endMovie();
			} else {
				UnityEngine.Object.FindObjectOfType<Main>().endMovie();
			}
		};
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), "reward");
		interstitial = new InterstitialAd("interstitial");
		interstitial.OnAdClosed += (sender, args) => {
			UnityEngine.Object.FindObjectOfType<Game>().goMain();
		};
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	//ホーム画面用の動画を読み込む
	public static void loadMain () {
		forGame = false;
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), "reward");
	}

	//試合画面用の動画と広告を読み込む
	public static void loadGame () {
		forGame = true;
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), "reward");
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}
}
