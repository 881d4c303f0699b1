/*
 * Toggles a toolbar between two positions with a tween and ignores requests while locked. Each
 * move locks it until Unlock is called.
 */
using UnityEngine;

public class ToolbarHolderBehaviour : MonoBehaviour {
    public TweenPosition tweenPosition;
    private bool expanded = false;
    private bool locked = false;
    void AnimateToolbarState() {
        if (expanded) {
            Collapse();
        }
        else {
            Expand();
        }
    }
    void Expand() {
        if (!locked && !expanded) {
            expanded = true;
            locked = true;
            // Resetting the factor makes the tween start from its beginning even if it stopped
            // midway.
            tweenPosition.tweenFactor = 0;
            tweenPosition.PlayForward();
        }
    }
    void Collapse() {
        if (!locked && expanded) {
            expanded = false;
            locked = true;
            tweenPosition.tweenFactor = 1;
            tweenPosition.PlayReverse();
        }
    }
    public void Unlock() {
        Puzzle.Instance.scrollerScrollView.RestrictWithinBounds(false);
        locked = false;
    }
}
