/*
 * Translates the game's screen situation into PluginManager game states. Init subscribes the
 * static instance to scene-load events and to menu open and close events. The handlers pick
 * MainMenu, Gameplay or Store from menu names and scene names, and SetGameState forwards the
 * matching PMGameState. Each Init call adds another set of subscriptions, and Init reads
 * MenuManager.Instance, so that instance must exist first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateAgent {
    private static readonly GameStateAgent instance = new GameStateAgent();

    private enum GameState {
        MainMenu,
        Gameplay,
        Store
    }

    private Dictionary<GameState, PMGameState> pluginManagerToLocalStateMap;

    public GameStateAgent()
    {
        pluginManagerToLocalStateMap = new Dictionary<GameState, PMGameState>();
        pluginManagerToLocalStateMap.Add(GameState.MainMenu, PMGameState.main_menu);
        pluginManagerToLocalStateMap.Add(GameState.Gameplay, PMGameState.gameplay);
        pluginManagerToLocalStateMap.Add(GameState.Store, PMGameState.store);
    }

    public static void Init() {
        instance.init();
    }

    private void init() {
        UnitySceneManager.LoadSceneStarted += HandleLoadSceneStarted;
        MenuManager.Instance.MenuOpened += HandleMenuOpened;
        MenuManager.Instance.MenuClosed += HandleMenuClosed;
    }

    private void HandleMenuOpened(MenuWindow menu) {
        // Menus are recognised by GameObject name: the shop maps to Store and the end-game menu to
        // MainMenu.
        if (menu.name == "Shop") {
            SetGameState(GameState.Store);
        }
        if (menu.name == "EndGameMenu") {
            SetGameState(GameState.MainMenu);
        }
    }

    private void HandleMenuClosed(MenuWindow menu) {
        if (menu.name == "Shop") {
            SetGameStateAccordingToScene(UnitySceneManager.CurrentSceneName);
        }
        // Leaving the end-game menu restores the scene's state only when no other windows are in
        // the cycle; closing the shop always restores it.
        if (menu.name == "EndGameMenu" && MenuManager.Instance.WindowsInCycle == 0) {
            SetGameStateAccordingToScene(UnitySceneManager.CurrentSceneName);
        }
    }

    private void HandleLoadSceneStarted(string scene) {
        SetGameStateAccordingToScene(scene);
    }

    private void SetGameStateAccordingToScene(string sceneName) {
        // Scenes that are neither the menu scene nor the game scene leave the current state
        // unchanged.
        if (UnitySceneManager.SceneEquals(sceneName, UnitySceneManager.MenuSceneName)) {
            SetGameState(GameState.MainMenu);
        }
        else if (UnitySceneManager.SceneEquals(sceneName, UnitySceneManager.GameSceneName)) {
            SetGameState(GameState.Gameplay);
        }
    }

    private void SetGameState(GameState gameState) {
        PMGameState pmGameState;
        if (pluginManagerToLocalStateMap.TryGetValue(gameState, out pmGameState)) {
            Debug.Log("SETTING PM GAME STATE TO : " + gameState + ":" +  pmGameState);
            PluginManager.SetGameState(pmGameState);
        }
        else {
            Debug.Log("State " + gameState + " is not configured");
        }
    }
}
