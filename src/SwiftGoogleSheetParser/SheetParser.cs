using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace SwiftGoogleSheetParser
{
    /// <summary>
    /// Turns sheet text into rows. The text is tab-separated values (so cells such as "1,5" or
    /// "0.1;0.2" need no quoting): the first line holds the column names, which are the public
    /// field names of the row class; every further non-blank line is one row. Columns that name no
    /// field are skipped, and an empty cell leaves the field at its default. Cells are read as:
    /// a custom parser's type through that parser; arrays as elements separated by ';'; enums by
    /// value name; int, float, bool and string with the invariant culture. Text without rows or
    /// without a single known column is refused.
    /// </summary>
    internal static class SheetParser
    {
        private const char CellSeparator = '\t';
        private const char ArraySeparator = ';';

        public static List<TItem> Parse<TItem>(string text, ICustomStringParser[] parsers)
        {
            var rowType = typeof(TItem);
            // Dropping \r keeps Windows line endings out of the last cell.
            var lines = text.Replace("\r", "").Split('\n');
            // Split always returns at least one line, so lines[0] exists. Empty text gives no
            // fields and no rows and is refused below.
            var columns = lines[0].Split(CellSeparator);
            var fields = new FieldInfo[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                // Names are trimmed. The match is case-sensitive, so a column whose case differs
                // is skipped.
                fields[i] = rowType.GetField(columns[i].Trim(), BindingFlags.Public | BindingFlags.Instance);
            }

            var items = new List<TItem>();
            for (int line = 1; line < lines.Length; line++)
            {
                if (lines[line].Trim().Length == 0)
                {
                    continue;
                }

                var cells = lines[line].Split(CellSeparator);
                // The row needs a public parameterless constructor. A struct row works too:
                // SetValue fills the boxed copy that is added.
                var item = Activator.CreateInstance(rowType);
                // A short row leaves its missing fields at their defaults. Cells past the last
                // header column are ignored.
                for (int i = 0; i < cells.Length && i < fields.Length; i++)
                {
                    // Only a truly empty cell is skipped. A cell of spaces goes to the parser.
                    if (fields[i] == null || cells[i].Length == 0)
                    {
                        continue;
                    }

                    try
                    {
                        fields[i].SetValue(item, ParseCell(fields[i].FieldType, cells[i], parsers));
                    }
                    catch (Exception e)
                    {
                        throw new FormatException($"{rowType.Name}, line {line + 1}, column {columns[i]}: cannot read \"{cells[i]}\"", e);
                    }
                }

                items.Add((TItem)item);
            }

            // Text without rows, or whose columns name none of the row's fields (an error page, say),
            // is no sheet of this row.
            if (items.Count == 0 || Array.TrueForAll(fields, field => field == null))
            {
                throw new FormatException($"{rowType.Name}: no rows of its fields");
            }

            return items;
        }

        private static object ParseCell(Type type, string cell, ICustomStringParser[] parsers)
        {
            // Custom parsers are tried first, so one can take over an array or enum type. The
            // first match decides.
            foreach (var parser in parsers)
            {
                if (parser.IsOfType(type))
                {
                    if (parser.TryParse(cell, out var result))
                    {
                        return result;
                    }

                    throw new FormatException($"not a {type.Name}");
                }
            }

            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                // Elements keep their spaces, so the string array "a; b" holds " b". A trailing
                // ';' gives an empty element, which fails for numbers.
                var parts = cell.Split(ArraySeparator);
                var array = Array.CreateInstance(elementType, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    array.SetValue(ParseCell(elementType, parts[i], parsers), i);
                }

                return array;
            }

            if (type.IsEnum)
            {
                // Case-sensitive. A number such as "2" is also accepted as the underlying value.
                return Enum.Parse(type, cell);
            }

            if (type == typeof(string))
            {
                return cell;
            }

            if (type == typeof(int))
            {
                return int.Parse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            if (type == typeof(float))
            {
                // Only '.' is a decimal point, so "1,5" fails.
                return float.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            if (type == typeof(bool))
            {
                // Accepts "true" or "false" in any case; "1" fails.
                return bool.Parse(cell);
            }

            throw new FormatException($"no parser for {type.Name}");
        }
    }
}
