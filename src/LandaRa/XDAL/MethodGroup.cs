/*
 * Holds only an integer method_group_id, the type Method uses for it.
 */
namespace LandaRa.XDAL
{
    public class MethodGroup
    {
        public int method_group_id { get; set; }
    }
}
