/*
 * Shows the registration dialog and enforces a trial period while it is being built. The first run
 * stores the current time in the current user's license registry key, and later runs compare that
 * time with today's UTC date. The result is either a days-left message or expired mode. The
 * Register button saves the typed code to the same key and then calls lc.init, closing the form on
 * a true result. In expired mode the Return button throws NotRegisteredException instead of
 * closing. Every close request is turned into Dispose, and resizes re-lay the controls for
 * portrait or landscape unless a mouse-up came just before.
 */
using System;
using System.Drawing; 
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;			//Registry
using System.Diagnostics;
using System.Runtime.InteropServices;	//C functions

namespace NorroLin
{
	/// <summary>
	/// Summary description for LicenseForm.
	/// </summary>
	public class LicenseForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnReturn;
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.TextBox txtLicense;
		private System.Windows.Forms.Label lblRegStatus;
		private System.Windows.Forms.LinkLabel linkHome;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panelLink;
		/// <summary>
		/// Set only when the trial is over; it makes btnReturn_Click throw instead of closing.
		/// </summary>
		private bool m_bCloseApp = false;
		/// <summary>
		/// A mouse-up clears this so the following Resize skips the relayout; every Resize sets it
		/// back to true.
		/// </summary>
		private bool ModeChange = true;
		private License lc = new License();

		public LicenseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Expiration measures
			ushort wNowYear = 0;
			ushort wNowMonth = 0;
			ushort wNowDay = 0;
			ushort wStartedYear = 0;
			ushort wStartedMonth = 0;
			ushort wStartedDay = 0;
			ushort wDaysLeft = 0;

			win32APIWrapper.SYSTEMTIME NowST = new win32APIWrapper.SYSTEMTIME();
			win32APIWrapper.SYSTEMTIME StartedST = new win32APIWrapper.SYSTEMTIME();

			// Fills NowST with the current UTC date and time.
			win32APIWrapper.win32API.GetSystemTime(ref NowST);	// get now
			
			double dRet = 0;
			// A missing key means a first run: the key is created and the current time is stored
			// under DateVal as an OLE automation date, so later runs count days from this moment.
			RegistryKey CCKey = Registry.CurrentUser.OpenSubKey(AppConst.GetRegistryAppLicense(), true);
			if(CCKey == null)
			{
				CCKey = Registry.CurrentUser.CreateSubKey(AppConst.GetRegistryAppLicense());
				win32APIWrapper.win32API.SystemTimeToVariantTime(ref NowST, ref dRet);		// convert to double
				StartedST = NowST;
				CCKey.SetValue("DateVal",dRet);	// save double in registry
				CCKey.Flush();
				CCKey.Close();
			}

			// Reopened because the first-run branch closed its handle.
			CCKey = Registry.CurrentUser.OpenSubKey(AppConst.GetRegistryAppLicense(), true);
			object val = CCKey.GetValue("DateVal");
			// An absent or empty DateVal starts the trial from now, just like a first run.
			if((val == null) || (Convert.ToString(val) == ""))	// No trial has been started yet
			{
				win32APIWrapper.win32API.SystemTimeToVariantTime(ref NowST, ref dRet);		// convert to double
				StartedST = NowST;
				CCKey.SetValue("DateVal", dRet);	// save in registry
				CCKey.Flush();
				CCKey.Close();	
			}
			else
			{
				try
				{
					dRet = Convert.ToDouble(CCKey.GetValue("DateVal"));
				}
				catch(System.FormatException)
				{
					// A stored value that cannot be parsed as a number falls back to 0 before it
					// is turned back into a SYSTEMTIME.
					dRet = 0;
				}
				win32APIWrapper.win32API.VariantTimeToSystemTime(dRet, ref StartedST);
			}

			wNowYear = NowST.wYear;	
			wNowMonth = NowST.wMonth;	
			wNowDay = NowST.wDay;
			wStartedYear = StartedST.wYear;
			wStartedMonth = StartedST.wMonth;
			wStartedDay = StartedST.wDay;	

			// Both totals approximate a date as 365-day years plus 30-day months counted from
			// 2000, so only their difference matters. This first total uses the start date and the
			// second uses today. For example, a start of 2010-01-05 gives 10*365+0*30+5 = 3655,
			// and a today of 2010-02-10 gives 3650+30+10 = 3690, which is 35 elapsed days.
			ushort wTotaldaysNow = (ushort)((((wStartedYear - 2000) *  365) +
											(wStartedMonth - 1) *  30) + (wStartedDay));

			ushort wTotaldaysStarted = (ushort)((((wNowYear - 2000)  *  365) +
							    (wNowMonth - 1) * 30) + (wNowDay));

			// The result is cast to ushort, so elapsed days beyond the limit wrap to a large value
			// instead of going negative. With a limit of 30 and 35 elapsed days, 30 - 35 becomes
			// 65531.
			wDaysLeft = (ushort)(AppConst.GetDaysLimit() - (wTotaldaysStarted - wTotaldaysNow));

			// Because of that wrap, any value above the limit means the trial has run out. Exactly
			// the limit in elapsed days still gives 0 days left and takes this branch.
			if(wDaysLeft <= AppConst.GetDaysLimit())
			{
				lblText.Text = "You have " + wDaysLeft +
								" days to use the unregisterd version!!!\nPlease enter your " +
								"registration code and click register or click continue to use the uregistred version";
			}
			else
			{
				lblText.Text = "Your free version has been expired.\nplease register your ZipZap";
				this.m_bCloseApp = true;
				btnReturn.Text = "Close";
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnReturn = new System.Windows.Forms.Button();
			this.btnRegister = new System.Windows.Forms.Button();
			this.lblText = new System.Windows.Forms.Label();
			this.txtLicense = new System.Windows.Forms.TextBox();
			this.lblRegStatus = new System.Windows.Forms.Label();
			this.linkHome = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.panelLink = new System.Windows.Forms.Panel();
			this.panelLink.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnReturn
			// 
			this.btnReturn.Location = new System.Drawing.Point(3, 232);
			this.btnReturn.Name = "btnReturn";
			this.btnReturn.Size = new System.Drawing.Size(110, 26);
			this.btnReturn.TabIndex = 0;
			this.btnReturn.Text = "Continue";
			this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
			// 
			// btnRegister
			// 
			this.btnRegister.Location = new System.Drawing.Point(127, 232);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(110, 26);
			this.btnRegister.TabIndex = 1;
			this.btnRegister.Text = "Register";
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(0, 9);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(237, 80);
			// 
			// txtLicense
			// 
			this.txtLicense.Location = new System.Drawing.Point(3, 99);
			this.txtLicense.Name = "txtLicense";
			this.txtLicense.Size = new System.Drawing.Size(234, 21);
			this.txtLicense.TabIndex = 1;
			// 
			// lblRegStatus
			// 
			this.lblRegStatus.Location = new System.Drawing.Point(3, 130);
			this.lblRegStatus.Name = "lblRegStatus";
			this.lblRegStatus.Size = new System.Drawing.Size(230, 32);
			// 
			// linkHome
			// 
			this.linkHome.Location = new System.Drawing.Point(3, 19);
			this.linkHome.Name = "linkHome";
			this.linkHome.Size = new System.Drawing.Size(144, 20);
			this.linkHome.TabIndex = 3;
			this.linkHome.Text = "www.norrolin.example";
			this.linkHome.Click += new System.EventHandler(this.linkHome_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(224, 23);
			this.label1.Text = "For more information please go to:";
			// 
			// panelLink
			// 
			this.panelLink.Controls.Add(this.label1);
			this.panelLink.Controls.Add(this.linkHome);
			this.panelLink.Location = new System.Drawing.Point(0, 165);
			this.panelLink.Name = "panelLink";
			this.panelLink.Size = new System.Drawing.Size(234, 47);
			// 
			// LicenseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.btnRegister);
			this.Controls.Add(this.btnReturn);
			this.Controls.Add(this.panelLink);
			this.Controls.Add(this.lblRegStatus);
			this.Controls.Add(this.txtLicense);
			this.Controls.Add(this.lblText);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "LicenseForm";
			this.Text = "Registration";
			this.Resize += new System.EventHandler(this.LicenseForm_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LicenseForm_MouseUp);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.LicenseForm_Closing);
			this.panelLink.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Register the app
		/// </summary>
		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			// The typed code is saved under LicenseVal and flushed before lc.init is called.
			RegistryKey CCKey = Registry.CurrentUser.OpenSubKey(AppConst.GetRegistryAppLicense(), true);
			CCKey.SetValue("LicenseVal",this.txtLicense.Text);
			CCKey.Flush();
			// A true result closes the form; otherwise the status label reports the failure and
			// the text box is cleared and focused for another entry.
			if(lc.init())
			{
                        	MessageBox.Show("Registration Succeeded!!!\nThank you for using NorroLin Compact Cleaner");
                        	this.Close();
			}
			else
			{
				lblText.Show();
				lblRegStatus.Text = "Registration Failed! Please try again";
				txtLicense.Text = "";
				txtLicense.Focus();
			}
		}


		/// <summary>
		/// Return to welcome screen
		/// </summary>
		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			if(this.m_bCloseApp)
			{
				// In expired mode this exception leaves the click handler in place of a normal
				// close.
				throw (new NotRegisteredException());
			}
			this.Close();
		}

		/// <summary>
		/// Hides the Dialog
		/// </summary>
		private void LoadMainForm()
		{
			this.Hide();
		}


		private void LicenseForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{				
			// Every close request, including the Close calls in the button handlers, is cancelled
			// and the form is disposed instead.
			e.Cancel = true;
			this.Dispose();
		}

		private void linkHome_Click(object sender, System.EventArgs e)
		{
			Process.Start("IExplore.exe", "http://www.norrolin.example");
		}

		private void LicenseForm_Resize(object sender, System.EventArgs e)
		{
			if(ModeChange)
			{
				//determine orientation
				System.Drawing.Rectangle desktopSize = Screen.PrimaryScreen.Bounds;
				// Orientation comes from the primary screen bounds: a screen wider than tall
				// selects the landscape layout.
				if (desktopSize.Width > Screen.PrimaryScreen.Bounds.Height)
				{
					Landscape();
				}
				else
				{
					Portrait();
				}
			}
			ModeChange = true;
		}

		private void LicenseForm_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ModeChange = false;
		}

		private void Landscape()
		{
			// The landscape layout moves the buttons up to y 158, spreads them to both edges and
			// widens the label and text box.
			btnReturn.Location = new System.Drawing.Point(3, 158);
			btnReturn.Size = new System.Drawing.Size(110, 26);

			btnRegister.Location = new System.Drawing.Point(201, 158);
			btnRegister.Size = new System.Drawing.Size(110, 26);

			lblText.Location = new System.Drawing.Point(0, 9);
			lblText.Size = new System.Drawing.Size(301, 65);

			txtLicense.Location = new System.Drawing.Point(3, 60);
			txtLicense.Size = new System.Drawing.Size(308, 21);

			lblRegStatus.Location = new System.Drawing.Point(3, 93);
			lblRegStatus.Size = new System.Drawing.Size(230, 20);

			panelLink.Location = new System.Drawing.Point(0, 117);
			panelLink.Size = new System.Drawing.Size(234, 47);
		}

		private void Portrait()
		{
			// These are the same positions and sizes that InitializeComponent sets.
			btnReturn.Location = new System.Drawing.Point(3, 232);
			btnReturn.Size = new System.Drawing.Size(110, 26);

			btnRegister.Location = new System.Drawing.Point(127, 232);
			btnRegister.Size = new System.Drawing.Size(110, 26);

			lblText.Location = new System.Drawing.Point(0, 9);
			lblText.Size = new System.Drawing.Size(237, 80);

			txtLicense.Location = new System.Drawing.Point(3, 99);
			txtLicense.Size = new System.Drawing.Size(234, 21);

			lblRegStatus.Location = new System.Drawing.Point(3, 130);
			lblRegStatus.Size = new System.Drawing.Size(230, 32);

			panelLink.Location = new System.Drawing.Point(0, 165);
			panelLink.Size = new System.Drawing.Size(234, 47);
		}
	}
}
