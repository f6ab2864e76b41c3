/*
 * Maps the WinINet ANSI cache entry record onto an explicit 80-byte layout with a fixed offset for
 * each field. The offsets assume 4-byte pointers, so the IntPtr fields line up only in a 32-bit
 * process.
 */
using System;
using System.Runtime.InteropServices;

namespace win32APIWrapper
{
    [StructLayout(LayoutKind.Explicit, Size = 80)]   // manual layout,
    // A is ANSI string, W is unicode 16-bit chars string
    public struct INTERNET_CACHE_ENTRY_INFOA
    {
        [FieldOffset(0)]
        public uint dwStructSize;
        [FieldOffset(4)]
        public IntPtr lpszSourceUrlName;
        [FieldOffset(8)]
        public IntPtr lpszLocalFileName;
        [FieldOffset(12)]
        public uint CacheEntryType;
        [FieldOffset(16)]
        public uint dwUseCount;
        [FieldOffset(20)]
        public uint dwHitRate;
        [FieldOffset(24)]
        public uint dwSizeLow;
        [FieldOffset(28)]
        public uint dwSizeHigh;
        /// <summary>
        /// Each FILETIME takes eight bytes, hence offsets stepping by eight from 32 to 56.
        /// </summary>
        [FieldOffset(32)]
        public FILETIME LastModifiedTime;
        [FieldOffset(40)]
        public FILETIME ExpireTime;
        [FieldOffset(48)]
        public FILETIME LastAccessTime;
        [FieldOffset(56)]
        public FILETIME LastSyncTime;
        [FieldOffset(64)]
        public IntPtr lpHeaderInfo;
        [FieldOffset(68)]
        public uint dwHeaderInfoSize;
        [FieldOffset(72)]
        public IntPtr lpszFileExtension;
        /// <summary>
        /// dwReserved and dwExemptDelta share offset 76, as in the native union, so writing one
        /// overwrites the other.
        /// </summary>
        [FieldOffset(76)]
        public uint dwReserved;
        [FieldOffset(76)]
        public uint dwExemptDelta;
    }
}
