using System;
using System.Globalization;
using System.Numerics;
using Newtonsoft.Json;
using UnityEngine;

namespace GalaxyMerge.Model
{
    /// <summary>
    /// A BigInteger stored as its decimal digits, so both Unity's serializer and Newtonsoft keep
    /// it in full.
    /// </summary>
    [Serializable]
    public class SerializedBigInteger
    {
        [SerializeField] [JsonProperty] private string _value = "0";

        public SerializedBigInteger()
        {
        }

        public SerializedBigInteger(BigInteger value)
        {
            // The invariant culture writes plain digits with a leading minus, and GetValue parses
            // it the same way.
            _value = value.ToString(CultureInfo.InvariantCulture);
        }

        [JsonIgnore]
        public BigInteger Value
        {
            get { return GetValue(); }
        }

        public BigInteger GetValue()
        {
            // Parsed on every read; a stored string that is not a whole number throws
            // FormatException.
            return BigInteger.Parse(_value, CultureInfo.InvariantCulture);
        }
    }
}
