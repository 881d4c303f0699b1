/*
 * After a 0.05 s delay, subscribes to its UIToggle; when the toggle is on, writes its mode to
 * GameState and refreshes game buttons and difficulty slider.
 */
using System.Collections;
using UnityEngine;

public class ModeToggleBehavior : MonoBehaviour
{
	public int mode;
	private UIToggle toggle;

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(0.05f);
		toggle = this.GetComponent<UIToggle>();
		toggle.onChange.Add(new EventDelegate(ReportMode));
	}

	public void ReportMode()
	{
		if (toggle.value)
		{
			GameState.Mode = mode;

			PackageSelectorBuilder.instance.uiManager.OnModeChanged();
			PuzzleDifficultySlider.Instance.SetMode(mode);
		}
	}
}
