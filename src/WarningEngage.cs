/*
 * Shows a pulsing warning label that follows one unit on screen. Static Show stores the unit and
 * activates the shared instance, or falls back to GuiManager.ShowWarningEnagage when there is
 * none. Update tracks the unit and hides the label once the unit is null or dead. Stage completion
 * and Clear also hide it.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/GamePlay/WarningEngage")]
public class WarningEngage : UnityBehaviour
{
    private static WarningEngage Instance;
    private static Vector2 ScreenDimsHalf;
    private static UnitBase affectedUnit;
    public UILabel label;
    private Color effColor = Color.black;
    private int dir = 1;

    void Awake()
    {
        Instance = this;
        // Half the screen size is captured once here: 1920x1080 gives 960 by 540.
        ScreenDimsHalf = new Vector2(Screen.width, Screen.height) / 2;
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }

    void GameStateManager_OnGameStateChanged()
    {
        if(GameStateManager.CurrentState == GameState.StageComplete)
        {
            UnityBehaviour.Active(Transform, false, true);
        }
    }

    void OnDestroy()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        if (affectedUnit != null && !(affectedUnit.IsDead))
        {
            // The red channel of the label's effect colour bounces between about 0 and 1 at one
            // unit per second.
            if (effColor.r >= 1f)
            {
                dir = -1;
            }
            else if (effColor.r <= 0)
            {
                dir = 1;
            }
            effColor.r += dir * Time.deltaTime;
            label.effectColor = effColor;
            var vec = GameViewCamera.ScreenCoords(affectedUnit.Transform.position);
            // Keeps the label on screen: on a 1920x1080 screen, a unit projected to x 1500 is
            // pinned to 960.
            vec.x = Mathf.Clamp(vec.x, -ScreenDimsHalf.x, ScreenDimsHalf.x);
            vec.y = Mathf.Clamp(vec.y, -ScreenDimsHalf.y, ScreenDimsHalf.y);
            Instance.Transform.localPosition = vec;
        }
        else
        {
            UnityBehaviour.Active(Transform, false, true);
            affectedUnit = null;
        }
    }

    public static void Show(UnitBase gu)
    {
        if (Instance != null)
        {
            UnityBehaviour.Active(Instance.Transform, true, true);
            affectedUnit = gu;
        }
        else
        {
            GuiManager.ShowWarningEnagage();
            // The unit is stored as a static in both branches, so whichever instance runs Update
            // reads it.
            affectedUnit = gu;
        }
    }

    public static void Clear()
    {
        if (Instance != null)
        {
            UnityBehaviour.Active(Instance.Transform, false, true);
            affectedUnit = null;
        }
    }
}
