namespace HxEnum
{
    /// <summary>
    /// Whether a device config is in use.
    /// </summary>
    public enum DisableStateEnum
    {
        Enable = 1
    }
}
