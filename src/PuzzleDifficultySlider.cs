using UnityEngine;

/// <summary>
/// The mode (difficulty) selector of the showcase: the mode toggles and an optional slider showing
/// the chosen mode. isInitilize tells the scrollers that it can take a mode.
/// </summary>
public class PuzzleDifficultySlider : MonoBehaviour
{
    public static PuzzleDifficultySlider Instance;
    public static bool isInitilize;

    [SerializeField]
    private UISlider slider;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        isInitilize = true;
        SetMode(GameState.Mode);
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
            isInitilize = false;
        }
    }

    /// <summary>
    /// Shows the mode the user chose with a toggle.
    /// </summary>
    public void SetMode(int mode)
    {
        if (slider != null && GameState.TotalModes > 1)
        {
            slider.value = (float)mode / (GameState.TotalModes - 1);
        }
    }

    /// <summary>
    /// Selects the toggle of the given mode, as when a picture with a game in that mode is scrolled to.
    /// </summary>
    public void ChangeDifficulty(int mode)
    {
        foreach (ModeToggleBehavior selector in PackageSelectorBuilder.instance.uiManager.modeSelectors)
        {
            UIToggle toggle = selector.GetComponent<UIToggle>();
            if (toggle != null)
            {
                toggle.value = selector.mode == mode;
            }
        }
        SetMode(mode);
    }
}
