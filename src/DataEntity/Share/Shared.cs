using LandaRa.XDAL;

namespace DataEntity.Share
{
    /// <summary>
    /// 共享数据: state the whole program reads.
    /// </summary>
    public static class Shared
    {
        /// <summary>
        /// 最近保存的挑菌数据
        /// </summary>
        public static ExperimentRunChoiceBacteraModel ExpChoiceBactera { get; set; }

        /// <summary>
        /// 当前软件信息
        /// </summary>
        public static SoftwareInformation SoftwareInformation { get; set; }
    }
}
