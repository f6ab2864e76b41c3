/*
 * Defines flag values for the shell URL functions that can be combined with bitwise OR.
 */
using System;

namespace win32APIWrapper
{
    [Flags]
    public enum shlwapi_URL : uint
    {
        URL_DONT_SIMPLIFY = 0x08000000,
        URL_ESCAPE_PERCENT = 0x00001000,
        URL_ESCAPE_SPACES_ONLY = 0x04000000,
        URL_ESCAPE_UNSAFE = 0x20000000,
        URL_PLUGGABLE_PROTOCOL = 0x40000000,
        URL_UNESCAPE = 0x10000000,
    }
}
