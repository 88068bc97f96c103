/*
 * Reads and writes boolean settings as named values under a HKEY_CURRENT_USER path, swallowing
 * registry errors.
 */
using System;
using Microsoft.Win32;


namespace Dortetia.Common.Helper
{
    public static class RegistryHelper
    {
        /// <summary>
        /// A missing key returns defaultValue. A missing value does too, because the ToString call
        /// throws and is caught. Stored text that TryParse rejects sets the result to false instead
        /// of the default.
        /// </summary>
        public static bool ReadBool(string path, string name, bool defaultValue)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
                {
                    if (key != null)
                    {
                        Boolean.TryParse(key.GetValue(name).ToString(), out defaultValue);
                    }
                }
            }
            catch { }

            return defaultValue;
        }

        /// <summary>
        /// The bool is stored in its string form, True or False, which ReadBool parses back.
        /// </summary>
        public static void WriteBool(string path, string name, bool setValue)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                {
                    if (key != null)
                        key.SetValue(name, setValue);
                }
            }
            catch (Exception)
            { }
        }
    }
}
