/*
 * Drives the main menu scene through its first-run language page, the new-game reset and the
 * Continue button, then checks the saved preferences and the resulting scene. Each test builds a
 * fresh menu through Load, so preferences written by one load are read by the next.
 */
using HotTotem.EpicPrefs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

/// <summary>The main menu (first-run language page, new game, continue).</summary>
public class MainMenuTests : EngineTest
{
    /// <summary>
    /// Registers the menu scene with a builder that captures the built MainMenu in a local, loads
    /// the scene and steps the engine once before returning the captured menu.
    /// </summary>
    MainMenu Load()
    {
        MainMenu menu = null;
        Engine.RegisterScene(MainMenuScene.Name, 0, () => menu = MainMenuScene.Build());
        Engine.LoadScene(MainMenuScene.Name);
        Engine.Step();
        return menu;
    }

    [Fact]
    public void FirstLaunchShowsTheLanguagePageOnce()
    {
        MainMenu menu = Load();
        Assert.True(menu.languageObj.activeSelf);
        Assert.False(menu.mainObj.activeSelf);
        // The first load stores LanguageStart as 1, and the second load in this test expects the
        // main page instead of the language page.
        Assert.Equal(1, EpicPrefs.GetInt("LanguageStart"));

        menu = Load();
        Assert.False(menu.languageObj.activeSelf);
        Assert.True(menu.mainObj.activeSelf);
    }

    [Fact]
    public void NewGameWipesTheSaveAndLoadsTheMainScene()
    {
        // Story starts at 5 so the later assertion shows that New Game resets it to 0 instead of
        // keeping old progress.
        SPrefs.SetInt("Story", 5);
        MainMenu menu = Load();
        Assert.True(Engine.Click("English"));
        Assert.True(Engine.Click("NewGame"));

        Assert.Equal(0, SPrefs.GetInt("Story"));
        Assert.Equal(99, SPrefs.GetInt("CurrentLocation"));
        Assert.Equal(0, SPrefs.GetInt("Money"));
        Assert.Equal(0.8f, SPrefs.GetFloat("TimeOfDay"));
        Assert.Equal(1, SPrefs.GetInt("FadeLoad"));
        Assert.True(menu.ActivateLoad.activeSelf);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 3f));
        Assert.True(AudioListener.volume <= 0f);
    }

    /// <summary>
    /// Story 1 keeps Continue disabled and Story 2 enables it, so the cut-off lies between these
    /// two values.
    /// </summary>
    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void ContinueNeedsAStoryPastTheStart(int story, bool interactable)
    {
        SPrefs.SetInt("Story", story);
        Assert.Equal(interactable, Load().ContinueButton.interactable);
    }
}
