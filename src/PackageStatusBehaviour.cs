/*
 * Shows a package's status with two icons, download and purchase, and a cost label. SetStatus
 * picks the icons from the set's status, then lets purchasability override them.
 */
using UnityEngine;

public class PackageStatusBehaviour : MonoBehaviour {

    [SerializeField]
    private UIWidget downloadableIcon;
    [SerializeField]
    private UIWidget purchasableIcon;
    [SerializeField]
    private UILabel costText;

    public DLC.PictureSetStatus packageStatus;

    public void SetStatus(DLC.PictureSet set) {
        packageStatus = set.Status;
        // Statuses not listed here leave both icons as they were.
        switch (set.Status) {
            case DLC.PictureSetStatus.NOT_PAID:
                downloadableIcon.alpha = 0;
                purchasableIcon.alpha = 1;
                break;

            case DLC.PictureSetStatus.NOT_DOWNLOADED:
                downloadableIcon.alpha = 1;
                purchasableIcon.alpha = 0;
                break;
            
            case DLC.PictureSetStatus.NOT_UNPACKED:
            case DLC.PictureSetStatus.DOWNLOADING:
                downloadableIcon.alpha = 1;
                purchasableIcon.alpha = 0;
                break;

            case DLC.PictureSetStatus.AVAILABLE:
                downloadableIcon.alpha = 0;
                purchasableIcon.alpha = 0;
                break;
        }

        // A purchasable set shows the purchase icon whatever its status, unless paid status is
        // suppressed.
        if (set.CouldBePurchased && !set.SuppressStatusPaid) {
            downloadableIcon.alpha = 0;
            purchasableIcon.alpha = 1;
        }
    }

    public void SetCost(string costString) {
        costText.text = costString;
    }
}
