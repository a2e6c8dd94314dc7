using System;
using UnityEngine;

public class IOSLocalNotif : MonoBehaviour
{
	void OnApplicationPause(bool pauseStatus) {
		createNotifs ();
	}
	
	void Awake() {
		createNotifs ();
	}

	public void createNotifs()
	{
		#if UNITY_ANDROID
		
		string title = TextManager_NotCollection.GetText ("app_name");
		string[] bodys = new string[4]{
			TextManager_NotCollection.GetText ("res_notif_1").Replace("%1s", title),
			TextManager_NotCollection.GetText ("res_notif_2").Replace("%1s", title),
			TextManager_NotCollection.GetText ("res_notif_3").Replace("%1s", title),
			TextManager_NotCollection.GetText ("res_notif_4").Replace("%1s", title)
		};
		
		AndroidPlugin.Alerts.clear ();
		
		int[] days = new int[7]{1,3,7,14,21,28,35};
		for(int i = 0; i < days.Length; ++i)
		{
			int day = days[i];
			string message = bodys[i % bodys.Length];
			string icon = "Notif/" + day + "j";
			AndroidPlugin.Alerts.add(AndroidPlugin.Alerts.currentTimeMillis() + day * 82800000L, title, message, icon);
		}
		
		#endif
	}
}
