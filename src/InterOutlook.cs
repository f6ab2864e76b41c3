/*
 * Declares operations to initialize, count contacts, clear contacts and release.
 */
namespace NorroLin
{
    interface InterOutlook
    {
        int ClearContacts();

        void Init();

        void Release();

        int TotalContactsNum();
    }
}
