namespace HxEnum
{
    /// <summary>
    /// 参数类型 1输入 2输出 3保持
    /// </summary>
    public enum ParameterTypeEnum
    {
        Input = 1,
        Output = 2,
        Hold = 3
    }
}
