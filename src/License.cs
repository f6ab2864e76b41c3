/*
 * Derives a number from the device owner name stored in the registry and compares it with a
 * LicenseVal value kept under the application's license key. init reads the owner bytes as UTF-16
 * and keeps at most ten ASCII characters. It sums them, scales the sum, and returns whether the
 * result matches the stored value. Missing or malformed data makes it return false. The static
 * flag behind CheckLicense is shared by every instance, and init clears it when no owner name can
 * be read.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace NorroLin
{
    class License
    {
        #region Exceptions

        /// <summary>
        /// This nested type is distinct from the namespace-level NotRegisteredException of the same
        /// name.
        /// </summary>
        public class NotRegisteredException : Exception
        {
            public NotRegisteredException() { }
        }

        #endregion

        public bool CheckLicense
        {
            get { return bsCheckLicense; }
            set { bsCheckLicense = value; }
        }

        public bool init()
        {
            byte[] byArr;
            try
            {
                // If the owner key did not open, rkUser is null and this call throws the
                // NullReferenceException handled below.
                byArr = (byte[])rkUser.GetValue("Owner");
            }
            catch (NullReferenceException)
            {
                // Because the flag is static, the message appears at most once per run, whichever
                // License instance hits this path.
                if (AppConst.bNagUserName)
                {
                    MessageBox.Show("There is no user name accosiated with this machine deviceTo register Compact Cleaner you must select a user name for the device");
                    AppConst.bNagUserName = false;
                }

                bsCheckLicense = false;
                return false;
            }

            byte[] userByteArr;
            int i, j;

            int iTempLength = 0;
            // Counts UTF-16 characters up to the first one whose low byte is zero. Only even
            // offsets are checked, so at most 128 characters are counted.
            for (i = 0; i < 255; i += 2)
            {
                if (byArr[i] != 0)
                    iTempLength++;
                else break;
            }

            UnicodeEncoding ue = new UnicodeEncoding();
            string sTempStr = ue.GetString(byArr, 0, iTempLength * 2);
            Encoding encoding = new ASCIIEncoding();
            // Characters outside ASCII become '?' (63), so they still add to the sum.
            byte[] chars = encoding.GetBytes(sTempStr);

            int iLicenseVal = 0;

            // Longer names contribute only their first five and last five bytes; for example,
            // "ABCDEFGHIJKL" uses ABCDE and HIJKL.
            if (chars.Length > 10)
            {
                userByteArr = new byte[10];
                j = 0;
                for (i = 0; i < 5; i++)
                {
                    userByteArr[i] = chars[j];
                    j++;
                }
                j = chars.Length - 5;
                for (i = 5; i < 10; i++)
                {
                    userByteArr[i] = chars[j];
                    j++;
                }
            }
            else
            {
                userByteArr = new byte[chars.Length];

                j = 0;
                for (i = 0; i < chars.Length; i++)
                {
                    userByteArr[i] = chars[j];
                    j++;
                }
            }

            for (i = 0; i < userByteArr.Length; i++)
            {
                iLicenseVal += userByteArr[i];
            }

            // Example: owner "AB" sums 65+66=131, then 131*5+171=826.
            iLicenseVal *= 5;
            iLicenseVal += 171;

            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(AppConst.GetRegistryAppLicense());
                // The stored value is converted to double, so a stored string "826" matches. A
                // missing key makes rk null and lands in the NullReferenceException handler, while
                // an empty string throws FormatException.
                if (iLicenseVal == Convert.ToDouble(rk.GetValue("LicenseVal")))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (NullReferenceException)  // Registry does not exist
            {
                // Creates the key with an empty LicenseVal, so later checks find the key and fail
                // through FormatException instead.
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(AppConst.GetRegistryAppLicense());
                rk.SetValue("LicenseVal", "");
                rk.Flush();
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opened read-only when each instance is constructed; it is null if the key does not
        /// exist.
        /// </summary>
        private RegistryKey rkUser = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Owner", false);

        /// <summary>
        /// Static, so a value set through CheckLicense or by init is seen by all instances.
        /// </summary>
        static bool bsCheckLicense = true;
    }
}
