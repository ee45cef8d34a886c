namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies an ad's position on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions ad on top and horizontally centered.
        /// </summary>
        Top,

        /// <summary>
        /// Positions ad on bottom and horizontally centered.
        /// </summary>
        Bottom,

        /// <summary>
        /// Positions ad on screen as specified in InGameAdOrigin.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Positions ad on screen as specified in InGameAdOrigin.
        /// </summary>
        TopRight,

        /// <summary>
        /// Positions ad on screen as specified in InGameAdOrigin.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Positions ad on screen as specified in InGameAdOrigin.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Positions ad on screen as horizontally and vertically centered.
        /// </summary>
        Center
    }

    /// <summary>
    /// Enumerates different values for the gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The value used for an unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// The value used for a male gender.
        /// </summary>
        Male,

        /// <summary>
        /// The value used for a female gender.
        /// </summary>
        Female
    }

    /// <summary>
    /// Enumerates native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native custom template ad type.
        /// </summary>
        CustomTemplate
    };

    /// <summary>
    /// Values are fixed explicitly so their integers stay stable if members are added or reordered.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Zero makes Failure the default for an unassigned value of this type.
        /// </summary>
        Failure = 0,
        Success = 1,
        Cancelled = 2,
        InvalidProduct = 3
    };
}
