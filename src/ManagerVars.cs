using UnityEngine;

public class ManagerVars : MonoBehaviour {

	public static ManagerVars instance;
	public bool cloudToSend = false;
	public static bool alreadyReceivedDatasFromCloud = false;
	private string lastCloudDatas;
	private int idLastPub = -1;

	private string iosInAppPurchaseName = "com.renrivan.game.LostWords.inappbought";





	#region Singleton  
	public static ManagerVars Instance
	{
		get
		{
			return instance;
		}	
	}
	#endregion
	
	
	void Start () {



	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(instance);
		
	}





	private void onCloudChange(string keyvalue) //iCloud
	{
		string[] tabs = keyvalue.Split('/');
		
		switch (tabs[0])
		{
			case "allDatas" :
				computeCloudDatas(tabs[1]);
				break;
		}
	}
	
	private void onCloudFinish() //iCloud
	{
		if (cloudToSend)
		{
			PluginScript.Instance.saveStringForCloudIOS("allDatas", makeStringForCloud());
			cloudToSend = false;
		}
	}


	/***** ANDROID *****/

	public void loadCloudDataForKeySucceeded(int key, string val)
	{
		alreadyReceivedDatasFromCloud = true;
		if (val == null)
			return;

		lastCloudDatas = val;
		computeCloudDatas(lastCloudDatas);

		if (cloudToSend)
		{
			pushToCloud();
		}
	}

	public void loadCloudDataForKeyFailed(string str)
	{
		//do nothing
	}


	public void computeCloudDatas(string cloudDatas)
	{
		string[] result = cloudDatas.Split(';');

		if (int.Parse(result[0]) > Values.totalCoins) 
			Values.totalCoins = int.Parse(result[0]);
		else if (int.Parse(result[0]) < Values.totalCoins)
			cloudToSend = true;

		if (int.Parse(result[1]) > Values.nbLettreMagique) 
			Values.nbLettreMagique = int.Parse(result[1]);
		else if (int.Parse(result[1]) < Values.nbLettreMagique)
			cloudToSend = true;

		if (int.Parse(result[2]) > Values.nbApparition) 
			Values.nbApparition = int.Parse(result[2]);
		else if (int.Parse(result[2]) < Values.nbApparition)
			cloudToSend = true;

		if (int.Parse(result[3]) > Values.nbFinnish) 
			Values.nbFinnish = int.Parse(result[3]);
		else if (int.Parse(result[3]) < Values.nbFinnish)
			cloudToSend = true;

		if (int.Parse(result[4]) > Values.nbVanish) 
			Values.nbVanish = int.Parse(result[4]);
		else if (int.Parse(result[4]) < Values.nbVanish)
			cloudToSend = true;

		if (int.Parse(result[5]) > Values.nbVision) 
			Values.nbVision = int.Parse(result[5]);
		else if (int.Parse(result[5]) < Values.nbVision)
			cloudToSend = true;

		if (int.Parse(result[6]) > Values.bestScoreClassicKid) 
			Values.bestScoreClassicKid = int.Parse(result[6]);
		else if (int.Parse(result[6]) < Values.bestScoreClassicKid)
			cloudToSend = true;

		if (int.Parse(result[7]) > Values.bestScoreClassicEasy) 
			Values.bestScoreClassicEasy = int.Parse(result[7]);
		else if (int.Parse(result[7]) < Values.bestScoreClassicEasy)
			cloudToSend = true;

		if (int.Parse(result[8]) > Values.bestScoreClassicNormal) 
			Values.bestScoreClassicNormal = int.Parse(result[8]);
		else if (int.Parse(result[8]) < Values.bestScoreClassicNormal)
			cloudToSend = true;

		if (int.Parse(result[9]) > Values.bestScoreClassicHard) 
			Values.bestScoreClassicHard = int.Parse(result[9]);
		else if (int.Parse(result[9]) < Values.bestScoreClassicHard)
			cloudToSend = true;

		if (int.Parse(result[10]) > Values.bestScoreArcadeKid) 
			Values.bestScoreArcadeKid = int.Parse(result[10]);
		else if (int.Parse(result[10]) < Values.bestScoreArcadeKid)
			cloudToSend = true;

		if (int.Parse(result[11]) > Values.bestScoreArcadeEasy) 
			Values.bestScoreArcadeEasy = int.Parse(result[11]);
		else if (int.Parse(result[11]) < Values.bestScoreArcadeEasy)
			cloudToSend = true;

		if (int.Parse(result[12]) > Values.bestScoreArcadeNormal) 
			Values.bestScoreArcadeNormal = int.Parse(result[12]);
		else if (int.Parse(result[12]) < Values.bestScoreArcadeNormal)
			cloudToSend = true;

		if (int.Parse(result[13]) > Values.bestScoreArcadeHard) 
			Values.bestScoreArcadeHard = int.Parse(result[13]);
		else if (int.Parse(result[13]) < Values.bestScoreArcadeHard)
			cloudToSend = true;

		if (int.Parse(result[14]) > Values.nbWordfound) 
			Values.nbWordfound = int.Parse(result[14]);
		else if (int.Parse(result[14]) < Values.nbWordfound)
			cloudToSend = true;

		if (int.Parse(result[15]) > Values.nbBubblePopped) 
			Values.nbBubblePopped = int.Parse(result[15]);
		else if (int.Parse(result[15]) < Values.nbBubblePopped)
			cloudToSend = true;

		if (int.Parse(result[16]) > Values.nbBubbleSaved) 
			Values.nbBubbleSaved = int.Parse(result[16]);
		else if (int.Parse(result[16]) < Values.nbBubbleSaved)
			cloudToSend = true;

		if (int.Parse(result[17]) > Values.nbBonusBought) 
			Values.nbBonusBought = int.Parse(result[17]);
		else if (int.Parse(result[17]) < Values.nbBonusBought)
			cloudToSend = true;

		if (int.Parse(result[18]) > Values.nbLetterMagiqueUsed) 
			Values.nbLetterMagiqueUsed = int.Parse(result[18]);
		else if (int.Parse(result[18]) < Values.nbLetterMagiqueUsed)
			cloudToSend = true;

		if (int.Parse(result[19]) > Values.nbApparitionUsed) 
			Values.nbApparitionUsed = int.Parse(result[19]);
		else if (int.Parse(result[19]) < Values.nbApparitionUsed)
			cloudToSend = true;

		if (int.Parse(result[20]) > Values.nbFinnishUsed) 
			Values.nbFinnishUsed = int.Parse(result[20]);
		else if (int.Parse(result[20]) < Values.nbFinnishUsed)
			cloudToSend = true;

		if (int.Parse(result[21]) > Values.nbVanishUsed) 
			Values.nbVanishUsed = int.Parse(result[21]);
		else if (int.Parse(result[21]) < Values.nbVanishUsed)
			cloudToSend = true;

		if (int.Parse(result[22]) > Values.nbVisionUsed) 
			Values.nbVisionUsed = int.Parse(result[22]);
		else if (int.Parse(result[22]) < Values.nbVisionUsed)
			cloudToSend = true;



		if (int.Parse(result[23]) == 2)
			Values.hideAllPub();
		else
			Values.unHideAllPub();
	}

	public void pushToCloud()
	{
		
#if UNITY_ANDROID
		if (AndroidPlugin.GameServices.isSignedIn())
			AndroidPlugin.GameServices.AppState.updateImmediate(0, createDataAndroidCloud());
#endif
	}



	public string makeStringForCloud()
	{
		string res = string.Empty;
		
		res += Values.totalCoins;
		res += ";";
		res += Values.nbLettreMagique;
		res += ";";
		res += Values.nbApparition;
		res += ";";
		res += Values.nbFinnish;
		res += ";";
		res += Values.nbVanish;
		res += ";";
		res += Values.nbVision;
		res += ";";
		res += Values.bestScoreClassicKid;
		res += ";";
		res += Values.bestScoreClassicEasy;
		res += ";";
		res += Values.bestScoreClassicNormal;
		res += ";";
		res += Values.bestScoreClassicHard;
		res += ";";
		res += Values.bestScoreArcadeKid;
		res += ";";
		res += Values.bestScoreArcadeEasy;
		res += ";";
		res += Values.bestScoreArcadeNormal;
		res += ";";
		res += Values.bestScoreArcadeHard;
		res += ";";
		res += Values.nbWordfound;
		res += ";";
		res += Values.nbBubblePopped;
		res += ";";
		res += Values.nbBubbleSaved;
		res += ";";
		res += Values.nbBonusBought;
		res += ";";
		res += Values.nbLetterMagiqueUsed;
		res += ";";
		res += Values.nbApparitionUsed;
		res += ";";
		res += Values.nbFinnishUsed;
		res += ";";
		res += Values.nbVanishUsed;
		res += ";";
		res += Values.nbVisionUsed;
		res += ";";
		if (Values.shouldHidePub())
			res += "2";
		else
			res += "0";
		res += ";";

		return res;
	}

	public byte[] createDataAndroidCloud()
	{
		byte[] result = new byte[4096];
		int current = 0;

		byte[] tmp = System.BitConverter.GetBytes(Values.totalCoins);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbLettreMagique);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbApparition);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbFinnish);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbVanish);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbVision);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.bestScoreClassicKid);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.bestScoreClassicEasy);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.bestScoreClassicNormal);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.bestScoreClassicHard);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.bestScoreArcadeKid);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.bestScoreArcadeEasy);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.bestScoreArcadeNormal);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.bestScoreArcadeHard);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbWordfound);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbBubblePopped);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbBubbleSaved);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbBonusBought);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbLetterMagiqueUsed);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbApparitionUsed);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbFinnishUsed);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbVanishUsed);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		tmp = System.BitConverter.GetBytes(Values.nbVisionUsed);
		System.Buffer.BlockCopy(tmp, 0, result, current, tmp.Length);
		current += tmp.Length;
		
		return result;
	}

	public void mergeDataAndroidCloud(byte[] data)
	{
		int val=0;
		int current=0;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.totalCoins) 
			Values.totalCoins = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbLettreMagique) 
			Values.nbLettreMagique = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbApparition) 
			Values.nbApparition = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbFinnish) 
			Values.nbFinnish = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbVanish) 
			Values.nbVanish = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbVision) 
			Values.nbVision = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.bestScoreClassicKid) 
			Values.bestScoreClassicKid = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.bestScoreClassicEasy) 
			Values.bestScoreClassicEasy = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.bestScoreClassicNormal) 
			Values.bestScoreClassicNormal = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.bestScoreClassicHard) 
			Values.bestScoreClassicHard = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.bestScoreArcadeKid) 
			Values.bestScoreArcadeKid = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.bestScoreArcadeEasy) 
			Values.bestScoreArcadeEasy = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.bestScoreArcadeNormal) 
			Values.bestScoreArcadeNormal = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.bestScoreArcadeHard) 
			Values.bestScoreArcadeHard = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbWordfound) 
			Values.nbWordfound = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbBubblePopped) 
			Values.nbBubblePopped = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbBubbleSaved) 
			Values.nbBubbleSaved = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbBonusBought) 
			Values.nbBonusBought = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbLetterMagiqueUsed) 
			Values.nbLetterMagiqueUsed = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbApparitionUsed) 
			Values.nbApparitionUsed = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbFinnishUsed) 
			Values.nbFinnishUsed = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbVanishUsed) 
			Values.nbVanishUsed = val;
		current += 4;
		
		val = System.BitConverter.ToInt32(data, current);
		if (val > Values.nbVisionUsed) 
			Values.nbVisionUsed = val;
		current += 4;
	}




	public void OnInApp(bool buy, PluginProps.InAppType type, string identifier)
	{
		if (buy)
		{
			PluginScript.Instance.track("InApp/buyOK/"+identifier);
			Values.hideAllPub ();
			
				switch (identifier)
				{
				case "com.renrivan.game.LostWords.3000coins" :
					Values.totalCoins += 3000;
					break;
					
				case "com.renrivan.game.LostWords.10000coins" :
					Values.totalCoins += 10000;
					break;
					
				case "com.renrivan.game.LostWords.50000coins" :
					Values.totalCoins += 50000;
					break;
				}

			Values.savePlayersPref ();
			Camera.main.GetComponent<HomeCamera>().showShopPannel();
		}
		else
		{
		}
	}



	private string Encrypt(string strIn, string strKey)
	{
		string strOut = string.Empty;
		
		for(int i= 0; i < strIn.Length; i++)
		{
			strOut += string.Format("{0:0000}", strIn[i] ^ strKey[i % strKey.Length]);
		}
		return strOut;
	}
	
	private string Decrypt(string strIn, string strKey)
	{
		string strOut = string.Empty;
		for(int i = 0; i < strIn.Length; i+=4)
		{
			byte intOut =System.Convert.ToByte(strIn.Substring(i, 4));
			strOut += (char)(intOut ^ strKey[i/4 % strKey.Length]);
		}
		return strOut;
	}
	
	public static string getMagicKey()
	{
		string key = PlayerPrefs.GetString("sesame", string.Empty);
		if (key == string.Empty)
		{
			key = new System.Random().Next(1000000, 2000000).ToString();
			PlayerPrefs.SetString("sesame", key);
			PlayerPrefs.Save();
		}
		return key;
	}
	
	public void setL()
	{
		
		if (Values.shouldHidePub())
			PlayerPrefs.SetString("l", Encrypt(iosInAppPurchaseName, getMagicKey()));
		else
			PlayerPrefs.SetString("l", string.Empty);
		
		PlayerPrefs.Save();
	}
	
	public void checkL()
	{
		string lic = PlayerPrefs.GetString("l", string.Empty);
		if (string.IsNullOrEmpty(lic) == false)
		{
			string clic = Decrypt(lic, getMagicKey());
			if (clic == iosInAppPurchaseName)
			{
				Values.hideAllPub();
			}
		}
		else
			Values.unHideAllPub();
	}




	private void OnApplicationPause(bool pause) {
		if (pause == true) {
			Values.savePlayersPref();
		}
	}

	public void changeDefaultPub(int id)
	{
		idLastPub = id;
	}

	public void showPub()
	{
		PluginScript.Instance.showPub (idLastPub, 0, 0);
	}

	public void hidePub()
	{
		PluginScript.Instance.hidePub (idLastPub);
	}

}
