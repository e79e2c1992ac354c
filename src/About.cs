/*
 * Builds a fixed-size dialog showing the product name and version; its OK button, which Enter also
 * presses, sets DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelneNia
{
	/// <summary>
	/// The About dialog that BN_About_Click opens: the program's name and version, and OK.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LB_Version;
		private System.Windows.Forms.Button BN_OK;

		public About()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.LB_Version = new System.Windows.Forms.Label();
			this.BN_OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LB_Version
			// 
			this.LB_Version.Location = new System.Drawing.Point(16, 16);
			this.LB_Version.Name = "LB_Version";
			this.LB_Version.Size = new System.Drawing.Size(256, 40);
			this.LB_Version.Text = Application.ProductName + " " + Application.ProductVersion;
			// 
			// BN_OK
			// 
			this.BN_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.BN_OK.Location = new System.Drawing.Point(104, 64);
			this.BN_OK.Name = "BN_OK";
			this.BN_OK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.BN_OK;
			this.ClientSize = new System.Drawing.Size(288, 104);
			this.Controls.Add(this.LB_Version);
			this.Controls.Add(this.BN_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.Text = "About";
			this.ResumeLayout(false);
		}
	}
}
