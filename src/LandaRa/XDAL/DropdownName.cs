/*
 * Pairs a string dropdown id with its name, with no table attributes.
 */
namespace LandaRa.XDAL
{
    public class DropdownName
    {
        public string dropdown_id { get; set; }

        public string dropdown_name { get; set; }
    }
}
