/*
 * Keeps one persistent instance that queues achievements by index and later pushes the progress of
 * each queued incremental achievement to the game services. addToQueue only sets a flag.
 * RequestPushAllNow returns early unless some flag is set; otherwise it clears dataAchievements
 * and asks the plugin to load achievements. RealPushAllNow reads dataAchievements, so it must run
 * only after that list has been filled. For each flagged achievement, it works out the step delta
 * from the counters in Values and submits it. It then clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class IncrementalPusher : MonoBehaviour {
	private static IncrementalPusher instance;
	public static IncrementalPusher Instance { get { return instance; } }
	public List<AndroidPlugin.GameServices.Achievements.Achievement> dataAchievements;
	/// <summary>
	/// Sets the size of needToBePushed and the bound of every loop, so the ids passed to addToQueue
	/// must fall in 0..34.
	/// </summary>
	private int nbAchievements=35;
	public bool[] needToBePushed;
	public bool wantToCheck=false;
	void Awake () {
		// A later duplicate removes its component and its game object and stops, so Instance
		// always stays the first one created.
		if (instance != null && instance != this) { 
			Destroy (this); 
			Destroy(this.gameObject);
			return; 
		} else { 
			instance = this; 
		} 
		DontDestroyOnLoad(instance);
		// The flag array is only allocated here, so queuing and pushing depend on Awake having
		// run.
		needToBePushed=new bool[nbAchievements];
	}
	public void addToQueue(int id){
		needToBePushed[id]=true;
	}

	public void RequestPushAllNow(){

		bool atLeastOne=false;
		for (int i=0; i<nbAchievements; i++) {
			if (needToBePushed[i]){
				atLeastOne=true;
				break;
			}
		}

		if (!atLeastOne) return ;

		// A fresh empty list is made before the load request, and RealPushAllNow then looks up
		// entries in it.
		dataAchievements=new List<AndroidPlugin.GameServices.Achievements.Achievement>();
		AndroidPlugin.GameServices.Achievements.load();
	}


	public void RealPushAllNow(){
		for (int i=0; i<nbAchievements; i++) {
			int indexData=instance.findDataIndex(i);
			if (needToBePushed[i] && dataAchievements[indexData].type==AndroidPlugin.GameServices.Achievements.Achievement.Type.INCREMENTAL ){
				int newSteps=0;
				int currentSteps=dataAchievements[indexData].currentSteps;
				// Ids without a case leave newSteps at 0, so their delta is never positive and
				// nothing is sent for them, though their flag is still cleared.
				switch (i) {

				case 0:
					newSteps=Values.nbWordfound;
					break;
				case 1:
					newSteps=Values.nbWordfound;
					break;
				case 2:
					newSteps=Values.nbWordfound;
					break;
				case 3:
					newSteps=Values.nbWordfound;
					break;
				case 4:
					newSteps=Values.nbWordfound;
					break;
				case 5:
					newSteps=Values.nbWordfound;
					break;

				case 12:
					newSteps=Values.nbBubblePopped;
					break;
				case 13:
					newSteps=Values.nbBubblePopped;
					break;
				case 14:
					newSteps=Values.nbBubblePopped;
					break;
				case 15:
					newSteps=Values.nbBubblePopped;
					break;
				case 17:
					newSteps=Values.nbBubbleSaved;
					break;

				case 19:
					newSteps=Values.nbBonusBought;
					break;
				case 20:
					newSteps=Values.nbBonusBought;
					break;

				case 26:
					newSteps=Values.nbLetterMagiqueUsed;
					break;
				case 27:
					newSteps=Values.nbApparitionUsed;
					break;
				case 28:
					newSteps=Values.nbFinnishUsed;
					break;
				case 29:
					newSteps=Values.nbVanishUsed;
					break;
				case 30:
					newSteps=Values.nbVisionUsed;
					break;
				}
				// The delta is capped at the steps remaining: with newSteps 120, currentSteps 80
				// and totalSteps 100, the delta of 40 becomes 20. With newSteps 50, the delta is
				// negative and nothing is submitted.
				int deltaSteps=newSteps-currentSteps;
				if (deltaSteps > 0) {
					if (deltaSteps>(dataAchievements[indexData].totalSteps-dataAchievements[indexData].currentSteps)){
						deltaSteps=dataAchievements[indexData].totalSteps-dataAchievements[indexData].currentSteps;
					}
					if (deltaSteps>0){
						PluginScript.Instance.submitAchievementIncrement(i,deltaSteps);
					}
				} 
				// Only flagged incremental achievements are cleared here; flagged achievements of
				// other types keep their flag.
				needToBePushed[i]=false;
			}
		}
		if (wantToCheck){
			AndroidPlugin.GameServices.Achievements.load();
		}
	}
	/// <summary>
	/// Compares the Android id of listAchievements[id] with the id of each of the first 35
	/// dataAchievements entries, and returns the first matching position or -1.
	/// </summary>
	public int findDataIndex(int id){
		for (int i=0;i<nbAchievements;i++){
			if (PluginScript.Instance.listAchievements[id].idAndroid==dataAchievements[i].id){
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Drops every pending flag and turns off the reload after a push.
	/// </summary>
	public void Check(){
		for (int i=0; i<nbAchievements; i++) {
			if (needToBePushed[i]){
				needToBePushed[i]=false;
			}
		}
		wantToCheck = false;
	}
}
