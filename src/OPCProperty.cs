/*
 * Reads and writes the OPC interface's settings as named values under one registry key in
 * HKEY_LOCAL_MACHINE, converting between registry text and typed .NET values. Flags are kept as
 * the strings "TRUE" or "FALSE", most numbers as decimal strings, and one bias value as a DWORD.
 * The two list settings are spread over numbered value pairs or over subkeys of an Extensions key.
 * The registry is the only shared state, so properties can be called in any order, and a getter
 * sees whatever any setter or other process wrote last. Some getters fall back to fixed defaults
 * when a value is absent.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// Static accessors for the interface settings under HKLM\SOFTWARE\BelneLia\CIM-IO to OPC
    /// Interface, always opened through the 32-bit registry view. Every getter and setter reopens
    /// the key, so each read reflects the registry at that moment and nothing is cached between
    /// calls.
    /// </summary>
    public static class OPCProperty
    {
        /// <summary>
        /// Retry count stored as a decimal string. The getter has no default of its own:
        /// Convert.ToInt32 turns an absent (null) value into 0, so a missing entry reads as 0,
        /// while a non-numeric string fails to convert.
        /// </summary>
        public static int ConnectRetries
        {
            get
            {
                object strValue;
                RegistryKey baseKey = null;
                RegistryKey key = null;
                int retries;

                // The interface key must already exist. The raw value is read as object, so both a
                // string entry and a DWORD entry convert.
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = key.GetValue("ConnectRetries");
                retries = Convert.ToInt32(strValue);

                return retries;
            }
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                // The number is written as its decimal text, so the entry becomes a registry
                // string (REG_SZ); for example 3 becomes "3", which the getter parses back.
                strValue = Convert.ToString(value);
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                // Opening with writable set to true is what allows SetValue; a read-only handle
                // would reject the write.
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                key.SetValue("ConnectRetries", strValue);
            }
        }

        /// <summary>
        /// Connection timeout kept as a decimal string, like ConnectRetries, but with an explicit
        /// fallback when the value is absent.
        /// </summary>
        public static int ConnectTimeout
        {
            get
            {
                object strValue;
                int timeoutSeconds;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = key.GetValue("ConnectTimeout");
                // Only a missing value takes the default of 10. An existing entry is converted as
                // it stands, so "0" yields 0 and an empty string fails to convert.
                if (strValue != null)
                {
                    timeoutSeconds = Convert.ToInt32(strValue);
                }
                else
                {
                    //default
                    timeoutSeconds = 10;
                }

                return timeoutSeconds;
            }
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                // Same decimal-string encoding as ConnectRetries; for example 15 is stored as
                // "15".
                strValue = Convert.ToString(value);
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                key.SetValue("ConnectTimeout", strValue);
            }
        }

        /// <summary>
        /// Debug switch stored as text. The MarshalAs U1 attributes make the accessors exchange the
        /// bool as a single byte when marshalled to unmanaged callers.
        /// </summary>
        public static bool DebugFlag
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                string strValue;
                bool flag;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                // The cast to string means the entry must be a registry string; a DWORD entry
                // would not cast.
                strValue = (string)key.GetValue("DebugFlag");
                // The comparison ignores case, so "true" or "True" also count. Anything else,
                // including "1", "YES" or an absent value, reads as false.
                if ((strValue != null) && (string.Compare(strValue, "TRUE", true) == 0))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }

                return flag;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);

                // The setter writes the upper-case form, so a value written here always reads back
                // equal under the getter's case-insensitive comparison.
                if (value == true)
                {
                    strValue = "TRUE";
                }
                else
                {
                    strValue = "FALSE";
                }
                key.SetValue("DebugFlag", strValue);
            }

        }

        /// <summary>
        /// Value stored as a decimal string. Unlike ConnectRetries and ConnectTimeout, the getter
        /// casts the raw value to string first, so a DWORD entry is not accepted.
        /// </summary>
        public static int ForceUpdate
        {
            get
            {
                string strValue;
                int forceUpdateSeconds;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = (string)key.GetValue("ForceUpdate");
                // An absent entry falls back to 60 * 60 = 3600. A present but empty string still
                // goes to Convert.ToInt32 and does not convert.
                if (strValue != null)
                {
                    forceUpdateSeconds = Convert.ToInt32(strValue);
                }
                else
                {
                    //default
                    forceUpdateSeconds = 60 * 60;
                }
                return forceUpdateSeconds;
            }
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                // Same decimal-string encoding as the other integer setters; for example 1800
                // becomes "1800".
                strValue = Convert.ToString(value);
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                key.SetValue("ForceUpdate", strValue);
            }
        }

        /// <summary>
        /// Same "TRUE"/"FALSE" string encoding and case-insensitive read as DebugFlag; an absent
        /// entry reads as false.
        /// </summary>
        public static bool IgnoreErrNoValidItems
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                string strValue;
                bool flag;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = (string)key.GetValue("IgnoreErrNoValidItems");
                if ((strValue != null) && (string.Compare(strValue, "TRUE", true) == 0))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                if (value == true)
                {
                    strValue = "TRUE";
                }
                else
                {
                    strValue = "FALSE";
                }
                key.SetValue("IgnoreErrNoValidItems", strValue);
            }
        }

        /// <summary>
        /// Follows the DebugFlag pattern: stored as "TRUE" or "FALSE", and read back as true only
        /// for a case-insensitive "TRUE".
        /// </summary>
        public static bool OutputSuspectStatusValues
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                string strValue;
                bool flag;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = (string)key.GetValue("OutputSuspectStatusValues");
                if ((strValue != null) && (string.Compare(strValue, "TRUE", true) == 0))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                if (value == true)
                {
                    strValue = "TRUE";
                }
                else
                {
                    strValue = "FALSE";
                }
                key.SetValue("OutputSuspectStatusValues", strValue);
            }
        }

        /// <summary>
        /// Same encoding as the other flags. A missing entry and a stored "FALSE" both read as
        /// false.
        /// </summary>
        public static bool OutputBadStatusValues
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                string strValue;
                bool flag;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = (string)key.GetValue("OutputBadStatusValues");
                if ((strValue != null) && (string.Compare(strValue, "TRUE", true) == 0))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                if (value == true)
                {
                    strValue = "TRUE";
                }
                else
                {
                    strValue = "FALSE";
                }
                key.SetValue("OutputBadStatusValues", strValue);
            }

        }

        /// <summary>
        /// Same flag encoding. The value name keeps the upper-case SKIPPED as written, and registry
        /// value names match without regard to case.
        /// </summary>
        public static bool SKIPPEDValuesHaveBadStatus
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                string strValue;
                bool flag;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = (string)key.GetValue("SKIPPEDValuesHaveBadStatus");
                if ((strValue != null) && (string.Compare(strValue, "TRUE", true) == 0))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                if (value == true)
                {
                    strValue = "TRUE";
                }
                else
                {
                    strValue = "FALSE";
                }
                key.SetValue("SKIPPEDValuesHaveBadStatus", strValue);
            }

        }

        /// <summary>
        /// Text setting whose default is written back: reading it while the entry is absent also
        /// stores the default.
        /// </summary>
        public static string TimeOrigin
        {
            get
            {
                RegistryKey key;
                RegistryKey baseKey = null;
                string strValue;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = (string)key.GetValue("TimeOrigin");
                // When the value is missing, the getter calls its own setter. That setter reopens
                // the key writable and stores "System Time", so the entry exists after the first
                // read, and this read needs write access to the key. A present entry must be a
                // string for the cast.
                if (strValue == null)
                {
                    TimeOrigin = "System Time";
                    strValue = "System Time";
                }
                return strValue;
            }
            set
            {
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                // The string is stored as REG_SZ. A null value is rejected by SetValue rather than
                // deleting the entry.
                key.SetValue("TimeOrigin", value);
            }

        }

        /// <summary>
        /// Returns the raw text, or null when the entry is absent. No default is supplied, so
        /// callers receive null in that case.
        /// </summary>
        public static string Timezone
        {
            get
            {
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                return (string)key.GetValue("Timezone");
            }
            set
            {
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                // A null value is rejected by SetValue.
                key.SetValue("Timezone", value);
            }
        }

        /// <summary>
        /// Same flag encoding as DebugFlag: "TRUE" or "FALSE" text, with an absent entry reading as
        /// false.
        /// </summary>
        public static bool UseInitialCacheRead
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                string strValue;
                bool flag;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = (string)key.GetValue("UseInitialCacheRead");
                if ((strValue != null) && (string.Compare(strValue, "TRUE", true) == 0))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                if (value == true)
                {
                    strValue = "TRUE";
                }
                else
                {
                    strValue = "FALSE";
                }
                key.SetValue("UseInitialCacheRead", strValue);
            }
        }

        /// <summary>
        /// Same flag encoding; only a string entry equal to "TRUE", ignoring case, turns it on.
        /// </summary>
        public static bool UseSyncWrites
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                string strValue;
                bool flag;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                strValue = (string)key.GetValue("UseSyncWrites");
                if ((strValue != null) && (string.Compare(strValue, "TRUE", true) == 0))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                string strValue;
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                if (value == true)
                {
                    strValue = "TRUE";
                }
                else
                {
                    strValue = "FALSE";
                }
                key.SetValue("UseSyncWrites", strValue);
            }
        }

        /// <summary>
        /// Unlike the other integers, this bias is stored as a real DWORD, and it is the only
        /// scalar setting whose setter checks that the key exists.
        /// </summary>
        public static int TimestampBias
        {
            get
            {
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                // The unboxing cast requires the stored value to be a DWORD. A string value would
                // not convert here; an absent value reads as 0.
                return (int)key.GetValue("TimestampBias", 0);
            }
            set
            {
                RegistryKey key;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                // If the interface key does not exist, the write is skipped without error and the
                // key is not created.
                if (key != null)
                {
                    // Writing with RegistryValueKind.DWord keeps the entry in the form the
                    // getter's unboxing cast requires. Negative values are stored as their 32-bit
                    // pattern and read back unchanged.
                    key.SetValue("TimestampBias", value, RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// List of server/delay pairs kept as up to seven numbered value pairs, named
        /// "1DelayOPCServer"/"1Delay" through "7DelayOPCServer"/"7Delay".
        /// </summary>
        public static DelayOPCServerSetting[] DelayOpcServers
        {
            get
            {
                string serverValueName;
                int index;
                string delayValueName;
                object oServer;
                object oDelay;
                RegistryKey key;
                List<DelayOPCServerSetting> list = null;
                RegistryKey baseKey = null;
                DelayOPCServerSetting info;

                list = new List<DelayOPCServerSetting>();
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");
                // A missing key gives an empty array, not null.
                if (key != null)
                {
                    for (index = 1; index <= 7; index++)
                    {
                        serverValueName = Convert.ToString(index);
                        delayValueName = serverValueName;
                        serverValueName = serverValueName + "DelayOPCServer";
                        delayValueName = delayValueName + "Delay";
                        oServer = key.GetValue(serverValueName);
                        oDelay = key.GetValue(delayValueName);

                        // A slot counts only when both values exist and the server name is
                        // non-empty; otherwise the loop stops and later slots are ignored.
                        // Example: slots 1 and 2 filled, slot 3 missing and slot 5 filled gives
                        // two entries. Both values must be strings for the casts.
                        if ((oServer != null) && (oDelay != null) && (((string)oServer).Length > 0))
                        {
                            info = new DelayOPCServerSetting();
                            info.Server = (string)oServer;
                            // An empty delay string still adds the server but leaves DelaySeconds
                            // at whatever a new DelayOPCServerSetting holds. Any other text must
                            // parse as an integer.
                            if (((string)oDelay).Length > 0)
                            {
                                info.DelaySeconds = Convert.ToInt32(oDelay);
                            }
                            list.Add(info);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                return list.ToArray();
            }
            set
            {
                string serverValueName;
                RegistryKey key;
                int index;
                string delayValueName;
                RegistryKey baseKey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface", true);
                if (key != null)
                {
                    // All seven slots are cleared first, so a shorter list leaves no stale
                    // higher-numbered pairs that could reappear on the next read. Checking
                    // GetValue first avoids DeleteValue's error for a value that does not exist.
                    for (index = 1; index <= 7; index++)
                    {
                        serverValueName = Convert.ToString(index);
                        delayValueName = serverValueName;
                        serverValueName = serverValueName + "DelayOPCServer";
                        delayValueName = delayValueName + "Delay";
                        if (key.GetValue(serverValueName) != null)
                        {
                            key.DeleteValue(serverValueName);
                        }
                        if (key.GetValue(delayValueName) != null)
                        {
                            key.DeleteValue(delayValueName);
                        }
                    }

                    // New entries go into consecutive slots from 1, which matches the getter's
                    // stop-at-first-gap rule. Entries beyond the seventh are written, but the
                    // getter reads only slots 1 to 7.
                    for (index = 1; index <= value.Length; index++)
                    {
                        serverValueName = Convert.ToString(index);
                        delayValueName = serverValueName;
                        serverValueName = serverValueName + "DelayOPCServer";
                        delayValueName = delayValueName + "Delay";
                        key.SetValue(serverValueName, value[index - 1].Server);
                        // The delay is stored as a decimal string with an explicit String kind,
                        // which the getter's string cast needs; for example 30 becomes "30".
                        key.SetValue(delayValueName, Convert.ToString(value[index - 1].DelaySeconds), RegistryValueKind.String);
                    }
                }
            }

        }

        /// <summary>
        /// Data types kept as subkeys of the Extensions key. Each subkey name becomes Server, and
        /// its Desc and EU string values become the description and unit.
        /// </summary>
        public static OPCSmartDataType[] SmartDataTypes
        {
            get
            {
                RegistryKey registrykey;
                string[] subkeys;
                List<OPCSmartDataType> list;
                string desc;
                string unit;
                RegistryKey baseKey = null;
                OPCSmartDataType info;

                list = new List<OPCSmartDataType>();            

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                registrykey = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface\Extensions");
                // A missing Extensions key gives an empty array.
                if (registrykey != null)
                {
                    // The result follows the order in which GetSubKeyNames returns the names.
                    subkeys = registrykey.GetSubKeyNames();
                    foreach (string subkey in subkeys)
                    {
                        if (subkey.Length > 0)
                        {
                            // Desc and EU are read through the same 32-bit view as the
                            // subkey names.
                            using (RegistryKey dataType = registrykey.OpenSubKey(subkey))
                            {
                                // Both values are cast to string, so they must be stored as
                                // strings. An absent value gives null and is handled below.
                                desc = (string)dataType.GetValue("Desc");
                                unit = (string)dataType.GetValue("EU");
                            }
                            // A subkey lacking either Desc or EU is skipped rather than returned
                            // half-filled.
                            if ((desc != null) && (unit != null))
                            {
                                info = new OPCSmartDataType();
                                info.Server = subkey;
                                info.Description = desc;
                                info.Unit = unit;
                                list.Add(info);
                            }
                        }
                    }
                }

                return list.ToArray();
            }
            // Replaces the whole Extensions contents: existing subkeys are removed, then one
            // subkey is created per entry.
            set
            {
                int index;
                RegistryKey key;
                string[] subkeys;
                RegistryKey subkey;
                RegistryKey baseKey = null;
                subkey = null;

                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                key = baseKey.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface\Extensions", true);

                if (key != null)
                {
                    subkeys = key.GetSubKeyNames();
                    // DeleteSubKey removes only subkeys that have no children of their own, so
                    // each entry subkey is expected to hold values only.
                    for (index = 0; index < subkeys.Length; index++)
                    {
                        key.DeleteSubKey(subkeys[index]);
                    }                    
                }
                else
                {
                    // When Extensions is absent it is created. CreateSubKey returns a writable
                    // handle, so the writes below work on either path.
                    key = baseKey.CreateSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface\Extensions");
                }

                if (key != null)
                {
                    for (index = 0; index < value.Length; index++)
                    {
                        // CreateSubKey opens an existing subkey instead of failing. Two entries
                        // with the same Server therefore end in one subkey, whose Desc and EU come
                        // from the later entry.
                        subkey = key.CreateSubKey(value[index].Server);
                        subkey.SetValue("Desc", value[index].Description, RegistryValueKind.String);
                        subkey.SetValue("EU", value[index].Unit, RegistryValueKind.String);
                        subkey.Close();
                    }
                }                
            }
        }
    }
}
