/*
 * xUnit tests for DeleteIECache's removal of temporary internet files, cookies, the history index,
 * typed-URL registry values and last-program entries, for Form1's cache tab, for ProcessHelper's
 * window lookup, and for how the wiper is registered under Init. Each test builds its own files
 * under the Guest profile or Start Menu Programs, or its own registry keys, then calls one cleaner
 * method and checks both the returned count and what is left behind. xUnit creates and disposes a
 * new instance for every test, so the reboot and wiper flags on `cache` start fresh each time, and
 * Dispose removes every fixture afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace NorroLin.Tests
{
    public class CacheTests : IDisposable
    {
        const string Guest = "/Windows/Profiles/Guest/";
        const string Programs = "/Windows/Start Menu/Programs/";
        /// <summary>
        /// One cleaner per test instance, so flags such as NeedsReboot set by one test cannot be
        /// seen by another.
        /// </summary>
        readonly DeleteIECache cache = new DeleteIECache();

        public void Dispose()
        {
            // Directory.Delete throws on a missing folder, hence the Exists check, while
            // File.Delete and DeleteSubKeyTree with false ignore missing targets.
            foreach (string dir in new[] { Guest + "Temporary Internet Files", Guest + "Cookies", Guest + "History", Programs + "cc-test" })
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            File.Delete(Programs + "cc-test.lnk");
            Registry.LocalMachine.DeleteSubKeyTree(@"Explorer\AddressHistory", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Shell\TaskSwitch", false);
        }

        [Fact]
        public void TemporaryInternetFilesGoWithTheirSubFolders()
        {
            string content = Guest + "Temporary Internet Files/Content.IE5/";
            Device.Make(content + "top.htm");
            Device.Make(content + "AB12/page.htm");
            Device.Make(content + "AB12/logo.gif");
            Assert.Equal(3, cache.deleteTemporaryInternetFiles());  // two files and their folder
            // Content.IE5 itself must survive, since GetFileSystemEntries throws on a missing
            // folder, yet even the top-level top.htm is gone from it.
            Assert.Empty(Directory.GetFileSystemEntries(content));
        }

        [Fact]
        public void AFolderThatCannotGoAsksForAReboot()
        {
            string content = Guest + "Temporary Internet Files/Content.IE5/";
            Directory.CreateDirectory(content + "AB12/in use");  // keeps AB12 from being deleted
            Device.Make(content + "CD34/page.htm");
            Assert.Equal(2, cache.deleteTemporaryInternetFiles());  // CD34 and its file
            Assert.True(cache.NeedsReboot() && cache.NeedsToLoadWiper());
            // AB12 is the only folder left, so CD34 went even though its sibling could not.
            Assert.Equal(new[] { content + "AB12" }, Directory.GetDirectories(content));
        }

        [Fact]
        public void CookiesGo()
        {
            Device.Make(Guest + "Cookies/a.txt");
            Device.Make(Guest + "Cookies/b.txt");
            Assert.Equal(2, cache.deleteCookies());
            Assert.Empty(Directory.GetFiles(Guest + "Cookies"));
        }

        [Fact]
        public void HistoryLosesOnlyItsIndex()
        {
            // Device.Make returns the path it created, which is kept for the existence checks
            // below.
            string index = Device.Make(Guest + "History/History.IE5/index.dat");
            string other = Device.Make(Guest + "History/History.IE5/desktop.ini");
            cache.ClearHistory();
            Assert.False(File.Exists(index));
            Assert.True(File.Exists(other));
        }

        [Fact]
        public void UrlCacheLosesEveryValue()
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Explorer\AddressHistory");
            key.SetValue("url1", "http://a.example");
            key.SetValue("url2", "http://b.example");
            // Every value is deleted but the key stays, since OpenSubKey must return a key for
            // GetValueNames to be called.
            Assert.Equal(2, cache.ClearURLPathCache());
            Assert.Empty(Registry.LocalMachine.OpenSubKey(@"Explorer\AddressHistory").GetValueNames());
        }

        [Fact]
        public void LastProgramsAreEmptiedAndTheirShortcutsKept()
        {
            string shortcut = Device.Make(Programs + "cc-test.lnk");
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Shell\TaskSwitch");
            // Value "0" holds the shortcut's full path as FileInfo resolves it, so it names a
            // shortcut under Programs, while "1" names a file elsewhere and must be left alone.
            key.SetValue("0", new FileInfo(shortcut).FullName);
            key.SetValue("1", "/Windows/elsewhere.exe");
            Assert.Equal(1, cache.ClearLastPrograms());
            // Reopened to read the values as ClearLastPrograms left them: the matching entry is
            // blanked to an empty string rather than removed.
            key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Shell\TaskSwitch");
            Assert.Equal("", key.GetValue("0"));
            Assert.Equal("/Windows/elsewhere.exe", key.GetValue("1"));
            Assert.True(File.Exists(shortcut));
            Assert.True(cache.NeedsReboot());
        }

        [Fact]
        public void ClearCacheMarksWhatWasCleanedAndUnticks()
        {
            Device.Make(Guest + "Cookies/a.txt");
            using (Form1 main = Ui.MainWindow())
            {
                CheckBox cookies = Ui.Get<CheckBox>(main, "chkCookies");
                cookies.Checked = true;
                Ui.Click(main, "btnMain_Click");
                ImageList.ImageCollection images = Ui.Get<ImageList>(main, "imglstGreenRed").Images;
                // Samples the pixel at (8, 8) to tell the two status images apart; the NotEqual
                // check below keeps the other comparisons meaningful.
                Func<Image, Color> color = image => ((Bitmap)image).GetPixel(8, 8);
                Assert.Equal("Deleted 1 Cookies\n", Ui.Get<Label>(main, "lblMsg").Text);
                // The ticked Cookies box gets image 1, while the untouched Temp box keeps image 0.
                Assert.Equal(color(images[1]), color(Ui.Get<PictureBox>(main, "picboxCookies").Image));
                Assert.Equal(color(images[0]), color(Ui.Get<PictureBox>(main, "picboxTemp").Image));
                Assert.NotEqual(color(images[0]), color(images[1]));
                Assert.False(cookies.Checked);
            }
        }

        [Fact]
        public void InternetExplorerIsFoundByItsWindow()
        {
            var helper = new ProcessHelper();
            using (var browser = new Form { Text = "Internet Explorer" })
            {
                browser.Show();
                // Pumps pending messages so the window exists with its caption before the lookup
                // runs.
                Application.DoEvents();
                Assert.True(helper.isWindowExist("Internet Explorer"));
                // A longer query must not match the shown window, so the caption has to equal the
                // whole query.
                Assert.False(helper.isWindowExist("Internet Explorer 2"));
            }
        }

        [Theory]
        [InlineData(2, "Launch02")]
        [InlineData(11, "Launch11")]
        public void WiperTakesTheNextFreeLaunchName(int taken, string expected)
        {
            // With taken = 2, Launch00 and Launch01 are preset and LoadWiper must write Wiper.exe
            // under Launch02, giving 3 values; with 11, Launch00 to Launch10 are taken and
            // Launch11 is next.
            RegistryKey init = Registry.LocalMachine.CreateSubKey("Init");
            for (int i = 0; i < taken; i++)
                init.SetValue("Launch" + i.ToString("00"), "x.exe");
            try
            {
                cache.LoadWiper();
                init = Registry.LocalMachine.OpenSubKey("Init");
                Assert.Equal("Wiper.exe", init.GetValue(expected));
                Assert.Equal(taken + 1, init.GetValueNames().Length);
            }
            finally
            {
                // Reopened writable because DeleteValue needs write access; the loop also removes
                // the value LoadWiper added, and the finally block runs even when an assert fails.
                init = Registry.LocalMachine.OpenSubKey("Init", true);
                for (int i = 0; i <= taken; i++)
                    init.DeleteValue("Launch" + i.ToString("00"), false);
            }
        }
    }
}
