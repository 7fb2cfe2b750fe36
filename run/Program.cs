// The start. It does what the engine and the loading scene's file would do: it creates the loading
// scene's objects, then runs frames until the game has left the loading scene for the menu.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        Host.Scenes["loading"] = () =>
        {
            new GameObject("MenuManager", typeof(MenuManager));
            new GameObject("LoadSceneAfterInit", typeof(LoadSceneAfterInit));
        };
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[host] scene '" + scene.name + "' loaded (" + mode + ")");

        Host.Start("loading");
        bool inMenu = Host.RunUntil(() => SceneManager.GetActiveScene().name == "menu" && !UnitySceneManager.IsLoading, 500);

        Console.WriteLine("[host] active scene: " + SceneManager.GetActiveScene().name + ", plug-in game state: " + PluginManager.GameState);
        return inMenu && Host.Exceptions.Count == 0 ? 0 : 1;
    }
}
