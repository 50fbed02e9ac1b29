/*
 * Maps a method row keyed by an integer method_id. method_status, method_group_id, method_support
 * and method_type are integer codes, the same backing type as HxEnum's MethodStatusEnum,
 * MethodGroupEnum, MethodSupportEnum and MethodTypeEnum.
 */
using SqlSugar;

namespace LandaRa.XDAL
{
    public class Method
    {
        [SugarColumn(IsPrimaryKey = true)]
        public int method_id { get; set; }

        public string method_name { get; set; }

        public string method_content { get; set; }

        public string method_Tipcontent { get; set; }

        public string method_ico { get; set; }

        public int method_status { get; set; }

        public int method_group_id { get; set; }

        public int method_support { get; set; }

        public int method_type { get; set; }
    }
}
