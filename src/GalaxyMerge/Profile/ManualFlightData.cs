/*
 * Declares an empty profile section. It gets stored under its container type name like the other
 * sections.
 */
using System;

namespace GalaxyMerge.Profile
{
    public class ManualFlightData : ProfileNode<ManualFlightData.ManualFlightDataContainer, ManualFlightData>
    {
        [Serializable]
        public class ManualFlightDataContainer
        {
        }

        public override ManualFlightDataContainer GetDefaultData()
        {
            return new ManualFlightDataContainer();
        }
    }
}
