namespace HxEnum
{
    /// <summary>
    /// Status of a method; Success is the active one.
    /// </summary>
    public enum MethodStatusEnum
    {
        Success = 1
    }
}
