/*
 * Shows or hides the hint image from a toggle and saves the choice. PuzzleLoaded restores the
 * saved visibility and marks the behaviour initialized. Toggle changes before that are ignored;
 * each later change flips visibility, saves it and updates the hint.
 */
using UnityEngine;

public class ButtonHintBehaviour : MonoBehaviour
{

    public BackgroundHint hintImage;

    private bool visible = false;
    private UIToggle toggler;
    private bool initialized;

    public void PuzzleLoaded()
    {
        toggler = gameObject.GetComponent<UIToggle>();
        toggler.enabled = true;
        visible = SaveGameManager.state.hintVisible;
        toggler.value = visible;
        UpdateState();
        initialized = true;
    }

    public void StateChanged()
    {
        if (initialized)
        {
            visible = !visible;
            SaveGameManager.state.hintVisible = visible;
            SaveGameManager.Save();
            UpdateState();
        }
    }

    private void UpdateState()
    {
        hintImage.ChangeState(visible);
    }
}
