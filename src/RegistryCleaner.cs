using System;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;
using System.Collections;

namespace NorroLin
{
	/// <summary>
	/// Summary description for RegistryCleaner.
	/// </summary>
	class RegistryCleaner
	{
		// Stores scan results
		ArrayList alFoundResults = new ArrayList();

		/// <summary>
		/// Getter that returns an arraylist with
		/// the cleaning results
		/// </summary>
		public ArrayList GetRegistryScanResults()
		{
			return alFoundResults;
		}

		/// <summary>
		/// Scan subkey wtih CLSID Paths for Valid
		/// paths
		/// </summary>
		public void ScanCLSID()
		{
			//Start by opening the appropriate registry key
			RegistryKey subKey = Registry.ClassesRoot.OpenSubKey("CLSID");

			//using a string instead of StringBuilder, hangs the device
			System.Text.StringBuilder sb = new System.Text.StringBuilder(260);
			// A capacity of 260 is MAX_PATH; the native call writes into this preallocated buffer.
			IntPtr hwndOwner = win32APIWrapper.win32API.GetActiveWindow();
			win32APIWrapper.win32API.SHGetSpecialFolderPath(
				hwndOwner,
				sb,
				win32APIWrapper.CSIDL.CSIDL_WINDOWS,
				false);

			// Loop through the subkeys, and call subroutine to determine
			// the validity of its location.
			foreach(string s in subKey.GetSubKeyNames())
			{
				RegistryKey subKey2 = Registry.ClassesRoot.OpenSubKey("CLSID\\" + 
					s + "\\InProcServer32");
				// GetValue("", "") yields "" when there is no default value, so missing and empty
				// servers are both skipped.
				if((subKey2 != null) && ((string)subKey2.GetValue("", "") != ""))
				{
                    // Determine if the directory is valid, a relative path lies in the Windows folder
                    string strServer = (string)subKey2.GetValue("");
                    // A path without a leading backslash is taken as relative to the Windows
                    // folder: with "\Windows", "a.dll" becomes "\Windows\a.dll".
                    System.IO.FileInfo fi = new System.IO.FileInfo((strServer.StartsWith("\\") ? "" : sb.ToString() + "\\") + 
						strServer);
                    if (fi.Exists == false)
                    {
						_REGISTRYVALUE RegistryScanResult;
						// The open key is stored in the result, so the list owns it, and "" stands
						// for the default value.
						RegistryScanResult.RegistryKey = subKey2; 
						RegistryScanResult.RegistryValueName = ""; 
                        alFoundResults.Add(RegistryScanResult);
                    }
                }
			}
		}
	
		public void ScanInstallInfo()
		{
			RegistryKey subKey = Registry.LocalMachine.OpenSubKey(
				"Software\\Apps\\");
			
			foreach(string s in subKey.GetSubKeyNames())
			{
				RegistryKey subKey2 = Registry.LocalMachine.OpenSubKey(
					"Software\\Apps\\" + s + "\\");
				
				foreach(string t in subKey2.GetValueNames())
				{
					// Any value name containing CabFile or CmdFile is checked, not only exact
					// names.
					if((t.IndexOf("CabFile") != -1) || t.IndexOf("CmdFile") != -1)
					{
						try
						{
                            // Determine if the directory is valid
                            System.IO.FileInfo fi = new System.IO.FileInfo(subKey2.GetValue(t).
								ToString());                           
							if(fi.Exists == false)
							{
								_REGISTRYVALUE RegistryScanResult;
								RegistryScanResult.RegistryKey = subKey2; 
								RegistryScanResult.RegistryValueName = t; 
								alFoundResults.Add(RegistryScanResult);
							}
							
						}
						catch(ArgumentException)
						{}
					}
				}
            }
        }
		

		/// <summary>
		/// Cleans the registry value,save a backup first
		/// then goes on to perfom the actual cleaning
		/// </summary>
		public bool CleanVal(string p_strKey, string p_strValueName)
		{
			//using a string instead of StringBuilder, hangs the device
			System.Text.StringBuilder sb = new System.Text.StringBuilder(260);
			IntPtr hwndOwner = win32APIWrapper.win32API.GetActiveWindow();
			win32APIWrapper.win32API.SHGetSpecialFolderPath(
				hwndOwner,
				sb,
				win32APIWrapper.CSIDL.CSIDL_PROGRAM_FILES,
				false);

			RegistryKey RegKey = Registry.ClassesRoot;

			string strKey = p_strKey;
			if(strKey.Length == 0)
			{
				return false;
			}

			// p_strKey is "HIVE\path", split at the first backslash; with no backslash the hive
			// root is used.
			string strMainKeyname = strKey;
			int nSlash = strKey.IndexOf("\\");
			if(nSlash > -1)
			{
				strMainKeyname = strKey.Substring(0, nSlash);
				strKey = strKey.Substring(nSlash + 1);
			}
			else
			{
				strKey = "";
			}

			RegKey = StringToRegistryKey(strMainKeyname, strKey);

			// Writes backup to a file
			try
			{
				// The backup lives under Program Files, not the Windows folder the scan uses.
				FileInfo fi = new FileInfo(sb.ToString() + "\\" + 
					AppConst.GetAppFolderName() +"\\CCBackup.ccb");
						
                        if(fi.Exists == false)
                        {
                            StreamWriter sw = File.CreateText(sb.ToString() + "\\" + 
						AppConst.GetAppFolderName() +"\\CCBackup.ccb");
					// Each line is "key,valueName,value"; RestoreBackup relies on this format.
					sw.WriteLine(p_strKey + "," + p_strValueName + "," + 
						RegKey.GetValue(p_strValueName).ToString());
                            sw.Close();
                        }
                        else
                        {
						StreamWriter sw =  new StreamWriter(sb.ToString() + 
                            "\\" + AppConst.GetAppFolderName() + 
                            "\\CCBackup.ccb", true);
						sw.WriteLine(p_strKey + "," + p_strValueName + "," + 
							RegKey.GetValue(p_strValueName).ToString());
                            sw.Close();
                        }
			}
			catch(IOException)
			{
				string strError = "Compact Cleaner couldn't open the back up file.\n";
				strError = strError + "Please try to perform a soft reset to resolve the issue";
				MessageBox.Show(strError);
				return false;
			}
			catch(Exception)
			{
				return false;
			}
			RegKey.OpenSubKey(strKey, true);
			// The value is emptied, not deleted, so RestoreBackup can write it back by name.
			RegKey.SetValue(p_strValueName, "");
			RegKey.Close();

			return true;
		}

		/// <summary>
		/// Returns the backup to its original location
		/// used as an undo for the clean function
		/// </summary>
		public bool RestoreBackup()
		{
			//Declare and define local variables
			System.Text.StringBuilder sb = new System.Text.StringBuilder(260);
			IntPtr hwndOwner = win32APIWrapper.win32API.GetActiveWindow();
			win32APIWrapper.win32API.SHGetSpecialFolderPath(
				hwndOwner,
				sb,
				win32APIWrapper.CSIDL.CSIDL_PROGRAM_FILES,
				false);

			// Create full path to backup file
			string strFileName = sb.ToString() + "\\" + 
				AppConst.GetAppFolderName() +"\\CCBackup.ccb";

			RegistryKey RegKey = Registry.ClassesRoot;

            try
            {
                // Open backup file for reading
				FileInfo fi = new FileInfo(strFileName);
                // The backup file is never removed here, so a restore can be repeated.
                if (fi.Exists == false)
                {
                    MessageBox.Show("No Backup file was found");
					return false;
                }

				string input;
				string strMainKey;
				string strKey;
				string strValueName;
				string strValue;
				int nBeginSearch;
				int nSlash;
				// Read through file, calling respective registry functions
				StreamReader sr = new StreamReader(strFileName);
				try
				{
					nBeginSearch = 0;
					
					while((input=sr.ReadLine())!= null)
					{
						// Splits on the first two commas only: the key and value name must not
						// contain commas, but the value may. "HKEY_LOCAL_MACHINE\A,CabFile,x,y"
						// gives key "HKEY_LOCAL_MACHINE\A", name "CabFile", value "x,y".
						strMainKey = strKey = input.Substring(nBeginSearch, 
							input.IndexOf(",", nBeginSearch));
						nBeginSearch = input.IndexOf(",", nBeginSearch);
						nBeginSearch++;
						strValueName = input.Substring(0, input.IndexOf(",", 
							nBeginSearch));
						strValueName = strValueName.Substring(nBeginSearch);
						
						// The 2 skips both separating commas.
						strValue = input.Substring(strKey.Length + 
							strValueName.Length + 2);

                        nSlash = strKey.IndexOf("\\");
						if(nSlash > -1)
						{
                            strMainKey = strKey.Substring(0, nSlash);
							strKey = strKey.Substring(nSlash + 1);
						}
						else
						{
							strKey = "";
						}

						RegKey = StringToRegistryKey(strMainKey, strKey);
						if(RegKey != null) // the key may have been removed since
						{
							RegKey.SetValue(strValueName, strValue);
							RegKey.Close();
						}
						// Reset so the next line is parsed from its start.
						nBeginSearch = 0;
					}
				}
				finally
				{
					if(sr != null)
					{
						sr.Dispose();
					}
				}
				// A line with fewer than two commas throws out of this method, since only
				// IOException is caught.
				return true;
			}
			catch(IOException)
			{
				MessageBox.Show("Failed to open the backup file");
				return false;
			}
		}

		/// <summary>
		/// Converts a string to a RegistryKey for the registry read
		/// and write functions
		/// </summary>
		public RegistryKey StringToRegistryKey(string p_strMainKeyname, string p_strPath)
		{
			// Hive names match without regard to case; any other name gives null. The key is
			// opened writable and the caller must close it.
			if(p_strMainKeyname.ToUpper().CompareTo("HKEY_CLASSES_ROOT") == 0)
			{
				return Registry.ClassesRoot.OpenSubKey(p_strPath, true);
			}
			else
			{
				if(p_strMainKeyname.ToUpper().CompareTo("HKEY_CURRENT_USER") == 0)
				{
					return Registry.CurrentUser.OpenSubKey(p_strPath, true);
				}
				else
				{
					if(p_strMainKeyname.ToUpper().CompareTo("HKEY_LOCAL_MACHINE") == 0)
					{
						return Registry.LocalMachine.OpenSubKey(p_strPath, true);
					}
					else
					{
						if(p_strMainKeyname.ToUpper().CompareTo("HKEY_USERS") == 0)
						{
							return Registry.Users.OpenSubKey(p_strPath, true);
						}
					}
				}
			}
			return null;
		}
		// End
	}
}
