/*
 * Runs one word-guessing game on screen. Each word is guessed row by row in a grid of nbLines
 * rows, filled from the bottom. AddLetter types into the current row, and when the row is full,
 * buildWordFromLine checks it after the last letter's scale tween ends, marking placed and
 * misplaced letters on the grid and the on-screen keyboard. realStart sets up a game and newWord
 * resets per-word state; wordComplete or wordFailed end a word after a 3.5 second wait and either
 * take the next queued word or move to the results panel through hideGamePanel and hidegamegrid.
 * Arcade adds three lives, a bubble that applies one of ten random effects, a 20 second time
 * attack and counted bonus buttons, and both modes have a scripted tutorial driven by the tutoStep
 * counters and the waitfor flags. Pause and resume run through chained NGUI tween callbacks, and
 * flags such as onPause, ontransition and blocked refuse input while those animations play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Index of the guess row in use. 0 is the first guess, which sits in the bottom row of the
    /// grid, and the word fails once it reaches nbLines.
    /// </summary>
    private int lineAct = 0;
    /// <summary>
    /// Cursor column in the current row. When the row is full, nextLetter keeps it at
    /// wordAct.Length - 1 instead of letting it run past the end.
    /// </summary>
    private int letterAct = 0;
    /// <summary>
    /// One flag per letter of wordAct, true once that position is known. newWord sets index 0, and
    /// hints, bonuses and correct guesses set the others, while Voleur can clear them again.
    /// </summary>
    private bool[] letterFound;
    private float timerStarted;
    /// <summary>
    /// True while the 20 second per-row countdown runs. While it runs, the bubble timer and the
    /// help button timer do not fire.
    /// </summary>
    private bool TimeAttackActivated = false;
    /// <summary>
    /// Queue of upcoming words. Index 0 is the word in play; it is removed when the word ends, and
    /// the queue is topped up toward 50 entries.
    /// </summary>
    private List<String> nextWords;
    /// <summary>
    /// Words taken off the front of nextWords, whether they were solved or failed.
    /// </summary>
    private List<String> wordsFound;
    private List<string> Dico;
    /// <summary>
    /// Running count of bonuses applied this game, from buttons or from the bubble. wordComplete
    /// compares it with bonusUsedOnThisWord.
    /// </summary>
    private int bonusUsed = 0;
    private int malusUsed = 0;
    /// <summary>
    /// Seconds of Arcade play since the last successful bubble roll. A bubble can appear only once
    /// this reaches secondBeforeFirstBubble.
    /// </summary>
    private float bubbleTimer = 0f;
    private bool randomUsed = false;
    /// <summary>
    /// Seconds since the last checked row or the start of the word. Reaching canHelpPlayer slides
    /// the help button in.
    /// </summary>
    private float propositionTimer = 0f;
    /// <summary>
    /// helpButtonActivated is true while a help button exists. helpUseOnWord is set once help is
    /// clicked and stops any further help button for the current word.
    /// </summary>
    private bool helpButtonActivated = false;
    private bool helpUseOnWord = false;
    private GameObject tempHelp;
    public bool isPlaying;
    public GameObject PanelGame;
    public GameObject PanelGoodJob;
    public GameObject PanelPause;
    public GameObject PanelHud;
    public GameObject popupPrefab;
    public GameObject blackPrefab;
    public GameObject bubblePrefab;
    public GameObject messagePrefab;
    public GameObject KeyboardGrid;
    public GameObject keyboardBackground;
    public GameObject keyboardTimer;
    public GameObject GameGrid;
    /// <summary>
    /// Words solved this game. Classic keeps one counter; Arcade keeps three, indexed by lives
    /// already lost (3 - lifePoints), so a word solved with two lives left lands in index 1.
    /// </summary>
    private int[] nbWordsDiscovered;
    /// <summary>
    /// Points for each solved word, in order. propositions holds the matching row index that solved
    /// it, and both lists go to the results screen.
    /// </summary>
    private List<int> scoreWords;
    private List<int> propositions;
    /// <summary>
    /// Holds bonusUsed as it was when the word started. wordComplete turns it into the number of
    /// bonuses used on that word.
    /// </summary>
    private int bonusUsedOnThisWord;
    public UITexture tutoArrow;
    public GameObject prefabTutoGood;
    public GameObject prefabTutoBad;
    public GameObject prefabTutoAlmost;
    public GameObject prefabHelp;
    public UILabel labelTimer;
    public UITexture[] livePointsSprite;
    public GameObject bonus_stone;
    public GameObject randomItem;
    public UISprite randomSprite;
    public UISprite spriteLogo;
    public UISprite sandFall;
    public GameObject headerClassic;
    public GameObject headerArcade;
    /// <summary>
    /// tutoArcadeStep counts the Arcade tutorial words solved (0 to 3). tutoStep counts rows or
    /// actions inside the current tutorial word.
    /// </summary>
    private int tutoArcadeStep = 0;
    private int tutoStep = 0;
    private bool onPause = false;
    /// <summary>
    /// True while the game panel animates out or the pause panel fades. backButton does nothing
    /// while it is set.
    /// </summary>
    private bool ontransition = false;
    public bool mmusiaIsOpen = false;
    /// <summary>
    /// Lets the bubble roll happen once per qualifying whole second, not on every frame of that
    /// second.
    /// </summary>
    private bool triedAtThisSecond = false;
    private List<int> allPopTimers;
    public GameObject backgroundPapyrus;
    private bool tweenningLabel5 = false;
    private bool tweenningLabel2 = false;
    /// <summary>
    /// Set when the last cell of a row is typed. Update then runs nextLine once that cell's letter
    /// animation ends, and typing is refused until then.
    /// </summary>
    private bool shouldBuildWordFromLine = false;
    /// <summary>
    /// True from the end of a word until its 3.5 second wait finishes. Typing is refused meanwhile,
    /// and tapped grid cells open the word's definition.
    /// </summary>
    private bool blocked = false;
    /// <summary>
    /// Set when the game is over, so that hidegamegrid shows the results panel instead of the pause
    /// menu.
    /// </summary>
    private bool onGoodJob = false;
    /// <summary>
    /// Vanish removes letters at most twice per word.
    /// </summary>
    private int vanishUsedForThisWord = 0;
    public GameObject btn_All;
    public GameObject btn_pause;
    public GameObject btn_LettreMagique;
    public GameObject btn_Apparition;
    public GameObject btn_Finnish;
    public GameObject btn_Vanish;
    public GameObject btn_Vision;
    /// <summary>
    /// True while the bonus stone is shown or sliding in. It also decides where showGamePanel
    /// returns the stone.
    /// </summary>
    public bool BonusVisible = false;
    private bool onVision = false;
    private GameObject VisionTemp;
    private bool onreverse = false;
    private GameObject blackTemp;
    /// <summary>
    /// Set by Voleur. It earns an achievement if the word is still solved afterwards.
    /// </summary>
    private bool voleurUsed = false;
    /// <summary>
    /// True while the bubble's icon cycles. randomBegin is the real time when cycling started and
    /// is used for its 10 second limit.
    /// </summary>
    private bool randomActivated = false;
    private float randomBegin;
    private String wordAct = "pistaches";
    /// <summary>
    /// Rows per word. The grid has nbLines * wordAct.Length cells indexed from the top, so guess
    /// row r starts at (nbLines - 1 - r) * wordAct.Length; with 6 rows and 5 letters, the first
    /// guess uses cells 25 to 29.
    /// </summary>
    private int nbLines = 6;
    /// <summary>
    /// Distinct plain letters typed or revealed for this word. Voleur can steal only letters listed
    /// here.
    /// </summary>
    private String alltyped = String.Empty;
    /// <summary>
    /// Seconds left for the current row in time attack. It is reset to 20 for each row.
    /// </summary>
    private float timer = 20;
    private int lifePoints = 3;
    /// <summary>
    /// Seconds of Arcade play before the first bubble roll.
    /// </summary>
    private int secondBeforeFirstBubble = 100;
    /// <summary>
    /// Spacing of bubble rolls, in whole seconds; with 2, a roll is tried at 100, 102, 104 and so
    /// on.
    /// </summary>
    private int tryToPopBubble = 2;
    /// <summary>
    /// Delay, in seconds, before the help button slides in.
    /// </summary>
    private int canHelpPlayer = 30;
    /// <summary>
    /// Tutorial marker objects created by showPrefabTuto and showGoodPrefab and destroyed by
    /// hidePrefab three seconds later. Each of those calls replaces the list.
    /// </summary>
    private List<GameObject> temporaires;
    public GameObject[] KeyboardSelectorLetters;
    /// <summary>
    /// Bubble choice from 0 to 9. -1 means none, which also makes sure the first pick in
    /// UpdateRandom differs from it.
    /// </summary>
    private int randomAct = -1;
    /// <summary>
    /// Each waitfor flag marks an Arcade tutorial step that waits for one bonus button. While any
    /// is set, AddLetter and startTuto do nothing.
    /// </summary>
    private bool waitforlettremagiqueclick = false;
    private bool waitforvanishclick = false;
    private bool waitforapparition = false;
    private bool waitforvision = false;
    private bool waitforfinnish = false;
    public GameObject musicSettings;
    public GameObject soundSettings;
    private GameObject popupTemp;

    // Use this for initialization
    void Start()
    {
        // The game stays idle until realStart runs; Update and LateUpdate return early while
        // isPlaying is false.
        isPlaying = false;
    }

    /// <summary>
    /// Starts or restarts a game. It resets the per-game state, builds the word queue, chooses the
    /// first word (a tutorial word if a tutorial is pending), lays out the header for the mode and
    /// the ad setting, then calls newWord and only then sets isPlaying, so the frame loops never
    /// see a half-built word.
    /// </summary>
    public void realStart()
    {
        // Hides the banner, sets its default to 2 and shows it again unless ads are turned off;
        // the same three steps repeat at each screen change.
        ManagerVars.Instance.hidePub();
        ManagerVars.Instance.changeDefaultPub(2);
        if (Values.shouldHidePub() == false)
        {
            ManagerVars.Instance.showPub();
        }
        PluginScript.Instance.track("InGame/Langue/" + Values.langueSelected);
        PluginScript.Instance.track("InGame/Keyboard/" + Values.KeyboardSelected);
        // Removes a help button left over from a previous game.
        DestroyImmediate(tempHelp);
        onGoodJob = false;
        randomUsed = false;
        onPause = false;
        ShowForGameStart();
        scoreWords = new List<int>();
        propositions = new List<int>();

        // Must run before nextWords[0] is read; the forced call also empties wordsFound.
        fillWordsList(true);
        lifePoints = 3;
        resetLifePoints();
        spriteLogo.gameObject.SetActive(false);
        wordAct = nextWords[0];
        tutoStep = 0;
        tutoArcadeStep = 0;
        waitforvision = false;
        waitforvanishclick = false;
        waitforlettremagiqueclick = false;
        waitforfinnish = false;
        waitforapparition = false;
        // Tutorials replace the queued word. The Arcade tutorial also overwrites queue slots 1 and
        // 2, so its three words come out in a fixed order as wordComplete pops the queue.
        if (Values.showTuto == true && Values.GameModeSelected == Values.enumGameMode.Classic)
        {
            wordAct = Values.getTutoWord();
        }
        else if (Values.showTutoArcade == true && Values.GameModeSelected == Values.enumGameMode.Arcade)
        {
            wordAct = Values.getTutoArcadeWord(tutoArcadeStep);
            nextWords[1] = Values.getTutoArcadeWord(1);
            nextWords[2] = Values.getTutoArcadeWord(2);
        }
        tutoArrow.gameObject.SetActiveRecursively(false);
        if (Values.GameModeSelected == Values.enumGameMode.Classic)
        {
            // Classic keeps one solved-word counter and Arcade keeps one per number of lives lost;
            // showScorePopup and updateBackground add up however many there are.
            nbWordsDiscovered = new int[1];
            headerArcade.SetActive(false);
            headerClassic.SetActive(true);
            backgroundPapyrus.transform.localPosition = new Vector3(backgroundPapyrus.transform.localPosition.x, 0 , backgroundPapyrus.transform.localPosition.z);
            GameGrid.transform.localPosition = new Vector3(GameGrid.transform.localPosition.x, 145, GameGrid.transform.localPosition.z);
        }
        else
        {
            nbWordsDiscovered = new int[3];
            headerArcade.SetActive(true);
            headerClassic.SetActive(false);
            backgroundPapyrus.transform.localPosition = new Vector3(backgroundPapyrus.transform.localPosition.x, 0, backgroundPapyrus.transform.localPosition.z);
            GameGrid.transform.localPosition = new Vector3(GameGrid.transform.localPosition.x, 145, GameGrid.transform.localPosition.z);
        }
        bonus_stone.transform.localPosition = new Vector3(0, 380, bonus_stone.transform.localPosition.z);
        // Without ads the top bar moves up to y 360 to 400, and the hearts go to y 363, the same
        // height resetLifePoints uses.
        if (Values.shouldHidePub() == true)
        {
            btn_All.transform.localPosition = new Vector3(btn_All.transform.localPosition.x, 360, btn_All.transform.localPosition.z);
            btn_pause.transform.localPosition = new Vector3(btn_pause.transform.localPosition.x, 352, btn_pause.transform.localPosition.z);
            headerArcade.transform.localPosition = new Vector3(headerArcade.transform.localPosition.x, 400, headerArcade.transform.localPosition.z);
            headerClassic.transform.localPosition = new Vector3(headerClassic.transform.localPosition.x, 400, headerClassic.transform.localPosition.z);
            livePointsSprite[0].transform.localPosition = new Vector3(livePointsSprite[0].transform.localPosition.x, 363, livePointsSprite[0].transform.localPosition.z);
            livePointsSprite[0].GetComponent<TweenPosition>().enabled = false;
            livePointsSprite[1].transform.localPosition = new Vector3(livePointsSprite[1].transform.localPosition.x, 363, livePointsSprite[1].transform.localPosition.z);
            livePointsSprite[1].GetComponent<TweenPosition>().enabled = false;
            livePointsSprite[2].transform.localPosition = new Vector3(livePointsSprite[2].transform.localPosition.x, 363, livePointsSprite[2].transform.localPosition.z);
            livePointsSprite[2].GetComponent<TweenPosition>().enabled = false;
        }
        bonusUsed = 0;
        malusUsed = 0;
        // Sets up the grid and keyboard for wordAct chosen above.
        newWord();
        isPlaying = true;
        SoundManager.Instance.playSound(SoundType.startGame);
    }

    /// <summary>
    /// Puts the three hearts back at x -56, 0 and 55 with full alpha, at y 288, or 363 when ads are
    /// hidden, undoing the drop and fade from animLifeLose.
    /// </summary>
    private void resetLifePoints()
    {
        int yPosition = 288;
        if (Values.shouldHidePub() == true)
        {
            yPosition = 363;
        }
        livePointsSprite[0].gameObject.SetActive(true);
        livePointsSprite[0].transform.localPosition = new Vector3(-56,yPosition,-60);
        livePointsSprite[0].GetComponent<UITexture>().alpha = 1;
        livePointsSprite[1].gameObject.SetActive(true);
        livePointsSprite[1].transform.localPosition = new Vector3(0, yPosition, -60);
        livePointsSprite[1].GetComponent<UITexture>().alpha = 1;
        livePointsSprite[2].gameObject.SetActive(true);
        livePointsSprite[2].transform.localPosition = new Vector3(55, yPosition, -60);
        livePointsSprite[2].GetComponent<UITexture>().alpha = 1;
    }

    /// <summary>
    /// Tops the word queue up toward 50 entries. With force, or before the first use, the queue and
    /// the found list start empty.
    /// </summary>
    private void fillWordsList(bool force)
    {
        if (nextWords == null || force==true)
        {
            nextWords = new List<String>();
            wordsFound = new List<String>();
        }
        // Asks for only the missing count; with 15 words queued it requests 35. The queue ends
        // with fewer if Loader returns fewer.
        string[] newW = Loader.getNwords(50 - nextWords.Count, Values.DifficultySelected);
        for (int i = 0; i < newW.Length; ++i)
        {
            nextWords.Add(newW[i]);
        }
    }

    /// <summary>
    /// Resets all per-word state for wordAct: bubble, help, time attack, cursor, row, found flags
    /// and keyboard. It then loads the grid, reveals hints for the difficulty, shows or hides the
    /// Arcade controls and highlights the first cell of the first row.
    /// </summary>
    private void newWord()
    {
        randomItem.SetActive(false);
        hideBubble();
        randomActivated = false;
        helpButtonActivated = false;
        helpUseOnWord = false;
        propositionTimer = 0f;
        voleurUsed = false;
        onreverse = false;
        KeyboardGrid.GetComponent<ClavierScript>().reset();
        nbLines = 6;
        lineAct = 0;
        letterAct = 0;
        vanishUsedForThisWord = 0;
        shouldBuildWordFromLine = false;
        // The first letter always counts as known, even in the tutorial where it is not drawn.
        letterFound = new bool[wordAct.Length];
        letterFound[0] = true;
        GameGrid.GetComponent<GameGridScript>().loadFromWord(wordAct);
        alltyped = String.Empty;
        TimeAttackActivated = false;
        // Snapshot of the game's bonus count, used by wordComplete.
        bonusUsedOnThisWord = bonusUsed;
        // Hints are drawn only outside the Classic tutorial: the first letter goes into the
        // current row, onto the keyboard, and into alltyped.
        if (Values.showTuto == false)
        {
            GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().setLetterFound(wordAct[0].ToString());
            KeyboardGrid.GetComponent<ClavierScript>().found(Values.getNakedLetter(wordAct[0].ToString()));
            alltyped += Values.getNakedLetter(wordAct[0].ToString());
            if (Values.DifficultySelected == Values.enumDifficulty.Easy)
            {
                if (!(Values.GameModeSelected == Values.enumGameMode.Arcade && Values.showTutoArcade == true))
                {
                    // Easy reveals one more letter at a random position from 1 to length - 1.
                    // Next(len - 1) gives 0 to len - 2 and the increment shifts it; for a 9 letter
                    // word that is 1 to 8, so the first letter is never picked twice.
                    System.Random rnd = new System.Random();
                    int rand = rnd.Next(wordAct.Length - 1);
                    rand++;
                    GameGrid.transform.GetChild(getHighlightIndex() + rand).GetComponent<KeyScript>().setLetterFound(wordAct[rand].ToString());
                    KeyboardGrid.GetComponent<ClavierScript>().found(Values.getNakedLetter(wordAct[rand].ToString()));
                    alltyped += Values.getNakedLetter(wordAct[rand].ToString());
                    letterFound[rand] = true;
                }
            }
            // Kid marks every still-unknown letter of the word as present on the keyboard without
            // showing where it goes.
            if (Values.DifficultySelected == Values.enumDifficulty.Kid)
            {
                if (!(Values.GameModeSelected == Values.enumGameMode.Arcade && Values.showTutoArcade == true))
                {
                    for (int i = 0; i < wordAct.Length; ++i)
                    {
                        if (letterFound[i] == false)
                        {
                            KeyboardGrid.GetComponent<ClavierScript>().almostFound(Values.getNakedLetter(wordAct[i].ToString()));
                        }
                    }
                }
            }
        }
        // Classic hides the bonus button and the hearts. Arcade shows one heart per life left, so
        // with lifePoints 2 only the first two appear.
        if (Values.GameModeSelected == Values.enumGameMode.Classic)
        {
            btn_All.gameObject.SetActiveRecursively(false);
            livePointsSprite[0].gameObject.SetActiveRecursively(false);
            livePointsSprite[1].gameObject.SetActiveRecursively(false);
            livePointsSprite[2].gameObject.SetActiveRecursively(false);
        }
        else if (Values.GameModeSelected == Values.enumGameMode.Arcade)
        {
            btn_All.gameObject.SetActiveRecursively(true);
            livePointsSprite[0].gameObject.SetActiveRecursively(true);
            if (lifePoints > 1)
            {
                livePointsSprite[1].gameObject.SetActiveRecursively(true);
            }
            if (lifePoints > 2)
            {
                livePointsSprite[2].gameObject.SetActiveRecursively(true);
            }
        }
        keyboardTimer.SetActiveRecursively(false);
        labelTimer.gameObject.SetActiveRecursively(false);
        // Refills once fewer than 20 words remain, so wordComplete and loseLifePoint can always
        // read nextWords[0] after removing one.
        if (nextWords.Count < 20)
        {
            fillWordsList(false);
        }
        // Highlights the cell under the cursor, which is the first cell of the bottom row after
        // the reset above.
        GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().background.spriteName = "Grid_01";
    }
    
    /// <summary>
    /// When the app is sent to the background during play and the game is not already paused, it
    /// runs the same hide animation as the back button, which ends in the pause menu.
    /// </summary>
    private void OnApplicationPause()
    {
        if (onPause == true)
        {
            return;
        }
        if (isPlaying == true)
        {
            hideGamePanel();
        }
    }

    /// <summary>
    /// Shows the pause menu. The game panel is moved 3000 units to the right rather than disabled,
    /// so showGamePanel(true) can move it back with its state intact.
    /// </summary>
    public void PauseGame()
    {
        ontransition = false;
        onPause = true;
        ManagerVars.Instance.hidePub();
        ManagerVars.Instance.changeDefaultPub(0);
        if (Values.shouldHidePub() == false)
        {
            ManagerVars.Instance.showPub();
        }
        // A near-zero time scale almost freezes scaled timers and WaitForSeconds coroutines while
        // paused; UnPauseGame restores 1.
        Time.timeScale = 0.00000000001f;
        PanelGame.transform.localPosition = new Vector3(PanelGame.transform.localPosition.x + 3000, PanelGame.transform.localPosition.y, PanelGame.transform.localPosition.z);
        changeCheckbox();
        // The pause panel's keyboard selector shows the first six entries of the current keyboard
        // layout.
        for (int i = 0; i < 6; ++i)
        {
            KeyboardSelectorLetters[i].GetComponent<KeyScript>().letterLabel.text = Values.getKeyboard()[i];
        }
        PanelPause.SetActiveRecursively(true);
        TweenAlpha ta = PanelPause.GetComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.duration = 0.5f;
        // An empty callback makes sure the fade-in triggers nothing, since UnPauseGame sets a
        // callback on the same tween.
        ta.callWhenFinished = String.Empty;
        ta.Reset();
        ta.enabled = true;
    }
    
    /// <summary>
    /// Resumes from the pause menu: restores the time scale, fades the pause panel out and, when
    /// the fade ends, calls showgamegrid, which brings the game panel back. ontransition stays set
    /// until setpausefalse runs at the end of that chain.
    /// </summary>
    public void UnPauseGame()
    {
        ontransition = true;
        ManagerVars.Instance.hidePub();
        ManagerVars.Instance.changeDefaultPub(2);
        if (Values.shouldHidePub() == false)
        {
            ManagerVars.Instance.showPub();
        }
        Time.timeScale = 1;
        TweenAlpha ta = PanelPause.GetComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        ta.duration = 0.5f;
        // The receiver is the main camera object; showgamegrid is a method of this class and is
        // reached when this component sits on that object.
        ta.eventReceiver = Camera.main.gameObject;
        ta.callWhenFinished = "showgamegrid";
        ta.Reset();
        ta.enabled = true;
    }
    
    /// <summary>
    /// Handles Escape. On the results panel it is forwarded to GoodJob. Otherwise, when no
    /// transition is running, it resumes from pause or starts the hide animation that leads to the
    /// pause menu.
    /// </summary>
    public void backButton()
    {
        // onGoodJob stays true while the results show, so this forwarding happens before the early
        // return below.
        if (onGoodJob == true && isPlaying == true)
        {
            Camera.main.GetComponent<GoodJob>().backButtonClicked();
        }
        if (isPlaying == false || ontransition == true)
        {
            return;
        }
        if (onPause == true)
        {
            UnPauseGame();
        }
        else
        {
            hideGamePanel();
        }
    }

    /// <summary>
    /// Sets the flag that makes Update ignore Escape and hides the banner.
    /// </summary>
    private void MMUSIAListOpen()
    {
        ManagerVars.Instance.hidePub();
        mmusiaIsOpen = true;
    }

    /// <summary>
    /// Clears the flag again; the banner comes back only during play.
    /// </summary>
    private void MMUSIAListClose()
    {
        if (isPlaying == true)
        {
            Debug.Log("MMUSIAListClose GameCamera");
            ManagerVars.Instance.showPub();
        }
        mmusiaIsOpen = false;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mmusiaIsOpen == true)
            {
                return;
            }
            backButton();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space shows the score popup in its not-found form, using the current totals.
            showScorePopup(0, false);
        }
        // While blocked, a cell whose pressedDefine flag is raised opens the definition of
        // wordAct; clearing the flag makes each tap open it only once.
        if (blocked == true)
        {
            for (int i = 0; i < GameGrid.transform.childCount; ++i)
            {
                if (GameGrid.transform.GetChild(i).GetComponent<KeyScript>().pressedDefine == true)
                {
                    Values.showDef(wordAct);
                    GameGrid.transform.GetChild(i).GetComponent<KeyScript>().pressedDefine = false;
                }
            }
        }

        if (isPlaying == false) { return; }

        // The check waits until the last typed letter's scale tween has stopped, so the result
        // marks are not drawn over a letter that is still animating.
        if (shouldBuildWordFromLine == true && GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().letterLabel.GetComponent<TweenScale>().enabled == false)
        {
            nextLine();
            shouldBuildWordFromLine = false;
        }
    }

    /// <summary>
    /// Called when the help button's slide-in ends; it brings the label to z -68 so it draws in
    /// front.
    /// </summary>
    private void changeHelpLabelZ()
    {
        tempHelp.transform.FindChild("Label").transform.localPosition = new Vector3(0, 0, -68);
    }

    /// <summary>
    /// Runs the frame-based timers: the help button delay, the Arcade bubble rolls and the time
    /// attack countdown. None of them run when not playing or on the results panel.
    /// </summary>
    private void LateUpdate()
    {
        if (isPlaying == false || onGoodJob == true) { return; }
        propositionTimer += Time.deltaTime;
        // The help button slides in once 30 seconds pass without a checked row. It does not appear
        // in tutorials or time attack, nor when one is already up or help was used on this word.
        if (propositionTimer >= canHelpPlayer && helpButtonActivated == false && helpUseOnWord == false && TimeAttackActivated == false)
        {
            if ((Values.GameModeSelected == Values.enumGameMode.Classic && Values.showTuto == false) ||
                (Values.GameModeSelected == Values.enumGameMode.Arcade && Values.showTutoArcade == false))
            {
                tempHelp = NGUITools.AddChild(PanelGame, prefabHelp);
                helpButtonActivated = true;
                tempHelp.GetComponent<UIButtonMessage>().target = Camera.main.gameObject;
                tempHelp.GetComponent<UIButtonMessage>().functionName = "helpButtonClicked";
                TweenPosition tp = tempHelp.GetComponent<TweenPosition>();
                tp.from = new Vector3(0, -400, 3);
                tp.to = new Vector3(0, -230, 3);
                tp.duration = 0.5f;
                tp.method = UITweener.Method.EaseInOut;
                tp.eventReceiver = Camera.main.gameObject;
                tp.callWhenFinished = "changeHelpLabelZ";
                tp.Reset();
                tp.enabled = true;
            }
        }
        // Bubble rolls run only in Arcade outside its tutorial and stop during time attack;
        // bubbleTimer keeps its value while paused by these conditions.
        if (Values.showTutoArcade == false && Values.GameModeSelected == Values.enumGameMode.Arcade && TimeAttackActivated == false)
        {
            bubbleTimer += Time.deltaTime;
            if (bubbleTimer >= secondBeforeFirstBubble)
            {
                // A roll is tried once per whole second divisible by tryToPopBubble. The flag set
                // here is cleared in the next second that is not divisible, so one roll happens
                // per even second.
                if ((int)bubbleTimer % tryToPopBubble == 0 && triedAtThisSecond == false)
                {
                    triedAtThisSecond = true;
                    System.Random rnd = new System.Random();
                    // A roll succeeds when Next(30) returns one chosen value out of 30, a 1 in 30
                    // chance per try.
                    if (rnd.Next(30) == 27)
                    {
                        if (allPopTimers == null)
                        {
                            allPopTimers = new List<int>();
                        }
                        // averagePopTime is the mean of the pop times so far and is not read afterwards.
                        allPopTimers.Add((int)bubbleTimer);
                        int averagePopTime = 0;
                        for (int i = 0; i < allPopTimers.Count; ++i)
                        {
                            averagePopTime += allPopTimers[i];
                        }
                        averagePopTime /= allPopTimers.Count;
                        // After a bubble, the full secondBeforeFirstBubble wait starts again
                        // before the next roll.
                        bubbleTimer = 0;
                        // If the bonus stone is out, it is slid away first and the bubble follows
                        // after 1.5 seconds, the length of the stone's slide.
                        if (BonusVisible == true)
                        {
                            HideBonusButtons();
                            StartCoroutine("showrandomAfterTween");
                        }
                        else
                        {
                            LaunchBubble();
                        }
                    }
                }
                else if ((int)bubbleTimer % tryToPopBubble != 0)
                {
                    triedAtThisSecond = false;
                }
            }
        }
        // Counts down the current row. When time runs out the row is burned like the complication
        // malus, unless it is already full and waiting for its check.
        if (TimeAttackActivated == true)
        {
            timer -= Time.deltaTime;
            updateTimerAffichage();
            if (timer < 0)
            {
                if (shouldBuildWordFromLine == false)
                {
                    complication(true);
                }
                // Resets the countdown and stops the label effects. Clearing callWhenFinished
                // breaks the up and down scale chain started by tweenLabel5 or tweenLabel2.
                timer = 20;
                labelTimer.GetComponent<TweenScale>().callWhenFinished = String.Empty;
                labelTimer.GetComponent<TweenColor>().enabled = false;
                labelTimer.color = new Color(0, 0, 0);
                tweenningLabel2 = false;
                tweenningLabel5 = false;
            }
        }
    }

    /// <summary>
    /// Above 6 s the label is plain. From 6 s down to 3 s it pulses slowly. At 3 s and below it
    /// pulses fast and flashes red. The flags start each pulse loop only once.
    /// </summary>
    private void updateTimerAffichage()
    {
        if (timer <= 6f && timer > 3f && tweenningLabel5 == false)
        {
            tweenningLabel5 = true;
            tweenLabel5();
        }
        else if (timer <= 3f && tweenningLabel2 == false)
        {
            tweenningLabel5 = false;
            tweenningLabel2 = true;
            tweenLabel2();
        }
        labelTimer.text = floatToTime(timer);
    }

    /// <summary>
    /// Grows the timer label from 40 to 60 over 0.5 seconds. Its finish callback is
    /// tweenLabel5Down, which names this method back, so the two alternate until the callback is
    /// cleared.
    /// </summary>
    private void tweenLabel5()
    {
        TweenScale ts = labelTimer.GetComponent<TweenScale>();
        ts.from = new Vector3(40, 40, 1);
        ts.to = new Vector3(60, 60, 1);
        ts.duration = 0.5f;
        ts.callWhenFinished = "tweenLabel5Down";
        ts.method = UITweener.Method.EaseInOut;
        ts.Reset();
        ts.enabled = true;
    }

    private void tweenLabel5Down()
    {
        TweenScale ts = labelTimer.GetComponent<TweenScale>();
        ts.from = new Vector3(60, 60, 1);
        ts.to = new Vector3(40, 40, 1);
        ts.duration = 0.5f;
        ts.callWhenFinished = "tweenLabel5";
        ts.method = UITweener.Method.EaseInOut;
        ts.Reset();
        ts.enabled = true;
    }

    /// <summary>
    /// Faster pulse of 0.25 seconds per half, chained with tweenLabel2Down the same way, plus a
    /// colour tween that ping-pongs from the label's current colour.
    /// </summary>
    private void tweenLabel2()
    {
        TweenScale ts = labelTimer.GetComponent<TweenScale>();
        ts.from = new Vector3(40, 40, 1);
        ts.to = new Vector3(60, 60, 1);
        ts.duration = 0.25f;
        ts.callWhenFinished = "tweenLabel2Down";
        ts.method = UITweener.Method.EaseInOut;
        ts.Reset();
        ts.enabled = true;
        TweenColor tc = labelTimer.GetComponent<TweenColor>();
        tc.from = labelTimer.color;
        tc.to = new Color(255, 0, 0);
        tc.duration = 0.5f;
        tc.style = UITweener.Style.PingPong;
        tc.Reset();
        tc.enabled = true;
    }

    private void tweenLabel2Down()
    {
        TweenScale ts = labelTimer.GetComponent<TweenScale>();
        ts.from = new Vector3(60, 60, 1);
        ts.to = new Vector3(40, 40, 1);
        ts.duration = 0.25f;
        ts.callWhenFinished = "tweenLabel2";
        ts.method = UITweener.Method.EaseInOut;
        ts.Reset();
        ts.enabled = true;
    }

    /// <summary>
    /// Formats only the whole seconds left after removing whole minutes, padded to two digits: 7.8
    /// gives min 0 and sec 7, so "07"; 20 gives "20".
    /// </summary>
    private string floatToTime(float _timer)
    {
        int min = (int)_timer / 60;
        int sec = (int)(_timer - (min * 60));
        string _sec = sec.ToString();
        if (sec < 10)
        {
            _sec = "0" + _sec;
        }
        return _sec;
    }

    /// <summary>
    /// Toggles the bonus stone, except during the Arcade tutorial, where bonuses are opened by the
    /// tutorial steps instead.
    /// </summary>
    private void btn_All_clicked()
    {
        if (Values.showTutoArcade == true)
        {
            return;
        }
        SoundManager.Instance.playSound(SoundType.buttonClick);
        if (BonusVisible == false)
        {
            // While the bubble is shown it is slid away first, and the stone follows after 1
            // second, the length of the bubble's slide-out.
            if (randomActivated == true)
            {
                sandfall();
                hideBubble();
                StartCoroutine("showBonusAfterTween");
            }
            else
            {
                ShowBonusButtons();
                sandfall();
            }
        }
        else
        {
            HideBonusButtons();
        }
    }

    /// <summary>
    /// Types one plain letter into the highlighted cell and moves the cursor. The letter is refused
    /// while a tutorial bonus click is awaited, while the grid is blocked or Vision shows, and
    /// while a full row waits for its check.
    /// </summary>
    public void AddLetter(String _letter)
    {
        if (waitforvision == true || waitforvanishclick == true || waitforlettremagiqueclick == true || waitforfinnish == true || waitforapparition == true) { return; }
        // In a tutorial, only the letter the script expects at this step and column is accepted;
        // any other key does nothing.
        if (Values.showTuto == true && Values.GameModeSelected == Values.enumGameMode.Classic && _letter.Equals(Values.getNakedLetter(Values.getTutoWordStep(tutoStep)[letterAct] + String.Empty)) == false)
        {
            return;
        }
        else if (Values.showTutoArcade == true && Values.GameModeSelected == Values.enumGameMode.Arcade && _letter.Equals(Values.getNakedLetter(Values.getTutoArcadeWordStep(tutoArcadeStep, tutoStep)[letterAct] + String.Empty)) == false)
        {
            return;
        }
        if (blocked == true || onVision == true)
        {
            return;
        }
        if (shouldBuildWordFromLine)
        {
            return;
        }
        SoundManager.Instance.playSound(SoundType.letterTapped);
        GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().setLetter(_letter);
        // alltyped keeps each letter once, so a repeated letter is not listed twice.
        if (alltyped.Contains(_letter) == false) { alltyped += _letter; }
        nextLetter();
        // In a tutorial the arrow then moves to the next expected key.
        if ((Values.showTuto == true && Values.GameModeSelected == Values.enumGameMode.Classic) ||
            (Values.showTutoArcade == true && Values.GameModeSelected == Values.enumGameMode.Arcade))
        {
            startTuto();
        }
    }

    /// <summary>
    /// Clears the cell before the cursor and steps back one column. The first column cannot be
    /// cleared, and nothing happens while a row waits for its check, during the Classic tutorial,
    /// or while the grid is blocked or Vision shows.
    /// </summary>
    public void removeLetter()
    {
        // The tap sound plays even when the removal is refused.
        SoundManager.Instance.playSound(SoundType.letterTapped);
        if (shouldBuildWordFromLine == true || blocked == true || Values.showTuto == true || onVision == true)
        {
            return;
        }
        if (letterAct > 0)
        {
            // Restores the normal background on the cell being left, then highlights the cell
            // stepped back to.
            GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().background.spriteName = "Grid_02";
            letterAct--;
            GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().setInvisible();
            GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().background.spriteName = "Grid_01";
            // If that position is already known, its hint letter is drawn again in the now empty
            // cell.
            if (letterFound[letterAct] == true)
            {
                GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().setLetterFound(wordAct[letterAct].ToString());
            }
        }
    }

    /// <summary>
    /// Advances the cursor. On the last column the cursor stays in place and the row is flagged for
    /// checking instead of moving to a next row here.
    /// </summary>
    private void nextLetter()
    {
        letterAct++;
        if (letterAct >= wordAct.Length)
        {
            letterAct--;
            shouldBuildWordFromLine = true;
        }
        else
        {
            GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().background.spriteName = "Grid_01";
        }
    }

    /// <summary>
    /// Checks the full current row through buildWordFromLine. A solved word may end a tutorial.
    /// Otherwise the guess moves up one row, the tutorial gets its next prompt, and the known
    /// letters are drawn as hints on the new row; after the last row the word fails.
    /// </summary>
    private void nextLine()
    {
        if (shouldBuildWordFromLine == true)
        {
            // A checked row earns a fresh 20 seconds, and the label effects are stopped as in
            // LateUpdate.
            if (TimeAttackActivated == true)
            {
                timer = 20;
                labelTimer.GetComponent<TweenScale>().callWhenFinished = String.Empty;
                labelTimer.GetComponent<TweenColor>().enabled = false;
                labelTimer.color = new Color(0, 0, 0);
                tweenningLabel2 = false;
                tweenningLabel5 = false;
            }
            propositionTimer = 0f;
            // Any shown help button leaves once a row is checked, so the 30 second delay starts
            // again.
            if (helpButtonActivated == true)
            {
                DestroyImmediate(tempHelp);
                helpButtonActivated = false;
            }
            // True only when every letter is placed; a valid but imperfect word and a rejected
            // word both return false and use up a row.
            if (buildWordFromLine() == true)
            {
                if (Values.showTuto == true && Values.GameModeSelected == Values.enumGameMode.Classic)
                {
                    tutoArrow.gameObject.SetActiveRecursively(false);
                    Values.showTuto = false;
                    Values.unlockArcade();
                    Values.savePlayersPref();
                }
                // tutoArcadeStep is already 3 here when the third tutorial word is solved, because
                // wordComplete increments it before its first yield, inside buildWordFromLine.
                if (Values.showTutoArcade == true && Values.GameModeSelected == Values.enumGameMode.Arcade && tutoArcadeStep == 3)
                {
                    tutoArrow.gameObject.SetActiveRecursively(false);
                    Values.showTutoArcade = false;
                    Values.savePlayersPref();
                }
            }
            else
            {
                // The next guess row starts at column 0.
                letterAct = 0;
                lineAct++;
                if (Values.showTuto == true && Values.GameModeSelected == Values.enumGameMode.Classic)
                {
                    tutoStep++;
                    tutoArrow.gameObject.SetActiveRecursively(false);
                    // The Classic tutorial explains the first two wrong rows with markers over the
                    // checked row and then stops showing them.
                    if (tutoStep < 3)
                    {
                        showPrefabTuto(false, 0);
                    }
                    else
                    {
                        tutoArrow.gameObject.SetActiveRecursively(false);
                    }
                }
                else if (Values.showTutoArcade == true && Values.GameModeSelected == Values.enumGameMode.Arcade)
                {
                    tutoStep++;
                    // Each Arcade tutorial word, after its first checked row, prompts one bonus:
                    // step 0 LettreMagique, step 1 Vision, step 2 Finnish.
                    if (tutoArcadeStep == 0)
                    {
                        tutoArrow.gameObject.SetActiveRecursively(false);
                        StartCoroutine(highlightLettreMagiqueBonus());
                    }
                    else if (tutoArcadeStep == 1)
                    {
                        tutoArrow.gameObject.SetActiveRecursively(false);
                        highlightVisionBonus();
                    }
                    else if (tutoArcadeStep == 2)
                    {
                        tutoArrow.gameObject.SetActiveRecursively(false);
                        highlightFinnishBonus();
                    }
                }
                // With 6 rows, reaching lineAct 6 means all rows are spent; the grid is blocked
                // and wordFailed ends the word.
                if (lineAct >= nbLines)
                {
                    blocked = true;
                    hideBubble();
                    randomActivated = false;
                    StartCoroutine(wordFailed());
                }
                else
                {
                    GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().background.spriteName = "Grid_01";
                    // Reads as (not Classic tutorial) or Arcade, so the Classic tutorial rows get
                    // no hint letters.
                    if (Values.showTuto == false && Values.GameModeSelected == Values.enumGameMode.Classic || Values.GameModeSelected == Values.enumGameMode.Arcade)
                    {
                        for (int i = 0; i < wordAct.Length; ++i)
                        {
                            if (letterFound[i] == true)
                            {
                                GameGrid.transform.GetChild(getHighlightIndex()+ i).GetComponent<KeyScript>().setLetterFound(wordAct[i].ToString());
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads the typed row from the grid and decides whether it is accepted. An accepted row marks
    /// each letter as placed or misplaced on the grid and keyboard and returns true only when all
    /// letters are placed, starting wordComplete. A rejected row is marked removed and returns
    /// false.
    /// </summary>
    private bool buildWordFromLine()
    {
        string act = String.Empty;
        int nb_found = 0;
        // Start index of the current row; lineAct 1 with 6 rows and 5 letters gives 20.
        int index = (nbLines - 1 - lineAct) * wordAct.Length;
        String typedWord = String.Empty;
        bool[] foundlocal = new bool[wordAct.Length];
        for (int i = 0; i < wordAct.Length; ++i)
        {
            typedWord += GameGrid.transform.GetChild(index + i).GetComponent<KeyScript>().letterLabel.text;
        }
        // Kid and Easy accept any letters. Normal and Hard accept only a word found by
        // Loader.isInBloom or the answer itself.
        if (Values.DifficultySelected == Values.enumDifficulty.Kid || Values.DifficultySelected == Values.enumDifficulty.Easy || Loader.isInBloom(typedWord) == true || typedWord == wordAct)
        {
            String already_ok = String.Empty;
            for (int i = 0; i < wordAct.Length; ++i)
            {
                // First pass: a cell is placed when it holds the answer's letter at that position,
                // compared both plain and accented, and its text is then replaced with the
                // accented form.
                act = GameGrid.transform.GetChild(index).GetComponent<KeyScript>().letterLabel.text;
                if (act == Values.getNakedLetter(wordAct[i].ToString()) || act == wordAct[i].ToString())
                {
                    SoundManager.Instance.playSound(SoundType.letterfound);
                    letterFound[i] = true;
                    foundlocal[i] = true;
                    KeyboardGrid.GetComponent<ClavierScript>().found(act);
                    nb_found++;
                    GameGrid.transform.GetChild(index).GetComponent<KeyScript>().changeText(wordAct[i].ToString());
                    GameGrid.transform.GetChild(index).GetComponent<KeyScript>().setPlaced();
                    already_ok += act;
                    // Letters that appear more than once in the answer tell the keyboard how many
                    // times they occur.
                    if (Values.numberOfCharInString(act, wordAct) > 1)
                    {
                        KeyboardGrid.GetComponent<ClavierScript>().setDouble(act, Values.numberOfCharInString(act, wordAct));
                    }
                }
                index++;
            }
            // Second pass over the same row, for cells not placed in the first pass.
            index = (nbLines - 1 - lineAct) * wordAct.Length;
            bool markedAlmost = false;
            for (int i = 0; i < wordAct.Length; ++i)
            {
                act = GameGrid.transform.GetChild(index).GetComponent<KeyScript>().letterLabel.text;
                // markedAlmost stops the search at the first match, so each typed cell is marked
                // misplaced at most once.
                for (int j = 0; j < wordAct.Length && markedAlmost == false; ++j)
                {
                    if (foundlocal[i] == false)
                    {
                        // A cell is misplaced only while the answer still has more of that letter
                        // than already_ok counted. For answer "lapin" and row "llama": l is
                        // placed, the second l finds the l count already used up, the first a is
                        // misplaced and the last a is not.
                        if (act.Equals(Values.getNakedLetter(wordAct[j].ToString())) == true && Values.numberOfCharInString(act, wordAct) > Values.numberOfCharInString(act, already_ok))
                        {
                            GameGrid.transform.GetChild(index).GetComponent<KeyScript>().setAlmost();
                            KeyboardGrid.GetComponent<ClavierScript>().almostFound(act);
                            already_ok += act;
                            markedAlmost = true;
                            if (Values.numberOfCharInString(act, wordAct) > 1)
                            {
                                KeyboardGrid.GetComponent<ClavierScript>().setDouble(act, Values.numberOfCharInString(act, wordAct));
                            }
                        }
                    }
                }
                markedAlmost = false;
                index++;
            }
            // Only a full match ends the word. The grid is blocked and every cell of the row can
            // then open the definition.
            if (nb_found == wordAct.Length)
            {
                blocked = true;
                index = (nbLines - 1 - lineAct) * wordAct.Length;
                for (int i = 0; i < wordAct.Length; ++i)
                {
                    GameGrid.transform.GetChild(index).GetComponent<KeyScript>().canDefine = true;
                    index++;
                }
                StartCoroutine(wordComplete());
                return true;
            }
        }
        else
        {
            // Rejected rows report the typed text to tracking, play the bad sound and mark every
            // cell removed.
            PluginScript.Instance.track("MauvaisMot/" + Values.langueSelected + "/" + typedWord);
            SoundManager.Instance.playSound(SoundType.wordBad);
            index = (nbLines - 1 - lineAct) * wordAct.Length;
            for (int i = 0; i < wordAct.Length; ++i)
            {
                GameGrid.transform.GetChild(index).GetComponent<KeyScript>().setRemoved();
                index++;
            }
        }
        return false;
    }

    /// <summary>
    /// Ends a solved word. The score is recorded before the popup so the popup includes it. After
    /// the 3.5 second popup, the queue advances, achievements are checked and the next word is set
    /// up. In the Arcade tutorial the arrow returns after 0.3 seconds.
    /// </summary>
    private IEnumerator wordComplete()
    {
        hideBubble();
        keyboardTimer.SetActive(false);
        randomActivated = false;
        // Counts tutorial words even outside the tutorial; realStart resets it.
        tutoArcadeStep++;
        tutoStep = 0;
        Values.updateWordCompleted();
        SoundManager.Instance.playSound(SoundType.wordFound);
        tutoArrow.gameObject.SetActive(false);
        updateScore();
        showScorePopup(1, true);
        // Matches the popup's 3.5 second display; the grid stays blocked until then.
        yield return new WaitForSeconds(3.5f);
        blocked = false;
        wordsFound.Add(nextWords[0]);
        nextWords.RemoveAt(0);
        wordAct = nextWords[0];
        updateBackground();
        // Achievements for solving on the first row or on the last row; with 6 rows, the last is
        // lineAct 5.
        if (lineAct == 0)
        {
            PluginScript.Instance.submitAchievement(21);
        }
        else if (lineAct == nbLines - 1)
        {
            PluginScript.Instance.submitAchievement(22);//Presque
        }
        if (TimeAttackActivated == true)
        {
            PluginScript.Instance.submitAchievement(23);//Time attack
        }
        if (onreverse == true)
        {
            PluginScript.Instance.submitAchievement(24);//reverse
        }
        if (voleurUsed == true)
        {
            PluginScript.Instance.submitAchievement(25);//voleur
        }
        // Difference from the snapshot taken in newWord: a snapshot of 4 and a count of 7 give 3
        // bonuses, enough for the three-bonus achievement.
        bonusUsedOnThisWord = bonusUsed - bonusUsedOnThisWord;
        if (bonusUsedOnThisWord >= 3)
        {
            PluginScript.Instance.submitAchievement(31);//3 bonus
        }
        if (Values.GameModeSelected == Values.enumGameMode.Classic)
        {
            nbWordsDiscovered[0]++;
            if (nbWordsDiscovered[0] >= 5)
            {
                PluginScript.Instance.submitAchievement(6);//5 mots
            }
            if (nbWordsDiscovered[0] >= 20)
            {
                PluginScript.Instance.submitAchievement(7);//20 mots
            }
            if (nbWordsDiscovered[0] >= 50)
            {
                PluginScript.Instance.submitAchievement(8);//50 mots
            }
            newWord();
        }
        else if (Values.GameModeSelected == Values.enumGameMode.Arcade)
        {
            // Counts the word in the slot for lives lost, so 3 lives left counts in slot 0 and 1
            // life left in slot 2.
            nbWordsDiscovered[3-lifePoints]++;
            int totalW = nbWordsDiscovered[0] + nbWordsDiscovered[1] + nbWordsDiscovered[2];
            if (totalW >= 5)
            {
                PluginScript.Instance.submitAchievement(9);//5 mots
            }
            if (totalW >= 20)
            {
                PluginScript.Instance.submitAchievement(10);//20 mots
            }
            if (totalW >= 50)
            {
                PluginScript.Instance.submitAchievement(11);//50 mots
            }
            newWord();
            if (Values.showTutoArcade == true && tutoArcadeStep != 0)
            {
                StartCoroutine(waitforstarttuto());
            }
        }
    }

    /// <summary>
    /// Adds the solved word's points: the difficulty's base value times Values.scoreProp at the
    /// number of failed rows, with index 0 for a first-try solve. It also records that row index in
    /// propositions.
    /// </summary>
    private void updateScore()
    {
        switch (Values.DifficultySelected)
        {
            case Values.enumDifficulty.Kid:
                scoreWords.Add(Values.scoreKid * Values.scoreProp[lineAct]);
                break;
            case Values.enumDifficulty.Easy:
                scoreWords.Add(Values.scoreEasy * Values.scoreProp[lineAct]);
                break;
            case Values.enumDifficulty.Normal:
                scoreWords.Add(Values.scoreNormal * Values.scoreProp[lineAct]);
                break;
            case Values.enumDifficulty.Hard:
                scoreWords.Add(Values.scoreHard * Values.scoreProp[lineAct]);
                break;
        }
        propositions.Add(lineAct);
    }

    private void updateBackground()
    {
        int totalFound = 0;
        for (int i = 0; i < nbWordsDiscovered.Length; ++i)
        {
            totalFound += nbWordsDiscovered[i];
        }
    }

    /// <summary>
    /// Ends a failed word: writes the answer into the top grid row, the row used by the last guess,
    /// and shows the not-found popup. In Arcade it drops a heart. After 3.5 seconds Classic ends
    /// the game and Arcade moves on through loseLifePoint.
    /// </summary>
    private IEnumerator wordFailed()
    {
        keyboardTimer.SetActive(false);
        SoundManager.Instance.playSound(SoundType.wordNotFound);
        // Cells 0 to length - 1 are the top row; they get the accented answer and can open the
        // definition.
        for (int i = 0; i < wordAct.Length; ++i)
        {
            GameGrid.transform.GetChild(i).GetComponent<KeyScript>().setLetter(wordAct[i] + String.Empty);
            GameGrid.transform.GetChild(i).GetComponent<KeyScript>().setPlaced();
            GameGrid.transform.GetChild(i).GetComponent<KeyScript>().canDefine = true;
        }
        showScorePopup(0, false);
        if (Values.GameModeSelected == Values.enumGameMode.Arcade)
        {
            // Lowers lifePoints right away, so loseLifePoint later sees the new count.
            animLifeLose();
        }
        yield return new WaitForSeconds(3.5f);
        blocked = false;
        // Classic has no lives, so one failed word ends the game; the achievement is given when no
        // bubble was used all game.
        if (Values.GameModeSelected == Values.enumGameMode.Classic)
        {
            SoundManager.Instance.playSecondSound(SoundType.goodJob);
            onGoodJob = true;
            if (randomUsed == false)
            {
                PluginScript.Instance.submitAchievement(16);
            }
            IncrementalPusher.Instance.RequestPushAllNow();
            hideGamePanel();
        }
        else if (Values.GameModeSelected == Values.enumGameMode.Arcade)
        {
            //lose life points. onlyarcade
            loseLifePoint();
        }
    }

    /// <summary>
    /// With lives left, the failed word is moved off the queue and the next one starts. At zero
    /// lives the game ends the same way a Classic failure does, and hidegamegrid plays the end
    /// sound.
    /// </summary>
    private void loseLifePoint()
    {
        if (lifePoints > 0)
        {
            wordsFound.Add(nextWords[0]);
            nextWords.RemoveAt(0);
            wordAct = nextWords[0];
            newWord();
        }
        else if (lifePoints <= 0)
        {
            onGoodJob = true;
            if (randomUsed == false)
            {
                PluginScript.Instance.submitAchievement(16);
            }
            IncrementalPusher.Instance.RequestPushAllNow();
            hideGamePanel();
        }
    }

    /// <summary>
    /// Decrements lifePoints first so it indexes the heart just lost: 3 lives going to 2 animates
    /// heart 2, the rightmost. The heart drops 300 units over 1 second while fading over 0.9
    /// seconds, then destroyLife hides it.
    /// </summary>
    private void animLifeLose()
    {
        lifePoints--;
        TweenPosition tp = livePointsSprite[lifePoints].GetComponent<TweenPosition>();
        tp.from = livePointsSprite[lifePoints].transform.localPosition;
        tp.to = new Vector3(livePointsSprite[lifePoints].transform.localPosition.x, livePointsSprite[lifePoints].transform.localPosition.y - 300, livePointsSprite[lifePoints].transform.localPosition.z);
        tp.duration = 1f;
        tp.eventReceiver = Camera.main.gameObject;
        tp.callWhenFinished = "destroyLife";
        tp.Reset();
        tp.enabled = true;
        TweenAlpha ta = livePointsSprite[lifePoints].GetComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        ta.duration = 0.9f;
        ta.Reset();
        ta.enabled = true;
    }

    /// <summary>
    /// Uses the already lowered lifePoints, which is the index of the heart that just dropped.
    /// </summary>
    private void destroyLife()
    {
        livePointsSprite[lifePoints].gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the counters, activates all five bonus buttons and slides the stone down to y 275
    /// without ads or 200 with them over 1.5 seconds. BonusVisible is set at once, not when the
    /// slide ends.
    /// </summary>
    private void ShowBonusButtons()
    {
        SoundManager.Instance.playSound(SoundType.stoneMoving);
        updateBonusLabel();
        btn_LettreMagique.gameObject.SetActiveRecursively(true);
        btn_Apparition.gameObject.SetActiveRecursively(true);
        btn_Finnish.gameObject.SetActiveRecursively(true);
        btn_Vanish.gameObject.SetActiveRecursively(true);
        btn_Vision.gameObject.SetActiveRecursively(true);
        TweenPosition tp = bonus_stone.GetComponent<TweenPosition>();
        tp.from = bonus_stone.transform.localPosition;
        if (Values.shouldHidePub() == true)
        {
            tp.to = new Vector3(0, 275, 70);
        }
        else
        {
            tp.to = new Vector3(0, 200, 70);
        }
        tp.duration = 1.5f;
        tp.method = UITweener.Method.EaseOut;
        tp.callWhenFinished = String.Empty;
        tp.Reset();
        tp.enabled = true;
        BonusVisible = true;
    }

    /// <summary>
    /// Called at the end of the stone's slide-out so the buttons stay visible while they move.
    /// </summary>
    private void HideAfterTween()
    {
        btn_LettreMagique.gameObject.SetActiveRecursively(false);
        btn_Apparition.gameObject.SetActiveRecursively(false);
        btn_Finnish.gameObject.SetActiveRecursively(false);
        btn_Vanish.gameObject.SetActiveRecursively(false);
        btn_Vision.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Slides the stone back to y 380 over 1.5 seconds, then HideAfterTween turns the buttons off.
    /// </summary>
    private void HideBonusButtons()
    {
        SoundManager.Instance.playSound(SoundType.stoneMoving);
        TweenPosition tp = bonus_stone.GetComponent<TweenPosition>();
        tp.to = new Vector3(0, 380, 70);
        tp.from = bonus_stone.transform.localPosition;
        tp.duration = 1.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.callWhenFinished = "HideAfterTween";
        tp.Reset();
        tp.enabled = true;
        BonusVisible = false;
    }

    /// <summary>
    /// Waits 1 second, the length of the bubble's slide-out, before bringing the stone in.
    /// </summary>
    private IEnumerator showBonusAfterTween()
    {
        yield return new WaitForSeconds(1);
        ShowBonusButtons();
    }

    /// <summary>
    /// Waits 1.5 seconds, the length of the stone's slide-out, before bringing the bubble in.
    /// </summary>
    private IEnumerator showrandomAfterTween()
    {
        yield return new WaitForSeconds(1.5f);
        LaunchBubble();
    }

    /// <summary>
    /// Grid child under the cursor. Rows are stored from the top, so guess row lineAct sits at row
    /// nbLines - 1 - lineAct: with 6 rows, 5 letters, lineAct 0 and letterAct 2, that is 5 * 5 + 2
    /// = 27.
    /// </summary>
    private int getHighlightIndex()
    {
        return (((nbLines - 1) - lineAct) * wordAct.Length) + letterAct;
    }

    /// <summary>
    /// Starts a new game from the results panel; realStart reshows the game panel before the
    /// results panel is turned off.
    /// </summary>
    public void replay()
    {
        PluginScript.Instance.track("GoodJob/Replay");
        realStart();
        PanelGoodJob.SetActiveRecursively(false);
    }

    public void hideButtonsBonus()
    {
        btn_LettreMagique.SetActiveRecursively(false);
        btn_Apparition.SetActiveRecursively(false);
        btn_Finnish.SetActiveRecursively(false);
        btn_Vanish.SetActiveRecursively(false);
        btn_Vision.SetActiveRecursively(false);
    }

    /// <summary>
    /// Reveals the leftmost unknown letter of the word on the grid and keyboard, using one stored
    /// charge unless it comes from the bubble. In the Arcade tutorial it works only when that step
    /// is waiting for it, and then shows a marker on the revealed cell.
    /// </summary>
    public void LettreMagique(bool fromBubble)
    {
        if (Values.showTutoArcade == true && waitforlettremagiqueclick == false) { return; }
        // removeLetter does nothing while Vision shows or the row is locked or waits to be checked,
        // so the letters typed on the last row could not be cleared below.
        if (lineAct == nbLines - 1 && letterAct > 0 && (onVision == true || blocked == true || shouldBuildWordFromLine == true)) { return; }
        // With no charges and not from the bubble, nothing happens and nothing is counted.
        if (Values.nbLettreMagique >= 1 || fromBubble == true)
        {
            int revealedIndex = 0;
            bonusUsed++;
            SoundManager.Instance.playSound(SoundType.useBonus);
            if (fromBubble == false)
            {
                Values.nbLettreMagique--;
                ManagerVars.instance.pushToCloud();
                Values.updateMagicLetter();
                PluginScript.Instance.track("InGame/UseBonus/LettreMagique");
            }
            else
            {
                PluginScript.Instance.track("InGame/Bubble/LettreMagique");
            }
            updateBonusLabel();
            // On the last row the typed letters are cleared first, so letterAct is 0 and the hint
            // below always lands in the current row instead of a row above the grid.
            if (lineAct == nbLines - 1)
            {
                while (letterAct > 0)
                {
                    removeLetter();
                }
            }
            // The loop returns after the first unknown position, so each use reveals one letter;
            // when all letters are known the charge is still spent with no reveal.
            for (int i = 0; i < wordAct.Length; ++i)
            {
                if (letterFound[i] == false)
                {
                    revealedIndex = i;
                    letterFound[i] = true;
                    KeyboardGrid.GetComponent<ClavierScript>().found(Values.getNakedLetter(wordAct[i].ToString()));
                    int index = (nbLines - 1 - lineAct) * wordAct.Length + i;
                    // If the cursor is already past this position, the hint goes into the same
                    // column of the next row up, so it does not overwrite a typed letter; the next
                    // row is drawn with every known letter anyway.
                    if (letterAct > i)
                    {
                        index -= wordAct.Length;
                    }
                    GameGrid.transform.GetChild(index).GetComponent<KeyScript>().setLetterFound(wordAct[i].ToString());
                    // The tutorial marker is shown on the revealed cell, and hidePrefab then leads
                    // to the Vanish prompt.
                    if (waitforlettremagiqueclick == true)
                    {
                        waitforlettremagiqueclick = false;
                        tutoArrow.gameObject.SetActive(false);
                        showGoodPrefab(revealedIndex);
                    }
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Marks every still-unknown letter of the word as present on the keyboard, using one charge
    /// unless it comes from the bubble. Positions stay hidden.
    /// </summary>
    public void Apparition(bool fromBubble)
    {
        if (Values.nbApparition >= 1 || fromBubble == true)
        {
            bonusUsed++;
            SoundManager.Instance.playSound(SoundType.useBonus);
            if (fromBubble == false)
            {
                Values.nbApparition--;
                ManagerVars.instance.pushToCloud();
                Values.updateApparition();
                PluginScript.Instance.track("InGame/UseBonus/Apparition");
            }
            else
            {
                PluginScript.Instance.track("InGame/Bubble/Apparition");
            }
            updateBonusLabel();
            for (int i = 0; i < wordAct.Length; ++i)
            {
                if (letterFound[i] == false)
                {
                    KeyboardGrid.GetComponent<ClavierScript>().almostFound(Values.getNakedLetter(wordAct[i].ToString()));
                }
            }
            // In the Arcade tutorial it then points out the marked keys and moves the script on.
            if (waitforapparition == true)
            {
                waitforapparition = false;
                tutoStep++;
                showPrefabTuto(true, 0);
                tutoArrow.gameObject.SetActiveRecursively(false);
            }
        }
    }
    /// <summary>
    /// Clears the typed letters and draws every letter of the answer as a hint in the current row,
    /// using one charge unless it comes from the bubble. letterAct stays at 0, so the row still has
    /// to be typed and checked.
    /// </summary>
    public void Finnish(bool fromBubble)
    {
        if (Values.showTutoArcade == true && waitforfinnish == false) { return; }
        // removeLetter does nothing while Vision shows or the row is locked or waits to be checked,
        // so the typed letters could not be cleared below.
        if (letterAct > 0 && (onVision == true || blocked == true || shouldBuildWordFromLine == true)) { return; }
        if (Values.nbFinnish >= 1 || fromBubble == true)
        {
            bonusUsed++;
            SoundManager.Instance.playSound(SoundType.useBonus);
            if (fromBubble == false)
            {
                Values.nbFinnish--;
                ManagerVars.instance.pushToCloud();
                Values.updateFinnish();
                PluginScript.Instance.track("InGame/UseBonus/Finnish");
            }
            else
            {
                PluginScript.Instance.track("InGame/Bubble/Finnish");
            }
            updateBonusLabel();
            // Clearing first makes sure every cell of the row shows a hint instead of a typed
            // letter.
            while (letterAct > 0)
            {
                removeLetter();
            }
            for (int i = 0; i < wordAct.Length; ++i)
            {
                KeyboardGrid.GetComponent<ClavierScript>().found(Values.getNakedLetter(wordAct[i].ToString()));
                int index = (nbLines - 1 - lineAct) * wordAct.Length + i;
                GameGrid.transform.GetChild(index).GetComponent<KeyScript>().setLetterFound(wordAct[i].ToString());
            }
            // ligneDecalle -1 makes showPrefabTuto mark the current row instead of the last
            // checked one.
            if (waitforfinnish == true)
            {
                waitforfinnish = false;
                tutoStep++;
                showPrefabTuto(false, -1);
                tutoArrow.gameObject.SetActiveRecursively(false);
            }
        }
    }
    /// <summary>
    /// Greys out eight keyboard letters that are not in the word and not yet removed, using one
    /// charge unless it comes from the bubble. In the Arcade tutorial it works only when that step
    /// waits for it and then leads to the Apparition prompt.
    /// </summary>
    public void Vanish(bool fromBubble)
    {
        if (Values.showTutoArcade == true && waitforvanishclick == false) { return; }
        if (Values.nbVanish >= 1 || fromBubble == true)
        {
            bonusUsed++;
            SoundManager.Instance.playSound(SoundType.useBonus);
            if (fromBubble == false)
            {
                Values.nbVanish--;
                ManagerVars.instance.pushToCloud();
                Values.updateVanish();
                PluginScript.Instance.track("InGame/UseBonus/Vanish");
            }
            else
            {
                PluginScript.Instance.track("InGame/Bubble/Vanish");
            }
            updateBonusLabel();
            // The two-per-word limit is checked after the charge and the label update above.
            if (vanishUsedForThisWord >= 2)
            {
                return;
            }
            vanishUsedForThisWord++;
            int nbDelete = 0;
            System.Random rnd = new System.Random();
            // Draws random keys until eight new ones are removed; entries equal to "#" and letters
            // of the word, compared in plain form, are skipped.
            while (nbDelete < 8)
            {
                int r = rnd.Next(Values.getKeyboard().Length);
                if (Values.getKeyboard()[r] != "#")
                {
                    bool inWord = false;
                    for (int i = 0; i < wordAct.Length; ++i)
                    {
                        if (Values.getNakedLetter(wordAct[i].ToString()) == Values.getKeyboard()[r])
                        {
                            inWord = true;
                        }
                    }
                    if (inWord == false)
                    {
                        if (KeyboardGrid.GetComponent<ClavierScript>().isRemoved(Values.getKeyboard()[r]) == false)
                        {
                            nbDelete++;
                            KeyboardGrid.GetComponent<ClavierScript>().remove(Values.getKeyboard()[r]);
                        }
                    }
                }
            }
            if (waitforvanishclick == true)
            {
                waitforvanishclick = false;
                tutoArrow.gameObject.SetActive(false);
                StartCoroutine(highlightApparition());
            }
        }
    }
    /// <summary>
    /// Shows a five second popup of six words that share the answer's length and first letter, one
    /// of them the answer, using one charge unless it comes from the bubble. Typing is refused
    /// until stopVision clears onVision.
    /// </summary>
    public void Vision(bool fromBubble)
    {
        if (Values.showTutoArcade == true && waitforvision == false) { return; }
        if (Values.nbVision >= 1 || fromBubble == true)
        {
            bonusUsed++;
            SoundManager.Instance.playSound(SoundType.useBonus);
            if (fromBubble == false)
            {
                Values.nbVision--;
                ManagerVars.instance.pushToCloud();
                Values.updateVision();
                PluginScript.Instance.track("InGame/UseBonus/Vision");
            }
            else
            {
                PluginScript.Instance.track("InGame/Bubble/Vision");
            }
            updateBonusLabel();
            String[] allW = Loader.getNwords(30, Values.DifficultySelected);
            List<String> goods = new List<String>();
            int nbGoods = 0;
            int wordIndex = 0;
            // The Arcade tutorial uses a fixed list of five words and skips the search and the
            // shuffle.
            if (Values.showTutoArcade == true)
            {
                allW = Values.getVisionTuto();
                for (int i = 0; i < 5; ++i)
                {
                    goods.Add(allW[i]);
                }
                nbGoods = 5;
            }
            // Scans batches of 30 words, fetching a new batch when one is used up, until five
            // candidates with the answer's length and first letter are found.
            while (nbGoods < 5)
            {
                if (allW[wordIndex].Length == wordAct.Length && allW[wordIndex][0].Equals(wordAct[0]) == true)
                {
                    nbGoods++;
                    goods.Add(allW[wordIndex]);
                }
                wordIndex++;
                if (wordIndex >= allW.Length)
                {
                    allW = Loader.getNwords(30, Values.DifficultySelected);
                    wordIndex = 0;
                }
            }
            // Adds the answer as a sixth entry, then swaps each of the first five places with a
            // random place from there to the end, so the answer can land anywhere.
            if (Values.showTutoArcade == false)
            {
                goods.Add(wordAct);
                for (int i = 0; i < 5; ++i)
                {
                    String swap = goods[i];
                    int pick = UnityEngine.Random.Range(i, goods.Count);
                    goods[i] = goods[pick];
                    goods[pick] = swap;
                }
            }
            VisionTemp = NGUITools.AddChild(PanelGame, popupPrefab);
            String visionText = String.Empty;
            foreach (String g in goods)
            {
                visionText += g + "\n";
            }
            tutoArrow.gameObject.SetActive(false);
            VisionTemp.GetComponent<PopupMessage>().setMessage(visionText);
            VisionTemp.GetComponent<PopupMessage>().setTimer(5);
            VisionTemp.GetComponent<PopupMessage>().setVisionSize();
            VisionTemp.GetComponent<PopupMessage>().show();
            // Started by name so the five second timer matches the popup's own timer set above.
            StartCoroutine("stopVision");
            onVision = true;
        }
    }

    /// <summary>
    /// After five seconds, typing is allowed again, and in the Arcade tutorial the arrow returns to
    /// the keyboard.
    /// </summary>
    private IEnumerator stopVision()
    {
        yield return new WaitForSeconds(5);
        onVision = false;
        waitforvision = false;
        if (Values.showTutoArcade == true)
        {
            startTuto();
        }
    }
    /// <summary>
    /// Malus: counts it, sets onreverse for the achievement in wordComplete and lets the keyboard
    /// reverse itself.
    /// </summary>
    public void reverse()
    {
        onreverse = true;
        malusUsed++;
        SoundManager.Instance.playSound(SoundType.useMalus);
        KeyboardGrid.GetComponent<ClavierScript>().reverse();
    }
    /// <summary>
    /// Burns the current row: marks its cells removed and moves to the next row with the known
    /// letters redrawn as hints. From the bubble it counts as a malus; from time attack it is
    /// silent.
    /// </summary>
    public void complication(bool fromTimeAttack)
    {
        if (fromTimeAttack == false)
        {
            malusUsed++;
            SoundManager.Instance.playSound(SoundType.useMalus);
            PluginScript.Instance.track("InGame/Bubble/Complication");
        }
        // Whatever was typed in the row is discarded without a check.
        for (int i = 0; i < wordAct.Length; ++i)
        {
            int index = (nbLines - 1 - lineAct) * wordAct.Length + i;
            GameGrid.transform.GetChild(index).GetComponent<KeyScript>().setRemoved();
        }
        lineAct++;
        letterAct = 0;
        // Burning the last row fails the word, the same as a wrong last guess: the grid is locked
        // until wordFailed ends.
        if (lineAct >= nbLines)
        {
            blocked = true;
            StartCoroutine(wordFailed());
        }
        else
        {
            // Same hint redraw and first-cell highlight as nextLine on a wrong row.
            for (int i = 0; i < wordAct.Length; ++i)
            {
                if (letterFound[i] == true)
                {
                    GameGrid.transform.GetChild(getHighlightIndex() + i).GetComponent<KeyScript>().setLetterFound(wordAct[i].ToString());
                }
            }
            GameGrid.transform.GetChild(getHighlightIndex()).GetComponent<KeyScript>().background.spriteName = "Grid_01";
        }
    }
    /// <summary>
    /// Malus: counts it and hands the answer to the keyboard's memory effect.
    /// </summary>
    public void Memory()
    {
        SoundManager.Instance.playSound(SoundType.useMalus);
        PluginScript.Instance.track("InGame/Bubble/Memory");
        malusUsed++;
        KeyboardGrid.GetComponent<ClavierScript>().StartMemory(wordAct);
    }

    /// <summary>
    /// Malus: covers the screen for two seconds and steals up to three letters the player has
    /// already typed or been shown. Stolen letters lose their known status in the word, return to
    /// normal on the keyboard and are marked stolen in every grid cell that shows them.
    /// </summary>
    public void Voleur()
    {
        voleurUsed = true;
        PluginScript.Instance.track("InGame/Bubble/Voleur");
        SoundManager.Instance.playSound(SoundType.useMalus);
        malusUsed++;
        blackTemp = NGUITools.AddChild(PanelGame, blackPrefab);
        blackTemp.transform.localPosition = new Vector3(0, 0, -100);
        int nbRemove = 0;
        int tries = 0;
        System.Random rnd = new System.Random();
        String stolenLetters = String.Empty;
        // Up to 30 random draws per stolen letter; tries resets after each success, so the loop
        // ends after three thefts or 30 misses in a row.
        for (; nbRemove < 3 && tries < 30; tries++)
        {
            int r = rnd.Next(Values.getKeyboard().Length);
            if (Values.getKeyboard()[r] != "#" && Values.getKeyboard()[r] != String.Empty && alltyped.Contains(Values.getKeyboard()[r]) == true)
            {
                stolenLetters += Values.getKeyboard()[r];
                // Removing the letter from alltyped keeps it from being drawn twice.
                alltyped = alltyped.Replace(Values.getKeyboard()[r], String.Empty);
                nbRemove++;
                tries = 0;
                // Every position of the word with that letter is forgotten, including the first
                // letter set in newWord.
                for (int i = 0; i < wordAct.Length; ++i)
                {
                    if (Values.getNakedLetter(wordAct[i].ToString()) == Values.getKeyboard()[r] && letterFound[i] == true)
                    {
                        letterFound[i] = false;
                    }
                }
            }
        }
        // Grid cells are compared in plain form, so accented cells lose their letter too.
        for (int i = 0; i < stolenLetters.Length; ++i)
        {
            KeyboardGrid.GetComponent<ClavierScript>().backToNormal(stolenLetters[i].ToString());
            for (int j = 0; j < GameGrid.transform.childCount; ++j)
            {
                if (Values.getNakedLetter(GameGrid.transform.GetChild(j).GetComponent<KeyScript>().getLetter()) == stolenLetters[i].ToString())
                {
                    GameGrid.transform.GetChild(j).GetComponent<KeyScript>().setStolen();
                }
            }
        }
        StartCoroutine("stopVoleur");
    }

    private IEnumerator stopVoleur()
    {
        yield return new WaitForSeconds(2);
        Destroy(blackTemp);
    }

    /// <summary>
    /// Malus: removes any help button and slides the timer panel up. TimeAttack starts the
    /// countdown when the slide ends, so the 20 seconds do not run during the animation.
    /// </summary>
    public void ShowTimeAttack()
    {
        if (tempHelp)
        {
            DestroyImmediate(tempHelp);
        }
        PluginScript.Instance.track("InGame/Bubble/TimeAttack");
        SoundManager.Instance.playSound(SoundType.useMalus);
        malusUsed++;
        keyboardTimer.SetActiveRecursively(true);
        labelTimer.gameObject.SetActiveRecursively(true);
        TweenPosition tp = keyboardTimer.GetComponent<TweenPosition>();
        tp.from = new Vector3(0, -400, 3);
        tp.to = new Vector3(0, -230, 3);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseInOut;
        tp.callWhenFinished = "TimeAttack";
        tp.Reset();
        tp.enabled = true;
        labelTimer.text = "20";
    }

    /// <summary>
    /// Brings the label forward and starts the countdown that LateUpdate runs.
    /// </summary>
    public void TimeAttack()
    {
        labelTimer.transform.localPosition = new Vector3(0, 0, -68);
        TimeAttackActivated = true;
        timer = 20;
    }

    /// <summary>
    /// Slides the bubble in, to y 270 without ads or 195 with them, with its icon hidden, and
    /// starts UpdateRandom.
    /// </summary>
    public void LaunchBubble()
    {
        randomItem.SetActive(true);
        randomSprite.gameObject.SetActive(false);
        TweenPosition tp = randomItem.GetComponent<TweenPosition>();
        tp.from = randomItem.transform.localPosition;
        if (Values.shouldHidePub() == true)
        {
            tp.to = new Vector3(0, 270, 70);
        }
        else
        {
            tp.to = new Vector3(0, 195, 70);
        }
        tp.duration = 1f;
        tp.method = UITweener.Method.EaseOut;
        tp.callWhenFinished = String.Empty;
        tp.Reset();
        tp.enabled = true;
        StartCoroutine("UpdateRandom");
    }

    /// <summary>
    /// Cycles the bubble's icon. The first call waits 1 second and records the start; later calls
    /// step every 0.07 seconds, each time picking a random choice different from the last and
    /// showing its icon. After 10 seconds the bubble leaves unused.
    /// </summary>
    public IEnumerator UpdateRandom()
    {
        float waitForRand = 0;
        // randomActivated is false only on the first call of a run, which is when the start time
        // is taken.
        if (randomActivated == true)
        {
            waitForRand = 0.07f;
        }
        else
        {
            waitForRand = 1f;
            randomBegin = Time.realtimeSinceStartup;
        }
        yield return new WaitForSeconds(waitForRand);
        randomActivated = true;
        randomSprite.gameObject.SetActive(true);
        int old = randomAct;
        System.Random rnd = new System.Random();
        // Redraws until the choice changes, so the same icon never shows twice in a row.
        while (old == randomAct)
        {
            randomAct = rnd.Next(10);
        }
        // The cycling sound starts only when the sound player is idle.
        if (SoundManager.Instance.isPlaying() == false)
        {
            SoundManager.Instance.playSound(SoundType.randomSound, 0);
        }
        switch (randomAct)
        {
            case 0:
                randomSprite.spriteName = "Icons_Random01";
                break;
            case 1:
                randomSprite.spriteName = "Icons_Random02";
                break;
            case 2:
                randomSprite.spriteName = "Icons_Random03";
                break;
            case 3:
                randomSprite.spriteName = "Icons_Random04";
                break;
            case 4:
                randomSprite.spriteName = "Icons_Random05";
                break;
            case 5:
                randomSprite.spriteName = "Icons_Random06";
                break;
            case 6:
                randomSprite.spriteName = "Icons_Random07";
                break;
            case 7:
                randomSprite.spriteName = "Icons_Random08";
                break;
            case 8:
                randomSprite.spriteName = "Icons_Random09";
                break;
            case 9:
                randomSprite.spriteName = "Icons_Random10";
                break;
        }
        // Elapsed time is measured with realtimeSinceStartup, which does not follow
        // Time.timeScale.
        if (Time.realtimeSinceStartup - randomBegin >= 10f)
        {
            hideBubble();
            Values.updateBubbleSaved();
        }
        else
        {
            StartCoroutine("UpdateRandom");
        }
    }

    /// <summary>
    /// Stops the icon cycling and its sound, clears the choice to -1 and slides the bubble up to y
    /// 380 over 1 second.
    /// </summary>
    public void hideBubble()
    {
        StopCoroutine("UpdateRandom");
        SoundManager.Instance.effect.Stop();
        randomActivated = false;
        randomAct = -1;
        randomSprite.gameObject.SetActive(false);
        TweenPosition tp = randomItem.GetComponent<TweenPosition>();
        tp.from = randomItem.transform.localPosition;
        tp.to = new Vector3(0, 380, 70);
        tp.duration = 1f;
        tp.method = UITweener.Method.EaseIn;
        tp.callWhenFinished = String.Empty;
        tp.Reset();
        tp.enabled = true;
    }

    /// <summary>
    /// Waits 1.5 seconds before showing the bonus stone.
    /// </summary>
    private IEnumerator showBonusButtonsAfterTween()
    {
        yield return new WaitForSeconds(1.5f);
        ShowBonusButtons();
    }

    /// <summary>
    /// Freezes the bubble on the icon shown at the tap and applies it after the pop sound.
    /// </summary>
    public void randomButtonClicked()
    {
        StopCoroutine("UpdateRandom");
        randomActivated = false;
        StartCoroutine("activateRandomBonus");
    }

    /// <summary>
    /// Applies the frozen choice after 1 second. Choices 0 to 4 are the five bonuses, given free
    /// with fromBubble true; 5 to 9 are the maluses. It then flashes the icon, marks the game as
    /// having used a bubble and hides the bubble.
    /// </summary>
    public IEnumerator activateRandomBonus()
    {
        SoundManager.Instance.playSound(SoundType.popBubble);
        yield return new WaitForSeconds(1f);
        switch (randomAct)
        {
            case 0:
                randomSprite.spriteName = "Icons_Random01";
                LettreMagique(true);
                break;
            case 1:
                randomSprite.spriteName = "Icons_Random02";
                Apparition(true);
                break;
            case 2:
                randomSprite.spriteName = "Icons_Random03";
                Finnish(true);
                break;
            case 3:
                randomSprite.spriteName = "Icons_Random04";
                Vanish(true);
                break;
            case 4:
                randomSprite.spriteName = "Icons_Random05";
                Vision(true);
                break;
            case 5:
                randomSprite.spriteName = "Icons_Random06";
                ShowTimeAttack();
                break;
            case 6:
                randomSprite.spriteName = "Icons_Random07";
                complication(false);
                break;
            case 7:
                randomSprite.spriteName = "Icons_Random08";
                Memory();
                break;
            case 8:
                randomSprite.spriteName = "Icons_Random09";
                reverse();
                break;
            case 9:
                randomSprite.spriteName = "Icons_Random10";
                Voleur();
                break;
        }
        // showLogo copies the icon set in the switch above.
        showLogo();
        randomUsed = true;
        Values.updateBubblePopped();
        hideBubble();
    }
    /// <summary>
    /// Flashes the applied bubble icon: it grows to scale 480 and alpha 0.6 in 0.5 seconds, then
    /// hideLogo shrinks and fades it over 1 second, and realHideLogo turns it off.
    /// </summary>
    public void showLogo()
    {
        spriteLogo.spriteName = randomSprite.spriteName;
        spriteLogo.gameObject.SetActive(true);
        TweenScale ts = spriteLogo.GetComponent<TweenScale>();
        ts.from = new Vector3(1, 1, 1);
        ts.to = new Vector3(480, 480, 1);
        ts.method = UITweener.Method.EaseInOut;
        ts.duration = 0.5f;
        ts.eventReceiver = Camera.main.gameObject;
        ts.callWhenFinished = "hideLogo";
        ts.Reset();
        ts.enabled = true;
        TweenAlpha ta = spriteLogo.GetComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 0.6f;
        ta.method = UITweener.Method.EaseInOut;
        ta.duration = 0.5f;
        ta.Reset();
        ta.enabled = true;
    }

    public void hideLogo()
    {
        TweenScale ts = spriteLogo.GetComponent<TweenScale>();
        ts.to = new Vector3(1, 1, 1);
        ts.from = new Vector3(480, 480, 1);
        ts.method = UITweener.Method.EaseInOut;
        ts.duration = 1f;
        ts.callWhenFinished = "realHideLogo";
        ts.Reset();
        ts.enabled = true;
        TweenAlpha ta = spriteLogo.GetComponent<TweenAlpha>();
        ta.to = 0;
        ta.from = 0.6f;
        ta.method = UITweener.Method.EaseInOut;
        ta.duration = 1f;
        ta.Reset();
        ta.enabled = true;
    }

    public void realHideLogo()
    {
        spriteLogo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the panels for a new game. The bonus buttons are turned off, the keyboard slides up
    /// from -509 to -254 and its background from -580 to -323, the HUD comes down to y 0, and the
    /// papyrus and every grid cell fade in.
    /// </summary>
    public void ShowForGameStart()
    {
        BonusVisible = false;
        PanelGoodJob.SetActiveRecursively(false);
        PanelPause.SetActiveRecursively(false);
        PanelGame.SetActiveRecursively(true);
        PanelGame.transform.localPosition = new Vector3(0, 0, 0);
        btn_Apparition.SetActiveRecursively(false);
        btn_Finnish.SetActiveRecursively(false);
        btn_LettreMagique.SetActiveRecursively(false);
        btn_Vanish.SetActiveRecursively(false);
        btn_Vision.SetActiveRecursively(false);
        labelTimer.gameObject.SetActiveRecursively(false);

        if (Values.showTuto == false)
        {
            tutoArrow.gameObject.SetActiveRecursively(false);
        }
        // The keyboard tween's end points are set before its background's, and both are enabled
        // together so they start on the same frame.
        TweenPosition tp = KeyboardGrid.GetComponent<TweenPosition>();
        tp.to = new Vector3(KeyboardGrid.transform.localPosition.x, -254, KeyboardGrid.transform.localPosition.z);
        tp.from = new Vector3(KeyboardGrid.transform.localPosition.x, -509, KeyboardGrid.transform.localPosition.z);
        tp.method = UITweener.Method.EaseInOut;
        tp.duration = 1f;
        tp.Reset();

        TweenPosition tp2 = keyboardBackground.GetComponent<TweenPosition>();
        tp2.to = new Vector3(keyboardBackground.transform.localPosition.x, -323, keyboardBackground.transform.localPosition.z);
        tp2.from = new Vector3(keyboardBackground.transform.localPosition.x, -580, keyboardBackground.transform.localPosition.z);
        tp2.method = UITweener.Method.EaseInOut;
        tp2.duration = 1f;
        tp2.Reset();
        tp.enabled = true;
        tp2.enabled = true;
        TweenPosition tpHud = PanelHud.GetComponent<TweenPosition>();
        tpHud.from = PanelHud.transform.localPosition;
        tpHud.to = new Vector3(PanelHud.transform.localPosition.x, 0, PanelHud.transform.localPosition.z);
        tpHud.duration = 1f;
        tpHud.method = UITweener.Method.EaseIn;
        tpHud.Reset();
        tpHud.enabled = true;
        TweenAlpha to = backgroundPapyrus.GetComponent<TweenAlpha>();
        to.from = 0;
        to.to = 1;
        to.duration = 1f;
        to.method = UITweener.Method.EaseIn;
        to.eventReceiver = Camera.main.gameObject;
        to.callWhenFinished = String.Empty;
        to.Reset();
        to.enabled = true;

        for (int i = 0; i < GameGrid.transform.childCount; ++i)
        {
            to = GameGrid.transform.GetChild(i).GetComponent<TweenAlpha>();
            to.from = 0;
            to.to = 1;
            to.duration = 0.5f;
            to.method = UITweener.Method.EaseIn;
            to.Reset();
            to.enabled = true;
        }
    }

    /// <summary>
    /// Short delay so the new word's grid and keyboard are set up before the arrow is placed.
    /// </summary>
    public IEnumerator waitforstarttuto()
    {
        yield return new WaitForSeconds(0.3f);
        startTuto();
    }

    /// <summary>
    /// Places the tutorial arrow over the keyboard key expected next, for the current tutorial
    /// word, step and column. It does nothing while a bonus click is awaited or when no tutorial is
    /// running for the mode.
    /// </summary>
    public void startTuto()
    {
        if (waitforvision == true || waitforvanishclick == true || waitforlettremagiqueclick == true || waitforfinnish == true || waitforapparition == true) { return; }
        if (Values.showTuto == false && Values.GameModeSelected == Values.enumGameMode.Classic) { return; }
        if (Values.showTutoArcade == false && Values.GameModeSelected == Values.enumGameMode.Arcade) { return; }
        Vector3 pos = new Vector3(0, 0, 0);
        if (Values.showTuto == true && Values.GameModeSelected == Values.enumGameMode.Classic)
        {
            pos = KeyboardGrid.GetComponent<ClavierScript>().getLetterPosition(Values.getNakedLetter(Values.getTutoWordStep(tutoStep)[letterAct] + String.Empty));
        }
        else if (Values.showTutoArcade == true && Values.GameModeSelected == Values.enumGameMode.Arcade)
        {
            // The Arcade tutorial words have two typing steps, so later steps reuse step 1.
            if (tutoStep >= 2)
            {
                tutoStep = 1;
            }
            pos = KeyboardGrid.GetComponent<ClavierScript>().getLetterPosition(Values.getNakedLetter(Values.getTutoArcadeWordStep(tutoArcadeStep, tutoStep)[letterAct] + String.Empty));
        }
        // Moves from key position to screen position and centres the arrow on the key by adding
        // half a cell width.
        pos.x += KeyboardGrid.transform.localPosition.x + KeyboardGrid.GetComponent<UIGrid>().cellWidth / 2;
        pos.y += KeyboardGrid.transform.localPosition.y;
        pos.z = -20;
        tutoArrow.transform.localPosition = pos;
        tutoArrow.gameObject.SetActiveRecursively(true);
        tutoArrow.GetComponent<TweenScale>().enabled = true;
    }
    /// <summary>
    /// Shows tutorial markers for three seconds. Without onlyAlmost, each cell of a grid row gets a
    /// good, almost or bad marker; with it, each keyboard key marked almost gets a smaller marker.
    /// </summary>
    public void showPrefabTuto(bool onlyAlmost, int ligneDecalle)
    {
        temporaires = new List<GameObject>();
        if (onlyAlmost == false)
        {
            // Called after lineAct was increased, so nbLines - lineAct points at the row just
            // checked; ligneDecalle -1 selects the current row instead.
            int i = (nbLines - lineAct + ligneDecalle) * wordAct.Length;
            for (int j = 0; j < wordAct.Length; ++j, ++i)
            {
                if (GameGrid.transform.GetChild(i).GetComponent<KeyScript>().found == true)
                {
                    temporaires.Add(NGUITools.AddChild(PanelGame, prefabTutoGood));
                    // Good markers keep their pulse only on tutorial step 1 when marking a checked
                    // row.
                    if (tutoStep != 1 || ligneDecalle == -1)
                    {
                        temporaires[j].GetComponent<TweenScale>().enabled = false;
                    }
                }
                else if (GameGrid.transform.GetChild(i).GetComponent<KeyScript>().almost == true) { temporaires.Add(NGUITools.AddChild(PanelGame, prefabTutoAlmost)); }
                else { temporaires.Add(NGUITools.AddChild(PanelGame, prefabTutoBad)); }
                temporaires[j].transform.localScale = new Vector3(53, 55, 1);
                Vector3 pos = GameGrid.transform.GetChild(i).localPosition;
                pos.x += GameGrid.transform.localPosition.x + GameGrid.transform.GetChild(i).localScale.x / 2;
                pos.y += GameGrid.transform.localPosition.y;
                pos.z = -100;
                temporaires[j].transform.localPosition = pos;
            }
        }
        else
        {
            // indx counts only the markers actually created, since not every key gets one.
            int indx = 0;
            for (int i = 0; i < KeyboardGrid.transform.childCount; ++i)
            {
                if (KeyboardGrid.transform.GetChild(i).GetComponent<KeyScript>().almost == true)
                {
                    temporaires.Add(NGUITools.AddChild(PanelGame, prefabTutoAlmost));
                    Vector3 pos = KeyboardGrid.GetComponent<ClavierScript>().getLetterPosition(KeyboardGrid.transform.GetChild(i).GetComponent<KeyScript>().getLetter());
                    pos.x += KeyboardGrid.transform.localPosition.x + KeyboardGrid.GetComponent<UIGrid>().cellWidth / 2;
                    pos.y += KeyboardGrid.transform.localPosition.y;
                    pos.z = -100;
                    temporaires[indx].transform.localScale = new Vector3(40, 40, 1);
                    temporaires[indx].transform.localPosition = pos;
                    indx++;
                }
            }
        }
        StartCoroutine(hidePrefab());
    }

    /// <summary>
    /// Removes the markers after three seconds, then moves the tutorial on. In the first Arcade
    /// tutorial word, step 1 leads to the Vanish prompt, and step 2 goes back to step 1 with the
    /// arrow; in other cases the arrow returns to the keyboard.
    /// </summary>
    public IEnumerator hidePrefab()
    {
        yield return new WaitForSeconds(3f);
        foreach (GameObject go in temporaires)
        {
            Destroy(go);
        }
        if (Values.showTutoArcade == true && Values.GameModeSelected == Values.enumGameMode.Arcade && tutoArcadeStep == 0 && tutoStep == 1)
        {
            highlightVanish();
        }
        else if (Values.showTutoArcade == true && Values.GameModeSelected == Values.enumGameMode.Arcade && tutoArcadeStep == 0 && tutoStep == 2)
        {
            tutoStep = 1;
            startTuto();
        }
        else
        {
            startTuto();
        }
    }

    /// <summary>
    /// Refreshes the pause menu's six-key selector after a keyboard change and rebuilds the game
    /// keyboard.
    /// </summary>
    public void changeKeyboardSelector()
    {
        for (int i = 0; i < 6; ++i)
        {
            KeyboardSelectorLetters[i].GetComponent<KeyScript>().letterLabel.text = Values.getKeyboard()[i];
        }
        updateGameKeyboard();
    }

    /// <summary>
    /// Rebuilds the game keyboard after a layout change: found letters come from letterFound, and
    /// almost letters are read from the keys before the reset clears them.
    /// </summary>
    public void updateGameKeyboard()
    {
        String alm = String.Empty;
        for (int child = 0; child < KeyboardGrid.transform.childCount; ++child)
        {
            if (KeyboardGrid.transform.GetChild(child).GetComponent<KeyScript>().almost == true)
            {
                alm += KeyboardGrid.transform.GetChild(child).GetComponent<KeyScript>().getLetter();
            }
        }
        KeyboardGrid.GetComponent<ClavierScript>().reset();
        for (int i = 0; i < wordAct.Length; ++i)
        {
            if (letterFound[i] == true)
            {
                KeyboardGrid.GetComponent<ClavierScript>().found(Values.getNakedLetter(wordAct[i].ToString()));
            }
        }
        for (int i = 0; i < alm.Length; ++i)
        {
            KeyboardGrid.GetComponent<ClavierScript>().almostFound(Values.getNakedLetter(alm[i].ToString()));
        }
    }

    /// <summary>
    /// Writes the five stored bonus counts on their buttons; called after every change to a count.
    /// </summary>
    public void updateBonusLabel()
    {
        btn_Apparition.transform.FindChild("LabelCompteur").GetComponent<UILabel>().text = String.Empty + Values.nbApparition;
        btn_LettreMagique.transform.FindChild("LabelCompteur").GetComponent<UILabel>().text = String.Empty + Values.nbLettreMagique;
        btn_Finnish.transform.FindChild("LabelCompteur").GetComponent<UILabel>().text = String.Empty + Values.nbFinnish;
        btn_Vanish.transform.FindChild("LabelCompteur").GetComponent<UILabel>().text = String.Empty + Values.nbVanish;
        btn_Vision.transform.FindChild("LabelCompteur").GetComponent<UILabel>().text = String.Empty + Values.nbVision;
    }

    /// <summary>
    /// Tutorial prompt for LettreMagique: grants one charge so the click works, opens the stone,
    /// and after its 1.5 second slide places the arrow on the button, offset by the stone's height.
    /// </summary>
    public IEnumerator highlightLettreMagiqueBonus()
    {
        waitforlettremagiqueclick = true;
        Values.nbLettreMagique++;
        ShowBonusButtons();
        yield return new WaitForSeconds(1.5f);
        Vector3 temp = btn_LettreMagique.transform.localPosition;
        temp = new Vector3(temp.x, temp.y + bonus_stone.transform.localPosition.y, -70);
        tutoArrow.transform.localPosition = temp;
        tutoArrow.gameObject.SetActiveRecursively(true);
        tutoArrow.GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// Tutorial prompt for Vanish: grants one charge and points at the button; the stone is already
    /// open from the previous prompt.
    /// </summary>
    public void highlightVanish()
    {
        waitforvanishclick = true;
        Values.nbVanish++;
        updateBonusLabel();
        Vector3 temp = btn_Vanish.transform.localPosition;
        temp = new Vector3(temp.x, temp.y + bonus_stone.transform.localPosition.y, -70);
        tutoArrow.transform.localPosition = temp;
        tutoArrow.gameObject.SetActiveRecursively(true);
        tutoArrow.GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// Tutorial prompt for Apparition, after Vanish: grants one charge and points at the button
    /// after 1.5 seconds.
    /// </summary>
    public IEnumerator highlightApparition()
    {
        waitforapparition = true;
        Values.nbApparition++;
        updateBonusLabel();
        yield return new WaitForSeconds(1.5f);
        Vector3 temp = btn_Apparition.transform.localPosition;
        temp = new Vector3(temp.x, temp.y + bonus_stone.transform.localPosition.y, -70);
        tutoArrow.transform.localPosition = temp;
        tutoArrow.gameObject.SetActiveRecursively(true);
        tutoArrow.GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// Tutorial prompt for Vision in the second tutorial word: grants one charge and points at the
    /// button.
    /// </summary>
    public void highlightVisionBonus()
    {
        waitforvision = true;
        Values.nbVision++;
        updateBonusLabel();
        Vector3 temp = btn_Vision.transform.localPosition;
        temp = new Vector3(temp.x, temp.y + bonus_stone.transform.localPosition.y, -70);
        tutoArrow.transform.localPosition = temp;
        tutoArrow.gameObject.SetActiveRecursively(true);
        tutoArrow.GetComponent<TweenScale>().enabled = true;
    }
    /// <summary>
    /// Tutorial prompt for Finnish in the third tutorial word: grants one charge and points at the
    /// button.
    /// </summary>
    public void highlightFinnishBonus()
    {
        waitforfinnish = true;
        Values.nbFinnish++;
        updateBonusLabel();
        Vector3 temp = btn_Finnish.transform.localPosition;
        temp = new Vector3(temp.x, temp.y + bonus_stone.transform.localPosition.y, -70);
        tutoArrow.transform.localPosition = temp;
        tutoArrow.gameObject.SetActiveRecursively(true);
        tutoArrow.GetComponent<TweenScale>().enabled = true;
    }

    /// <summary>
    /// Tutorial marker for a letter revealed by LettreMagique: one marker on its cell in the
    /// current row and one on its keyboard key, both removed by hidePrefab.
    /// </summary>
    public void showGoodPrefab(int nbLetter)
    {
        int index = (nbLines - 1 - lineAct) * wordAct.Length + nbLetter;
        temporaires = new List<GameObject>();
        temporaires.Add(NGUITools.AddChild(PanelGame, prefabTutoGood));
        temporaires[0].transform.localScale = new Vector3(53, 55, 1);
        Vector3 pos = GameGrid.transform.GetChild(index).localPosition;
        pos.x += GameGrid.transform.localPosition.x + GameGrid.transform.GetChild(index).localScale.x / 2;
        pos.y += GameGrid.transform.localPosition.y;
        temporaires[0].transform.localPosition = pos;
        temporaires.Add(NGUITools.AddChild(PanelGame, prefabTutoGood));
        temporaires[1].transform.localScale = new Vector3(53, 55, 1);
        pos = KeyboardGrid.GetComponent<ClavierScript>().getLetterPosition(Values.getNakedLetter(GameGrid.transform.GetChild(index).GetComponent<KeyScript>().getLetter()));
        pos.x += KeyboardGrid.transform.localPosition.x + KeyboardGrid.transform.GetChild(0).localScale.x / 2;
        pos.y += KeyboardGrid.transform.localPosition.y;
        pos.z = -40;
        temporaires[1].transform.localPosition = pos;
        StartCoroutine(hidePrefab());
    }
    /// <summary>
    /// Fills the current row with a hint word: from 100 words, it keeps the one with the same
    /// length and first letter that shares the most letters with the answer, stopping early at a
    /// difficulty threshold. It then clears the row and types that word through AddLetter, so the
    /// row is checked as a normal guess.
    /// </summary>
    private void helpButtonClicked()
    {
        // removeLetter does nothing while Vision shows or the row is locked or waits to be checked,
        // so the typed letters could not be cleared below.
        if (letterAct > 0 && (onVision == true || blocked == true || shouldBuildWordFromLine == true)) { return; }
        helpButtonActivated = true;
        helpUseOnWord = true;
        String[] allw = Loader.getNwords(100, Values.DifficultySelected);
        int meilleur = 0;
        String meilleurS = String.Empty;
        int minGoodLetter = 0;
        // Enough shared letters to stop searching: Kid 2, Easy 3, Normal 5, Hard 6; other
        // difficulties use 0.
        switch (Values.DifficultySelected)
        {
            case Values.enumDifficulty.Kid:
                minGoodLetter = 2;
                break;
            case Values.enumDifficulty.Easy:
                minGoodLetter = 3;
                break;
            case Values.enumDifficulty.Normal:
                minGoodLetter = 5;
                break;
            case Values.enumDifficulty.Hard:
                minGoodLetter = 6;
                break;
            default:
                break;
        }
        // Shared letters are counted per position of the candidate, anywhere in the answer: for
        // "lapin", "lilas" has l, i, l, a and scores 4.
        for (int i = 0; i < allw.Length; ++i)
        {
            if (allw[i].Length == wordAct.Length)
            {
                if (allw[i][0].ToString().Equals(wordAct[0].ToString()))
                {
                    int nbGoodLetters = 0;
                    for (int j = 0; j < allw[i].Length; ++j)
                    {
                        if (wordAct.Contains(allw[i][j].ToString()))
                        {
                            nbGoodLetters++;
                        }
                    }
                    if (nbGoodLetters > meilleur)
                    {
                        meilleur = nbGoodLetters;
                        meilleurS = allw[i];
                    }
                    if (nbGoodLetters >= minGoodLetter)
                    {
                        break;
                    }
                }
            }
        }
        // With no candidate in this batch, the method calls itself to draw another 100 words.
        if (meilleurS == String.Empty)
        {
            helpButtonClicked();
            return;
        }
        while (letterAct > 0)
        {
            removeLetter();
        }
        // AddLetter flags the row for checking after the last letter; in a tutorial it refuses
        // letters other than the expected ones.
        for (int i = 0; i < wordAct.Length; ++i)
        {
            AddLetter(Values.getNakedLetter(meilleurS[i].ToString()));
        }
        DestroyImmediate(tempHelp);
    }

    /// <summary>
    /// Animates the game screen away: the HUD goes up, the stone and bubble go to y 450, the
    /// keyboard, its background, the help button and the timer go down 300, and the papyrus and
    /// grid cells fade. When the papyrus fade ends, hidegamegrid decides between the results and
    /// the pause menu.
    /// </summary>
    public void hideGamePanel()
    {
        ontransition = true;
        TweenPosition tp = PanelHud.GetComponent<TweenPosition>();
        tp.from = PanelHud.transform.localPosition;
        tp.to = new Vector3(PanelHud.transform.localPosition.x, 100, PanelHud.transform.localPosition.z);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp = bonus_stone.GetComponent<TweenPosition>();
        tp.from = bonus_stone.transform.localPosition;
        tp.to = new Vector3(bonus_stone.transform.localPosition.x, 450, bonus_stone.transform.localPosition.z);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp = randomItem.GetComponent<TweenPosition>();
        tp.from = randomItem.transform.localPosition;
        tp.to = new Vector3(randomItem.transform.localPosition.x, 450, randomItem.transform.localPosition.z);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp = KeyboardGrid.GetComponent<TweenPosition>();
        tp.from = KeyboardGrid.transform.localPosition;
        tp.to = new Vector3(KeyboardGrid.transform.localPosition.x, KeyboardGrid.transform.localPosition.y-300, KeyboardGrid.transform.localPosition.z);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp = keyboardBackground.GetComponent<TweenPosition>();
        tp.from = keyboardBackground.transform.localPosition;
        tp.to = new Vector3(keyboardBackground.transform.localPosition.x, keyboardBackground.transform.localPosition.y - 300, keyboardBackground.transform.localPosition.z);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        // The help button and the timer move relative to where they are, and showGamePanel moves
        // them back up by 300, so each hide must be followed by one show.
        if (tempHelp)
        {
            tp = tempHelp.GetComponent<TweenPosition>();
            tp.from = tempHelp.transform.localPosition;
            tp.to = new Vector3(tempHelp.transform.localPosition.x,tempHelp.transform.localPosition.y-300, tempHelp.transform.localPosition.z);
            tp.duration = 0.5f;
            tp.method = UITweener.Method.EaseIn;
            tp.Reset();
            tp.enabled = true;
        }
        if (TimeAttackActivated == true)
        {
            tp = keyboardTimer.GetComponent<TweenPosition>();
            tp.from = keyboardTimer.transform.localPosition;
            tp.to = new Vector3(keyboardTimer.transform.localPosition.x, keyboardTimer.transform.localPosition.y - 300, keyboardTimer.transform.localPosition.z);
            tp.duration = 0.5f;
            tp.method = UITweener.Method.EaseIn;
            tp.Reset();
            tp.enabled = true;
        }
        TweenAlpha to = backgroundPapyrus.GetComponent<TweenAlpha>();
        to.from = 1;
        to.to = 0;
        to.duration = 0.5f;
        to.method = UITweener.Method.EaseIn;
        to.eventReceiver = Camera.main.gameObject;
        to.callWhenFinished = "hidegamegrid";
        to.Reset();
        to.enabled = true;
        for (int i = 0; i < GameGrid.transform.childCount; ++i)
        {
            to = GameGrid.transform.GetChild(i).GetComponent<TweenAlpha>();
            to.from = 1;
            to.to = 0;
            to.duration = 0.5f;
            to.method = UITweener.Method.EaseIn;
            to.Reset();
            to.enabled = true;
        }
    }

    /// <summary>
    /// End of the hide animation. On game over it shows the results panel with the score lists and
    /// updates the rate prompt; otherwise it opens the pause menu.
    /// </summary>
    private void hidegamegrid()
    {
        if (onGoodJob == true)
        {
            if (Values.GameModeSelected == Values.enumGameMode.Classic)
            {
                PanelGame.gameObject.SetActiveRecursively(false);
                PanelGoodJob.SetActiveRecursively(true);
                ManagerVars.Instance.hidePub();
                ManagerVars.Instance.changeDefaultPub(0);
                if (Values.shouldHidePub() == false)
                {
                    ManagerVars.Instance.showPub();
                }
                Camera.main.GetComponent<GoodJob>().setScore(scoreWords, propositions);
                StartCoroutine(Camera.main.GetComponent<GoodJob>().startTween());
            }
            else if (Values.GameModeSelected == Values.enumGameMode.Arcade)
            {
                // Arcade plays the end sound here; Classic already played it in wordFailed.
                SoundManager.Instance.playSecondSound(SoundType.goodJob);
                PanelGame.gameObject.SetActiveRecursively(false);
                DestroyImmediate(tempHelp);
                PanelGoodJob.SetActiveRecursively(true);
                ManagerVars.Instance.hidePub();
                ManagerVars.Instance.changeDefaultPub(0);
                if (Values.shouldHidePub() == false)
                {
                    ManagerVars.Instance.showPub();
                }
                Camera.main.GetComponent<GoodJob>().setScore(scoreWords, propositions);
                StartCoroutine(Camera.main.GetComponent<GoodJob>().startTween());
            }
            Values.updateAsk4Rate();
        }
        else
        {
            PauseGame();
        }
    }
    /// <summary>
    /// Brings the game screen back after a pause. oncam moves the panel back from its 3000 unit
    /// offset, the stone and bubble return to their shown or hidden places from BonusVisible and
    /// randomActivated, and the help button and timer rise 300 units.
    /// </summary>
    public void showGamePanel(bool oncam)
    {
        if (oncam)
        {
            PanelGame.transform.localPosition = new Vector3(PanelGame.transform.localPosition.x - 3000, PanelGame.transform.localPosition.y, PanelGame.transform.localPosition.z);
        }
        PanelPause.SetActiveRecursively(false);
        TweenPosition tp = PanelHud.GetComponent<TweenPosition>();
        tp.from = PanelHud.transform.localPosition;
        tp.to = new Vector3(0, 0, 0);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp = bonus_stone.GetComponent<TweenPosition>();
        tp.from = bonus_stone.transform.localPosition;
        if (BonusVisible == false)
        {
            tp.to = new Vector3(0, 380, bonus_stone.transform.localPosition.z);
        }
        else
        {
            if (Values.shouldHidePub() == true)
            {
                tp.to = new Vector3(0, 275, bonus_stone.transform.localPosition.z);
            }
            else
            {
                tp.to = new Vector3(0, 200, bonus_stone.transform.localPosition.z);
            }
        }
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp = randomItem.GetComponent<TweenPosition>();
        tp.from = randomItem.transform.localPosition;
        if (randomActivated == true)
        {
            if (Values.shouldHidePub() == true)
            {
                tp.to = new Vector3(randomItem.transform.localPosition.x, 270, randomItem.transform.localPosition.z);
            }
            else
            {
                tp.to = new Vector3(randomItem.transform.localPosition.x, 195, randomItem.transform.localPosition.z);
            }
        }
        else
        {
            tp.to = new Vector3(randomItem.transform.localPosition.x, 380, randomItem.transform.localPosition.z);
        }
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp = KeyboardGrid.GetComponent<TweenPosition>();
        tp.from = KeyboardGrid.transform.localPosition;
        tp.to = new Vector3(KeyboardGrid.transform.localPosition.x, -254, KeyboardGrid.transform.localPosition.z);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp = keyboardBackground.GetComponent<TweenPosition>();
        tp.from = keyboardBackground.transform.localPosition;
        tp.to = new Vector3(keyboardBackground.transform.localPosition.x, -323, keyboardBackground.transform.localPosition.z);
        tp.duration = 0.5f;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        if (tempHelp)
        {
            tp = tempHelp.GetComponent<TweenPosition>();
            tp.from = tempHelp.transform.localPosition;
            tp.to = new Vector3(tempHelp.transform.localPosition.x, tempHelp.transform.localPosition.y+300, tempHelp.transform.localPosition.z);
            tp.duration = 0.5f;
            tp.method = UITweener.Method.EaseIn;
            tp.Reset();
            tp.enabled = true;
        }
        if (TimeAttackActivated == true)
        {
            tp = keyboardTimer.GetComponent<TweenPosition>();
            tp.from = keyboardTimer.transform.localPosition;
            tp.to = new Vector3(keyboardTimer.transform.localPosition.x, keyboardTimer.transform.localPosition.y + 300, keyboardTimer.transform.localPosition.z);
            tp.duration = 0.5f;
            tp.method = UITweener.Method.EaseIn;
            tp.Reset();
            tp.enabled = true;
        }
        GameGrid.SetActive(true);
        TweenAlpha to = backgroundPapyrus.GetComponent<TweenAlpha>();
        to.from = 0;
        to.to = 1;
        to.duration = 0.5f;
        to.method = UITweener.Method.EaseIn;
        // When the papyrus fade ends, setpausefalse clears the pause flags, so input stays gated
        // until the screen is back.
        to.callWhenFinished = "setpausefalse";
        to.Reset();
        to.enabled = true;
        for (int i = 0; i < GameGrid.transform.childCount; ++i)
        {
            to = GameGrid.transform.GetChild(i).GetComponent<TweenAlpha>();
            to.from = 0;
            to.to = 1;
            to.duration = 0.5f;
            to.method = UITweener.Method.EaseIn;
            to.Reset();
            to.enabled = true;
        }
    }

    /// <summary>
    /// Last step of the resume chain; back button and pause handling work again after this.
    /// </summary>
    private void setpausefalse()
    {
        onPause = false;
        ontransition = false;
    }

    /// <summary>
    /// Callback from UnPauseGame's fade; the game panel was moved away by PauseGame, so it must be
    /// moved back.
    /// </summary>
    private void showgamegrid()
    {
        showGamePanel(true);
    }

    /// <summary>
    /// Sets the pause menu's music and sound checkboxes to the stored settings.
    /// </summary>
    public void changeCheckbox()
    {
        if (Values.musicEnabled == true)
        {
            musicSettings.GetComponent<UICheckbox>().isChecked = true;
        }
        else
        {
            musicSettings.GetComponent<UICheckbox>().isChecked = false;
        }
        if (Values.soundEnabled == true)
        {
            soundSettings.GetComponent<UICheckbox>().isChecked = true;
        }
        else
        {
            soundSettings.GetComponent<UICheckbox>().isChecked = false;
        }
    }

    /// <summary>
    /// Shows a 3.5 second popup with the word count and total score. dif adds the word being
    /// finished, since its counter is not yet increased: 4 counted plus dif 1 shows 5.
    /// </summary>
    public void showScorePopup(int dif, bool found)
    {
        popupTemp = NGUITools.AddChild(PanelGame, messagePrefab);
        int nbWord = dif;
        for (int i = 0; i < nbWordsDiscovered.Length; ++i)
        {
            nbWord += nbWordsDiscovered[i];
        }
        // The last score entry is the points of the word just recorded by updateScore, shown as
        // the increase.
        int oldScore = 0;
        if (scoreWords.Count == 0)
        {
            oldScore = 0;
        }
        else
        {
            oldScore = scoreWords[scoreWords.Count - 1];
        }
        // Not found: names the answer and shows an increase of 0.
        if (found == false)
        {
            popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_wordwas") + " : " + wordAct + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords) + " (+" + 0 + ")");
            popupTemp.GetComponent<PopupMessage>().setbad();
        }
        else
        {
            popupTemp.GetComponent<PopupMessage>().setgood();
            // Found: a new best total comes first, then a first-row solve, then a message tier by
            // word count in steps of 5 from under 5 to under 30.
            if (getScoreAct(scoreWords) > Values.getRecordAct())
            {
                popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_newBest") + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords) + " (+" + oldScore + ")");
            }
            else if (lineAct == 0)
            {
                popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_firsttry") + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords) + " (+" + oldScore + ")");
            }
            else if (nbWord < 5)
            {
                popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_goodjob") + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords) + " (+" + oldScore + ")");
            }
            else if (nbWord < 10)
            {
                popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_bravo1") + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords) + " (+" + oldScore + ")");
            }
            else if (nbWord < 15)
            {
                popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_bravo2") + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords) + " (+" + oldScore + ")");
            }
            else if (nbWord < 20)
            {
                popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_bravo3") + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords) + " (+" + oldScore + ")");
            }
            else if (nbWord < 25)
            {
                popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_bravo4") + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords) + " (+" + oldScore + ")");
            }
            else if (nbWord < 30)
            {
                popupTemp.GetComponent<PopupMessage>().setMessageScore(TextManager_NotCollection.GetText("res_bravo5") + "\n" + TextManager_NotCollection.GetText("res_wordfound") + " : " + nbWord + "\n" + TextManager_NotCollection.GetText("res_scoreact") + " : " + getScoreAct(scoreWords)  + " (+" + oldScore + ")");
            }
        }
        popupTemp.GetComponent<PopupMessage>().show(3.5f);
    }
    /// <summary>
    /// Adds up all entries; an empty list gives 0.
    /// </summary>
    public int getScoreAct(List<int> scoreWord)
    {
        int score = 0;
        for (int i = 0; i < scoreWord.Count; ++i)
        {
            score += scoreWord[i];
        }
        return score;
    }

    /// <summary>
    /// Drops one sand effect from y 320. Its scale grows from 160 by 1 to a random size, fades over
    /// 1 second and is destroyed after it.
    /// </summary>
    public void sandfall()
    {
        GameObject go = NGUITools.AddChild(PanelGame, sandFall.gameObject);
        go.transform.localPosition = new Vector3(0, 320, 1);
        TweenScale ts = go.GetComponent<TweenScale>();
        ts.from = new Vector3(160, 1, 1);
        System.Random r = new System.Random();
        // w is from -100 to 99 and h from -200 to 199; a draw of 150 gives w 50 and a width of
        // 210.
        int w = r.Next(200);
        w -= 100;
        int h = r.Next(400);
        h -=  200;
        ts.to = new Vector3(160 + w, 400 + h, 1);
        ts.duration = 1;
        ts.Reset();
        ts.enabled = true;
        TweenAlpha ta = go.GetComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        ta.duration = 1;
        ta.Reset();
        ta.enabled = true;
        StartCoroutine(killmeplz(go));
    }

    /// <summary>
    /// Destroys the given object after the 1 second its tweens take.
    /// </summary>
    public IEnumerator killmeplz(GameObject go)
    {
        yield return new WaitForSeconds(1);
        DestroyImmediate(go);
    }
}
