using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandIn;

/// <summary>
/// The program's start: loads the first scene (MainMenuNew, build index 0) in the engine stand-in and runs
/// frames. Each line typed is the name of a button to click (then two seconds of frames run); an empty line
/// runs one second of frames. It ends on Application.Quit or at the end of input.
/// </summary>
public static class Program
{
    public static int Main()
    {
        SceneManager.sceneLoaded += (scene, mode) => Debug.Log("Scene loaded: " + scene.name + " (" + mode + ")");
        Engine.RegisterScene(MainMenuScene.Name, 0, () => MainMenuScene.Build());
        Engine.LoadScene(MainMenuScene.Name);
        Engine.Run(1f);
        ShowButtons();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                Engine.Run(1f);
                continue;
            }
            Debug.Log(Engine.Click(line) ? "Clicked " + line : "No active, interactable button named " + line);
            Engine.Run(2f);
            ShowButtons();
        }
        Engine.Quit();
        return 0;
    }

    static void ShowButtons()
    {
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.interactable ? b.name : b.name + " (disabled)");
        Debug.Log("Buttons: " + string.Join(", ", buttons));
    }
}
