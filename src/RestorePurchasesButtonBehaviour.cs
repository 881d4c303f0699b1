/*
 * A button that asks the Soomla store to refresh its inventory and hides the settings window. On a
 * successful restoration callback, it disables itself and updates the menu entries for packages
 * that now have a positive balance.
 */
using UnityEngine;

public class RestorePurchasesButtonBehaviour :MonoBehaviour
{
    private UILabel _text;
    private UIButton _button;

    void Awake() {
        _button = GetComponent<UIButton>();
        _text = GetComponentInChildren<UILabel>();
    }

    void Start() {
    
    }

    public void RestorePurchasesRequired()
    {
        Soomla.Store.SoomlaStore.RefreshInventory();
        // The message goes to every component under UIManager that has a SettingsHide method; no
        // receiver is required.
        UIManager.Instance.BroadcastMessage("SettingsHide", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// A failed restoration leaves the button and its text unchanged.
    /// </summary>
    public void StoreTransactionsRestorationComplete(bool success) {
        if(success) {
            Debug.Log("\t RESTORE TRANSACTIONS COMPLETE");
            DisableFurtherRestoration();
            UpdateMenu();
        }
    }

    private void DisableFurtherRestoration() {
        _text.text = "Purchases restored successfully!";
        _button.enabled = false;
    }

    private void UpdateMenu() {
        // Each regular package with a positive balance has its status refreshed and announced to
        // UIManager. An exception for one item is logged, and the loop moves on to the next item.
        foreach(var item in DLC.Content.Regular.Values) {
            
            try {
                if(Soomla.Store.StoreInventory.GetItemBalance(item.ProductID) > 0) {
                    Debug.Log("Restore purchases button updates menu: " + item.ProductID);
                    item.UpdateStatus();
                    UIManager.Instance.PackageStatusChanged(item);
                }
            }
            catch(System.Exception ex) {
                Debug.LogException(ex);
            }
        }
    }
}
