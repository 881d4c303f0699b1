/*
 * Button that asks for a purchase on click and can be enabled or disabled.
 */
using UnityEngine;

public class PurchaseButtonBehaviour : MonoBehaviour
{
    private UIButton btn;

        
    void Awake()
    {
         // Cached here, so SetPurchaseButtonState must not run before Awake.
         btn = GetComponent<UIButton>();
    }

    public void PurchaseButtonClicked()
    {
        UIManager.Instance.PurchaseRequired();
    }

    public void SetPurchaseButtonState(bool state)
    {
        btn.isEnabled = state;
    }
}
