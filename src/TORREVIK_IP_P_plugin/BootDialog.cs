using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORREVIK_IP_P_plugin
{
	/// <summary>
	/// Shown while the extension modules start; closes itself once no module status byte reads 128.
	/// </summary>
	public class BootDialog : System.Windows.Forms.Form
	{
		private Label lbBoot;
		private Timer timer1;
		private System.ComponentModel.IContainer components;

		public BootDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lbBoot = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lbBoot
			// 
			this.lbBoot.Location = new System.Drawing.Point(12, 20);
			this.lbBoot.Name = "lbBoot";
			this.lbBoot.Size = new System.Drawing.Size(300, 20);
			this.lbBoot.TabIndex = 0;
			this.lbBoot.Text = "Extension modules are starting, please wait...";
			this.lbBoot.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 50;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// BootDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(324, 60);
			this.ControlBox = false;
			this.Controls.Add(this.lbBoot);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BootDialog";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Extension modules";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads the same status bytes as Module1.piExtModulesCheck every 50 ms.
		/// </summary>
		private unsafe void timer1_Tick(object sender, System.EventArgs e)
		{
			var ip = (byte*)Module1.torrevik_ip;
			var pending = *(ip + 1161) == 128 || *(ip + 1184) == 128 || *(ip + 1211) == 128;
			for (var i = 0; i < 16; i++)
			{
				if (*(ip + 931 + i * 14 + 6) == 128) pending = true;
			}
			if (!pending) this.Close();
		}
	}
}
