namespace HxEnum
{
    /// <summary>
    /// Instrument a method supports.
    /// </summary>
    public enum MethodSupportEnum
    {
        CobraMe = 1
    }
}
