/*
 * Sets up the main-menu scene's objects in code: a Canvas gets one child object per panel, and a
 * MainMenu component on its own object gets references to them. Options, Loading and
 * PauseMenuCanvas start hidden, and Build returns the MainMenu once each button's click is hooked
 * to a menu handler or a panel toggle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of loading the scene MainMenuNew: it creates the objects that MainMenu's fields point at
/// and wires the buttons to its handlers, as the scene file would.
/// </summary>
public static class MainMenuScene
{
    public const string Name = "MainMenuNew";

    public static MainMenu Build()
    {
        GameObject canvas = new GameObject("Canvas", typeof(Canvas));
        GameObject background = Child(canvas, "Background");
        GameObject logos = Child(canvas, "Logos");
        GameObject main = Child(canvas, "Main");
        GameObject language = Child(canvas, "Language");
        GameObject options = Child(canvas, "Options");
        // Hidden until the Options button turns it on; nothing wired here hides it again.
        options.SetActive(false);
        GameObject loading = Child(canvas, "Loading");
        loading.SetActive(false);
        GameObject pauseMenu = Child(canvas, "PauseMenuCanvas");
        pauseMenu.SetActive(false);

        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.LogoObj = logos;
        menu.mainObj = main;
        menu.languageObj = language;
        menu.optionsObject = options;
        menu.bgObject = new[] { background };
        // Main is in both Pages and Deactivate, so MainMenu can reach it through either array.
        menu.Pages = new[] { main, options };
        // Background appears here and in bgObject.
        menu.Deactivate = new[] { main, background };
        menu.ActivateLoad = loading;
        menu.loadbar = Child(loading, "LoadBar").AddComponent<Image>();
        menu.pauseMenuCanvas = pauseMenu;

        Button(main, "NewGame").onClick.AddListener(menu.StartNewGame);
        menu.ContinueButton = Button(main, "Continue");
        menu.ContinueButton.onClick.AddListener(menu.Continue);
        // Only shows the options panel; the main panel stays active beside it.
        Button(main, "Options").onClick.AddListener(() => options.SetActive(true));
        Button(main, "Survey").onClick.AddListener(menu.OpenPool);
        Button(main, "Quit").onClick.AddListener(menu.QuitGame);
        // Main is already active from Child, so this click mostly hides the language panel.
        Button(language, "English").onClick.AddListener(() =>
        {
            language.SetActive(false);
            main.SetActive(true);
        });
        return menu;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's default local position, rotation and scale under
        // its parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Button Button(GameObject parent, string name)
    {
        // Returns the Button component so callers can hook onClick; the host clicks buttons by
        // object name.
        return Child(parent, name).AddComponent<Button>();
    }
}
