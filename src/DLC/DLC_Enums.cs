namespace DLC
{
    /// <summary>
    /// Package status.
    /// AVAILABLE_   - the package is available for play
    /// UNPACKING    - the package is being unpacking
    /// OBSOLETE     - the package there on local storage but is obsolete
    /// downloading  - the package is being downloading
    /// NOT_PAID     - the package is not paid by user
    /// UNKNOWN      - unpredictable situation
    /// NOT_DOWNLOADED - there is no package file found on
    /// local storage
    /// NOT_UNPACKED - there is package file but this one is not
    /// unpacked
    /// </summary>

    public enum PictureSetStatus
    {
        /// <summary>
        /// UNKNOWN is zero, so an unassigned status is UNKNOWN. DISABLED is not covered by the
        /// summary above.
        /// </summary>
        UNKNOWN,
        AVAILABLE,
        UNPACKING,
        NOT_UNPACKED,
        DOWNLOADING,
        NOT_DOWNLOADED,
        NOT_PAID,
        OBSOLETE,
        DISABLED,
    }

    public enum PictureSetType
    {
        REGULAR    = 0,
        STARTED    = 1,
        COMPLETED  = 2,
        /// <summary>
        /// Type of the user-photo set built in MyImagesGallery.CreateMyImagesPackage.
        /// </summary>
        MY_IMAGES  = 3,
    }

    public enum PictureStatusState
    {
        /// <summary>
        /// UNDEFINED is -1, so the default value 0 is DEFAULT, not UNDEFINED.
        /// </summary>
        UNDEFINED = -1,
        DEFAULT = 0,
        STARTED = 1,
        COMPLETED = 2,
        RESTARTED = 3,
        LOCKED  = 4,
    };

    public enum StoreSectionContentType
    {
        /// <summary>
        /// No member has value 1; a cast from a stored int may yield an unnamed value.
        /// </summary>
        SET = 0,        
        BANNER = 2,
    }

    public enum StoreOfferType
    {
        UNKNOWN = 0,
        PURCHASE = 1,
        UNLOCK_ACTIVE_PICTURE_VUNGLE = 2,
    }
}
