using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;    // For Marshal.FreeHGlobal
using Microsoft.Win32;                  //needed for editing registry keys
using win32APIWrapper;

namespace NorroLin
{
    /// <summary>
    /// Deletes browser cache, cookies, history and registry traces under the Guest profile of the
    /// Windows folder. Files that cannot be removed set flags that the caller reads after the run.
    /// The flags are only ever set, never cleared, so one instance reports failures from every step
    /// run on it.
    /// </summary>
    public class DeleteIECache
    {
        public bool NeedsReboot() { return bReboot; }
        public bool NeedsToLoadWiper() { return bWiper; }

        bool bReboot = false;
        bool bWiper = false;

        public DeleteIECache() { }

        public void testApi()
        {
            win32APIWrapper.INTERNET_CACHE_ENTRY_INFOA lpCacheEntryInfo;
            int i = 512;
            IntPtr lpBuffer = IntPtr.Zero;
            lpBuffer = Marshal.AllocHGlobal(i);
            lpCacheEntryInfo = (win32APIWrapper.INTERNET_CACHE_ENTRY_INFOA)Marshal.PtrToStructure(lpBuffer, typeof(win32APIWrapper.INTERNET_CACHE_ENTRY_INFOA));

            int f;
            int j = 0;
            win32API.FindFirstUrlCacheEntryEx("", 0, 1, 0, lpCacheEntryInfo, out f, IntPtr.Zero, out j, IntPtr.Zero);
            Marshal.FreeHGlobal(lpBuffer);
        }

        /// <summary>
        /// Returns how many entries were removed from the subfolders: each deleted file plus each
        /// folder that was then removed. Files directly in Content.IE5 are deleted but not counted,
        /// and only one level of subfolders is visited. For example, two subfolders of three files
        /// each, all deletable, give 3+1+3+1 = 8.
        /// </summary>
        public int deleteTemporaryInternetFiles()
        {
            int iNumber = 0;
            StringBuilder sbFolder = new StringBuilder(256);
            StringBuilder sb = new StringBuilder(260);
            DirectoryInfo di;

            IntPtr hWND = win32API.GetActiveWindow();
            win32API.SHGetSpecialFolderPath(hWND, sb, CSIDL.CSIDL_WINDOWS, false);

            sbFolder.Append(sb.ToString());
            sbFolder.Append(@"\Profiles\Guest\Temporary Internet Files\Content.IE5");
            di = new DirectoryInfo(sbFolder.ToString());
            FileInfo[] fis = di.GetFiles();
            foreach (FileInfo fi in fis)
            {
                try
                {
                    fi.Delete();
                }
                catch (IOException) // in case the file is being used by a program
                {
                    bReboot = true;
                    bWiper = true;
                }
            }

            DirectoryInfo[] dis = di.GetDirectories();
            foreach (DirectoryInfo tmpDi in dis)
            {
                FileInfo[] tmpFis = tmpDi.GetFiles();
                foreach (FileInfo fi in tmpFis)
                {
                    try
                    {
                        fi.Delete();
                        iNumber++;
                    }
                    catch (IOException) // in case the file is being used by a program
                    {
                        bReboot = true;
                        bWiper = true;
                    }
                }
                // The folder is removed without recursion. It fails with IOException while any
                // file inside is still there, and that failure also sets the reboot flags.
                try
                {
                    tmpDi.Delete();
                    iNumber++;
                }
                catch (IOException) // a file inside could not be deleted
                {
                    bReboot = true;
                    bWiper = true;
                }
            }
            return iNumber;
        }

        /// <summary>
        /// Counts only the cookie files actually deleted. Here any exception, not only IOException,
        /// marks the device for reboot.
        /// </summary>
        public int deleteCookies()
        {
            int iNumber = 0;
            StringBuilder sbFolder = new StringBuilder(256);
            StringBuilder sb = new StringBuilder(260);

            IntPtr hWND = win32API.GetActiveWindow();
            win32API.SHGetSpecialFolderPath(hWND, sb, CSIDL.CSIDL_WINDOWS, false);

            sbFolder.Append(sb.ToString());
            sbFolder.Append(@"\Profiles\Guest\Cookies");
            DirectoryInfo di = new DirectoryInfo(sbFolder.ToString());
            FileInfo[] fis = di.GetFiles();

            foreach (FileInfo fi in fis)
            {
                try
                {
                    fi.Delete();
                    iNumber++;
                }
                catch (Exception e)
                {
                    bReboot = true;
                    bWiper = true;
                }
            }
            return iNumber;
        }

        /// <summary>
        /// Only the index.dat file in History.IE5 is removed, and other files there stay. No count
        /// is returned, so the caller reports this step without a number.
        /// </summary>
        public void ClearHistory()
        {
            StringBuilder sbFolder = new StringBuilder(256);
            StringBuilder sb = new StringBuilder(260);

            IntPtr hWND = win32API.GetActiveWindow();
            win32API.SHGetSpecialFolderPath(hWND, sb, CSIDL.CSIDL_WINDOWS, false);

            sbFolder.Append(sb.ToString() + @"\Profiles\Guest\History\History.IE5");
            DirectoryInfo di = new DirectoryInfo(sbFolder.ToString());
            FileInfo[] fis = di.GetFiles();

            foreach (FileInfo fi in fis)
            {
                try
                {
                    if (fi.Name == "index.dat")
                    {
                        fi.Delete();
                    }
                }
                catch (IOException) // in case the file is being used by a program
                {
                    bReboot = true;
                    bWiper = true;
                }
            }
        }

        /// <summary>
        /// Removes every value under Explorer\AddressHistory in HKLM and returns how many names
        /// were listed. A missing key gives 0. DeleteValue is called with throwOnMissingValue
        /// false, so a value that disappears meanwhile does not throw and is still counted.
        /// </summary>
        public int ClearURLPathCache()
        {
            int iNumber = 0;
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Explorer\AddressHistory", true);
            if (rk != null)
            {
                string[] names = rk.GetValueNames();
                foreach (string name in names)
                {
                    rk.DeleteValue(name, false);
                    iNumber++;
                }
            }
            return iNumber;
        }

        /// <summary>
        /// A TaskSwitch value matches a file in Start Menu\Programs when it equals the file's full
        /// path exactly, with a case-sensitive comparison. Each matching value is blanked, and the
        /// file is copied to the root folder, deleted, and copied back. This step always sets the
        /// reboot flag but never the Wiper flag, so a reboot is offered even when nothing matched.
        /// </summary>
        public int ClearLastPrograms()
        {
            int iNumber = 0;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Shell\TaskSwitch", true);
            StringBuilder sbFolder = new StringBuilder();
            StringBuilder sb = new StringBuilder(260);

            IntPtr hWND = win32API.GetActiveWindow();
            win32API.SHGetSpecialFolderPath(hWND, sb, CSIDL.CSIDL_WINDOWS, false);
            sbFolder.Append(sb.ToString() + @"\Start Menu\Programs");
            DirectoryInfo di = new DirectoryInfo(sbFolder.ToString());
            FileInfo[] fis = di.GetFiles();

            if (rk != null)
            {
                string[] names = rk.GetValueNames();
                foreach (string name in names)
                {

                    rk = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Shell\TaskSwitch", true);
                    string val = (string)rk.GetValue(name);
                    foreach (FileInfo fi in fis)
                    {
                        if (fi.FullName == val)
                        {
                            fi.CopyTo(@"\" + fi.Name);
                            FileInfo fi2 = new FileInfo(@"\" + fi.Name);
                            fi.Delete();
                            rk.SetValue(name, "");
                            rk.Close();
                            fi2.CopyTo(sbFolder.ToString() + @"\" + fi.Name);
                            fi2.Delete();
                            iNumber++;
                        }
                    }
                }
            }
            bReboot = true;
            return iNumber;
        }

        /// <summary>
        /// Finds the first free Launch slot under HKLM\Init and registers Wiper.exe there. Slots
        /// are tried upward from 0, and the search stops at the first gap rather than the highest
        /// number. With Launch00, Launch01 and Launch03 present, Wiper.exe goes to Launch02.
        /// </summary>
        public void LoadWiper()
        {
            //HKEY_LOCAL_MACHINE\init

            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Init");

            int i = 0;
            bool bFound = false;
            do
            {
                bFound = false;
                StringBuilder sbLaunchValName = new StringBuilder();
                // Indexes below 10 get a leading zero so names stay two digits: 5 gives Launch05
                // and 12 gives Launch12. InitBoot builds the name the same way, and the two must
                // agree.
                if (i < 10)
                    sbLaunchValName.Append("Launch0");
                else
                    sbLaunchValName.Append("Launch");

                sbLaunchValName.Append(i.ToString());
                string[] names = rk.GetValueNames();

                foreach (string name in names)
                {
                    if (name == sbLaunchValName.ToString())
                    {
                        bFound = true;
                        i++;
                        break;
                    }
                }

            } while (bFound);

            InitBoot(i);
        }

        /// <summary>
        /// Writes Wiper.exe as a string value under the given Launch slot. Returns false on any
        /// exception instead of throwing.
        /// </summary>
        private bool InitBoot(int piLaunchIndex)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Init", true);

                StringBuilder sbLaunchValName = new StringBuilder();
                if (piLaunchIndex < 10)
                    sbLaunchValName.Append("Launch0");
                else
                    sbLaunchValName.Append("Launch");

                sbLaunchValName.Append(piLaunchIndex.ToString());
                string sLaunchValName = sbLaunchValName.ToString();

                rk.SetValue(sLaunchValName, "Wiper.exe", RegistryValueKind.String);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
