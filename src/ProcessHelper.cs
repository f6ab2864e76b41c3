/*
 * Tests whether a top-level window with a given title exists. It calls FindWindowW through the
 * win32API wrapper with no class name and treats a zero handle as no match.
 */
using System;
using System.ComponentModel;
using win32APIWrapper;

namespace NorroLin
{
    internal class ProcessHelper
    {
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_ACCESS_DENIED = 5;

        public ProcessHelper() { }

        public bool isWindowExist(string p_ProcessName)
        {
            try
            {
                IntPtr hWnd = win32API.FindWindowW(null, p_ProcessName);
                if(hWnd == System.IntPtr.Zero)
                    return false;
                return true;
            }
            catch (Win32Exception w32Err)
            {
                return false;                
            }
            catch (InvalidOperationException w32Err) 
            {
                return false;                                
            }
        }
    }
}
