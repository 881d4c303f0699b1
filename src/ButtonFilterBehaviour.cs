/*
 * Drives the border-piece filter toggle. Start caches its toggle, collider and button and
 * registers with Puzzle. While a game is playing, toggle changes broadcast ToggleBorderFilterState
 * with the new value to the UI manager object. ChangeStateButtonFilter turns the toggle off and
 * disables the button when no border piece is left off the field, and re-enables it once one is.
 */
using UnityEngine;

public class ButtonFilterBehaviour : MonoBehaviour
{
    [SerializeField]
    private GameObject uiManager;

    private bool filterState;
    private UIToggle toggle;
    private BoxCollider _collider;
    private UIButton _button;
    // Use this for initialization
    void Start()
    {
        toggle = gameObject.GetComponent<UIToggle>();
        _collider = GetComponent<BoxCollider>();
        _button = GetComponent<UIButton>();
        Puzzle.Instance.SetButtonFilter(this);
    }

    public void StateChanged()
    {
        if(!Puzzle.Instance.IsGamePlaying) return;
        filterState = toggle.value;
        uiManager.BroadcastMessage("ToggleBorderFilterState", filterState);
    }

    public void SwitchFilterState(bool state)
    {
        toggle.value = state;
        StateChanged();
    }

    public void ChangeStateButtonFilter()
    {
      
        if (!_checkAvailabilityBorederPieces())
        {
            toggle.enabled = false;
            if (toggle.value)
                toggle.value = !toggle.value;
            _button.SetState(UIButtonColor.State.Disabled, true);
            _collider.enabled = false;
        }
        else if(!toggle.enabled)
        {
            toggle.enabled = true;
            _button.SetState(UIButtonColor.State.Normal, true);
            _collider.enabled = true;
        }
    }

    bool _checkAvailabilityBorederPieces()
    {
        bool isBorderPiece = false;
        // Visits only border indexes: from the second row on, a row's first index jumps to its
        // last. For example, X = 4 and size 16 visit 0-4, 7, 8, 11 and 12-15. The scan does not
        // stop at the first match.
        for (int i = 0; i < Puzzle.Instance.getSize(); )
        {
            if (!Puzzle.Instance.getPieces()[i].onField && Puzzle.Instance.getPieces()[i].isBorderPiece())
                isBorderPiece = true;
            if (i >= PuzzleGrid.X && i % PuzzleGrid.X == 0 && i < Puzzle.Instance.getSize() - PuzzleGrid.X)
                i += PuzzleGrid.X - 1;
            else
                i++;
        }
        return isBorderPiece;
    }
}
