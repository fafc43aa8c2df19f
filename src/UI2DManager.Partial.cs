public partial class UI2DManager
{
    /// <summary>
    /// The index of each panel in UIList.
    /// </summary>
    public enum UI2D
    {
        ARCADE,
        SHOP
    }
}
