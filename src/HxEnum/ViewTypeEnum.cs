namespace HxEnum
{
    /// <summary>
    /// Whether a device config is shown.
    /// </summary>
    public enum ViewTypeEnum
    {
        Visible = 1
    }
}
