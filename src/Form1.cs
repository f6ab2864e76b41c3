/*
 * Builds the main window of a small device cleaner with four tabs, and routes each button to a
 * helper. DeleteIECache handles browser data, RegistryCleaner handles registry scan, repair and
 * restore, OutlookCleaner handles duplicate contacts, and this class handles Start menu shortcuts
 * itself. Construction runs in a fixed order: a modal welcome dialog, a license check that may
 * show a license form, the designer layout, then creation of the program's folder under Program
 * Files. Each click handler creates a fresh helper, so between clicks only the controls hold
 * state, such as the registry list rows that the Repair button reads back. Resize events switch
 * between portrait and landscape layouts unless a mouse-up on the form has just cleared
 * ModeChange.
 */
namespace NorroLin
{
	using System;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using System.IO;
	using win32APIWrapper;
	using System.Security.Cryptography;

	public class Form1 : System.Windows.Forms.Form{
		
		/// <summary>
		/// Control code passed to KernelIoControl in btnMain_Click to restart the device; it is
		/// sent with no input or output buffers.
		/// </summary>
		private const int IOCTL_HAL_REBOOT = 0x0101003C;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label lblGeneral;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Button btnRegScan;
		private System.Windows.Forms.ListView lstRegistry;
		private System.Windows.Forms.ColumnHeader columnHeader;
		private System.Windows.Forms.Button btnRegRepair;
		private System.Windows.Forms.Button btnRegSelectAll;
		private System.Windows.Forms.Button btnRegClearAll;
		private System.Windows.Forms.Button BtnRegBackup;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Button btnOutlook;
		private System.Windows.Forms.Label lblMsgOutlook;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.Label lblShortcuts;
		private System.Windows.Forms.Button btnShortcut;
		private System.Windows.Forms.PictureBox picboxOutlook;
		private System.Windows.Forms.PictureBox picboxShortcut;
		/// <summary>
		/// Holds two images; the cache tab indexes it with Convert.ToInt32 of a checkbox, so index
		/// 1 marks an item that was selected and processed, index 0 one that was not.
		/// </summary>
		private System.Windows.Forms.ImageList imglstGreenRed;
		private System.Windows.Forms.CheckBox chkLastPrograms;
		private System.Windows.Forms.CheckBox chkHistory;
		private System.Windows.Forms.CheckBox chkURLPath;
		private System.Windows.Forms.CheckBox chkCache;
		private System.Windows.Forms.Button btnMain;
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.CheckBox chkCookies;
		private System.Windows.Forms.PictureBox picboxTemp;
		private System.Windows.Forms.Panel panelCookies;
		private System.Windows.Forms.PictureBox picboxCookies;
		private System.Windows.Forms.Panel panelTemp;
		private System.Windows.Forms.Panel panelHistory;
		private System.Windows.Forms.PictureBox picboxURL;
		private System.Windows.Forms.PictureBox picboxHistory;
		private System.Windows.Forms.Panel panelUsed;
		private System.Windows.Forms.PictureBox picboxLastProgram;
		private System.Windows.Forms.Panel panelURLCache;
		/// <summary>
		/// Gate for Form1_Resize: a mouse-up on the form sets it false so the next resize skips the
		/// relayout, and every resize sets it back to true.
		/// </summary>
		private bool ModeChange=true;
        

		public Form1()
		{
			// The welcome dialog is modal, so nothing below runs until it is closed.
			Welcome welcome = new Welcome();
			welcome.ShowDialog();
				//Init License and check


			License aLicense = new License();
            // When init reports no valid license the license form is shown; a
            // NotRegisteredException from it calls Close, and the remaining steps of this
            // constructor still run afterwards.
            if (!aLicense.init())
            {
                try
                {
                    LicenseForm licenseForm = new LicenseForm();
                    licenseForm.ShowDialog();
                }
                catch (NotRegisteredException)
                {
                    this.Close();
                }
            }
            

            Cursor.Current = Cursors.WaitCursor;
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
                       
			


           // A 260-character buffer receives the Program Files path; the folder name from AppConst
           // is appended and the folder is created if absent, so later code can rely on it
           // existing.
           StringBuilder strConfigPath = new StringBuilder(260); 
           IntPtr activewindow=win32API.GetActiveWindow();
           win32API.SHGetSpecialFolderPath(activewindow,strConfigPath,CSIDL.CSIDL_PROGRAM_FILES,false);
                
           DirectoryInfo appDirectory = new DirectoryInfo(strConfigPath.ToString()+"\\"+AppConst.GetAppFolderName());
           if (!appDirectory.Exists)
           {
                appDirectory.Create();
           }

			

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container only on an explicit dispose, then lets the base form
			// release its controls.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.lblGeneral = new System.Windows.Forms.Label();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.panelUsed = new System.Windows.Forms.Panel();
			this.chkLastPrograms = new System.Windows.Forms.CheckBox();
			this.picboxLastProgram = new System.Windows.Forms.PictureBox();
			this.panelURLCache = new System.Windows.Forms.Panel();
			this.picboxURL = new System.Windows.Forms.PictureBox();
			this.chkURLPath = new System.Windows.Forms.CheckBox();
			this.panelHistory = new System.Windows.Forms.Panel();
			this.picboxHistory = new System.Windows.Forms.PictureBox();
			this.chkHistory = new System.Windows.Forms.CheckBox();
			this.panelCookies = new System.Windows.Forms.Panel();
			this.picboxCookies = new System.Windows.Forms.PictureBox();
			this.chkCookies = new System.Windows.Forms.CheckBox();
			this.panelTemp = new System.Windows.Forms.Panel();
			this.picboxTemp = new System.Windows.Forms.PictureBox();
			this.chkCache = new System.Windows.Forms.CheckBox();
			this.btnMain = new System.Windows.Forms.Button();
			this.lblMsg = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.BtnRegBackup = new System.Windows.Forms.Button();
			this.btnRegClearAll = new System.Windows.Forms.Button();
			this.btnRegSelectAll = new System.Windows.Forms.Button();
			this.btnRegRepair = new System.Windows.Forms.Button();
			this.lstRegistry = new System.Windows.Forms.ListView();
			this.columnHeader = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.btnRegScan = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.picboxOutlook = new System.Windows.Forms.PictureBox();
			this.lblMsgOutlook = new System.Windows.Forms.Label();
			this.btnOutlook = new System.Windows.Forms.Button();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.picboxShortcut = new System.Windows.Forms.PictureBox();
			this.btnShortcut = new System.Windows.Forms.Button();
			this.lblShortcuts = new System.Windows.Forms.Label();
			this.imglstGreenRed = new System.Windows.Forms.ImageList();
			this.tabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.panelUsed.SuspendLayout();
			this.panelURLCache.SuspendLayout();
			this.panelHistory.SuspendLayout();
			this.panelCookies.SuspendLayout();
			this.panelTemp.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblGeneral
			// 
			this.lblGeneral.Location = new System.Drawing.Point(3, 22);
			this.lblGeneral.Name = "lblGeneral";
			this.lblGeneral.Size = new System.Drawing.Size(234, 93);
			this.lblGeneral.ParentChanged += new System.EventHandler(this.lblGeneral_ParentChanged);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPage1);
			this.tabControl.Controls.Add(this.tabPage2);
			this.tabControl.Controls.Add(this.tabPage3);
			this.tabControl.Controls.Add(this.tabPage4);
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(240, 265);
			this.tabControl.TabIndex = 12;
			// 
			// tabPage1
			// 
			this.tabPage1.AutoScroll = true;
			this.tabPage1.Controls.Add(this.panelUsed);
			this.tabPage1.Controls.Add(this.panelURLCache);
			this.tabPage1.Controls.Add(this.panelHistory);
			this.tabPage1.Controls.Add(this.panelCookies);
			this.tabPage1.Controls.Add(this.panelTemp);
			this.tabPage1.Controls.Add(this.btnMain);
			this.tabPage1.Controls.Add(this.lblMsg);
			this.tabPage1.Location = new System.Drawing.Point(0, 0);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(240, 242);
			this.tabPage1.Text = "Cache";
			this.tabPage1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabPage1_MouseUp);
			// 
			// panelUsed
			// 
			this.panelUsed.Controls.Add(this.chkLastPrograms);
			this.panelUsed.Controls.Add(this.picboxLastProgram);
			this.panelUsed.Location = new System.Drawing.Point(3, 180);
			this.panelUsed.Name = "panelUsed";
			this.panelUsed.Size = new System.Drawing.Size(230, 27);
			// 
			// chkLastPrograms
			// 
			this.chkLastPrograms.Location = new System.Drawing.Point(25, 3);
			this.chkLastPrograms.Name = "chkLastPrograms";
			this.chkLastPrograms.Size = new System.Drawing.Size(186, 20);
			this.chkLastPrograms.TabIndex = 16;
			this.chkLastPrograms.Text = "Delete Last Programs Used";
			// 
			// picboxLastProgram
			// 
			this.picboxLastProgram.Location = new System.Drawing.Point(4, 5);
			this.picboxLastProgram.Name = "picboxLastProgram";
			this.picboxLastProgram.Size = new System.Drawing.Size(16, 16);
			// 
			// panelURLCache
			// 
			this.panelURLCache.Controls.Add(this.picboxURL);
			this.panelURLCache.Controls.Add(this.chkURLPath);
			this.panelURLCache.Location = new System.Drawing.Point(3, 153);
			this.panelURLCache.Name = "panelURLCache";
			this.panelURLCache.Size = new System.Drawing.Size(230, 27);
			// 
			// picboxURL
			// 
			this.picboxURL.Location = new System.Drawing.Point(4, 5);
			this.picboxURL.Name = "picboxURL";
			this.picboxURL.Size = new System.Drawing.Size(16, 16);
			// 
			// chkURLPath
			// 
			this.chkURLPath.Location = new System.Drawing.Point(25, 3);
			this.chkURLPath.Name = "chkURLPath";
			this.chkURLPath.Size = new System.Drawing.Size(161, 20);
			this.chkURLPath.TabIndex = 15;
			this.chkURLPath.Text = "Delete Url's Cache";
			// 
			// panelHistory
			// 
			this.panelHistory.Controls.Add(this.picboxHistory);
			this.panelHistory.Controls.Add(this.chkHistory);
			this.panelHistory.Location = new System.Drawing.Point(3, 126);
			this.panelHistory.Name = "panelHistory";
			this.panelHistory.Size = new System.Drawing.Size(230, 27);
			// 
			// picboxHistory
			// 
			this.picboxHistory.Location = new System.Drawing.Point(4, 5);
			this.picboxHistory.Name = "picboxHistory";
			this.picboxHistory.Size = new System.Drawing.Size(16, 16);
			// 
			// chkHistory
			// 
			this.chkHistory.Location = new System.Drawing.Point(25, 3);
			this.chkHistory.Name = "chkHistory";
			this.chkHistory.Size = new System.Drawing.Size(114, 19);
			this.chkHistory.TabIndex = 14;
			this.chkHistory.Text = "Delete History";
			// 
			// panelCookies
			// 
			this.panelCookies.Controls.Add(this.picboxCookies);
			this.panelCookies.Controls.Add(this.chkCookies);
			this.panelCookies.Location = new System.Drawing.Point(3, 99);
			this.panelCookies.Name = "panelCookies";
			this.panelCookies.Size = new System.Drawing.Size(230, 27);
			// 
			// picboxCookies
			// 
			this.picboxCookies.Location = new System.Drawing.Point(4, 5);
			this.picboxCookies.Name = "picboxCookies";
			this.picboxCookies.Size = new System.Drawing.Size(16, 16);
			// 
			// chkCookies
			// 
			this.chkCookies.Location = new System.Drawing.Point(25, 3);
			this.chkCookies.Name = "chkCookies";
			this.chkCookies.Size = new System.Drawing.Size(114, 20);
			this.chkCookies.TabIndex = 13;
			this.chkCookies.Text = "Delete Cookies";
			// 
			// panelTemp
			// 
			this.panelTemp.Controls.Add(this.picboxTemp);
			this.panelTemp.Controls.Add(this.chkCache);
			this.panelTemp.Location = new System.Drawing.Point(3, 72);
			this.panelTemp.Name = "panelTemp";
			this.panelTemp.Size = new System.Drawing.Size(230, 27);
			// 
			// picboxTemp
			// 
			this.picboxTemp.Location = new System.Drawing.Point(4, 5);
			this.picboxTemp.Name = "picboxTemp";
			this.picboxTemp.Size = new System.Drawing.Size(16, 16);
			// 
			// chkCache
			// 
			this.chkCache.Location = new System.Drawing.Point(25, 3);
			this.chkCache.Name = "chkCache";
			this.chkCache.Size = new System.Drawing.Size(203, 20);
			this.chkCache.TabIndex = 12;
			this.chkCache.Text = "Delete Temporary Internet Files";
			// 
			// btnMain
			// 
			this.btnMain.Location = new System.Drawing.Point(28, 212);
			this.btnMain.Name = "btnMain";
			this.btnMain.Size = new System.Drawing.Size(171, 26);
			this.btnMain.TabIndex = 11;
			this.btnMain.Text = "Clear Cache";
			this.btnMain.Click += new System.EventHandler(this.btnMain_Click);
			// 
			// lblMsg
			// 
			this.lblMsg.Location = new System.Drawing.Point(3, 0);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(230, 74);
			this.lblMsg.Text = "Please select which items to clean";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.BtnRegBackup);
			this.tabPage2.Controls.Add(this.btnRegClearAll);
			this.tabPage2.Controls.Add(this.btnRegSelectAll);
			this.tabPage2.Controls.Add(this.btnRegRepair);
			this.tabPage2.Controls.Add(this.lstRegistry);
			this.tabPage2.Controls.Add(this.btnRegScan);
			this.tabPage2.Location = new System.Drawing.Point(0, 0);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(240, 242);
			this.tabPage2.Text = "Registry";
			// 
			// BtnRegBackup
			// 
			this.BtnRegBackup.Location = new System.Drawing.Point(153, 208);
			this.BtnRegBackup.Name = "BtnRegBackup";
			this.BtnRegBackup.Size = new System.Drawing.Size(67, 22);
			this.BtnRegBackup.TabIndex = 5;
			this.BtnRegBackup.Text = "Restore";
			this.BtnRegBackup.Click += new System.EventHandler(this.BtnRegBackup_Click);
			// 
			// btnRegClearAll
			// 
			this.btnRegClearAll.Location = new System.Drawing.Point(77, 208);
			this.btnRegClearAll.Name = "btnRegClearAll";
			this.btnRegClearAll.Size = new System.Drawing.Size(67, 22);
			this.btnRegClearAll.TabIndex = 4;
			this.btnRegClearAll.Text = "Clear All";
			this.btnRegClearAll.Click += new System.EventHandler(this.btnRegClearAll_Click);
			// 
			// btnRegSelectAll
			// 
			this.btnRegSelectAll.Location = new System.Drawing.Point(3, 208);
			this.btnRegSelectAll.Name = "btnRegSelectAll";
			this.btnRegSelectAll.Size = new System.Drawing.Size(67, 22);
			this.btnRegSelectAll.TabIndex = 3;
			this.btnRegSelectAll.Text = "Select All";
			this.btnRegSelectAll.Click += new System.EventHandler(this.btnRegSelectAll_Click);
			// 
			// btnRegRepair
			// 
			this.btnRegRepair.Location = new System.Drawing.Point(89, 180);
			this.btnRegRepair.Name = "btnRegRepair";
			this.btnRegRepair.Size = new System.Drawing.Size(131, 22);
			this.btnRegRepair.TabIndex = 2;
			this.btnRegRepair.Text = "Repair";
			this.btnRegRepair.Click += new System.EventHandler(this.btnRegClear_Click);
			// 
			// lstRegistry
			// 
			this.lstRegistry.CheckBoxes = true;
			this.lstRegistry.Columns.Add(this.columnHeader);
			this.lstRegistry.Columns.Add(this.columnHeader1);
			this.lstRegistry.FullRowSelect = true;
			this.lstRegistry.Location = new System.Drawing.Point(0, 0);
			this.lstRegistry.Name = "lstRegistry";
			this.lstRegistry.Size = new System.Drawing.Size(240, 174);
			this.lstRegistry.TabIndex = 1;
			this.lstRegistry.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader
			// 
			this.columnHeader.Text = "Registry Value";
			this.columnHeader.Width = 200;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Registry Value Name";
			this.columnHeader1.Width = 60;
			// 
			// btnRegScan
			// 
			this.btnRegScan.Location = new System.Drawing.Point(3, 180);
			this.btnRegScan.Name = "btnRegScan";
			this.btnRegScan.Size = new System.Drawing.Size(80, 22);
			this.btnRegScan.TabIndex = 0;
			this.btnRegScan.Text = "Scan";
			this.btnRegScan.Click += new System.EventHandler(this.btnCleanReg_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.picboxOutlook);
			this.tabPage3.Controls.Add(this.lblMsgOutlook);
			this.tabPage3.Controls.Add(this.btnOutlook);
			this.tabPage3.Location = new System.Drawing.Point(0, 0);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(240, 242);
			this.tabPage3.Text = "OutLook";
			// 
			// picboxOutlook
			// 
			this.picboxOutlook.Image = ((System.Drawing.Image)(resources.GetObject("picboxOutlook.Image")));
			this.picboxOutlook.Location = new System.Drawing.Point(59, 68);
			this.picboxOutlook.Name = "picboxOutlook";
			this.picboxOutlook.Size = new System.Drawing.Size(117, 103);
			this.picboxOutlook.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// lblMsgOutlook
			// 
			this.lblMsgOutlook.Location = new System.Drawing.Point(13, 17);
			this.lblMsgOutlook.Name = "lblMsgOutlook";
			this.lblMsgOutlook.Size = new System.Drawing.Size(217, 48);
			this.lblMsgOutlook.Text = "Click the button to remove duplicate Outlook Contacts";
			// 
			// btnOutlook
			// 
			this.btnOutlook.Location = new System.Drawing.Point(33, 197);
			this.btnOutlook.Name = "btnOutlook";
			this.btnOutlook.Size = new System.Drawing.Size(171, 26);
			this.btnOutlook.TabIndex = 0;
			this.btnOutlook.Text = "Clear Duplicates";
			this.btnOutlook.Click += new System.EventHandler(this.btnOutlook_Click);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.picboxShortcut);
			this.tabPage4.Controls.Add(this.btnShortcut);
			this.tabPage4.Controls.Add(this.lblShortcuts);
			this.tabPage4.Location = new System.Drawing.Point(0, 0);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(240, 242);
			this.tabPage4.Text = "Shortcuts";
			// 
			// picboxShortcut
			// 
			this.picboxShortcut.Image = ((System.Drawing.Image)(resources.GetObject("picboxShortcut.Image")));
			this.picboxShortcut.Location = new System.Drawing.Point(62, 70);
			this.picboxShortcut.Name = "picboxShortcut";
			this.picboxShortcut.Size = new System.Drawing.Size(117, 103);
			this.picboxShortcut.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// btnShortcut
			// 
			this.btnShortcut.Location = new System.Drawing.Point(33, 197);
			this.btnShortcut.Name = "btnShortcut";
			this.btnShortcut.Size = new System.Drawing.Size(171, 26);
			this.btnShortcut.TabIndex = 1;
			this.btnShortcut.Text = "Clear Duplicates";
			this.btnShortcut.Click += new System.EventHandler(this.btnShortcut_Click);
			// 
			// lblShortcuts
			// 
			this.lblShortcuts.Location = new System.Drawing.Point(16, 22);
			this.lblShortcuts.Name = "lblShortcuts";
			this.lblShortcuts.Size = new System.Drawing.Size(205, 51);
			this.lblShortcuts.Text = "Click the button to delete all the duplicate shorcuts in your Start menu";
			// 
			// imglstGreenRed
			// 
			this.imglstGreenRed.Images.Clear();
			this.imglstGreenRed.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imglstGreenRed.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.lblGeneral);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.Text = "Compact Cleaner";
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
			this.tabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.panelUsed.ResumeLayout(false);
			this.panelURLCache.ResumeLayout(false);
			this.panelHistory.ResumeLayout(false);
			this.panelCookies.ResumeLayout(false);
			this.panelTemp.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Ends the whole application message loop, not just this form.
        /// </summary>
        public void shutdown()
        {
           Application.Exit();            
        }

		
		/// <summary>
		/// Wired to lblGeneral.ParentChanged in InitializeComponent; it does nothing.
		/// </summary>
		private void lblGeneral_ParentChanged(object sender, System.EventArgs e)
		{
		}

		

		
		/// <summary>
		/// Runs the selected browser cleanups in a fixed order, appends one summary line per step
		/// that ran, marks each row's picture box, clears all checkboxes and, if the cleaner asks
		/// for it, offers a reboot.
		/// </summary>
		private void btnMain_Click(object sender, System.EventArgs e)
		{
			lblMsg.Text="";
			ProcessHelper processhelp = new ProcessHelper();

			int cookies=0;
			int caches=0;

			StringBuilder msg=new StringBuilder();


			// An open window titled Internet Explorer stops the handler before any cleaning; the
			// message label stays empty and the row images keep their previous state.
			bool blnInternetExplorer = processhelp.isWindowExist("Internet Explorer");
			if (blnInternetExplorer)
			{
				MessageBox.Show("Please Shut Down Internet Explorer before cleaning the cache");
				return;
			}
			// One DeleteIECache instance serves every step, so the reboot checks below are asked
			// of the same object that did the cleaning.
			DeleteIECache delcache=new DeleteIECache();
			if (chkCache.Checked)
			{	
				caches = delcache.deleteTemporaryInternetFiles();				
				string show="Deleted " +caches.ToString() + " Temporery internet files\n";
				msg.Append(show);
				picboxTemp.Image=this.imglstGreenRed.Images[1];
			}
			else
			{
				picboxTemp.Image=this.imglstGreenRed.Images[0];
			}
			if (chkCookies.Checked)
			{
				cookies = delcache.deleteCookies();			
				string show1="Deleted " +cookies.ToString() + " Cookies\n";				
				msg.Append(show1);
			}
			// Index example: a checked box gives Convert.ToInt32(true) = 1 and an unchecked one
			// gives 0, the same choice the cache row makes with its explicit if/else.
			picboxCookies.Image=this.imglstGreenRed.Images[Convert.ToInt32(chkCookies.Checked)];
			if (chkHistory.Checked)
			{
				delcache.ClearHistory();
				msg.Append("Deleted all History items\n");
			}
			picboxHistory.Image=this.imglstGreenRed.Images[Convert.ToInt32(chkHistory.Checked)];
			if (chkURLPath.Checked)
			{
				
				msg.Append("Deleted " +delcache.ClearURLPathCache().ToString() + " URL's path cache\n");			
				
			}
			picboxURL.Image=this.imglstGreenRed.Images[Convert.ToInt32(chkURLPath.Checked)];

			if (chkLastPrograms.Checked)
			{
				delcache.ClearLastPrograms();
				msg.Append("Deleted Last programs\n");
				
			}
			picboxLastProgram.Image=this.imglstGreenRed.Images[Convert.ToInt32(chkLastPrograms.Checked)];
			lblMsg.Text=msg.ToString();
			// Checkboxes are cleared only after the images are set, so the images still show which
			// items ran.
			resetButtons();
			if (delcache.NeedsReboot())
			{
                if (MessageBox.Show("To Complete the operation Compact Cleanter needs to reboot the device do you want to reboot now?","Reboot Notice",MessageBoxButtons.YesNo,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1)==DialogResult.Yes)
				{
					// The wiper is loaded only when the user accepts the restart and the cleaner
					// reports it is needed, and always before the reboot call.
					if (delcache.NeedsToLoadWiper())
					{
						delcache.LoadWiper();
					}
					win32API.KernelIoControl(IOCTL_HAL_REBOOT,IntPtr.Zero,0,IntPtr.Zero,0,IntPtr.Zero);
					return;
				}
			}
		}

		private void resetButtons()
		{
			chkCache.Checked=false;
			chkCookies.Checked=false;
			chkHistory.Checked=false;
			chkURLPath.Checked=false;
			chkLastPrograms.Checked=false;

		}

		/// <summary>
		/// Clears the list, runs both registry scans before reading their combined results, and
		/// adds one checkable row per result: column 0 holds the key name, column 1 the value name.
		/// btnRegClear_Click depends on this column order.
		/// </summary>
		private void btnCleanReg_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			RegistryCleaner cleaner = new RegistryCleaner();
			lstRegistry.Items.Clear();
			cleaner.ScanCLSID();
			cleaner.ScanInstallInfo();
			ArrayList problems = cleaner.GetRegistryScanResults();
			foreach (_REGISTRYVALUE val in problems)
			{
				ListViewItem lstitem = new ListViewItem(val.RegistryKey.Name);
				lstitem.SubItems.Add(val.RegistryValueName);
				lstRegistry.Items.Add(lstitem);
			}
			if (lstRegistry.Items.Count==0)
			{
				MessageBox.Show("No invalid values were detected");
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Passes each checked row's key name and value name to CleanVal; only rows whose clean
		/// returned true are removed, so rows that failed stay in the list and stay checked.
		/// </summary>
		private void btnRegClear_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			RegistryCleaner cleaner = new RegistryCleaner();
			int clear_count = 0;
			ArrayList delete_list = new ArrayList();
			foreach (ListViewItem item in lstRegistry.Items)
			{
				if (item.Checked)
				{				
					if (cleaner.CleanVal(item.Text,item.SubItems[1].Text ))
					{
						delete_list.Add(item);
						clear_count ++;
					}
				}
			}
			// Rows are removed in a second loop so that lstRegistry.Items is not changed while the
			// first loop is still enumerating it.
			foreach (ListViewItem item in delete_list)
			{
				lstRegistry.Items.Remove(item);
			
			}
			Cursor.Current = Cursors.Default;
		}
		private void btnRegSelectAll_Click(object sender, System.EventArgs e)
		{
			RegListSelectAll(true);
		}

		private void btnRegClearAll_Click(object sender, System.EventArgs e)
		{
			RegListSelectAll(false);
		}

		/// <summary>
		/// Sets every row's checkbox to the given value; an empty list is left as it is.
		/// </summary>
		private void RegListSelectAll(bool p_bSelect)
		{
			foreach (ListViewItem item in lstRegistry.Items)
			{
				item.Checked = p_bSelect;
			}
		}

		/// <summary>
		/// Calls RestoreBackup on a fresh cleaner and reports its boolean result in a message box.
		/// </summary>
		private void BtnRegBackup_Click(object sender, System.EventArgs e)
		{
			
			RegistryCleaner cleaner = new RegistryCleaner();
			if (cleaner.RestoreBackup())
			{
				MessageBox.Show("Registry Backup Succeeded");
			}
			else
			{
				MessageBox.Show("Registry Backup Failed");
			}
		}

		/// <summary>
		/// Returns true if the license key exists or was created, false on error
		/// </summary>
		/// <returns></returns>
		private bool iniRegistry()
		{
			// Any exception while opening, creating or writing the key is caught and turned into
			// false; an existing key is left untouched and gives true.
			try
			{
				RegistryKey ReadAppLicence = Registry.CurrentUser.OpenSubKey(AppConst.GetRegistryAppLicense());
				if (ReadAppLicence==null)
				{
					ReadAppLicence=Registry.CurrentUser.CreateSubKey(AppConst.GetRegistryAppLicense());
					ReadAppLicence.SetValue("LicenseVal",null);
					ReadAppLicence.SetValue("DateVal",null);
				}
			return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}
	
		/// <summary>
		/// Init must run before ClearContacts and Release after it; the label shows the number
		/// ClearContacts returns.
		/// </summary>
		private void btnOutlook_Click(object sender, System.EventArgs e)
		{
			Cursor.Current=Cursors.WaitCursor;
			
			StringBuilder msg=new StringBuilder(); 
			OutlookCleaner outlookhelp = new OutlookCleaner();
			outlookhelp.Init();
			msg.Append(outlookhelp.ClearContacts().ToString()+" Duplicate contacts Deleted \n");				
			
			
			
			lblMsgOutlook.Text=msg.ToString();
			outlookhelp.Release();
			Cursor.Current=Cursors.Default;
		}

		/// <summary>
		/// Scans only the top level of the two Start Menu folders, not deeper subfolders. It
		/// deletes a .lnk file when another shortcut in the same folder has the same target, or
		/// when its target file does not exist.
		/// </summary>
		private void btnShortcut_Click(object sender, System.EventArgs e)
		{
			DirectoryInfo[] directories=new DirectoryInfo[] {
								new DirectoryInfo("\\Windows\\Start Menu\\"),
								new DirectoryInfo("\\Windows\\Start Menu\\Programs")};
			int deleted=0;
			// One 1024-character output buffer is reused for every shortcut target in the loop.
			StringBuilder strlnkTarget = new StringBuilder(1024);
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				foreach (DirectoryInfo startMenu in directories)
				{

					foreach (FileInfo file in startMenu.GetFiles())
					{
						if (file.Extension==".lnk")
						{

							StringBuilder strLink=new StringBuilder(file.FullName);
							win32API.SHGetShortcutTarget(strLink,strlnkTarget, 1024);
							// Duplicate example: a.lnk and b.lnk in one folder point to the same
							// target. Whichever is visited first finds the other through a fresh
							// GetFiles in searchDuplicateShortcut and is deleted. When the second
							// is visited the first is gone, so it survives and only faces the
							// missing-target test. One shortcut of each group is kept.
							if (searchDuplicateShortcut(strlnkTarget.ToString(),file,startMenu))
							{
								file.Delete();
								deleted++;
								continue;
							}
							// Example for the pattern below: the quoted target "\Windows\app.exe"
							// /x becomes \Windows\app.exe, while a target with no quote or space
							// after its extension does not match and is left unchanged.
							string strTargetPath=strlnkTarget.ToString();
							
							// the path ends with its file's extension: drop the quotes and arguments after it
							strTargetPath=Regex.Replace(strTargetPath,"^\"?(.*?\\.[^\\\\ .\"]+)[\" ].*$","$1");
							{
								// A path that does not start with a backslash is taken as relative
								// to the Windows folder: app.exe becomes the Windows folder path,
								// a backslash and app.exe.
								if  (strTargetPath.IndexOf("\\")!=0)
								{
									StringBuilder strWindows=new StringBuilder(260);
									IntPtr activewindow=win32API.GetActiveWindow();
									win32API.SHGetSpecialFolderPath(activewindow,strWindows,win32APIWrapper.CSIDL.CSIDL_WINDOWS,false);
									strTargetPath=strWindows.ToString()+"\\"+strTargetPath;
								}
							}
							FileInfo targetFile=new FileInfo(strTargetPath);
							// A missing target file marks the shortcut as broken, so it is deleted
							// and counted.
							if ( !targetFile.Exists)  
							{
							
								file.Delete();			
								deleted++;
									
								
							}
						}

					}		
					
				}
			}
			catch (System.Exception)
			{
				Cursor.Current=Cursors.Default;
			}
			// An exception above ends the whole scan early, but files already deleted stay deleted
			// and are included in this count.
			lblShortcuts.Text=deleted.ToString()+" Invalid shortcuts deleted";
		}

		/// <summary>
		/// Returns true when some other file in the folder resolves, with SHGetShortcutTarget
		/// succeeding, to exactly the same target string. The comparison is case-sensitive, and the
		/// link itself is excluded by its full name.
		/// </summary>
		private bool searchDuplicateShortcut(string pstrLink,FileInfo pLink,DirectoryInfo pSearchDirectory)
		{
			
			StringBuilder strlnkTarget = new StringBuilder(1024);

			
		

			foreach (FileInfo file in pSearchDirectory.GetFiles())
			{

				StringBuilder strLink=new StringBuilder(file.FullName);
				if (win32API.SHGetShortcutTarget(strLink,strlnkTarget, 1024) && (file.FullName!=pLink.FullName) && (strlnkTarget.ToString()==pstrLink))
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Wired to tabPage1.MouseUp in InitializeComponent; it does nothing.
		/// </summary>
		private void tabPage1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		
		}

		/// <summary>
		/// Clearing the flag makes the next Form1_Resize skip the layout switch once.
		/// </summary>
		private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		
			ModeChange=false;
		}

		/// <summary>
		/// Chooses landscape when the primary screen is wider than it is tall, otherwise portrait,
		/// including the square case.
		/// </summary>
		private void Form1_Resize(object sender, System.EventArgs e)
		{
			if (ModeChange)
			{
				Rectangle resolution=Screen.PrimaryScreen.Bounds; 
				if (resolution.Width>Screen.PrimaryScreen.Bounds.Height) 
				{ 
					Landscape(); 
				} 
				else 
				{ 
					Portrait(); 
				}
			}
			ModeChange=true;
		}

		/// <summary>
		/// Repositions controls for a wide screen: the cache rows move into side-by-side columns,
		/// and the lower buttons on each tab move up to fit the shorter tab control.
		/// </summary>
		private void Landscape()
		{
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Size = new System.Drawing.Size(285, 190);
			this.btnMain.Location = new System.Drawing.Point(102, 124);
			this.btnMain.Size = new System.Drawing.Size(171, 26);
			this.lblMsg.Location = new System.Drawing.Point(3, 0);
			this.lblMsg.Size = new System.Drawing.Size(255, 74);
			this.panelTemp.Location = new System.Drawing.Point(3, 70);
			this.panelTemp.Size = new System.Drawing.Size(230, 27);
			this.panelCookies.Location = new System.Drawing.Point(3, 97);
			this.panelCookies.Size = new System.Drawing.Size(230, 27);
			this.panelHistory.Location = new System.Drawing.Point(234, 70);
			this.panelHistory.Size = new System.Drawing.Size(230, 27);
			this.panelURLCache.Location = new System.Drawing.Point(234, 97);
			this.panelURLCache.Size = new System.Drawing.Size(230, 27);
			this.panelUsed.Location = new System.Drawing.Point(380, 70);
			this.panelUsed.Size = new System.Drawing.Size(230, 27);
			this.btnRegScan.Location = new System.Drawing.Point(53, 110);
			this.btnRegScan.Size = new System.Drawing.Size(80, 22);
			this.btnRegRepair.Location = new System.Drawing.Point(139, 110);
			this.btnRegRepair.Size = new System.Drawing.Size(131, 22);
			this.BtnRegBackup.Location = new System.Drawing.Point(203, 136);
			this.BtnRegBackup.Size = new System.Drawing.Size(67, 22);
			this.btnRegClearAll.Location = new System.Drawing.Point(127, 136);
			this.btnRegClearAll.Size = new System.Drawing.Size(67, 22);
			this.btnRegSelectAll.Location = new System.Drawing.Point(53, 136);
			this.btnRegSelectAll.Size = new System.Drawing.Size(67, 22);
			this.lstRegistry.Location = new System.Drawing.Point(0, 0);
			this.lstRegistry.Size = new System.Drawing.Size(820, 108);
			this.columnHeader.Text = "Registry Value";
			this.columnHeader.Width=220;
			this.columnHeader1.Text= "Registry Value Name";
			this.columnHeader1.Width=80;
			this.lblMsgOutlook.Location = new System.Drawing.Point(13, 17);
			this.lblMsgOutlook.Size = new System.Drawing.Size(255, 38);
			this.btnOutlook.Location = new System.Drawing.Point(33, 130);
			this.btnOutlook.Size = new System.Drawing.Size(171, 26);
			this.picboxOutlook.Location = new System.Drawing.Point(62, 42);
			this.picboxOutlook.Size = new System.Drawing.Size(117, 77);
			this.btnShortcut.Location = new System.Drawing.Point(33, 130);
			this.btnShortcut.Size = new System.Drawing.Size(171, 26);
			this.lblShortcuts.Location = new System.Drawing.Point(16, 22);	
			this.lblShortcuts.Size = new System.Drawing.Size(255, 38);
			this.picboxShortcut.Location = new System.Drawing.Point(62, 53);
			this.picboxShortcut.Size = new System.Drawing.Size(117, 70);

		}

		/// <summary>
		/// Restores the same positions and sizes that InitializeComponent sets, so switching back
		/// from landscape returns the designer layout.
		/// </summary>
		private void Portrait()
		{
			this.btnMain.Location = new System.Drawing.Point(28, 212);
			this.btnMain.Size = new System.Drawing.Size(171, 26);
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Size = new System.Drawing.Size(240, 265);
			this.lblMsg.Location = new System.Drawing.Point(3, 0);
			this.lblMsg.Size = new System.Drawing.Size(230, 74);
			this.panelTemp.Location = new System.Drawing.Point(3, 72);
			this.panelTemp.Size = new System.Drawing.Size(230, 27);
			this.panelCookies.Location = new System.Drawing.Point(3, 99);
			this.panelCookies.Size = new System.Drawing.Size(230, 27);
			this.panelHistory.Location = new System.Drawing.Point(3, 126);
			this.panelHistory.Size = new System.Drawing.Size(230, 27);
			this.panelURLCache.Location = new System.Drawing.Point(3, 153);
			this.panelURLCache.Size = new System.Drawing.Size(230, 27);
			this.panelUsed.Location = new System.Drawing.Point(3, 180);
			this.panelUsed.Size = new System.Drawing.Size(230, 27);

			this.BtnRegBackup.Location = new System.Drawing.Point(153, 208);
			this.BtnRegBackup.Size = new System.Drawing.Size(67, 22);
			this.btnRegClearAll.Location = new System.Drawing.Point(77, 208);
			this.btnRegClearAll.Size = new System.Drawing.Size(67, 22);
			this.btnRegSelectAll.Location = new System.Drawing.Point(3, 208);
			this.btnRegSelectAll.Size = new System.Drawing.Size(67, 22);
			this.btnRegRepair.Location = new System.Drawing.Point(89, 180);
			this.btnRegRepair.Size = new System.Drawing.Size(131, 22);
			this.lstRegistry.Location = new System.Drawing.Point(0, 0);
			this.lstRegistry.Size = new System.Drawing.Size(240, 174);
			this.columnHeader.Text = "Registry Value";
			this.columnHeader.Width=200;
			this.columnHeader1.Text= "Registry Value Name";
			this.columnHeader1.Width=60;
			this.btnRegScan.Location = new System.Drawing.Point(3, 180);
			this.btnRegScan.Size = new System.Drawing.Size(80, 22);

			this.lblMsgOutlook.Location = new System.Drawing.Point(13, 17);
			this.lblMsgOutlook.Size = new System.Drawing.Size(217, 48);
			this.btnOutlook.Location = new System.Drawing.Point(33, 197);
			this.btnOutlook.Size = new System.Drawing.Size(171, 26);
			this.picboxOutlook.Location = new System.Drawing.Point(59, 68);
			this.picboxOutlook.Size = new System.Drawing.Size(117, 103);
			this.btnShortcut.Location = new System.Drawing.Point(33, 197);
			this.btnShortcut.Size = new System.Drawing.Size(171, 26);
			this.lblShortcuts.Location = new System.Drawing.Point(16, 22);	
			this.lblShortcuts.Size = new System.Drawing.Size(205, 51);
			this.picboxShortcut.Location = new System.Drawing.Point(62, 70);
			this.picboxShortcut.Size = new System.Drawing.Size(117, 103);
           
           
		}

		
		
	}
}
