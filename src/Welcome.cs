/*
 * Shows a splash form with a title label and a picture that closes itself when its timer fires.
 * Each Resize lays the two controls out for portrait or landscape from the primary screen's shape,
 * unless a mouse-down came just before. As in the other forms, closing is cancelled and the form
 * is disposed instead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;	//C functions
using Microsoft.Win32;			//Registry


namespace NorroLin
{
	/// <summary>
	/// Summary description for Welcome.
	/// </summary>
	public class Welcome : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ImageList imageList;
		private bool ModeChange = true;

		public Welcome()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The 8000 ms interval is set in InitializeComponent, so enabling the timer here
			// starts the countdown as soon as the form is built.
			this.timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The timer is disabled first so only one tick reaches Close.
			this.timer1.Enabled = false;
			this.Close();
		}

		private void Welcome_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{	
			// The close is cancelled and the form is disposed in its place.
			e.Cancel = true;			
			this.Dispose();
		}

		private void Welcome_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A mouse-down makes the next Resize skip the relayout; Welcome_Resize then sets the
			// flag back to true.
			ModeChange = false;
		}

		private void Welcome_Resize(object sender, System.EventArgs e)
		{
			if(ModeChange)
			{
				//determine orientation
				System.Drawing.Rectangle desktopSize = Screen.PrimaryScreen.Bounds;
				// A screen wider than tall counts as landscape.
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

		private void Landscape()
		{
			this.label1.Location = new System.Drawing.Point(45, 6);
			this.label1.Size = new System.Drawing.Size(223, 51);
			// The landscape layout also replaces the picture with the busicon80 resource image.
			this.pictureBox1.Image = Properties.Resources.busicon80;
			this.pictureBox1.Location = new System.Drawing.Point(84, 30);
			this.pictureBox1.Size = new System.Drawing.Size(150, 150);
		}

		private void Portrait()
		{
			this.label1.Location = new System.Drawing.Point(0, 12);
			this.label1.Size = new System.Drawing.Size(240, 51);
			this.pictureBox1.Location = new System.Drawing.Point(0, 72);
			this.pictureBox1.Size = new System.Drawing.Size(240, 193);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Welcome));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer();
			this.imageList = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(0, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 51);
			this.label1.Text = "Compact Cleaner";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 72);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(240, 193);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// timer1
			// 
			this.timer1.Interval = 8000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// imageList
			// 
			this.imageList.Images.Clear();
			this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			// 
			// Welcome
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Welcome";
			this.Text = "Welcome";
			this.Resize += new System.EventHandler(this.Welcome_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Welcome_Closing);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Welcome_MouseDown);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
