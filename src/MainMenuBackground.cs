/*
 * Keeps the main menu background only while the game stays in the menu state; after Init, any
 * change to another state destroys it.
 */
using UnityEngine;

[AddComponentMenu("Gui/Background/Main menu ")]
public class MainMenuBackground : UnityBehaviour
{
    public void Init()
    {
        // Removing before adding stops repeated Init calls from subscribing twice.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }

    void GameStateManager_OnGameStateChanged()
    {
        if (GameStateManager.CurrentState != GameState.Menu)
        {
            // Unsubscribes here because the class has no OnDestroy handler to do it.
            GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
            Destroy(gameObject);
        }
    }
}
