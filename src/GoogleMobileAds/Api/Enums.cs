namespace GoogleMobileAds.Api {
    /// <summary>
    /// Outcome reported through ICustomInAppPurchase.RecordResolution; Failure is the zero value.
    /// </summary>
    public enum PurchaseResolutionType {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }

    public enum AdPosition {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }


    /// <summary>
    /// Values that specify the gender of the user.
    /// </summary>
    public enum Gender {
        Unknown,
        Male,
        Female
    }
}
