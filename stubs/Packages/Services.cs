// Stand-ins for the ad, billing and sign-in services: components that answer the scripts' "adsAction", "buy" and "playServis" messages.
using System;
using UnityEngine;

/// <summary>Ads: a video is always ready and watching it completes; other requests only print.</summary>
public class AdsService : MonoBehaviour
{
	void OnEnable() { Messenger<string>.AddListener("adsAction", Act); }
	void OnDisable() { Messenger<string>.RemoveListener("adsAction", Act); }
	void Act(string action)
	{
		if (action == "can show video") Messenger<bool>.Broadcast("videoReady", true);
		else if (action == "show video") { Debug.Log("Ads: video watched"); Messenger.Broadcast("ididSowVideo"); }
		else Debug.Log("Ads: " + action);
	}
}

/// <summary>Billing: no purchase completes here, so nothing is credited.</summary>
public class BillingService : MonoBehaviour
{
	void OnEnable() { Messenger<string>.AddListener("buy", Buy); }
	void OnDisable() { Messenger<string>.RemoveListener("buy", Buy); }
	void Buy(string product) { Debug.Log("Billing: purchase of " + product + " did not complete"); }
}

/// <summary>Sign-in: "login" signs in as $PLAYER_NAME or the OS user; "load" finds no saved game.</summary>
public class SignInService : MonoBehaviour
{
	void OnEnable() { Messenger<string>.AddListener("playServis", Act); }
	void OnDisable() { Messenger<string>.RemoveListener("playServis", Act); }
	void Act(string action)
	{
		if (action == "login")
		{
			string player = Environment.GetEnvironmentVariable("PLAYER_NAME");
			Messenger<bool, string>.Broadcast("Connect", true, string.IsNullOrEmpty(player) ? Environment.UserName : player);
		}
		else if (action == "load") Debug.Log("Sign-in: there is no saved game");
		else Debug.Log("Sign-in: " + action);
	}
}
