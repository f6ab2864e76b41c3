using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace NorroLin.Tests
{
    // Helpers: answer the windows a job opens, reach the forms' private parts, set the device up.
    static class Ui
    {
        /// <summary>
        /// Static is included so Get and Click also reach static fields and handlers.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // Runs body; each window that shows meanwhile (none already open) is handed once to answer,
        // but message boxes are closed and their texts returned.
        public static List<string> Run(Action body, Action<Form> answer = null)
        {
            // Forms open before body runs go into seen here, so answer is never handed a window
            // the test did not cause.
            var messages = new List<string>();
            var seen = new HashSet<Form>();
            foreach (Form form in Application.OpenForms)
                seen.Add(form);
            // A Forms timer ticks only while this thread pumps messages, so windows are answered
            // only while body sits in a modal loop such as ShowDialog.
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // Iterates a copy because Close removes the form from OpenForms during the loop.
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    // Invisible forms are skipped before seen.Add runs, so they are tried again on
                    // a later tick; a visible one is handled once.
                    if (!form.Visible || !seen.Add(form))
                        continue;
                    // Forms with a private msgbox_text field count as message boxes; every other
                    // window goes to answer.
                    FieldInfo text = form.GetType().GetField("msgbox_text", Private);
                    if (text != null)
                    {
                        messages.Add((string)text.GetValue(form));
                        form.Close();
                    }
                    else if (answer != null)
                        answer(form);
                }
            };
            timer.Start();
            try { body(); }
            finally { timer.Dispose(); }
            return messages;
        }

        public static T Get<T>(object o, string field)
        {
            // GetField returns null for an unknown name, which makes this throw
            // NullReferenceException.
            return (T)o.GetType().GetField(field, Private).GetValue(o);
        }

        // Clicks a control with the X pointer, as a user does.
        public static void ClickOnScreen(Control control)
        {
            System.Drawing.Point p = control.PointToScreen(new System.Drawing.Point(control.Width / 2, control.Height / 2));
            // Process.Start does not wait, so the click lands some time after this returns.
            System.Diagnostics.Process.Start("xdotool", "mousemove " + p.X + " " + p.Y + " click 1");
        }

        // The main window without its start (splash and registration), as InitializeComponent makes it.
        public static Form1 MainWindow()
        {
            // Form1's own constructor and field initializers never run; only Form's constructor
            // and then InitializeComponent do, in that order.
            var main = (Form1)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Form1));
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(main, null);
            typeof(Form1).GetMethod("InitializeComponent", Private).Invoke(main, null);
            return main;
        }

        // Calls an event handler such as btnRegister_Click.
        public static void Click(object o, string handler)
        {
            // The handler receives a null sender.
            o.GetType().GetMethod(handler, Private).Invoke(o, new object[] { null, EventArgs.Empty });
        }
    }

    static class Device
    {
        public const string OwnerKey = @"ControlPanel\Owner";

        // A file with its folders, as a job finds it on the device.
        public static string Make(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "x");
            return path;
        }

        // The owner's name as the device stores it: UTF-16 in a zero-filled binary value.
        public static void SetOwner(string name)
        {
            // Zero bytes after the name end it: "Pocket PC User" fills 28 of the 512 bytes; names
            // over 256 chars make CopyTo throw.
            byte[] value = new byte[512];
            Encoding.Unicode.GetBytes(name).CopyTo(value, 0);
            Registry.CurrentUser.CreateSubKey(OwnerKey).SetValue("Owner", value, RegistryValueKind.Binary);
        }

        /// <summary>
        /// Each row is a key path and a value name, in the same order as the array SaveLicense
        /// returns.
        /// </summary>
        static readonly string[,] Kept = { { AppConst.GetRegistryAppLicense(), "DateVal" }, { AppConst.GetRegistryAppLicense(), "LicenseVal" }, { OwnerKey, "Owner" } };

        // The device's trial and owner, which the tests change: saved before, put back after.
        public static object[] SaveLicense()
        {
            var saved = new object[Kept.GetLength(0)];
            for (int i = 0; i < saved.Length; i++)
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Kept[i, 0]))
                    saved[i] = key == null ? null : key.GetValue(Kept[i, 1]);
            return saved;
        }

        public static void RestoreLicense(object[] saved)
        {
            // Clearing first keeps values that were absent before absent afterwards; null entries
            // are not written back.
            ClearLicense();
            for (int i = 0; i < saved.Length; i++)
                if (saved[i] != null)
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Kept[i, 0]))
                        key.SetValue(Kept[i, 1], saved[i]);
        }

        public static void ClearLicense()
        {
            // Missing keys are ignored, so clearing an already bare device does not throw.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\NorroLin", false);
            Registry.CurrentUser.DeleteSubKeyTree(OwnerKey, false);
            // This static flag outlives each test, so it is set back to true with the rest.
            AppConst.bNagUserName = true;
        }
    }
}
