/*
 * Reads typed values from DataRow columns without throwing. A null row, a missing column, DBNull
 * or a failed conversion all yield a fixed fallback: an empty string, -1, false, or the given
 * default. The typed readers first ask ContainsData, while the generic reader relies on its own
 * catch.
 */
using System;
using System.Data;

namespace Dortetia.Common.Helper
{
    public static class DataRowExtensions
    {
        /// <summary>
        /// Returns false for a null row, a column the table lacks, or a DBNull value. For a row
        /// without a table it tries the indexer directly and treats any exception as no data.
        /// </summary>
        public static bool ContainsData(this DataRow data, string columnName)
        {
            object val = DBNull.Value;
            if (data != null && data.Table != null)
            {
                if (data.Table.Columns.Contains(columnName))
                    val = data[columnName];
            }
            else if (data != null)
            {
                try { val = data[columnName]; }
                catch { return false; }
            }

            return !(val is DBNull);
        }

        public static string GetDataAsString(this DataRow data, string columnName)
        {
            string result = String.Empty;
            try
            {
                // Non-string values give an empty string because of the as-cast. The two-character
                // sequence backslash-n stored in the data becomes a real line break.
                if (ContainsData(data, columnName))
                {
                    string d = data[columnName] as String;
                    if (d != null)
                        result = d;

                    if (result.Contains("\\n"))
                        result = result.Replace("\\n", Environment.NewLine);
                }
            }
            catch { result = String.Empty; }
            return result;
        }

        /// <summary>
        /// A stored -1 also gives -1, so callers cannot tell it apart from a missing value.
        /// </summary>
        public static int GetDataAsInt(this DataRow data, string columnName)
        {
            int result = -1;
            try
            {
                if (ContainsData(data, columnName))
                    result = Convert.ToInt32(data[columnName]);
            }
            catch { result = -1; }
            return result;
        }

        public static bool GetDataAsBool(this DataRow data, string columnName)
        {
            bool result = false;
            try
            {
                if (ContainsData(data, columnName))
                    result = Convert.ToBoolean(data[columnName]);
            }
            catch { result = false; }
            return result;
        }

        /// <typeparam name="T">Must be a type of (string, integer, boolean, enum)</typeparam>
        public static T GetData<T>(this DataRow data, string columnName, T defaultValue)
        {
            // No ContainsData check here: a missing column or a failed conversion lands in the
            // catch and returns defaultValue; DBNull returns it too.
            try
            {
                object res = data[columnName];
                if (res is DBNull)
                    return defaultValue;
                object result;
                // Enums are parsed by name or numeric text, ignoring case. Any other T receives
                // the string form, so the final cast succeeds only when T is string or object;
                // otherwise it lands in the catch.
                if (typeof(T) == typeof(int))
                    result = Convert.ToInt32(res);
                else if (typeof(T) == typeof(bool))
                    result = Convert.ToBoolean(res);
                else if (typeof(T).BaseType == typeof(Enum))
                    result = Enum.Parse(typeof(T), res.ToString(), true);
                else
                    result = res.ToString();
                return (T)result;
            }
            catch (Exception) { return defaultValue; }
        }
    }
}
