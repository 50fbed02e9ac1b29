namespace HxEnum
{
    /// <summary>
    /// Status of an experiment.
    /// </summary>
    public enum ExpStatusEnum
    {
        Running = 1
    }
}
