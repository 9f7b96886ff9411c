/*
 * Exposes CIMIO runtime settings as static properties. The directory paths come from process
 * environment variables. Every other property reads or writes a value under one HKLM key in the
 * 32-bit registry view. Most registry accessors open that key writable and create it when it is
 * absent, so even a read can create the key. Integer getters that find no value write a default
 * back and then return it. The socket security settings share one value: its presence means
 * security is enabled and its number is the mode.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

// cimio
using BelneLia.CIMIO;


namespace BelneLia.CIMIO.API
{
	#region CIMIOEnvironment

	/// <summary>
	/// CIMIOEnvironment is a utility class to manage the environment used within CIMIO.
	/// </summary>
	public static partial class CIMIOEnvironment 
	{
        ////////////////////////////////////////////////////////////////////////////////
        #region Constants
        internal const string SECTION = "SOFTWARE\\BelneLia\\CIM-IO";
		/// <summary>
		/// Same path as SECTION. OpenSubKey calls use subKey and CreateSubKey calls use SECTION, so
		/// both always name one key.
		/// </summary>
		const string subKey = SECTION;


		#endregion
		#region public static properties

		#region CIMIOROOT
		/// <summary>
		/// CIMIOROOT is the root directory of the runtime, from the environment variable of that
		/// name, ending in a directory separator so that CIMIOMGMT can add to it.
		/// </summary>
		public static string CIMIOROOT
		{
			get
			{
				// Returns null when the variable is unset.
				string cimioRoot = Environment.GetEnvironmentVariable("CIMIOROOT");
				// The separator is appended only to a non-null value. For example, "C:\cimio"
				// becomes "C:\cimio\" on Windows, while "C:\cimio\" is left as it is.
				if (cimioRoot != null && !cimioRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				{
					cimioRoot += System.IO.Path.DirectorySeparatorChar;
				}
				return cimioRoot;
			}
		}
		#endregion

		#region CIMIODEF
		/// <summary>
		/// CIMIODEF is the etc directory of the runtime, from the environment variable of that name.
		/// </summary>
		public static string CIMIODEF
		{
			get
			{
				return Environment.GetEnvironmentVariable("CIMIODEF");
			}
		}
		#endregion

		#region CIMIOETC
		/// <summary>
		/// CIMIOETC is the name of the CIMIO etc directory.
		/// </summary>
		public static string CIMIOETC
		{
			get
			{
				
				// Same value as CIMIODEF, including null when the variable is unset.
				return CIMIODEF;
			}
		}
		#endregion

		#region CIMIOMGMT
		/// <summary>
		/// CIMIOMGMT is the name of the CIMIO management directory.
		/// </summary>
		public static string CIMIOMGMT
		{
			get
			{
				string cimioMgmt = null;
				// Relies on CIMIOROOT ending in a separator so "management" becomes a child
				// directory: "C:\cimio\" gives "C:\cimio\management". If CIMIOROOT is null,
				// concatenation treats it as empty and the result is just "management".
				cimioMgmt = CIMIOROOT;
				cimioMgmt +="management";
				return cimioMgmt;
			}
		}
		#endregion

		#region CIMIOChangeOverStandbyCleanup
		/// <summary>
		/// CIMIOChangeOverStandbyCleanup ...
		/// </summary>
		public static int CIMIOChangeoverStandbyCleanup
		{
			set 
			{
				// Every setter in this class repeats this pattern: open the key writable, fall
				// back to CreateSubKey, then SetValue. A boxed int is stored as a DWord.
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				// Registry32 pins the 32-bit view, so a 64-bit process reads and writes the same
				// location as a 32-bit one instead of the native 64-bit view.
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOChangeoverStandbyCleanup",value);
			}
			get
			{
				// The key is opened for write even in a getter because a missing value is written
				// back as its default.
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOChangeoverStandbyCleanup");
				// A missing value is saved as 0, so the first read persists the default and later
				// reads find it stored.
				if (value == null)
				{
					value = 0;
					keyCIMConfig.SetValue("CIMIOChangeoverStandbyCleanup",value);
				}
				// The unboxing cast needs a DWord value. If the registry holds the string "5"
				// instead, the cast throws InvalidCastException rather than converting.
				return (int) value;
			}
		}
		#endregion

		#region CIMIOChangeOverTimeout
		/// <summary>
		/// CIMIOChangeOverTimeout ...
		/// </summary>
		public static int CIMIOChangeoverTimeout
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOChangeoverTimeout",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOChangeoverTimeout");
				if (value == null)
				{
					// An absent timeout becomes 0 and is saved, with the same first-read behavior
					// as the getter above.
					value = 0;
					keyCIMConfig.SetValue("CIMIOChangeoverTimeout",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIOClientBoxcarDeadbanding
		/// <summary>
		/// CIMIOClientBoxcarDeadbanding ...
		/// </summary>
		public static int CIMIOClientBoxcarDeadbanding
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOClientBoxcarDeadbanding",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOClientBoxcarDeadbanding");
				if (value == null)
				{
					// Defaults to 0 and is persisted on first read.
					value = 0;
					keyCIMConfig.SetValue("CIMIOClientBoxcarDeadbanding",value);
				}
				return (int) value;
			}
		}

		#endregion

		#region CIMIOClientDisablePutOnProcessingOn
		/// <summary>
		/// CIMIOClientDisablePutOnProcessingOn
		/// </summary>
		public static int CIMIOClientDisablePutOnProcessingOn
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOClientDisablePutOnProcessingOn",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOClientDisablePutOnProcessingOn");
				if (value == null)
				{
					// Defaults to 0 and is persisted on first read.
					value = 0;
					keyCIMConfig.SetValue("CIMIOClientDisablePutOnProcessingOn", value);
				}
				return (int) value;
			}
		}
		#endregion

		#region DeadBandCheckType
		/// <summary>
		/// CIMIODeadBandCheckType ...
		/// </summary>
		public static int CIMIODeadBandCheckType
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIODeadBandCheckType",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIODeadBandCheckType");
				if (value == null)
				{
					// Defaults to 0 and is persisted on first read.
					value = 0;
					keyCIMConfig.SetValue("CIMIODeadBandCheckType",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIODeviceScanOff
		/// <summary>
		/// CIMIODeviceScanOff ...
		/// </summary>
		public static string CIMIODeviceScanOff
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				// RegistryKey.SetValue throws ArgumentNullException on a null value, so this
				// setting cannot be cleared by assigning null.
				keyCIMConfig.SetValue("CIMIODeviceScanOff",value);
			}
			get
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				// Unlike the integer getters, no default is written.
				object value = null;
				value = keyCIMConfig.GetValue("CIMIODeviceScanOff");
				// Returns null when the value is absent. The cast throws if the stored value is
				// not a string, for example a DWord.
				return (string) value;
			}
		}
		#endregion

		#region CIMIORejectOldData
		/// <summary>
		/// CIMIOSFRejectOldData ...
		/// </summary>
		public static int CIMIOSFRejectOldData
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOSFRejectOldData",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOSFRejectOldData");
				if (value == null)
				{
					// Defaults to 0 and is persisted on first read.
					value = 0;
					keyCIMConfig.SetValue("CIMIOSFRejectOldData",value);
				}
				return (int) value;
			}
		}
		#endregion

        #region CIMIODualFailureDelay
        /// <summary>
        /// Stored as a DWord named CIMIODualFailureDelay. The getter writes 300 the first time the
        /// value is missing.
        /// </summary>
        public static int CIMIODualFailureDelay
        {
            set
            {
                RegistryKey baseKey = null;
                RegistryKey keyCIMConfig = null;
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                keyCIMConfig = baseKey.OpenSubKey(subKey, true);
                if (keyCIMConfig == null)
                {
                    keyCIMConfig = baseKey.CreateSubKey(SECTION);
                }
                keyCIMConfig.SetValue("CIMIODualFailureDelay", value);
            }
            get
            {
                object value = null;
                RegistryKey baseKey = null;
                RegistryKey keyCIMConfig = null;
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                keyCIMConfig = baseKey.OpenSubKey(subKey, true);
                if (keyCIMConfig == null)
                {
                    keyCIMConfig = baseKey.CreateSubKey(SECTION);
                }
                value = keyCIMConfig.GetValue("CIMIODualFailureDelay");
                if (value == null)
                {
                    value = 300; //Based on CFG wizard settings
                    keyCIMConfig.SetValue("CIMIODualFailureDelay", value);
                }
                return (int)value;
            }
        }
        #endregion

        #region CIMIOMaxLogSizeMB
        /// <summary>
        /// Stored as a DWord named CIMIOMaxLogSizeMB. The getter writes 5 the first time the value
        /// is missing.
        /// </summary>
        public static int CIMIOMaxLogSizeMB
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOMaxLogSizeMB",value);
			}
			get
			{
                RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
                object value = null;
				value = keyCIMConfig.GetValue("CIMIOMaxLogSizeMB");
				if (value == null)
				{
					value = 5; //Based on CFG wizard settings
					keyCIMConfig.SetValue("CIMIOMaxLogSizeMB",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIOMaxPingFailures
		/// <summary>
		/// CIMIOMaxPingFailures ...
		/// </summary>
		public static int CIMIOMaxPingFailures
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOMaxPingFailures",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOMaxPingFailures");
				if (value == null)
				{
					// A missing value becomes 3 and is saved before it is returned.
					value = 3; // based on CFG wizard setting
					keyCIMConfig.SetValue("CIMIOMaxPingFailures",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIOOnUnavailFlag
		/// <summary>
		/// CIMIOOnUnavailFlag ...
		/// </summary>
		public static  int CIMIOOnUnavailFlag
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOOnUnavailFlag",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOOnUnavailFlag");
				if (value == null)
				{
					// Defaults to 0 and is persisted on first read.
					value=0;
					keyCIMConfig.SetValue("CIMIOOnUnavailFlag",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIPingFrequency
		/// <summary>
		/// CIMIOPingFrequency ...
		/// </summary>
		public static int CIMIOPingFrequency
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOPingFrequency",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOPingFrequency");
				if (value == null)
				{
					// A missing value becomes 60 and is saved before it is returned.
					value = 60; //based on CFG wixard setting
					keyCIMConfig.SetValue("CIMIOPingFrequency",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIORescanLogicalDevices
		/// <summary>
		/// CIMIORescanLogicalDevices ...
		/// </summary>
		public static int CIMIORescanLogicalDevices
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIORescanLogicalDevices",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIORescanLogicalDevices");
				if (value == null)
				{
					// Defaults to 0 and is persisted on first read.
					value = 0;
					keyCIMConfig.SetValue("CIMIORescanLogicalDevices",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region DisableCIMIODeviceScan
		/// <summary>
		/// DisableCIMIODeviceScan ...
		/// </summary>
		public static int DisableCIMIODeviceScan
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("DisableCIMIODeviceScan",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("DisableCIMIODeviceScan");
				if (value == null)
				{
					// Unlike most flags here, this one defaults to 1 when absent, and that 1 is
					// written back.
					value = 1;
					keyCIMConfig.SetValue("DisableCIMIODeviceScan",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIOSendCleanupCancels
		/// <summary>
		/// CIMIOSendCleanupCancels ...
		/// </summary>
		public static int CIMIOSendCleanupCancels
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOSendCleanupCancels",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOSendCleanupCancels");
				if (value == null)
				{
					// Also defaults to 1 rather than 0, and the default is persisted.
					value = 1;
					keyCIMConfig.SetValue("CIMIOSendCleanupCancels",value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIOSECURITY
		/// <summary>
		/// CIMIOSECURITY ...
		/// </summary>
		public static string CIMIOSECURITY
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOSECURITY",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig== null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				// As with CIMIODeviceScanOff, no default is written. Null is returned when absent,
				// and a non-string value makes the cast throw.
				value = keyCIMConfig.GetValue("CIMIOSECURITY");
				return (string) value;
			}
		}
		#endregion

		#region SocketSecurity

		/// <summary>
		/// The on/off state is the presence of the CIMIOSocketSecurityAllows value, not its data.
		/// SocketSecurityMode reads that same value's number.
		/// </summary>
		public static bool EnableSocketSecurity
		{
			get
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				// Opened read-only because the getter only tests presence. CreateSubKey still runs
				// when the key is missing.
				keyCIMConfig = baseKey.OpenSubKey(subKey);
				if(keyCIMConfig == null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				object flag = keyCIMConfig.GetValue("CIMIOSocketSecurityAllows");
				// Any stored value counts as enabled, including a stored 0.
				return flag != null;
			}
			set
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;		
				// Enabling writes 0 only when the value is absent, so an existing mode is kept
				// rather than reset.
				if(value == true)
				{
					if(!EnableSocketSecurity)
					{
						baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
						keyCIMConfig = baseKey.OpenSubKey(subKey, true);
						if(keyCIMConfig == null)
						{
							keyCIMConfig = baseKey.CreateSubKey(SECTION);
						}
						// Written explicitly as a DWord 0, which SocketSecurityMode later unboxes
						// as the initial mode.
						keyCIMConfig.SetValue("CIMIOSocketSecurityAllows",0,RegistryValueKind.DWord);
					}
				}
				else
				{
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
					keyCIMConfig = baseKey.OpenSubKey(subKey, true);
					if(keyCIMConfig == null)
					{
						keyCIMConfig = baseKey.CreateSubKey(SECTION);
					}
					// Disabling removes the value, and with it the mode. Passing false makes this
					// a no-op when the value is already gone, so re-enabling always starts at mode
					// 0.
					keyCIMConfig.DeleteValue("CIMIOSocketSecurityAllows", false);
				}
			}
		}

		public static int SocketSecurityMode
		{
			get
			{
				int level = 0; // Meaning we don't check, which is the default value.
				// The value is read only when enabled. In that case the value exists, so the key
				// opened below is not null.
				if(EnableSocketSecurity)
				{
					RegistryKey baseKey = null;
					RegistryKey keyCIMConfig = null;
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
					keyCIMConfig = baseKey.OpenSubKey(subKey);
					object levelObj = keyCIMConfig.GetValue("CIMIOSocketSecurityAllows");
					// The cast expects the DWord written by either setter.
					level = (int)levelObj;
				}
				return level;
			}
			set
			{
				// Setting the mode while disabled is silently ignored. Set EnableSocketSecurity =
				// true first, then SocketSecurityMode = n.
				if(EnableSocketSecurity)
				{
					RegistryKey baseKey = null;
					RegistryKey keyCIMConfig = null;
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
					keyCIMConfig = baseKey.OpenSubKey(subKey, true);
					if(keyCIMConfig == null)
					{
						keyCIMConfig = baseKey.CreateSubKey(SECTION);
					}
					keyCIMConfig.SetValue("CIMIOSocketSecurityAllows",value);
				}
			}
		}

		public static string[] SocketSecurityList
		{
			get
			{
				RegistryKey baseKey;
				RegistryKey keyCIMConfig;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				// Unlike the other accessors, this one does not create the key: if the section is
				// missing, keyCIMConfig is null here.
				keyCIMConfig = baseKey.OpenSubKey(subKey);
				string[] sList;
				// Returns null when the section or the list value is absent, and the cast expects a
				// multi-string value.
				sList = keyCIMConfig == null ? null : (string[]) keyCIMConfig.GetValue("CIMIOSocketSecurityList",null);
				return sList;
			}
			set
			{
				RegistryKey baseKey;
				RegistryKey keyCIMConfig;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig == null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				// A string array is stored as a multi-string value, which the getter's string[]
				// cast expects. A null array makes SetValue throw.
				keyCIMConfig.SetValue("CIMIOSocketSecurityList",value);
			}
		}
		#endregion

		#region CIMIOChecksum
		/// <summary>
		/// Stored as a DWord named CIMIOChecksum. The getter writes 0 the first time the value is
		/// missing.
		/// </summary>
		public static int CIMIOChecksum
		{
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig == null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				keyCIMConfig.SetValue("CIMIOChecksum",value);
			}
			get
			{
				object value = null;
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey, true);
				if(keyCIMConfig == null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION);
				}
				value = keyCIMConfig.GetValue("CIMIOChecksum");
				if (value == null)
				{
					value = 0;
					keyCIMConfig.SetValue("CIMIOChecksum", value);
				}
				return (int) value;
			}
		}
		#endregion

		#region CIMIOExcludedNodes
		/// <summary>
		/// The node list lives in the ExcludedChecksumNodes subkey, one registry value per node.
		/// The node name is the value name; the data is unused.
		/// </summary>
		public static string[] CIMIOExcludedNodes
		{
			get
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				string[] nodesFound = null;
				List<string> nodesToChecksum = new List<string>();
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				// Opened read-only and never created here.
				keyCIMConfig = baseKey.OpenSubKey(subKey + "\\ExcludedChecksumNodes");
				// A missing subkey yields an empty array, not null.
				if(keyCIMConfig != null)
				{
					nodesFound = keyCIMConfig.GetValueNames();
					foreach (string entry in nodesFound)
					{
						// Only DWord values count, and entries of any other kind are skipped. With
						// a DWord "NODE1" and a string value "note", the result is { "NODE1" }.
						if(RegistryValueKind.DWord == keyCIMConfig.GetValueKind(entry))
						{
							nodesToChecksum.Add(entry);
						}
					}
				}
				return nodesToChecksum.ToArray();
			}
			set 
			{
				RegistryKey baseKey = null;
				RegistryKey keyCIMConfig = null;
				string[] entryNames = null;
				baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32);
				keyCIMConfig = baseKey.OpenSubKey(subKey + "\\ExcludedChecksumNodes", true);
				if(keyCIMConfig == null)
				{
					keyCIMConfig = baseKey.CreateSubKey(SECTION + "\\ExcludedChecksumNodes");
				}
				// After the create fallback, this check guards the rewrite below against a null
				// key.
				if(keyCIMConfig != null)
				{
					// The set is replaced wholesale: every existing value is deleted first,
					// including non-DWord ones the getter ignored.
					entryNames = keyCIMConfig.GetValueNames();
					for(int i = 0; i < entryNames.Length; ++i)
					{
						keyCIMConfig.DeleteValue(entryNames[i]);
					}
					// A null array throws here, after the old entries have already been deleted.
					foreach (string entry in value)
					{
						// Each name is stored as DWord 1 so the getter's kind filter accepts it. A
						// duplicated name simply overwrites itself, leaving one entry.
						keyCIMConfig.SetValue(entry, 1);
					}
				}
			}
		}
		#endregion
		#endregion
	}
	#endregion

    /// <summary>
    /// Define a class that represents a Delay Setting on OPC Server
    /// </summary>
    public class DelayOPCServerSetting
    {
        public String Server;
        public int DelaySeconds;

        /// <summary>
        /// Defaults to an empty server name and a one-second delay.
        /// </summary>
        public DelayOPCServerSetting()
        {
            Server = "";
            DelaySeconds = 1;
        }
    }
}
