namespace HxEnum
{
    /// <summary>
    /// Kind of a method.
    /// </summary>
    public enum MethodTypeEnum
    {
        Write = 1
    }
}
