/*
 * Fades the widget's shadow in and out, answering the same Show and Hide broadcasts as the widget.
 */
using UnityEngine;

public class DownloadWidgetShadowBehaviour : MonoBehaviour
{
	public void ShowDownloadWidget()
	{
		GetComponent<Animation>().Play("DownloadWidgetShadowFadeIn");
	}

	public void HideDownloadWidget()
	{
		GetComponent<Animation>().Play("DownloadWidgetShadowFadeOut");
	}
}
