/*
 * Reads and writes string values under a per-product key in HKCU or HKLM. HKLM and HKCU return a
 * new wrapper on each access. ExistsEntry, ReadEntry and SetEntry each open the key, use it and
 * dispose it within one call. RegistryExtension adds null-tolerant reads and a case-insensitive
 * compare.
 */
using System;
using CommonLib.Shared;
using Dortetia.Common;
using Microsoft.Win32;
using System.Windows.Forms;

namespace CommonLib.Generics
{
  public class JallerixRegistry : IDisposable
  {
    /// <summary>
    /// The path depends on Application.ProductName, so each product has its own key.
    /// </summary>
    private static readonly string BASEKEY = @"Software\Elsarix Software\" + Application.ProductName;

    public static JallerixRegistry HKLM
    {
        get
        {
            return new JallerixRegistry(RegistryHive.LocalMachine);
        }
    }

    public static JallerixRegistry HKCU
    {
        get
        {
            return new JallerixRegistry(RegistryHive.CurrentUser);
        }
    }


    private RegistryHive _hive;
    /// <summary>
    /// Holds only the most recently opened key, which is the one Close closes.
    /// </summary>
    private RegistryKey _loadedKey;

    public JallerixRegistry(RegistryHive hive)
    {
      _hive = hive;
    }

    public RegistryKey OpenRead()
    {
      return Open(false);
    }

    public RegistryKey OpenWrite()
    {
      return Open(true);
    }

    /// <summary>
    /// Opens the key anew on each call, in the mode asked for: the callers dispose the key they get.
    /// </summary>
    private RegistryKey Open(bool write)
    {
      // Under HKCU a missing key is created even for reads, so reads find an existing key. Under
      // HKLM it is created only for writes, so a read can return null.
      if (_hive == RegistryHive.CurrentUser)
      {
          _loadedKey = Registry.CurrentUser.OpenSubKey(BASEKEY, write);
          if (_loadedKey == null)
            _loadedKey = Registry.CurrentUser.CreateSubKey(BASEKEY);
      }
      else
      {
          _loadedKey = Registry.LocalMachine.OpenSubKey(BASEKEY, write);
          if (_loadedKey == null && write)
            _loadedKey = Registry.LocalMachine.CreateSubKey(BASEKEY);
      }
      return _loadedKey;
    }

    public bool ExistsEntry(string name)
    {
      using (RegistryKey key = OpenRead())
      {
        // A missing key or a missing value both give false.
        return key != null && key.GetValue(name) != null;
      }
    }

    public string ReadEntry(string name)
    {
      using (RegistryKey key = OpenRead())
      {        
        // Returns null when the key or the value is missing, because GetEntryValue is null-safe.
        return key.GetEntryValue(name);
      }
    }

    public void SetEntry(string name, string value)
    {
      using (RegistryKey key = OpenWrite())
      {
        key.SetValue(name, value);
      }
    }

    public void Close()
    {
      if (_loadedKey != null)
      {
        try
        {
          _loadedKey.Close();
        }
        catch(Exception)
        {

        }
      }
    }

    public void Dispose()
    {
      Close();
    }
  }

  public static class RegistryExtension
  {
    public static string GetValue(this RegistryKey key)
    {
      // An empty name reads the key's default (unnamed) value.
      return key.GetEntryValue(String.Empty);
    }

    public static string GetEntryValue(this RegistryKey key, string entryName)
    {
      return (key?.GetValue(entryName)?.ToString());
    }

    public static bool Is(this string value, string toCompare)
    {
      // Ordinal and case-insensitive: "A".Is("a") is true, null.Is(null) is true, and null.Is("1")
      // is false.
      return string.Compare(value, toCompare, StringComparison.OrdinalIgnoreCase) == 0;
    }
  }
}
