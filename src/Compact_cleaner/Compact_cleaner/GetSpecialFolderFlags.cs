namespace win32APIWrapper
{
    public enum GetSpecialFolderFlags : uint
    {
        CSIDL_INTERNET_CACHE = 32,
    }
}
