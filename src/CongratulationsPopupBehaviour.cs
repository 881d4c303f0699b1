/*
 * Plays the congratulations popup's show and hide animations and picks between a banner and
 * blinking stars. ShowMe hides the stars' parent when banners are enabled globally and the child
 * banner wants showing. Otherwise it hides the banner and starts the blink. Clicked hides the
 * popup once per show. UserCongratulated broadcasts CongratulationFinished through the assembly
 * page manager.
 */
using UnityEngine;

public class CongratulationsPopupBehaviour : MonoBehaviour
{
    public GameObject StarsContainer;

    BannerCongratulationsBehaviour banner;

    StarsContainerBehaviour starsContainer;
    bool shown;
    private bool needSHowBanner;

	// Use this for initialization
	void Start ()
    {
        starsContainer = StarsContainer.GetComponent<StarsContainerBehaviour>();

        banner = GetComponentInChildren<BannerCongratulationsBehaviour>();

        shown = false;
	}

    public void ShowMe()
    {
        shown = true;

        if (BannerCongratulationsBehaviour.ShowBanner)
        {
            // Remembered so Clicked stops the blink only when stars were actually blinking.
            needSHowBanner = banner.NeedShowBanner;
            if (needSHowBanner)
            {
                StarsContainer.gameObject.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                banner.gameObject.SetActive(false);
                startBlink();
            }
        }
        else
        {
            startBlink();

			banner.gameObject.SetActive(false);
        }



        GetComponent<Animation>().Play("CongratulationsShow");
    }

    private void startBlink()
    {
       starsContainer.BlinkStart();
    }

    public void Clicked()
    {
        if (shown)
        {
            if (!BannerCongratulationsBehaviour.ShowBanner || !needSHowBanner)
                starsContainer.BlinkStop();
            GetComponent<Animation>().Play("CongratulationsHide");
            shown = false;
        }
    }

    public void UserCongratulated()
    {
        AssemblePageUIManager.instance.gameObject.BroadcastMessage("CongratulationFinished");
    }
}
