/*
 * Plain data holder that pairs a model_id string with a model_name string.
 */
namespace LandaRa.XDAL
{
    public class GripTransportModel
    {
        public string model_id { get; set; }

        public string model_name { get; set; }
    }
}
