/*
 * Collapse/expand button for the toolbar. Each toggle swaps its two sprites. Half a second after
 * Start, its position tween is set to slide 273 units right from where it then sits. Once the
 * congratulation has finished, the button and its optional image are disabled.
 */
using UnityEngine;

public class ButtonToolbarStateSwitcherBehaviour : MonoBehaviour
{
    public Transform finishTweenPoint;
    public GameObject spriteCollapse;
    public GameObject spriteExpand;

    [SerializeField]
    private UI2DSprite disabledImage;
    

    UIButton disabledButton;
    void Start()
    {
        disabledButton = gameObject.GetComponent<UIButton>();
        Invoke("UpdateTweenPosition", 0.5f);
        spriteCollapse.SetActive(true);
        spriteExpand.SetActive(false);
    }

    void UpdateTweenPosition()
    {
        TweenPosition tweenPosition = GetComponent<TweenPosition>();
        tweenPosition.from = tweenPosition.cachedTransform.localPosition;
        tweenPosition.to = tweenPosition.from + Vector3.right * 273;
    }

    void  CongratulationFinished() {
        disabledButton.enabled = false;
        if (disabledImage!=null)
        {
            disabledImage.enabled = false;
        }
    }

    public void ChangeTolbarSwitcherSprite()
    {
        // Start leaves exactly one sprite active and both flip together, so they always show
        // opposite states.
        spriteCollapse.SetActive(!spriteCollapse.activeSelf);
        spriteExpand.SetActive(!spriteExpand.activeSelf);
    }


}
