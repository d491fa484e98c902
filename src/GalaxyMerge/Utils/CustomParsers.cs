using System;
using System.Globalization;
using System.Numerics;
using GalaxyMerge.Model;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Utils
{
    /// <summary>
    /// Cell parsers for the config field types that the sheet parser does not know itself. Arrays
    /// of these types are split by the sheet parser and parsed element by element.
    /// </summary>
    public static class CustomParsers
    {
        /// <summary>
        /// SheetParser uses the first parser whose IsOfType matches. Each entry here claims one
        /// exact field type, not its subclasses.
        /// </summary>
        public static ICustomStringParser[] Parsers { get; } =
        {
            new BigIntegerParser(),
            new FloatRangeParser(),
            new ResourceParser<Sprite>(),
            new ResourceParser<GameObject>()
        };

        /// <summary>
        /// Decimal digits, e.g. "150000000000".
        /// </summary>
        private class BigIntegerParser : ICustomStringParser
        {
            public bool IsOfType(Type type)
            {
                return type == typeof(SerializedBigInteger);
            }

            public bool TryParse(string field, out object result)
            {
                // NumberStyles.Integer allows surrounding spaces and a sign but no group
                // separators, so "1,500" fails. A false return makes SheetParser throw, so the
                // zero result is never stored.
                var parsed = BigInteger.TryParse(field, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value);
                result = new SerializedBigInteger(value);
                return parsed;
            }
        }

        /// <summary>
        /// "min;max", e.g. "0.05;0.5".
        /// </summary>
        private class FloatRangeParser : ICustomStringParser
        {
            public bool IsOfType(Type type)
            {
                return type == typeof(FloatRange);
            }

            public bool TryParse(string field, out object result)
            {
                // The TryParse calls below write into this same object through its fields, so
                // result needs no second assignment.
                var range = new FloatRange();
                result = range;
                var parts = field.Split(';');
                // The cell must hold exactly one ';'. Both "1" and "1;2;3" are refused.
                return parts.Length == 2
                       && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out range.Min)
                       && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range.Max);
            }
        }

        /// <summary>
        /// The cell is the asset's path under Resources, e.g. "Icons/Damage". A missing asset
        /// leaves the field null, as a missing reference is in Unity.
        /// </summary>
        private class ResourceParser<T> : ICustomStringParser where T : UnityEngine.Object
        {
            public bool IsOfType(Type type)
            {
                return type == typeof(T);
            }

            public bool TryParse(string field, out object result)
            {
                // This never fails, so a misspelt path only shows up as a null field.
                result = Resources.Load<T>(field);
                return true;
            }
        }
    }
}
