using System;
using Microsoft.Win32;

namespace PageMaster;

internal partial class Module1
{
    /// <summary>Opens, creating it where missing, the current user's key; 1 when it is there.</summary>
    internal static unsafe int App_OpenUserKey(CPageMasterApp* app, sbyte* pSubKey, sbyte* pValueName)
    {
        return RegistryOpen(Registry.CurrentUser, pSubKey);
    }

    /// <summary>Writes the string value under the current user's key; 1 on success.</summary>
    internal static unsafe int App_WriteUserValue(CPageMasterApp* app, sbyte* pSubKey, sbyte* pValueName, sbyte* pValue)
    {
        return RegistryWrite(Registry.CurrentUser, pSubKey, pValueName, pValue);
    }

    /// <summary>Opens, creating it where missing, the key for all users; 1 when it is there.</summary>
    internal static unsafe int App_OpenMachineKey(CPageMasterApp* app, sbyte* pSubKey, sbyte* pValueName)
    {
        return RegistryOpen(Registry.LocalMachine, pSubKey);
    }

    /// <summary>Writes the string value under the key for all users; 1 on success.</summary>
    internal static unsafe int App_WriteMachineValue(CPageMasterApp* app, sbyte* pSubKey, sbyte* pValueName, sbyte* pValue)
    {
        return RegistryWrite(Registry.LocalMachine, pSubKey, pValueName, pValue);
    }

    internal static unsafe int RegistryOpen(RegistryKey hive, sbyte* pSubKey)
    {
        using (RegistryKey key = hive.CreateSubKey(Str(pSubKey)))
        {
            return key != null ? 1 : 0;
        }
    }

    internal static unsafe int RegistryWrite(RegistryKey hive, sbyte* pSubKey, sbyte* pValueName, sbyte* pValue)
    {
        using (RegistryKey key = hive.CreateSubKey(Str(pSubKey)))
        {
            if (key == null)
            {
                return 0;
            }
            key.SetValue(Str(pValueName), Str(pValue));
            return 1;
        }
    }
}
