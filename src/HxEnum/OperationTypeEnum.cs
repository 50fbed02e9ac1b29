namespace HxEnum
{
    /// <summary>
    /// Operation types.
    /// </summary>
    public class OperationTypeEnum
    {
        /// <summary>
        /// Operation type of an experiment's node.
        /// </summary>
        public enum NodeOperationTypeEnum
        {
            Run = 1
        }
    }
}
