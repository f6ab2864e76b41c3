/*
 * Tests program start-up and the trial licence: the Welcome splash, then the Registration form,
 * then Form1 with four tabs; how trial days are counted; the program ending on an expired trial;
 * failed registration; the one-time warning about a missing owner name; the home link; and layouts
 * that follow screen orientation. The constructor saves and then clears the licence state, and
 * Dispose restores it and removes the application folder if the test created it. Ui.Run runs an
 * action, passes each form that appears to a callback and returns the messages raised.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace NorroLin.Tests
{
    public class StartTests : IDisposable
    {
        const string AppFolder = "/Program Files/Compact Cleaner";
        readonly bool hadAppFolder = Directory.Exists(AppFolder);
        /// <summary>
        /// Saved before the constructor clears the licence, so Dispose can restore it.
        /// </summary>
        readonly object[] license = Device.SaveLicense();

        public StartTests()
        {
            Device.ClearLicense();
        }

        public void Dispose()
        {
            Device.RestoreLicense(license);
            if (!hadAppFolder && Directory.Exists(AppFolder))
                Directory.Delete(AppFolder, true);
        }

        // A trial started daysBack days ago, as LicenseForm counts days (30-day months, 365-day years).
        static void StartTrial(int daysBack)
        {
            // For example, 28 February counts 58 and 1 March counts 61, a gap of 3 days.
            Func<DateTime, int> days = d => (d.Year - 2000) * 365 + (d.Month - 1) * 30 + d.Day;
            DateTime now = DateTime.UtcNow, start = now.Date;
            // Steps back one calendar day at a time until the counted gap reaches daysBack; the
            // gap can stay the same (31 January and 1 February both count 31) or jump (31 December
            // counts 361, and 1 January of the next year 366).
            while (days(now) - days(start) < daysBack)
                start = start.AddDays(-1);
            // Catches a jump that overshoots daysBack.
            Assert.Equal(daysBack, days(now) - days(start));
            // Stored as an OLE date at midday of the computed start day.
            Registry.CurrentUser.CreateSubKey(AppConst.GetRegistryAppLicense()).SetValue("DateVal", start.AddHours(12).ToOADate());
        }

        [Fact]
        public void StartShowsSplashThenTrialThenMainWindowWithFourTabs()
        {
            Form1 main = null;
            var shown = new System.Collections.Generic.List<string>();
            Stopwatch clock = Stopwatch.StartNew();
            long splashClosedAfter = 0;
            // Form1 is assigned inside the action, so it is disposed explicitly at the end instead
            // of in a using block.
            var messages = Ui.Run(() => main = new Form1(), form =>
            {
                shown.Add(form.Text);
                if (form is LicenseForm)
                {
                    splashClosedAfter = clock.ElapsedMilliseconds;
                    Ui.Get<Button>(form, "btnReturn").PerformClick();
                }
            });

            Assert.Equal(new[] { "Welcome", "Registration" }, shown);
            // The splash must last between 7.5 and 20 seconds before the licence form appears.
            Assert.InRange(splashClosedAfter, 7500, 20000);
            Assert.Single(messages);  // no owner name on this device
            Assert.False(main.IsDisposed);
            Assert.Equal("Compact Cleaner", main.Text);
            TabControl tabs = Ui.Get<TabControl>(main, "tabControl");
            Assert.Equal(new[] { "Cache", "Registry", "OutLook", "Shortcuts" },
                new[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text, tabs.TabPages[2].Text, tabs.TabPages[3].Text });
            // Start-up must create the application folder.
            Assert.True(Directory.Exists(AppFolder));
            main.Dispose();
        }

        [Theory]
        [InlineData(-1, "You have 30 days", "Continue")]  // first start: the trial begins now
        [InlineData(30, "You have 0 days", "Continue")]   // the last day
        [InlineData(31, "Your free version has been expired", "Close")]
        public void TrialCountsDaysLeftFromFirstStart(int daysBack, string text, string button)
        {
            // With -1 no start date is planted, and the form itself must write DateVal, as the
            // last assert checks.
            if (daysBack >= 0)
                StartTrial(daysBack);
            using (var form = new LicenseForm())
            {
                Assert.StartsWith(text, Ui.Get<Label>(form, "lblText").Text);
                Assert.Equal(button, Ui.Get<Button>(form, "btnReturn").Text);
            }
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(AppConst.GetRegistryAppLicense()).GetValue("DateVal"));
        }

        [Fact]
        public void ExpiredTrialCloseEndsTheProgramWithoutMainWindow()
        {
            StartTrial(40);
            // Program.Main is non-public and static, so it is fetched by reflection and invoked
            // with no arguments.
            MethodInfo main = typeof(Form1).Assembly.GetType("NorroLin.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var shown = new System.Collections.Generic.List<string>();
            Ui.Run(() => main.Invoke(null, null), form =>
            {
                shown.Add(form.Text);
                if (form is LicenseForm)
                    Ui.ClickOnScreen(Ui.Get<Button>(form, "btnReturn"));
                else if (form is Form1)
                    form.Close();
            });
            Assert.Equal(new[] { "Welcome", "Registration" }, shown);
        }

        [Theory]
        [InlineData("12345")]  // a wrong number
        [InlineData("")]       // nothing typed
        public void WrongOrEmptyCodeFailsRegistration(string code)
        {
            // With an owner name set, registration raises no messages, and only the status label
            // reports the failure.
            Device.SetOwner("Pocket PC User");
            using (var form = new LicenseForm())
            {
                TextBox txt = Ui.Get<TextBox>(form, "txtLicense");
                txt.Text = code;
                var messages = Ui.Run(() => Ui.Click(form, "btnRegister_Click"));
                Assert.Empty(messages);
                Assert.Equal("Registration Failed! Please try again", Ui.Get<Label>(form, "lblRegStatus").Text);
                Assert.Equal("", txt.Text);
            }
            // The typed code is stored under LicenseVal even when it is wrong or empty.
            Assert.Equal(code, Registry.CurrentUser.OpenSubKey(AppConst.GetRegistryAppLicense()).GetValue("LicenseVal"));
        }

        [Fact]
        public void NoOwnerNameIsToldOnce()
        {
            var messages = Ui.Run(() =>
            {
                // Both calls fail without an owner name, but the warning is raised only once
                // across both instances.
                Assert.False(new License().init());
                Assert.False(new License().init());
            });
            Assert.Single(messages);
            Assert.StartsWith("There is no user name", messages[0]);
        }

        [Fact]
        public void HomeLinkOpensTheSiteInInternetExplorer()
        {
            string dir = Path.Combine(Path.GetTempPath(), "iexplore-test"), opened = Path.Combine(dir, "opened");
            Directory.CreateDirectory(dir);
            // A shell script named IExplore.exe, placed first on PATH, writes its arguments to
            // `opened`; PATH is restored and the folder deleted in the finally block.
            File.WriteAllText(Path.Combine(dir, "IExplore.exe"), "#!/bin/sh\necho \"$@\" > '" + opened + "'\n");
            Process.Start("chmod", "+x '" + Path.Combine(dir, "IExplore.exe") + "'").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                using (var form = new LicenseForm())
                    Ui.Click(form, "linkHome_Click");
                // The browser runs as a separate process, so this polls up to 50 × 100 ms = 5
                // seconds for its output.
                for (int i = 0; i < 50 && !File.Exists(opened); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Equal("http://www.norrolin.example", File.ReadAllText(opened).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FormsFollowTheScreensOrientation()
        {
            // Landscape means wider than tall; the resize handlers are called directly, and then
            // the positions and the 16-pixel-wide image are checked for that orientation.
            bool landscape = Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height;
            using (var license = new LicenseForm())
            using (var welcome = new Welcome())
            {
                Ui.Click(license, "LicenseForm_Resize");
                Ui.Click(welcome, "Welcome_Resize");
                Assert.Equal(landscape ? 201 : 127, Ui.Get<Button>(license, "btnRegister").Left);
                Assert.Equal(landscape ? 84 : 0, Ui.Get<PictureBox>(welcome, "pictureBox1").Left);
                Assert.Equal(landscape, Ui.Get<PictureBox>(welcome, "pictureBox1").Image.Width == 16);
            }
        }
    }
}
