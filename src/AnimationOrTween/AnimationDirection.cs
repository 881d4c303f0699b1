/*
 * Enumerations describing how an animation or tween plays: its direction, what happens to disabled
 * targets before and after play, and the input event that triggers it.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum EnableCondition
    {
        DoNothing           = 0,
        EnableThenPlay      = 1,
        IgnoreDisabledState = 2,
    }

    public enum DisableCondition
    {
        /// <summary>
        /// The signs match Direction: -1 pairs with Reverse and 1 with Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable        =  0,
        DisableAfterForward =  1,
    }

    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
