/*
 * Turns a string field into an object for the types it claims.
 */
using System;

namespace SwiftGoogleSheetParser
{
    public interface ICustomStringParser
    {
        bool TryParse(string field, out object result);
        bool IsOfType(Type type);
    }
}
