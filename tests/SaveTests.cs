/*
 * Checks persistence. SecurePlayerPrefs values and SecureDataManager objects must survive
 * PlayerPrefs.Reload, and missing keys must give defaults. Cash, skins and settings changed
 * through the menu must still hold after Engine.Reset and a reload.
 */
using System.Text.RegularExpressions;
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Sample payload for SecureDataManager; both fields must come back after a save and reload.
    /// </summary>
    public class Stats
    {
        public int Runs;
        public string Name;
    }

    [Fact]
    public void SecureValuesSurviveARestartAndMissingKeysGiveTheDefaults()
    {
        SecurePlayerPrefs.SetInt("cash", 1234);
        SecurePlayerPrefs.SetFloat("swipeSens", 37.5f);
        SecurePlayerPrefs.SetString("locale", "ru");
        SecurePlayerPrefs.Save();
        // Reload drops unsaved in-memory state, so the values below must come from what Save
        // wrote.
        PlayerPrefs.Reload();

        Assert.Equal(1234, SecurePlayerPrefs.GetInt("cash"));
        Assert.Equal(37.5f, SecurePlayerPrefs.GetFloat("swipeSens"));
        Assert.Equal("ru", SecurePlayerPrefs.GetString("locale"));
        // The plain PlayerPrefs key "cash" does not exist, so secure values are not kept under
        // their own names.
        Assert.False(PlayerPrefs.HasKey("cash"));

        Assert.False(SecurePlayerPrefs.HasKey("missing"));
        // Missing keys give 0, 0f and "" unless a default is passed.
        Assert.Equal(0, SecurePlayerPrefs.GetInt("missing"));
        Assert.Equal(0f, SecurePlayerPrefs.GetFloat("missing"));
        Assert.Equal("", SecurePlayerPrefs.GetString("missing"));
        Assert.Equal(5, SecurePlayerPrefs.GetInt("missing", 5));
    }

    [Fact]
    public void SecureDataManagerLoadsWhatAnotherManagerSaved()
    {
        // Before any save, Get returns an object with default fields that can be read.
        Assert.Equal(0, new SecureDataManager<Stats>("stats").Get().Runs);

        new SecureDataManager<Stats>("stats").Save(new Stats { Runs = 3, Name = "best" });
        PlayerPrefs.Reload();

        Stats loaded = new SecureDataManager<Stats>("stats").Get();
        Assert.Equal(3, loaded.Runs);
        Assert.Equal("best", loaded.Name);
    }

    [Fact]
    public void WhatThePlayerChangedIsStillSoAfterARestart()
    {
        SecurePlayerPrefs.SetInt("cash", 700);
        Start();
        // 700 cash minus Ruby's cost of 500 leaves 200. The settings clicks turn music off and
        // switch input to TOUCH.
        Run("click Skins", "click Next", "click Unlock", "click Skins", "click Settings", "click Music", "click InputType", "click Settings");
        PlayerPrefs.Save();

        Engine.Reset();
        PlayerPrefs.Reload();
        Start();
        // Printed must hold exactly one menu theme line after the restart.
        Assert.Single(Regex.Matches(Printed, "sound: menu_theme"));
        Assert.Equal("200", Find<Text>("Cash").text);
        Assert.True(Game.skinsInfo[1].isUnlocked);
        Assert.Equal(0f, Audio.Instance.audioSource[0].volume);
        Assert.Equal(SwipeDetector.InputType.TOUCH, SwipeDetector.inputType);
    }
}
