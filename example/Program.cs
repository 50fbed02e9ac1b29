/*
 * Seeds rows through the static DB helpers and then prints what the list and lookup calls return,
 * so the writes must run before the reads; ids are written as strings, while GetLabwareTypeInfo is
 * given the int 2.
 */
using System;
using DataRWDAL;
using LandaRa.XDAL;

namespace Example
{
    /// <summary>
    /// Writes a liquid type, two labware types and a colony type through the library, then reads
    /// them back through its list and lookup calls. Run it on a fresh database (db/start).
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            // Only LiquidType carries a timestamp, which is set to local time here.
            LiquidTypeDB.AddLiquidTypeIntodb(new LiquidType { liquid_type_id = "1", liquid_type_name = "水", liquid_type_name_en = "Water", is_default_type = 1, liquid_type_status = 1, timestamp = DateTime.Now });
            LabwareTypeDB.AddLabwareTypeIntodb(new LabwareType { labwaretype_id = "1", labwaretype_name = "96孔板", labware_well_name_en = "96 wells", is_default_type = 1, labware_type_status = 1 });
            // This row differs from labware type "1" in is_default_type (0 instead of 1), so the
            // prints below show both values of that flag.
            LabwareTypeDB.AddLabwareTypeIntodb(new LabwareType { labwaretype_id = "2", labwaretype_name = "培养皿", labware_well_name_en = "Petri dish", is_default_type = 0, labware_type_status = 1 });
            BacteriaDB.AddBacteriaIntodb(new Bacteria { bacteria_id = "1", bacteria_name = "E. coli", bacteria_status = 1, is_default_type = 1 });

            foreach (LiquidType liquidType in LiquidTypeDB.GetLiquidTypeFromdb(2))
            {
                Console.WriteLine($"liquid type {liquidType.liquid_type_id}: {liquidType.liquid_type_name_en}");
            }
            foreach (LabwareType labwareType in LabwareTypeDB.GetLabwareTypeFromdb(0))
            {
                Console.WriteLine($"labware type {labwareType.labwaretype_id}: {labwareType.labware_well_name_en}, default {labwareType.is_default_type}");
            }
            Console.WriteLine($"custom labware types: {LabwareTypeDB.GetLabwareTypeFromdb(2).Count}, type 2 is {LabwareTypeDB.GetLabwareTypeInfo(2).labware_well_name_en}");
            // The colony lookup takes the string id "1", the same string written above.
            Console.WriteLine($"colony type 1: {BacteriaDB.GetABacteriaFromdb("1").bacteria_name}, active colony types: {BacteriaDB.GetBacteriaListFromdb(2).Count}");
        }
    }
}
