/*
 * Declares the native functions that managed code in this namespace calls as static methods of
 * win32API. They come from coredll.dll, wininet, oleaut32.dll and CoC2003.dll. No logic runs here:
 * callers pass StringBuilder buffers, SYSTEMTIME structs, CSIDL values and raw pointers straight
 * to the native side. The license form uses the system-time and variant-time pair, and the
 * registry scan uses the special-folder lookup.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace win32APIWrapper
{
	/// <summary>
	/// A class that contains several commonly used win32 api functions for use in managed code.
	/// </summary>
	internal class win32API
	{
		#region Normal Win32 Calls

		[DllImport("coredll.dll")]
		public static extern IntPtr GetActiveWindow();
		/// <summary>
		/// lpszPath is an output buffer that the caller must size beforehand; the callers shown
		/// allocate a capacity of 260.
		/// </summary>
		[DllImport("coredll.dll")]
		public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out]StringBuilder lpszPath, win32APIWrapper.CSIDL nFolder, bool fCreate );
		/// <summary>
		/// SetLastError=true records the native error code so that Marshal.GetLastWin32Error can
		/// read it after a failed call.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, win32APIWrapper.CSIDL nFolder, ref IntPtr ppidl);

		/// <summary>
		/// Returns a search handle and writes the first group id through lpGroupId;
		/// FindNextUrlCacheGroup then advances the same handle.
		/// </summary>
		[DllImport("wininet", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern IntPtr FindFirstUrlCacheGroup( 
			int dwFlags, 
			int dwFilter, 
			IntPtr lpSearchCondition, 
			int dwSearchCondition, 
			ref long lpGroupId, 
			IntPtr lpReserved); 



		[DllImport("wininet", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool FindNextUrlCacheGroup( 
			IntPtr hFind, 
			ref long lpGroupId, 
			IntPtr lpReserved); 



		[DllImport("wininet", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool DeleteUrlCacheGroup( 
			long GroupId, 
			int dwFlags, 
			IntPtr lpReserved); 


		/// <summary>
		/// The EntryPoint names the ANSI export, so the search pattern is marshalled as LPStr
		/// regardless of CharSet.Auto.
		/// </summary>
		[DllImport("wininet", EntryPoint="FindFirstUrlCacheEntryA", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern IntPtr FindFirstUrlCacheEntry( 
			[MarshalAs(UnmanagedType.LPStr)] 
			string lpszUrlSearchPattern, 
			IntPtr lpFirstCacheEntryInfo, 
			ref int lpdwFirstCacheEntryInfoBufferSize); 



		[DllImport("wininet", SetLastError=true)]
		public static extern bool FindNextUrlCacheEntry( 
			IntPtr hFind, 
			IntPtr lpNextCacheEntryInfo, 
			ref int lpdwNextCacheEntryInfoBufferSize); 



		/// <summary>
		/// This takes a raw pointer, so the caller must supply the address of an ANSI string for
		/// the ANSI export named here.
		/// </summary>
		[DllImport("wininet", EntryPoint="DeleteUrlCacheEntryA", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool DeleteUrlCacheEntry( 
			IntPtr lpszUrlName); 


		/// <summary>
		/// The EntryPoint names the wide-character export, which is why the pattern is marshalled
		/// as LPWStr.
		/// </summary>
		[DllImport("wininet", EntryPoint="FindFirstUrlCacheEntryExW", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern IntPtr FindFirstUrlCacheEntryEx( 
			[MarshalAs(UnmanagedType.LPWStr)]string lpszUrlSearchPattern, 
			int dwFlags, 
			int dwFilter, 
			long GroupId, 
			INTERNET_CACHE_ENTRY_INFOA lpFirstCacheEntryInfo, 
			out int lpdwFirstCacheEntryInfoBufferSize, 
			IntPtr lpGroupAttributes, 
			out int pcbGroupAttributes, 
			IntPtr lpReserved);

		/// <summary>
		/// Gets the top-level window with the specified classname and title name.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		public static extern IntPtr FindWindowW(string lpClassName, string lpWindowName);

        /// <summary>
        /// Returns the time in UTC, not local time.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern void GetSystemTime(ref win32APIWrapper.SYSTEMTIME lpSystemTime);
        /// <summary>
        /// Converts to an OLE automation date: whole days since 30 December 1899 plus the time of
        /// day as a fraction. A nonzero return means success.
        /// </summary>
        [DllImport("oleaut32.dll")]
        public static extern int SystemTimeToVariantTime(ref win32APIWrapper.SYSTEMTIME lpSystemTime, ref double pvtime);
        [DllImport("oleaut32.dll")]
        public static extern int VariantTimeToSystemTime(double pvtime, ref win32APIWrapper.SYSTEMTIME lpSystemTime);

		[DllImport("CoreDll.dll", CharSet=CharSet.Auto, SetLastError=true)]
		
		internal static extern bool KernelIoControl (int dwIoControlCode,
			IntPtr lpInBuf,
			int nInBufSize,
			IntPtr lpOutBuf,
			int nOutBufSize,
			IntPtr lpBytesReturned);

		#endregion
		#region Non Win32 Imports
		
		/// <summary>
		/// Contact cleaning functions from CoC2003.dll
		/// </summary>
		[DllImport("CoC2003.dll", EntryPoint="initPOOM")]
		public static extern void InitPOOM();

		/// <summary>
		/// These CoC2003.dll entry points are also declared directly in OutlookCleaner.
		/// </summary>
		[DllImport("CoC2003.dll", EntryPoint="deleteDuplicateContacts")]
		public static extern int DeleteDuplicateContacts();

		[DllImport("coredll.dll")]
		public static extern bool SHGetShortcutTarget(StringBuilder szShortcut, StringBuilder szTarget, int cbMax);
		#endregion
	}
}
