/*
 * Holds fixed values shared across the program: a folder name, three registry paths nested under
 * one main path, a day count, and one mutable static flag.
 */
using System.Windows.Forms;
namespace NorroLin
{
    class AppConst
    {
        static public string GetAppFolderName()
        {
            return "Compact Cleaner";
        }

        static public  string GetRegistryAppMain()
        {
            return @"Software\NorroLin\CCleaner";
        }

        static public string GetRegistryAppSettings()
        {
            return @"Software\NorroLin\CCleaner\Settings";
        }

        /// <summary>
        /// License opens and creates this path under HKEY_CURRENT_USER to read and store the
        /// LicenseVal value.
        /// </summary>
        static public string GetRegistryAppLicense()
        {
            return @"Software\NorroLin\CCleaner\License";            
        }

        static public int GetDaysLimit() 
        {
            return 30;
        }

        //handles multuple nagging the user that he doesnt have a username
        static public bool bNagUserName = true;
    }
}
