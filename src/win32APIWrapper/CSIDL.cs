/*
 * Lists shell special-folder identifiers for the internet cache, Windows directory and Program
 * Files.
 */
namespace win32APIWrapper
{
    public enum CSIDL : uint
    {
        CSIDL_INTERNET_CACHE = 32,
        CSIDL_WINDOWS = 0x24,
        CSIDL_PROGRAM_FILES = 0x26,
    }
}
