using System.Globalization;

namespace EvriTra.Utilities
{
    public static class RegionalUtilsHelper
    {
        /// <summary>
        /// The geographical id of the machine's region (244 USA, 176 Belgium, ...).
        /// </summary>
        public static int GetMachineCurrentLocationGeoID()
        {
            return RegionInfo.CurrentRegion.GeoId;
        }
    }
}
