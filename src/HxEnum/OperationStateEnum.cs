namespace HxEnum
{
    /// <summary>
    /// State of an error's handling.
    /// </summary>
    public enum OperationStateEnum
    {
        Processing = 0,
        Success = 1
    }
}
