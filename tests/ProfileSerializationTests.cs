using System.Numerics;
using System.Reflection;
using GalaxyMerge.Model;
using GalaxyMerge.Profile;
using Xunit;

namespace Tests
{
    public class ProfileSerializationTests
    {
        private static T RoundTrip<T>(T node)
        {
            // ProfileManager's own pair: Newtonsoft writes a node, JsonUtility reads it back.
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            var json = (string)typeof(ProfileManager).GetMethod("SerializeNode", flags).Invoke(null, new object[] { node });
            return (T)typeof(ProfileManager).GetMethod("DeserializeNode", flags).MakeGenericMethod(typeof(T))
                .Invoke(null, new object[] { json });
        }

        [Fact]
        public void ANodeWithABigNumberSurvivesTheSerializerPair()
        {
            var big = BigInteger.Parse("123456789012345678901234567890");
            var node = new ShopData.ShopDataContainer
            {
                Gold = new SerializedBigInteger(big),
                Gems = new SerializedBigInteger(7),
                HighestAircraftLevel = 5,
                LastSessionTime = "2026-12-13 10:00:00"
            };

            var loaded = RoundTrip(node);

            Assert.Equal(big, loaded.Gold.GetValue());
            Assert.Equal(big, loaded.Gold.Value);
            Assert.Equal(new BigInteger(7), loaded.Gems.GetValue());
            Assert.Equal(5, loaded.HighestAircraftLevel);
            Assert.Equal("2026-12-13 10:00:00", loaded.LastSessionTime);
        }
    }
}
