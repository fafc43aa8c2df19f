public partial class AdsManager
{
    /// <summary>
    /// How a rewarded video ended, handed to the ShowVideo and ShowRewardedVideo callbacks. No caller reads a value.
    /// </summary>
    public enum AdsVideoEndError
    {
    }
}
