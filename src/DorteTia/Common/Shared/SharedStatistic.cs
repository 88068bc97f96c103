/*
 * Persists int arrays as semicolon-separated text, one registry value per caller-chosen key name,
 * under a fixed subkey of HKEY_CURRENT_USER. SaveStatistic turns the array into text and writes
 * it, and LoadStatistic reads the text back and parses it. The two round-trip as long as both use
 * the same key name. Registry errors are swallowed on both sides, so neither method throws for a
 * missing or inaccessible key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;

namespace Dortetia.Common.Shared
{
    public static class SharedStatistic
    {
        private const char separator = ';';
        private const string baseKey = @"SOFTWARE\Elsarix Software\SharedStatistic";

        public static void SaveStatistic(string key, int[] values)
        {
            string content = ConvertToString(values);
            SaveStringToRegistry(key, content);
        }

        public static int[] LoadStatistic(string key)
        {
            string content = LoadStringFromRegistry(key);
            return ConvertToIntArray(content);
        }

        /// <summary>
        /// The separator goes before every value except the first. So {3, 1, 0, 2} becomes
        /// "3;1;0;2", and an empty array becomes an empty string.
        /// </summary>
        private static string ConvertToString(int[] a_values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int val in a_values)
            {
                if(sb.Length != 0)
                    sb.Append(separator);

                sb.Append(val);
            }

            return sb.ToString();
        }

        /// <summary>
        /// A part that does not parse as an integer becomes 0 instead of being dropped, so
        /// positions are kept: "3;x;2" gives {3, 0, 2}. An empty string splits into one empty part
        /// and yields {0}.
        /// </summary>
        private static int[] ConvertToIntArray(string a_values)
        {
            string[] parts = a_values.Split(separator);
            List<int> list = new List<int>();
            int result;
            foreach (string part in parts)
            {
                if (int.TryParse(part.Trim(), out result))
                {
                    list.Add(result);
                }
                else
                {
                    list.Add(0);
                }
            }
            return list.ToArray();
        }

        private static void SaveStringToRegistry(string key, string content)
        {
            try
            {
                using (RegistryKey hKey = Registry.CurrentUser.CreateSubKey(baseKey))
                {
                    hKey.SetValue(key, content);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// A missing subkey or value makes the call throw, which is caught. The caller then gets an
        /// empty string, and LoadStatistic returns {0}.
        /// </summary>
        private static string LoadStringFromRegistry(string key)
        {
            try
            {
                using (RegistryKey hKey = Registry.CurrentUser.OpenSubKey(baseKey))
                {
                    return hKey.GetValue(key).ToString();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
