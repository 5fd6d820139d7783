/*
 * Reads settings from one fixed registry subkey under the local-machine hive through a read-only
 * handle, and reads and writes settings under the same path in the current-user hive. Both handles
 * are opened lazily by the outer properties and cached in static fields that the nested HKLM and
 * HKCU classes share. HKLM values come back typed, with a default when absent; some are cached
 * after the first read behind a sentinel, and others are reread on every access. Some HKCU setters
 * delete the value to restore the getter's default.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Globalization;

namespace Framework.Library
{
	#region public class ETFRegistryConfig
	public class ETFRegistryConfig
	{
		private const string General = @"Software\Alririo\Empowering Technology 3.0\Framework";
		private static RegistryKey hklmRegKeyRdOnly = null;
		private static RegistryKey hkcuRegKey = null;

		/// <summary>
		/// OpenSubKey returns null when the subkey is absent. A null result is not cached, so the
		/// open is retried on each later call, and callers using ?. fall back to their defaults.
		/// </summary>
		internal static RegistryKey HklmRegKeyRdOnly
		{
			get
			{
				if (hklmRegKeyRdOnly == null)
				{
					hklmRegKeyRdOnly = Registry.LocalMachine.OpenSubKey(General, false);
				}
				return hklmRegKeyRdOnly;
			}
		}

		/// <summary>
		/// Opens the subkey writable and creates it when missing, so the HKCU setters have a key to
		/// write to once this succeeds.
		/// </summary>
		internal static RegistryKey HkcuRegKey
		{
			get
			{
				if (hkcuRegKey == null)
				{
					hkcuRegKey = Registry.CurrentUser.OpenSubKey(General, true);
					if (hkcuRegKey == null)
					{
						hkcuRegKey = Registry.CurrentUser.CreateSubKey(General);
					}
				}
				return hkcuRegKey;
			}
		}

		#region HKLM
		public class HKLM
		{
			#region public string BaseFolder
			private static string baseFolder = "";
			public static string BaseFolder
			{
				get
				{
					// The empty string is the not-yet-read sentinel, so a registry value that is
					// itself empty is reread on every access.
					if (baseFolder == string.Empty)
					{
						object objPath = ETFRegistryConfig.HklmRegKeyRdOnly?.GetValue("BaseFolder", null);
						if (objPath != null)
						{
							baseFolder = objPath as string;
						}
						else
						{
							// Used when the key or the value is missing; the startup path is then
							// cached as if it came from the registry.
							baseFolder = Application.StartupPath;
						}
					}
					return baseFolder;
				}
			}
			#endregion public string BaseFolder

			#region public string NotificationLoc
			private static string notificationLoc = "";
			public static string NotificationLoc
			{
				get
				{
					if (notificationLoc == string.Empty)
					{
						// The default is built from BaseFolder before the lookup. For example,
						// BaseFolder C:\App gives C:\App\NotificationCenter when no value is
						// stored.
						object objPath = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("NotificationLoc", BaseFolder + @"\NotificationCenter");
						notificationLoc = objPath as string;
					}
					return notificationLoc;
				}
			}
			#endregion public string NotificationLoc	

			#region public bool Alririo
			public class AlririoKeyNotExistException : System.ApplicationException { }

			/// <summary>
			/// Not cached: the value is read on every access. A positive DWORD gives true and zero
			/// or below gives false. A missing value or missing key throws the nested exception
			/// instead of returning a default, and a non-DWORD value fails the int cast.
			/// </summary>
			public static bool Alririo
			{
				get
				{
					object value = ETFRegistryConfig.HklmRegKeyRdOnly?.GetValue("Alririo", null);
					if (value != null)
					{
						int isAlririo = (int)value;
						return (isAlririo > 0) ? true : false;
					}

					throw new AlririoKeyNotExistException();
				}
			}
			#endregion public bool Alririo

			#region public bool Opposition
			public static bool Opposition
			{
				get
				{
					// An absent value defaults to 1, so this is true unless a zero or negative
					// DWORD is stored.
					object value = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("Opposition", 1);
					int opposition = (int)value;
					return (opposition > 0) ? true : false;
				}
			}
			#endregion public bool Opposition

			#region public Enum.ComputerType MachineType
			public static Enum.ComputerType MachineType
			{
				get
				{
					// The stored number is not the enum's value. A stored 0 or an absent value
					// yields MachineType_NB, any positive value yields MachineType_DT, and
					// LowStart is never returned.
					object value = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("MachineType", 0);
					int machineType = (int)value;
					return (machineType > 0) ? Enum.ComputerType.MachineType_DT : Enum.ComputerType.MachineType_NB;
				}
			}
			#endregion public Enum.ComputerType MachineType

			#region public int AppearanceChange
			private static int appearanceChange = -1;
			public static int AppearanceChange
			{
				get
				{
					if (appearanceChange < 0)
					{
						object value = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("AppearanceChange", 0);
						int change = (int)value;
						// Only exactly 1 counts as on; for example, a stored 2 normalizes to 0.
						// The cached field then holds only 0 or 1.
						appearanceChange = (change == 1) ? 1 : 0;
					}
					return appearanceChange;
				}
			}
			#endregion public int AppearanceChange

			#region

			private static CultureInfo languageOverride = null;
			public static CultureInfo LanguageOverride
			{
				get
				{
					// Resolved once and cached: the culture name from the registry if present,
					// otherwise the thread's current UI culture, then normalized below.
					if (languageOverride == null)
					{
						try
						{
							object objPath = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("LanguageOverride", null);
							if (objPath != null)
							{
								string strCurUICul = objPath as string;
								languageOverride = new CultureInfo(strCurUICul);
							}
							else
							{
                                languageOverride = Thread.CurrentThread.CurrentUICulture;
							}
						}
						catch (Exception e)
						{
                            // An unknown culture name, or a non-string value, makes the
                            // CultureInfo constructor throw. The thread's UI culture is used
                            // instead.
                            languageOverride = Thread.CurrentThread.CurrentUICulture;
						}

						// A culture whose parent is the simplified or traditional Chinese neutral
						// culture becomes zh-CN or zh-TW respectively; any other culture is kept
						// unchanged.
						switch (languageOverride.Parent.Name)
						{
							case "zh-Hans":
								languageOverride = new CultureInfo("zh-CN");
								break;
							case "zh-Hant":
								languageOverride = new CultureInfo("zh-TW");
								break;
						}
					}
					return languageOverride;
				}
			}
			#endregion

			#region public bool EnableLog
			///<summary>
			///启用log记录功能
			///</summary>
			private static int enableLog = -1;
			public static bool EnableLog
			{
				get
				{
					if (enableLog < 0)
					{
						// -1 is the unread sentinel. The raw DWORD is cached, and any positive
						// value enables logging.
						object value = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("EnableLog", 0);
						enableLog = (int)value;
					}
					return (enableLog > 0) ? true : false;
				}
			}
			#endregion

			#region public string SupportURL
			private static string supportURL = "";
			public static string SupportURL
			{
				get
				{
					if (supportURL == string.Empty)
					{
						object objValue = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("SupportURL", "http://websupport.vendor.example/et2/support/et.asp");
						supportURL = objValue as string;
					}
					return supportURL;
				}
			}
			#endregion

			#region public bool EnableProtection
			public static bool EnableProtection
			{
				get
				{
					// The value is a string compared case-insensitively with TRUE. The default
					// FALSE or a non-string value, such as a DWORD, gives false.
					object value = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("EnableProtection", "FALSE");
					string enPro = value as string;
					if (enPro != null)
					{
						return (enPro.ToUpper().Equals("TRUE"));
					}
					else
						return false;
				}
			}
			#endregion

			#region public Enum.ACERBRANDENUM Brand
			public static Enum.ACERBRANDENUM Brand
			{
				get
				{
					object value = ETFRegistryConfig.HklmRegKeyRdOnly.GetValue("Brand", "ALRIRIO");
					string strBrand = value as string;
					Enum.ACERBRANDENUM themeBrand = Enum.ACERBRANDENUM.ALRIRIO;
					// Matches the name case-insensitively via ToUpper. A name not in the list
					// leaves the enum's zero member, which is also what the default string maps
					// to.
					switch (strBrand.ToUpper())
					{
						case "ALRIRIO":
							themeBrand = Enum.ACERBRANDENUM.ALRIRIO;
							break;
						case "EMACHINES":
							themeBrand = Enum.ACERBRANDENUM.EMACHINES;
							break;
						case "GATEWAY":
							themeBrand = Enum.ACERBRANDENUM.GATEWAY;
							break;
						case "PACKARDBELL":
							themeBrand = Enum.ACERBRANDENUM.PACKARDBELL;
							break;
					}
					return themeBrand;
				}
			}
			#endregion //public Enum.ACERBRANDENUM Brand
		}
		#endregion HKLM


		#region HKCU
		public class HKCU
		{
			#region public bool UserAccount
			public static bool UserAccount
			{
				get
				{
					// A missing value reads as 0, which is false. The setter stores true as DWORD
					// 1 and represents false by deleting the value.
					object value = ETFRegistryConfig.HkcuRegKey.GetValue("UserAccount", 0);
					int userAccount = (int)value;
					return (userAccount > 0) ? true : false;
				}
				set
				{
					try
					{
						if (value == true)
						{
							ETFRegistryConfig.HkcuRegKey.SetValue("UserAccount", 1, RegistryValueKind.DWord);
						}
						else
						{
							// DeleteValue throws ArgumentException when the value is already
							// absent, so the catch makes clearing an unset flag a no-op.
							ETFRegistryConfig.HkcuRegKey.DeleteValue("UserAccount");
						}
					}
					catch (ArgumentException e)
					{
						// do nothing if no sun key
					}
				}
			}
			#endregion public bool UserAccount

			#region public Enum.ABEdge Dock
			public static Enum.ABEdge Dock
			{
				get
				{
					object value = ETFRegistryConfig.HkcuRegKey.GetValue("Dock", "ABE_TOP");
					string curValue = value as string;
					// Stored as the enum member name. Matching is case-sensitive, and anything
					// unrecognized, including an absent value, gives ABE_TOP.
					switch (curValue)
					{
						case "ABE_TOP":
							return Enum.ABEdge.ABE_TOP;
						case "ABE_BOTTOM":
							return Enum.ABEdge.ABE_BOTTOM;
						case "ABE_LEFT":
							return Enum.ABEdge.ABE_LEFT;
						case "ABE_RIGHT":
							return Enum.ABEdge.ABE_RIGHT;
						case "ABE_FLOAT":
							return Enum.ABEdge.ABE_FLOAT;
					}
					return Enum.ABEdge.ABE_TOP;
				}
				set
				{
					// ToString writes the member name, which is exactly what the getter's switch
					// recognizes, so values round-trip.
					ETFRegistryConfig.HkcuRegKey.SetValue("Dock", value.ToString(), RegistryValueKind.String);
				}
			}
			#endregion public Enum.ABEdge Dock

			#region ETab status
			#region Position
			public static int eTabPosX
			{
				get
				{
					// Stored as a decimal string; the default -1 means no saved position. For
					// example, after setting -5 the value is deleted and this returns -1. A
					// non-numeric string makes Int32.Parse throw.
					object value = ETFRegistryConfig.HkcuRegKey.GetValue("eTabPosX", "-1");
					string curValue = value as string;
					int iValue = Int32.Parse(curValue);
					return iValue;
				}
				set
				{
					try
					{
						// Only zero or positive positions are written, as strings such as 120.
						// Deleting an already-missing value is absorbed by the catch below.
						if (value >= 0)
						{
							ETFRegistryConfig.HkcuRegKey.SetValue("eTabPosX", value.ToString(), RegistryValueKind.String);
						}
						else
						{
							ETFRegistryConfig.HkcuRegKey.DeleteValue("eTabPosX");
						}
					}
					catch (ArgumentException e)
					{
						// do nothing if no sun key
					}
				}
			}
			#endregion Position
			#endregion ETab status
		}
		#endregion HKCU
	}
	#endregion public class ETFRegistryConfig
}
