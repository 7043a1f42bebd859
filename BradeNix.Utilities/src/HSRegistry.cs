using System;
using Microsoft.Win32;

namespace BradeNix.Utilities
{
	/// <summary>
	/// Summary description for HSRegistry.
	/// </summary>
	public class HSRegistry
	{
		/// <summary>
		/// Sets the value of a specific key within a section
		/// </summary>
		/// <param name="section"></param>
		/// <param name="key"></param>
		/// <param name="keyvalue"></param>
		/// <returns></returns>
		public static bool SetKeyValue(string section,string key, int keyvalue) 
		{
			try 
			{
				RegistryKey rootKey = Registry.LocalMachine;
				RegistryKey dcKey = rootKey.CreateSubKey(@"SOFTWARE\BradeNix\HS2020\" + section );
				if(dcKey != null)
				{
					dcKey.SetValue(key,keyvalue);
					rootKey.Close();
					dcKey.Close();
					return true;
				}
			} 
			catch(Exception e) 
			{
				HSLog.Log("HSRegistry.SetKeyValue",e.Message);
				return false;
			}
			return false;
		}

		/// <summary>
		/// Sets the value of a specific key within a section
		/// </summary>
		/// <param name="section"></param>
		/// <param name="key"></param>
		/// <param name="keyvalue"></param>
		/// <returns></returns>
		public static bool SetKeyValue(string section,string key,string keyvalue) 
		{
			try 
			{
				RegistryKey rootKey = Registry.LocalMachine;
				RegistryKey dcKey = rootKey.CreateSubKey(@"SOFTWARE\BradeNix\HS2020\" + section );
				if(dcKey != null)
				{
					dcKey.SetValue(key,keyvalue);
					rootKey.Close();
					dcKey.Close();
					return true;
				}
			} 
			catch(Exception e) 
			{
				HSLog.Log("HSRegistry.SetKeyValue - " + e.Message);
				return false;
			}
			return false;
		}

		/// <summary>
		/// Returns the path to the database info file.
		/// </summary>
		/// <returns></returns>
		public static string GetDataBaseInfoPath()
		{
			try
			{
				using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey( @"SOFTWARE\BRADENIX\hs2020" ))
					return rootKey.GetValue( "databaseinfopath" ).ToString();
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the path to the CD (for CD-based processing)
		/// </summary>
		/// <returns></returns>
		public static string GetLocalCDPath()
		{
			try
			{
				return (string)GetKeyValue( "ClientInstall", @"ArchiveDrive", "D" );
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Sets the path to the CD (for CD-based processing)
		/// </summary>
		/// <returns></returns>
		public static void SetLocalCDPath(string root)
		{
			try
			{
				SetKeyValue(@"ClientInstall", @"ArchiveDrive", root);
			}
			catch(Exception e)
			{
				HSLog.Log("HSRegistry.SetLocalCDPath",e.Message);
			}
		}

		/// <summary>
		/// Gets the value of a specific key within a section
		/// </summary>
		/// <param name="section"></param>
		/// <param name="key"></param>
		/// <param name="defval"></param>
		/// <returns></returns>
		public static object GetKeyValue(string section,string key, object defval) 
		{
			try 
			{
				RegistryKey myKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BradeNix\HS2020\"+section);
				if(myKey != null)
				{
					using (myKey)
						return myKey.GetValue(key, defval);
				}
				else
				{
					return defval;
				}
			} 
			catch(Exception e) 
			{
				HSLog.Log("HSRegistry.GetKeyValue",e.Message);
				return defval;
			}
		}


	}
}
