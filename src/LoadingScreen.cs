/*
 * Runs a loading overlay that stays alive across scene loads. After Init, each game-state change
 * shows either a click-to-continue prompt or a waiting-for-player message with a cancel button.
 * The overlay destroys itself once the game or the menu starts. Meanwhile, each frame pulses the
 * alpha of both labels' effect color.
 */
using UnityEngine;

[AddComponentMenu("Gui/Background/Loading")]
public class LoadingScreen : UnityBehaviour
{
    public UILabel ClickToContinue;
    public UILabel WaitingForPlayer;
    public HintLabel hintLabel;
    public GameObject CancelButton;

    private int dir = 1;
    private Color effColor = Color.white;

    public void Init()
    {
        // Unsubscribing before subscribing keeps a repeated Init from registering the handler
        // twice.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;

        Active(ClickToContinue.cachedTransform, false);
        Active(WaitingForPlayer.cachedTransform, false);
        Active(CancelButton.transform, false);

        // Starts from the label's own effect color so that Update changes only its alpha.
        effColor = ClickToContinue.effectColor;
        
        hintLabel.Show();

        // Keeps the overlay through scene loads until the state handler destroys it.
        DontDestroyOnLoad(gameObject);
    }

    void GameStateManager_OnGameStateChanged()
    {
        Debug.Log("Loading screen debug. State = " + GameStateManager.CurrentState);
        if (GameStateManager.CurrentState == GameState.WaitingUserForStartLevel)
        {
            Active(ClickToContinue.cachedTransform, true);
            Active(WaitingForPlayer.cachedTransform, false);
            Active(CancelButton.transform, false);
        }
        else if (GameStateManager.CurrentState == GameState.WaitingForOtherPlayer)
        {
            Active(ClickToContinue.cachedTransform, false);
            Active(WaitingForPlayer.cachedTransform, true);
            Active(CancelButton.transform, true);
        }

        // OnDestroy then removes the handler from the static event.
        if (GameStateManager.CurrentState == GameState.InGame ||
            GameStateManager.CurrentState == GameState.InNetworkGame ||
            GameStateManager.CurrentState == GameState.Menu)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Alpha rises or falls by one unit per second, depending on the sign of dir.
        effColor.a += Time.deltaTime * dir;

        ClickToContinue.effectColor = effColor;
        WaitingForPlayer.effectColor = effColor;

        // The direction flips only after a bound is crossed, so alpha can overshoot slightly; for
        // example, 0.98 plus 0.05 gives 1.03 before it turns back down.
        if (effColor.a > 1 || effColor.a < 0.3f)
        {
            dir *= -1;
        }
    }

    void OnDestroy()
    {
        // Stops the static event from calling into this destroyed component.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }
}
