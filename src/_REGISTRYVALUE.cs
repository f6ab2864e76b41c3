/*
 * Pairs an open registry key with the name of one value under it.
 */
using Microsoft.Win32;

namespace NorroLin
{
    public struct _REGISTRYVALUE
    {
        public RegistryKey RegistryKey;
        public string RegistryValueName;
    }
}
