/*
 * Runs the end-of-game results screen. setScore works out coins, score, the difficulty multiplier
 * and best scores, then hides every result element. startTween then reveals the score, difficulty
 * and total labels in turn: each grows from 64 to 96 and shrinks back, and the tween's finish
 * callback names the next step (UptweenUpdate, DownTweenUpdate, showCoins). After showCoins and
 * startCoins, Update counts the earned coins into the total, one per frame, and shows the buttons
 * when done. A tap, a click or a back press jumps straight to the final layout. tweenPart,
 * coinsEarnedAct, stopped and shouldstop are shared by these steps, and setScore resets them, so
 * it must run before startTween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoodJob : MonoBehaviour
{
    public UILabel labelTitre;
    public UILabel labelTotal;
    public UILabel labelCoinEarned;
    public UILabel labelCoinTotal;
    public UILabel labelscore;
    public UILabel labeldifficulty;

    public GameObject coinEarned;
    public GameObject coinTotal;
    public GameObject btnHome;
    public GameObject btnReplay;

    private int scoreW;
    private int scoreS;
    private int scoreB;
    private int scoreM;
    private int scoreTotal;

    /// <summary>
    /// Coins for the current result. getCoinsEarned sets it, setScore adds it to Values.totalCoins,
    /// and Update counts it down to zero during the coin animation.
    /// </summary>
    private int coinsEarnedAct;
    
    /// <summary>
    /// Set only by the skip branch of Update and cleared by setScore; while true, UptweenUpdate and
    /// startCoins do nothing, and the back button leaves the screen.
    /// </summary>
    bool stopped=false;
    /// <summary>
    /// Set by a back press before the skip happened; setScore clears it.
    /// </summary>
    bool shouldstop=false;
    
    /// <summary>
    /// Which label the tween chain is on: 0 score, 1 difficulty, 2 total.
    /// </summary>
    int tweenPart=0;
    bool shouldAnimeCoins=false;
	
	

    // Update is called once per frame
    void Update()
    {

        // && binds tighter than ||, so shouldstop alone enters this block whatever the input or
        // stopped state. A touch or click counts only while the title is active and nothing has
        // been skipped yet.
        if ( (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) && labelTitre.gameObject.active  && !stopped || shouldstop )
        {
                stopped=true;
                labelscore.gameObject.SetActive(true);
                labelscore.GetComponent<TweenScale>().enabled = false;
                labelscore.transform.localScale = new Vector3(64,64,1);
                labeldifficulty.gameObject.SetActive(true);
                labeldifficulty.GetComponent<TweenScale>().enabled = false;
                labeldifficulty.transform.localScale = new Vector3(64,64,1);
                labelTotal.gameObject.SetActiveRecursively(true);
                labelTotal.GetComponent<TweenScale>().enabled = false;
                // Clearing the total label's callback keeps its tween from calling showCoins after
                // the skip.
                labelTotal.GetComponent<TweenScale>().callWhenFinished = string.Empty;
		labelTotal.transform.localScale = new Vector3(64,64,1);
                SoundManager.Instance.effect.Stop();
                shouldAnimeCoins = false;
                labelCoinEarned.text = "0";
                // Values.totalCoins already includes this result's coins (added in setScore), so
                // the final total is shown and the earned counter reads 0.
                labelCoinTotal.text = Values.totalCoins + "";
                coinEarned.SetActiveRecursively(true);
                coinTotal.SetActiveRecursively(true);
                btnHome.SetActiveRecursively(true);
                btnReplay.SetActiveRecursively(true);
        }

        if (shouldAnimeCoins)
        {
            // One coin moves per frame. With 72 earned, the earned label goes 71, 70 … 0 while the
            // total climbs by the same amount, ending at Values.totalCoins.
            if (coinsEarnedAct > 0)
            {
                coinsEarnedAct--;
                labelCoinEarned.text = coinsEarnedAct + "";
                labelCoinTotal.text = (Values.totalCoins - coinsEarnedAct) + "";
            }
            else
            {
                SoundManager.Instance.effect.Stop();
                shouldAnimeCoins = false;
                btnHome.SetActiveRecursively(true);
                btnReplay.SetActiveRecursively(true);
            }
        }
        
    }
	
	    public void backButtonClicked()
	    {
		    // The first press skips the animations; only once stopped is set does a second press
		    // leave for the home screen.
		    if(stopped)
		    {
			ManagerVars.Instance.hidePub();
		    	Camera.main.GetComponent<GameCamera>().isPlaying = false;
			Camera.main.GetComponent<GameCamera>().PanelGoodJob.SetActiveRecursively(false);
			Camera.main.GetComponent<HomeCamera>().showForHomeEnter();
		    }
		    else
		    {
			shouldstop = true;
		    }
	    }

    /// <summary>
    /// Sums the word scores and applies the same multiplier as setScore: Easy 2, Normal 3, Hard 4,
    /// any other difficulty 1. [10, 20] on Normal gives 90.
    /// </summary>
    public int getScoreAct(List<int> scoreWord)
    {
        int score = 0;

        for (int i = 0; i < scoreWord.Count; i++)
        {
            score += scoreWord[i];
        }

        if (Values.DifficultySelected == Values.enumDifficulty.Easy)
        {
            score = score *2;
        }
        else if (Values.DifficultySelected == Values.enumDifficulty.Normal)
        {
            score = score * 3;
        }
        else if (Values.DifficultySelected == Values.enumDifficulty.Hard)
        {
            score = score * 4;
        }
        
        return score;
    }

    public void setScore(List<int> scoreWord, List<int> propositions)
    {
			// Coins must be computed before setScore(scoreWord), which adds coinsEarnedAct to the
			// player's total.
			getCoinsEarned(scoreWord.Count, propositions);
        	setScore(scoreWord);
    }
	
	public void getRealSerieScore()
	{
		// Multiplies the stored series score by Values.scoreCombo in place, so repeated calls
		// compound.
		scoreS = Values.scoreCombo * scoreS;
	}
	
	public void getCoinsEarned(int nbWords, List<int> propositions) {
		
        coinsEarnedAct = 0;

        // The first five words give 5 coins each, words at index 5 to 9 give their index, and
        // later words give 10. Seven words with no propositions: 25 + 5 + 6 = 36, doubled to 72.
        for (int i = 0; i < nbWords; i++)
        {
            if (i < 5)
            {
                coinsEarnedAct += 5;
            }
            else if (i < 10)
            {
                coinsEarnedAct += i;
            }
            else
            {
                coinsEarnedAct += 10;
            }
        }
        for (int i = 0; i < propositions.Count; i++)
        {
            // Each proposition entry is an index into Values.coinsProp and must lie within its
            // bounds.
            coinsEarnedAct += Values.coinsProp[propositions[i]];
        }
		coinsEarnedAct *= 2;
			
	}

    public void setScore(List<int> scoreWord)
    {
		// Resets the skip state so the new results can animate again.
		stopped = false;
		shouldstop = false;
        scoreW = 0;
        for (int i = 0; i < scoreWord.Count; i++)
        {
            scoreW += scoreWord[i];
        }
        // Coins are credited at once; the animation only replays the gain from the old total.
        Values.totalCoins += coinsEarnedAct;

        labelscore.text = TextManager_NotCollection.GetText("res_score") + " : " + scoreW;
        scoreTotal = scoreW;
        // The label shows the multiplier applied to scoreTotal; Kid leaves it unchanged. Words
        // [10, 20, 15] on Hard: scoreW 45, total 180.
        if (Values.DifficultySelected == Values.enumDifficulty.Kid)
        {
	
            labeldifficulty.text = TextManager_NotCollection.GetText("res_kid") + " : *1";
        }
        else if (Values.DifficultySelected == Values.enumDifficulty.Easy)
        {
		
            labeldifficulty.text = TextManager_NotCollection.GetText("res_easy") + " : *2";
            scoreTotal = scoreTotal * 2;
        }
        else if (Values.DifficultySelected == Values.enumDifficulty.Normal)
        {
		        
            labeldifficulty.text = TextManager_NotCollection.GetText("res_normal") + " : *3";
            scoreTotal = scoreTotal * 3;
        }
        else if (Values.DifficultySelected == Values.enumDifficulty.Hard)
        {
    
            labeldifficulty.text = TextManager_NotCollection.GetText("res_hard") + " : *4";
            scoreTotal = scoreTotal * 4;
        }
		
        labelTotal.text = TextManager_NotCollection.GetText("res_total") + " : " + scoreTotal;
        labelTitre.text = TextManager_NotCollection.GetText("res_goodjob");
	// Event path has the form Score/mode/difficulty/total.
	PluginScript.Instance.track("Score/" + Values.GameModeSelected + "/" + Values.DifficultySelected + "/" + scoreTotal );
	// Normal title scale; a new best below switches to the longer best text at the smaller scale
	// 75.
	labelTitre.transform.localScale = new Vector3(96,96,1);
        // Leaderboard ids 0–3 are Classic Kid/Easy/Normal/Hard; ids 4–7 go to every other game
        // mode, in the same difficulty order.
        if (Values.GameModeSelected == Values.enumGameMode.Classic)
	{
            if(Values.DifficultySelected == Values.enumDifficulty.Kid )
		{
		// GetInt defaults to 0 when the key is missing, so any positive first score counts as a
		// best; the same rule holds for each of the eight keys below.
		if(scoreTotal > PlayerPrefs.GetInt("bestscoreclassickid",0))
		{
			Debug.Log("BEST SCORE CLASSIC KID");
			PluginScript.Instance.submitScore(0, scoreTotal);//classic kid
			PlayerPrefs.SetInt("bestscoreclassickid",scoreTotal);
			labelTitre.text = TextManager_NotCollection.GetText("res_newBest");
	       		labelTitre.transform.localScale = new Vector3(75,75,1);
		}
		}
	    else if(Values.DifficultySelected == Values.enumDifficulty.Easy )
		{
		if(scoreTotal > PlayerPrefs.GetInt("bestscoreclassiceasy",0))
		{
			PluginScript.Instance.submitScore(1, scoreTotal);//classic easy
			PlayerPrefs.SetInt("bestscoreclassiceasy",scoreTotal);	
			labelTitre.text = TextManager_NotCollection.GetText("res_newBest");
	       		labelTitre.transform.localScale = new Vector3(75,75,1);
		}
		}
	    else if(Values.DifficultySelected == Values.enumDifficulty.Normal )
		{
		if(scoreTotal > PlayerPrefs.GetInt("bestscoreclassicnormal",0))
		{
			PluginScript.Instance.submitScore(2, scoreTotal);//classic normal
			PlayerPrefs.SetInt("bestscoreclassicnormal",scoreTotal);
			labelTitre.text = TextManager_NotCollection.GetText("res_newBest");
	       		labelTitre.transform.localScale = new Vector3(75,75,1);
		}
		}
	    else if(Values.DifficultySelected == Values.enumDifficulty.Hard )
		{
		if(scoreTotal > PlayerPrefs.GetInt("bestscoreclassichard",0))
		{
			PluginScript.Instance.submitScore(3, scoreTotal);//classic hard
			PlayerPrefs.SetInt("bestscoreclassichard",scoreTotal);
			labelTitre.text = TextManager_NotCollection.GetText("res_newBest");
	       		labelTitre.transform.localScale = new Vector3(75,75,1);
		}	
		}

		
	}
	else
	{
            if(Values.DifficultySelected == Values.enumDifficulty.Kid )
		{
		if(scoreTotal > PlayerPrefs.GetInt("bestscorearcadekid",0))
		{
			PluginScript.Instance.submitScore(4, scoreTotal);//arcade kid
			PlayerPrefs.SetInt("bestscorearcadekid",scoreTotal);
			labelTitre.text = TextManager_NotCollection.GetText("res_newBest");
	       		labelTitre.transform.localScale = new Vector3(75,75,1);
		}
		}
	    else if(Values.DifficultySelected == Values.enumDifficulty.Easy )
		{
		if(scoreTotal > PlayerPrefs.GetInt("bestscorearcadeeasy",0))
		{
			PluginScript.Instance.submitScore(5, scoreTotal);//arcade easy
			PlayerPrefs.SetInt("bestscorearcadeeasy",scoreTotal);	
			labelTitre.text = TextManager_NotCollection.GetText("res_newBest");
	       		labelTitre.transform.localScale = new Vector3(75,75,1);
		}
		}
	    else if(Values.DifficultySelected == Values.enumDifficulty.Normal )
		{
		if(scoreTotal > PlayerPrefs.GetInt("bestscorearcadenormal",0))
		{
			PluginScript.Instance.submitScore(6, scoreTotal);//arcade normal
			PlayerPrefs.SetInt("bestscorearcadenormal",scoreTotal);
			labelTitre.text = TextManager_NotCollection.GetText("res_newBest");
	       		labelTitre.transform.localScale = new Vector3(75,75,1);
		}
		}
	    else if(Values.DifficultySelected == Values.enumDifficulty.Hard )
		{
		if(scoreTotal > PlayerPrefs.GetInt("bestscorearcadehard",0))
		{
			PluginScript.Instance.submitScore(7, scoreTotal);//arcade hard
			PlayerPrefs.SetInt("bestscorearcadehard",scoreTotal);
			labelTitre.text = TextManager_NotCollection.GetText("res_newBest");
	       		labelTitre.transform.localScale = new Vector3(75,75,1);
		}	
		}	
	}

        // Everything is hidden here so the tween chain and the coin count can reveal it step by
        // step.
        labelscore.gameObject.SetActive(false);
        labeldifficulty.gameObject.SetActive(false);
        labelTotal.gameObject.SetActiveRecursively(false);

        coinEarned.SetActiveRecursively(false);
        coinTotal.SetActiveRecursively(false);
        btnHome.SetActiveRecursively(false);
        btnReplay.SetActiveRecursively(false);
        
        shouldAnimeCoins = false;
        // Restarts the tween chain at the score label for the next startTween.
        tweenPart = 0;

        // Copies the stored bests back into Values before pushing them to the cloud.
        Values.bestScoreClassicKid = PlayerPrefs.GetInt("bestscoreclassickid");
        Values.bestScoreClassicEasy = PlayerPrefs.GetInt("bestscoreclassiceasy");
        Values.bestScoreClassicNormal = PlayerPrefs.GetInt("bestscoreclassicnormal");
        Values.bestScoreClassicHard = PlayerPrefs.GetInt("bestscoreclassichard");
        Values.bestScoreArcadeKid = PlayerPrefs.GetInt("bestscorearcadekid");
        Values.bestScoreArcadeEasy = PlayerPrefs.GetInt("bestscorearcadeeasy");
        Values.bestScoreArcadeNormal = PlayerPrefs.GetInt("bestscorearcadenormal");
        Values.bestScoreArcadeHard = PlayerPrefs.GetInt("bestscorearcadehard");
		ManagerVars.Instance.pushToCloud();

    }

    public System.Collections.IEnumerator startTween()
    {
        // Waits one second before the first label animates.
        yield return new WaitForSeconds(1);
        UptweenUpdate();
    }
	
	   public void  UptweenUpdate(){
	
		// After a skip, all labels are already shown at their final scale, so the chain stops
		// here.
		if(stopped){
			return;
		}

            	TweenScale t = null;
            	switch (tweenPart)
            	{
                	case 0:
                    		labelscore.gameObject.SetActive(true);
                     	   	t = labelscore.GetComponent<TweenScale>();
                    		break;
                	case 1:
                    		labeldifficulty.gameObject.SetActive(true);
                    		t = labeldifficulty.GetComponent<TweenScale>();
                    		break;
                	case 2:
                    		labelTotal.gameObject.SetActive(true);
                    		t = labelTotal.GetComponent<TweenScale>();
                    		break;
            	}
	    SoundManager.Instance.playSound(SoundType.scoreIncrement);	            	
            	t.from = new Vector3(64,64,1);
            	t.to = new Vector3(96,96,1);
            	t.duration = .5f;
            	// The finish callback is sent by name to the main camera's object, not to this
            	// component's object.
            	t.eventReceiver = Camera.main.gameObject;
		t.callWhenFinished = "DownTweenUpdate";
            	t.method = UITweener.Method.EaseInOut;
            	t.Reset();
           	t.enabled = true;

        	
	}
	public void DownTweenUpdate(){
            TweenScale t = null;
            switch (tweenPart)
            {
                case 0:
                    labelscore.gameObject.SetActive(true);
                    t = labelscore.GetComponent<TweenScale>();
                    break;
                case 1:
                    labeldifficulty.gameObject.SetActive(true);
                    t = labeldifficulty.GetComponent<TweenScale>();
                    break;
                case 2:
                    labelTotal.gameObject.SetActive(true);
                    t = labelTotal.GetComponent<TweenScale>();
                    break;
            }
            // Advancing here makes the next UptweenUpdate animate the following label; after the
            // total label (part 2) it reaches 3 and the chain moves to the coins.
            tweenPart++;
            t.to = new Vector3(64,64,1);
            t.from = new Vector3(96,96,1);
            t.duration = .5f;
            t.eventReceiver = Camera.main.gameObject;
            if (tweenPart < 3)
            {
                t.callWhenFinished = "UptweenUpdate";
            }
            else
            {
                t.callWhenFinished = "showCoins";
            }
            
            t.method = UITweener.Method.EaseInOut;
            t.Reset();
            t.enabled = true;
		
	}

    public void showCoins()
    {
    	
        // Starts from the old total (the new total minus earned) so the count-up ends at the real
        // value.
        labelCoinEarned.text = coinsEarnedAct + "";
        labelCoinTotal.text = (Values.totalCoins - coinsEarnedAct) + "";

        coinEarned.SetActiveRecursively(true);
        coinTotal.SetActiveRecursively(true);
        StartCoroutine(startCoins());
    }
    
    public System.Collections.IEnumerator startCoins()
    {
        yield return new WaitForSeconds(.5f);
        // A skip during the pause has already shown the final coins.
        if (stopped) yield break;
        // Update picks this flag up on the next frame and starts moving coins.
        shouldAnimeCoins = true;
        SoundManager.Instance.playSound(SoundType.coinsIncrement,0);
    }
}
