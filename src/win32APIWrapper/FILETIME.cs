/*
 * Mirrors the Win32 FILETIME layout, a 64-bit time split into two 32-bit halves.
 */
namespace win32APIWrapper
{
    public struct FILETIME //winbase.h
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }
}
