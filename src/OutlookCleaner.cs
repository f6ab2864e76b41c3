/*
 * Exposes four entry points of CoC2003.dll as instance methods. Each method only forwards to its
 * extern declaration and passes back the native int result where there is one.
 */
using System.Runtime.InteropServices;   //DLLImport

namespace NorroLin
{
	/// <summary>
	/// Summary description for OutlookCleaner.
	/// </summary>
	class OutlookCleaner : InterOutlook
	{
		[DllImport("CoC2003.dll", EntryPoint = "initPOOM")]
		public static extern void InitPOOM();

		[DllImport("CoC2003.dll", EntryPoint = "deleteDuplicateContacts")]
		public static extern int DeleteDuplicateContacts();

		[DllImport("CoC2003.dll", EntryPoint = "clear")]
		public static extern void ReleasePoom();

		[DllImport("CoC2003.dll", EntryPoint = "totalNumcontact")]
		public static extern int ContactsNum();

		public OutlookCleaner()
		{
		}

		public int ClearContacts()
		{
			return DeleteDuplicateContacts();
		}

		public void Init()
		{
			InitPOOM();
		}

		public void Release()
		{
			ReleasePoom();
		}

		public int TotalContactsNum()
		{
			return ContactsNum();
		}


	}
}
