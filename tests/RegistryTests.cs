/*
 * Tests RegistryCleaner's scan of CLSID InProcServer32 defaults and application install values for
 * files that are missing, and Form1's registry tab: scanning, select all, clear all, repairing
 * ticked entries and restoring from CCBackup.ccb. The constructor plants four CLSID keys, one
 * application key and the file cc-present.dll, recording the lower-cased names of the keys
 * expected in scan results. Dispose removes all of them, deleting the application folder only if
 * it did not exist before the test.
 */
using System;
using System.Collections;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace NorroLin.Tests
{
    public class RegistryTests : IDisposable
    {
        const string AppFolder = "/Program Files/Compact Cleaner", Backup = AppFolder + "/CCBackup.ccb";
        const string Present = "/Windows/cc-present.dll";
        /// <summary>
        /// Field initializers run before the constructor body, so this records whether the folder
        /// existed before it is created below.
        /// </summary>
        readonly bool hadAppFolder = Directory.Exists(AppFolder);
        /// <summary>
        /// Lower-cased full key names, including the root such as HKEY_CLASSES_ROOT, matched
        /// against scan results.
        /// </summary>
        readonly string app, broken;  // the keys' names

        public RegistryTests()
        {
            Directory.CreateDirectory(AppFolder);
            Device.Make(Present);
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\{cc-test-broken}\InProcServer32"))
            {
                // A bare file name that exists nowhere, so this key must be reported.
                key.SetValue("", "cc-missing.dll");
                broken = key.Name.ToLower();
            }
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\{cc-test-sound}\InProcServer32"))
                key.SetValue("", "cc-present.dll");
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\{cc-test-full}\InProcServer32"))
                key.SetValue("", @"\Windows\cc-present.dll");
            // Has no default value, only ThreadingModel, and must not be reported.
            Registry.ClassesRoot.CreateSubKey(@"CLSID\{cc-test-none}\InProcServer32").SetValue("ThreadingModel", "Both");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Apps\CC Test"))
            {
                key.SetValue("CabFile", @"\Windows\cc-missing.cab");
                key.SetValue("CmdFile", @"\Windows\cc-present.dll");
                // Points to a missing file too, yet the expected scan result lists only CabFile
                // for this key.
                key.SetValue("Uninstall", @"\Windows\cc-missing.exe");
                app = key.Name.ToLower();
            }
        }

        public void Dispose()
        {
            File.Delete(Present);
            File.Delete(Backup);
            if (!hadAppFolder)
                Directory.Delete(AppFolder, true);
            foreach (string key in new[] { "broken", "sound", "full", "none" })
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{cc-test-" + key + "}", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Apps\CC Test", false);
        }

        static object Value(RegistryKey root, string key, string name)
        {
            // Opened read-only and disposed once the value is read.
            using (RegistryKey opened = root.OpenSubKey(key))
                return opened.GetValue(name);
        }

        [Fact]
        public void ScanListsOnlyValuesWhoseFilesAreMissing()
        {
            var cleaner = new RegistryCleaner();
            cleaner.ScanCLSID();
            cleaner.ScanInstallInfo();
            var found = new ArrayList();
            foreach (_REGISTRYVALUE value in cleaner.GetRegistryScanResults())
            {
                string name = value.RegistryKey.Name.ToLower();
                if (name.Contains("cc-test") || name.Contains("cc test"))
                    found.Add(name + "," + value.RegistryValueName);
            }
            // CLSID results come before install results; the CLSID entry has an empty value name
            // for the default value, and the application key's name ends with a backslash.
            Assert.Equal(new[] { broken + ",", app + "\\,CabFile" }, found.ToArray());
        }

        [Fact]
        public void RepairEmptiesTheTickedAndRestoreGivesThemBack()
        {
            using (Form1 main = Ui.MainWindow())
            {
                ListView list = Ui.Get<ListView>(main, "lstRegistry");
                // Ui.Run returns the messages raised during the action; none are expected from a
                // scan.
                Assert.Empty(Ui.Run(() => Ui.Click(main, "btnCleanReg_Click")));
                Assert.Equal(2, list.Items.Count);
                Ui.Click(main, "btnRegSelectAll_Click");
                Assert.All(list.Items.Cast<ListViewItem>(), item => Assert.True(item.Checked));
                Ui.Click(main, "btnRegClearAll_Click");
                Assert.All(list.Items.Cast<ListViewItem>(), item => Assert.False(item.Checked));

                // SubItems[1] holds the value name, so this picks the application's CabFile entry.
                ListViewItem cab = list.Items.Cast<ListViewItem>().Single(item => item.SubItems[1].Text == "CabFile");
                cab.Checked = true;
                Ui.Click(main, "btnRegClear_Click");
                // Repair removes the ticked item and empties CabFile instead of deleting it, while
                // the unticked CLSID entry keeps its value.
                Assert.Equal("", list.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
                Assert.Equal("", Value(Registry.LocalMachine, @"Software\Apps\CC Test", "CabFile"));
                Assert.Equal("cc-missing.dll", Value(Registry.ClassesRoot, @"CLSID\{cc-test-broken}\InProcServer32", ""));

                // Prepends a backup line, in the "key,name,value" form, for a key that does not
                // exist; restore must still succeed and put CabFile back.
                File.WriteAllText(Backup, @"HKEY_CLASSES_ROOT\CLSID\{cc-test-removed}\InProcServer32,,x.dll" + "\n" + File.ReadAllText(Backup));
                Assert.Equal(new[] { "Registry Backup Succeeded" }, Ui.Run(() => Ui.Click(main, "BtnRegBackup_Click")));
                Assert.Equal(@"\Windows\cc-missing.cab", Value(Registry.LocalMachine, @"Software\Apps\CC Test", "CabFile"));
            }
        }

        [Fact]
        public void RestoreWithoutBackupFails()
        {
            using (Form1 main = Ui.MainWindow())
                Assert.Equal(new[] { "No Backup file was found", "Registry Backup Failed" }, Ui.Run(() => Ui.Click(main, "BtnRegBackup_Click")));
        }
    }
}
