/*
 * Routes Android plugin callbacks: sign-in updates the home camera and requests cloud state,
 * loaded state is merged into saved values, achievement lists go to IncrementalPusher, and
 * purchases add coins.
 */
using UnityEngine;

using AndroidPlugin;

public class MyEventHandler : EventHandler
{
#region GameService

	public override void GameServices_onSignInSucceeded()
	{		
		Camera.main.GetComponent<HomeCamera>().gamecenterLoggedIn();
		
		Camera.main.GetComponent<HomeCamera>().waitforleaderAchievColorChange();

		// Requests the state at key 0, the same key pushToCloud writes.
		AndroidPlugin.GameServices.AppState.load(0);
	}

	public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
	{
		// Only the server copy is merged; mergeDataAndroidCloud only raises fields, so higher
		// local values survive.
		ManagerVars.Instance.mergeDataAndroidCloud(serverData);
	}

	public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
	{
		ManagerVars.Instance.mergeDataAndroidCloud(data);
	}

	public override void GameServices_onAchievementsLoaded(int statusCode, System.Collections.Generic.List<AndroidPlugin.GameServices.Achievements.Achievement> data)
	{
		IncrementalPusher.Instance.dataAchievements = data;

		if (IncrementalPusher.Instance.wantToCheck)
		{
			IncrementalPusher.Instance.Check();
		}
		else
		{
			IncrementalPusher.Instance.RealPushAllNow();
		}
	}

#endregion

#region InAppPurchase
	
	public override void Inapp_onPurchaseDetails (System.Collections.Generic.List<AndroidPlugin.Inapp.PurchaseDetails> data)
	{
		if (data == null)
			return;
		
		for (int i=0; i < data.Count; i++)
		{
			Inapp_onPurchase(data[i]);
		}
	}
	
	public override void Inapp_onPurchase(AndroidPlugin.Inapp.PurchaseDetails data)
	{
		if (data == null)
			return;
		
		string productId = data.productId;
		// A purchase state of "0" counts as success; any other value only logs a failure.
		if (data.purchaseState == "0")
		{			
			PluginScript.Instance.track("inApp/success/"+productId);

			// Products are matched by position in listInApp: entries 0, 1 and 2 add 3000, 10000
			// and 50000 coins, and other ids add nothing.
			if (productId == PluginScript.Instance.listInApp[0].identifier)
			{		
				Values.totalCoins += 3000;
			}
			else if (productId == PluginScript.Instance.listInApp[1].identifier)
			{		
				Values.totalCoins += 10000;
			}
			else if (productId == PluginScript.Instance.listInApp[2].identifier)
			{		
				Values.totalCoins += 50000;
			}
		}
		else
		{
			PluginScript.Instance.track("inApp/failed/"+productId);
		}
	}
#endregion

#region AOD

	public override void Mmusia_AppOfTheDayReady(string key)
	{
		if (AppOfTheDayU5.Instance)
		{
			AppOfTheDayU5.Instance.AppOfTheDayReady(key);
		}	
	}

#endregion
}
