/*
 * Tests that start the game through GameTest, with an optional locale string, and then check the
 * home panel, music, scheduled alerts, the word language, the keyboard and the UI texts. One test
 * taps through to a game and another sends an unknown tap through Player.Execute. Player finds and
 * taps objects by name, and Wait lets the game run between taps.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The player builds the scene, starts the game and takes taps.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void Start_OpensHomeWithMusicNotificationsAndTheDeviceLanguage()
    {
        Start();

        Assert.True(Active("PanelHome"));
        foreach (string button in new[] { "btn_play", "btn_shop", "btn_moreGames", "btn_facebook", "btn_gamecenter", "btn_share", "btn_settings" })
            Assert.True(Active(button), button);
        Assert.False(Active("btn_newsletter"));
        Assert.False(Active("btn_leaderboard"));
        Assert.False(Active("PanelModeSelect"));
        AudioSource music = SoundManager.Instance.listAudio[0];
        Assert.True(music.isPlaying);
        Assert.Equal("backgroundMusic", music.clip.name);
        Assert.Equal(7, AndroidPlugin.Alerts.scheduled.Count);
        Assert.Equal("en", Loader.words_lang);
        Assert.True(Loader.bloomFilter.Contains("HELP"));
    }

    [Fact]
    public void Start_OnAFrenchDevice_FrenchWordsKeyboardAndTexts()
    {
        // The one locale string sets both the word language, seen in the bloom filter, and the UI
        // text language, seen in GetText.
        Start("fr_FR.UTF-8");

        Assert.Equal("fr", Loader.words_lang);
        Assert.Equal(Values.allKeyboards.Azerty, Values.KeyboardSelected);
        Assert.True(Loader.bloomFilter.Contains("AIDE"));
        Assert.False(Loader.bloomFilter.Contains("HELP"));
        Assert.StartsWith("Pas assez", TextManager_NotCollection.GetText("res_notenough"));
    }

    [Fact]
    public void StartToGame_GridOfSixRowsAndTheLayoutsKeys()
    {
        Start();

        // The path is home, then mode select, then difficulty, then game; each Wait runs the game
        // before the next tap.
        Player.Tap("btn_play");
        Player.Wait(2);
        Player.Tap("btn_classic");
        Player.Wait(2);
        Player.Tap("btn_normal");
        Player.Wait(3);

        Assert.True(Active("PanelGame"));
        Assert.False(Active("PanelDifficulty"));
        string word = WordToFind();
        GameObject grid = Player.Find("GameGrid");
        // There is one column per letter and six rows: a 5-letter word gives maxPerLine 5 and 30
        // cells.
        Assert.Equal(word.Length, grid.GetComponent<UIGrid>().maxPerLine);
        Assert.Equal(6 * word.Length, grid.transform.childCount);
        GameObject keyboard = Player.Find("KeyboardGrid");
        // The keyboard has one key per entry of Values.getKeyboard() plus a back key, which is its
        // last child.
        Assert.Equal(Values.getKeyboard().Length + 1, keyboard.transform.childCount);
        Assert.True(keyboard.transform.GetChild(keyboard.transform.childCount - 1).GetComponent<KeyScript>().isBack);
    }

    [Fact]
    public void Tap_ANameThatDoesNotExist_SaysSoAndChangesNothing()
    {
        Start();
        // This snapshot is compared after the tap to show that an unknown name leaves the scene as
        // it was.
        string before = Player.Show();

        string printed = Printed(() => Player.Execute("tap nothing"));

        Assert.Contains("no active object named nothing", printed);
        Assert.Equal(before, Player.Show());
    }

    static string WordToFind()
    {
        // wordAct is a private instance field, so it is read by reflection from the main camera's
        // GameCamera; it holds the current round's word.
        FieldInfo field = typeof(GameCamera).GetField("wordAct", BindingFlags.Instance | BindingFlags.NonPublic);
        return (string)field.GetValue(Camera.main.GetComponent<GameCamera>());
    }
}
