namespace HxEnum
{
    /// <summary>
    /// Group of a method.
    /// </summary>
    public enum MethodGroupEnum
    {
        Device = 1
    }
}
