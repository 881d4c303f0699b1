/*
 * Shows exactly one button of the options panel, chosen by the state's numeric value.
 */
using UnityEngine;

public class PreviewOptionsPanelBehaviour : MonoBehaviour
{
    public enum PreviewOptionsPanelState
    {
        DOWNLOAD = 0,
        PURCHASE = 1,
        TRY = 2
    }

    private PreviewOptionsPanelState _state;
	

    [SerializeField]
    private GameObject[] _buttons;

    public void SetPreviewOptionsPanelState(PreviewOptionsPanelState state)
    {
		_state = state;
		ApplyState ();
    }

	private void ApplyState () {
		// The button whose index equals the state is activated and all others deactivated; e.g.,
		// PURCHASE (1) shows only _buttons[1]. A state beyond the array hides all of them.
		for (int i = 0; _buttons.Length > 0 && i < _buttons.Length; i++) {
			if (i == (int)_state) {
				_buttons [i].SetActive (true);
			}
			else {
				_buttons [i].SetActive (false);
			}
		}
	}

}
