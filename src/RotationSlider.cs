/*
 * Uses an NGUI slider as an on/off switch for piece rotation: value 1 means on and any other value
 * means off. Every slider change updates the thumb sprite, the global rotation flag and the saved
 * game state. The listener is called only for changes that SetValue did not cause. SetValue
 * records the value it set, so IsEqualWithSaved can tell whether the slider has moved since.
 */
using System;
using PuzzleGame;
using UnityEngine;
using Game = PuzzleGame;

public class RotationSlider : MonoBehaviour
{
    private UISlider slider;
    private UISprite spriteThumb;
    private bool lastSettedValue;
    private Action buttonsAction;
    private bool isInit;
    private bool settedValue;

    /// <summary>
    /// Caches the components early and marks the object initialized, so the later Awake does not
    /// fetch them again.
    /// </summary>
    private void Init()
    {
        Awake();
        isInit = true;
    }
    // Use this for initialization
    private void Awake()
    {
        if (!isInit)
        {
            slider = GetComponent<UISlider>();
            spriteThumb = slider.thumb.GetComponent<UISprite>();            
        }
    }

    void Start()
    {
        slider.onChange.Add(new EventDelegate(ReplacePicture));
    }

    public void AddChangeListener(Action action)
    {
        buttonsAction = action;
    }

    public void SetValue(bool isEnabled)
    {
        // settedValue marks a programmatic change that will fire onChange, so ReplacePicture skips
        // the listener once. If the value is already equal, no event is expected and the flag
        // stays false.
        if (isEnabled != IsSliderOn)
        {
            settedValue = true;
        }
        else
        {
            settedValue = false;
        }
            
        if (isEnabled)
        {
            slider.value = 1f;
            lastSettedValue = true; 
        }
        else
        {
            slider.value = 0f;
            lastSettedValue = false;
        }
    }

    public bool IsEqualWithSaved
    {
        get { return lastSettedValue == IsSliderOn; }
    }

    private void ReplacePicture()
    {
        if (IsSliderOn)
        {
            spriteThumb.spriteName = "btn_rotation_active";
            Game.Game.Piece.PieceRotation.IsRotationEnabled = true;                        
        }
        else
        {
            spriteThumb.spriteName = "btn_puzzle_active";
            Game.Game.Piece.PieceRotation.IsRotationEnabled = false;
        }

        if (!settedValue && buttonsAction != null)
        {
            buttonsAction();
        }

        // Cleared after each change, so only the single change made by SetValue goes without a
        // listener call.
        settedValue = false;
        GameState.SetRotation(Game.Game.Piece.PieceRotation.IsRotationEnabled);
    }

    public bool IsSliderOn
    {
        get
        {
            // The comparison is exact, so a slider at 0.99 counts as off.
            return slider.value == 1;
        }
    }

    private void OnDestroy()
    {
        slider.onDragFinished = null;
        slider.onChange.Clear();
    }
}
