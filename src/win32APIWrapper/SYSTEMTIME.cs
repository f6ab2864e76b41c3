/*
 * Mirrors the Win32 SYSTEMTIME layout from winbase.h as eight unsigned 16-bit fields, kept in
 * declaration order.
 */
namespace win32APIWrapper
{
    public struct SYSTEMTIME //winbase.h
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }
}
