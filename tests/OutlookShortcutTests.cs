/*
 * Tests the Outlook tab's removal of duplicate contacts from a text store and the Shortcuts tab's
 * removal of duplicate and broken .lnk files, driving Form1 through its click handlers. Contacts
 * are written as "name;number" lines, and each shortcut is a text file holding a number, '#' and a
 * target that may be quoted or carry arguments. Dispose deletes every fixture file and the cc.dir
 * folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace NorroLin.Tests
{
    public class OutlookShortcutTests : IDisposable
    {
        const string Store = "/Windows/Contacts.txt", StartMenu = "/Windows/Start Menu/", App = "/Windows/cc-app.exe";

        public void Dispose()
        {
            foreach (string file in new[] { Store, App, StartMenu + "cc-a.lnk", StartMenu + "cc-b.lnk", StartMenu + "cc-c.lnk",
                StartMenu + "Programs/cc-d.lnk", StartMenu + "Programs/cc-e.lnk", StartMenu + "Programs/cc-f.lnk", StartMenu + "Programs/cc-g.lnk" })
                File.Delete(file);
            if (Directory.Exists("/Windows/cc.dir"))
                Directory.Delete("/Windows/cc.dir", true);
        }

        [Fact]
        public void DuplicateContactsAreDeleted()
        {
            Directory.CreateDirectory("/Windows");
            // Five lines, two of them repeats: Bob appears once with \r\n and once with \n, so
            // line endings must not keep a duplicate apart, and 2 are deleted.
            File.WriteAllText(Store, "Ann;555-1\nBob;555-2\r\nAnn;555-1\nCid;555-3\nBob;555-2\n");
            using (Form1 main = Ui.MainWindow())
            {
                Label message = Ui.Get<Label>(main, "lblMsgOutlook");
                Ui.Click(main, "btnOutlook_Click");
                Assert.Equal("2 Duplicate contacts Deleted \n", message.Text);
                // A second pass over the cleaned store must find nothing more.
                Ui.Click(main, "btnOutlook_Click");
                Assert.Equal("0 Duplicate contacts Deleted \n", message.Text);
            }
            var outlook = new OutlookCleaner();
            // Init, TotalContactsNum and Release are called in that order; the three distinct
            // contacts remain.
            outlook.Init();
            Assert.Equal(3, outlook.TotalContactsNum());
            outlook.Release();
        }

        [Fact]
        public void DuplicateAndBrokenShortcutsAreDeleted()
        {
            Directory.CreateDirectory(StartMenu + "Programs");
            File.WriteAllText(App, "x");
            File.WriteAllText(StartMenu + "cc-a.lnk", "20#\\Windows\\cc-app.exe\r\n");
            File.WriteAllText(StartMenu + "cc-b.lnk", "20#\\Windows\\cc-app.exe\r\n");
            // cc-c and cc-e point to programs that do not exist and must be deleted.
            File.WriteAllText(StartMenu + "cc-c.lnk", "21#\\Windows\\cc-gone.exe");
            File.WriteAllText(StartMenu + "Programs/cc-d.lnk", "18#cc-app.exe -q");  // taken under \Windows
            File.WriteAllText(StartMenu + "Programs/cc-e.lnk", "12#cc-gone.exe");
            // cc-f's quoted target with an argument and cc-g's target without an extension both
            // exist, so both are kept.
            File.WriteAllText(StartMenu + "Programs/cc-f.lnk", "33#\"\\Windows\\cc.dir\\cc-page.html\" -q");
            File.WriteAllText(StartMenu + "Programs/cc-g.lnk", "16#\\Windows\\cc.dir\\cc-tool");
            Device.Make("/Windows/cc.dir/cc-page.html");
            Device.Make("/Windows/cc.dir/cc-tool");
            using (Form1 main = Ui.MainWindow())
            {
                Ui.Click(main, "btnShortcut_Click");
                // Three deleted: one of the two identical cc-a and cc-b shortcuts, plus the broken
                // cc-c and cc-e.
                Assert.Equal("3 Invalid shortcuts deleted", Ui.Get<Label>(main, "lblShortcuts").Text);
            }
            // Exactly one of the two duplicates survives, whichever it is.
            Assert.NotEqual(File.Exists(StartMenu + "cc-a.lnk"), File.Exists(StartMenu + "cc-b.lnk"));
            Assert.False(File.Exists(StartMenu + "cc-c.lnk"));
            Assert.True(File.Exists(StartMenu + "Programs/cc-d.lnk"));
            Assert.False(File.Exists(StartMenu + "Programs/cc-e.lnk"));
            Assert.True(File.Exists(StartMenu + "Programs/cc-f.lnk") && File.Exists(StartMenu + "Programs/cc-g.lnk"));
        }
    }
}
