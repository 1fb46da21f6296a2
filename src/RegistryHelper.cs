using System;
using Microsoft.Win32;

namespace DRALAREN.Tools
{
    /// <summary>
    /// Reads and writes values under HKEY_LOCAL_MACHINE only; every failure is reported as false or
    /// null rather than thrown.
    /// </summary>
    public class RegistryHelper 
    {
        #region Public Functions

        /// <summary>
        /// Set the registry string value and return the original registry string.
        /// </summary>
        /// <param name="registryPath"></param>
        /// <param name="registryKeyName"></param>
        /// <param name="newValue"></param>
        /// <param name="originalValue"></param>
        /// <returns>true if successful</returns>
        public static bool SetStringValue(string registryPath, string registryKeyName, string newValue, out string originalValue)
        {
            originalValue = null;
            try
            {
                // Opening for write needs rights to the key; an access failure lands in the catch
                // and returns false.
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(registryPath, true))
                    if (regKey != null)
                    {
                        // Save the current data time
                        originalValue = regKey.GetValue(registryKeyName) as string;
                        // Write out the new data time
                        regKey.SetValue(registryKeyName, newValue, RegistryValueKind.String);
                        return true;
                    }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Return the string value from the specified regsiter path and coresponding
        /// value name.
        /// </summary>
        /// <param name="registryPath"></param>
        /// <param name="registryKeyName"></param>
        /// <returns>null if the path and key name are not in the register</returns>
        public static string GetStringValue(string registryPath, string registryKeyName)
        {
            try
            {
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(registryPath, false))
                    if (regKey != null)
                    {
                        return regKey.GetValue(registryKeyName) as string;
                    }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Return the int value from the specified regsiter path and coresponding
        /// value name.
        /// </summary>
        /// <param name="registryPath"></param>
        /// <param name="registryKeyName"></param>
        /// <returns>false if the path and key name are not in the register</returns>
        public static bool GetValue(string registryPath, string registryKeyName, ref int value)
        {
            try
            {
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(registryPath, false))
                    if (regKey != null)
                    {
                        // The cast throws for a missing or non-integer value; the catch turns that
                        // into false with value left unchanged.
                        value = (int)regKey.GetValue(registryKeyName);
                        return true;
                    }
            }
            catch (Exception)
            {
            }
            return false;
        }

        #endregion
    }
}
