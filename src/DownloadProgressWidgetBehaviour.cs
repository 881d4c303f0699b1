/*
 * While isVisible is set, polls the downloader every frame for the remaining task count and
 * overall progress.
 */
using UnityEngine;

public class DownloadProgressWidgetBehaviour : MonoBehaviour
{
    [SerializeField]
    private UILabel textComponent;
    [SerializeField]
    private UI2DSprite progressBarComponent;

    public bool isVisible;

    void Update()
    {
        if (isVisible) { 
            int tasksCount = Analytics.MonoSingleton<DLC.Downloader.MonoDownloader>.Instance.TotalTasks;
            if (tasksCount > 0)
            {
                // Fill comes straight from the downloader's Progress, and the label shows the task
                // count rather than a percentage.
                progressBarComponent.fillAmount = Analytics.MonoSingleton<DLC.Downloader.MonoDownloader>.Instance.Progress;
                textComponent.text = tasksCount.ToString();
            }
            else
            {
                // At zero tasks the hide request goes out through UIManager's BroadcastMessage,
                // the same route that shows the widget.
                UIManager.Instance.BroadcastMessage("HideDownloadWidget");
            }
        }
    }

    public void ShowDownloadWidget()
	{
		GetComponent<Animation>().Play("DownloadWidgetShow");
	}

	public void HideDownloadWidget()
	{
		GetComponent<Animation>().Play("DownloadWidgetHide");
	}
}
