using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MelneNia
{
	/// <summary>
	/// Description résumée de ProgressBarModal.
	/// </summary>
	public class ProgressBarModal : System.Windows.Forms.Form
	{
		/// <summary>
		/// Public so the caller drives the bar directly. With Step at 5 and the default Maximum of
		/// 100, twenty PerformStep calls fill it.
		/// </summary>
		public System.Windows.Forms.ProgressBar PB_Generic;
		public System.Windows.Forms.Label LB_Message;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProgressBarModal()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
		}

		/// <summary>
		/// Libère les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never creates components, so it stays null and this check
				// skips it.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.PB_Generic = new System.Windows.Forms.ProgressBar();
			this.LB_Message = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// PB_Generic
			// 
			this.PB_Generic.Location = new System.Drawing.Point(16, 64);
			this.PB_Generic.Name = "PB_Generic";
			this.PB_Generic.Size = new System.Drawing.Size(416, 40);
			this.PB_Generic.Step = 5;
			this.PB_Generic.TabIndex = 0;
			// 
			// LB_Message
			// 
			this.LB_Message.BackColor = System.Drawing.Color.White;
			this.LB_Message.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_Message.ForeColor = System.Drawing.Color.Blue;
			this.LB_Message.Location = new System.Drawing.Point(88, 24);
			this.LB_Message.Name = "LB_Message";
			this.LB_Message.Size = new System.Drawing.Size(280, 24);
			this.LB_Message.TabIndex = 1;
			this.LB_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ProgressBarModal
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(448, 118);
			this.ControlBox = false;
			this.Controls.Add(this.LB_Message);
			this.Controls.Add(this.PB_Generic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressBarModal";
			this.Load += new System.EventHandler(this.ProgressBarModal_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void ProgressBarModal_Load(object sender, EventArgs e)
		{
		
		}

		public void changeTitle(string title)
		{
			this.Text=title;
		}


	}
}
