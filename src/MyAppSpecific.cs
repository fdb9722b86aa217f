/*
 * Holds app identifiers for other components to read. Awake writes the NonSerialized fields at
 * runtime, so Inspector values never apply to them and readers must wait until after Awake. The
 * two remove-ads product strings are serialized and can be edited in the Inspector.
 */
using System;
using UnityEngine;

public class MyAppSpecific : MonoBehaviour
{
	[NonSerialized]
	public string myGameName;
	[NonSerialized]
	public string myAppNumber;
	[NonSerialized]
	public string myUnityProjectID;
	[NonSerialized]
	public string myLeaderboard;
	[NonSerialized]
	public string myAdmobBannerID;
	[NonSerialized]
	public string myAdmobInterstitialID;
	[NonSerialized]
	public string myAdmobRewardedInterstitialID;
	public string myRemoveAds_AppleAppStore = "com.velsavo.angrycube.iap.removeads";
	public string myRemoveAds_GooglePlay = "com.velsavo.angrycube.iap.removeads";

	private void Awake()
	{
		myGameName = "Angry Cube";
		myUnityProjectID = "YOUR_UNITY_PROJECT_ID";
		myAdmobBannerID = "YOUR_ADMOB_BANNER_ID";
		myAdmobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
		myAppNumber = "com.velsavo.angrycube";
		myLeaderboard = "YOUR_LEADERBOARD_ID";
	}
}
