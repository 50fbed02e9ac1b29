using System.ComponentModel;

namespace HxEnum
{
    /// <summary>
    /// Identification result of a picked colony; -1 in a page filter means any.
    /// </summary>
    public enum IdentificationEnum
    {
        [Description("未鉴定")]
        Unidentified = 0,
        [Description("已鉴定")]
        Identified = 1
    }
}
