/*
 * Shows the two analog inputs of the MPG module as progress bars, refreshed by a 50 ms timer from
 * the shared Module1.torrevik_ip block. Unlike the IO dialog, the registers sit at fixed offsets
 * after the configuration area and do not depend on the id, which only labels the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORREVIK_IP_P_plugin
{
	/// <summary>
	/// Summary description for modMPGDialog.
	/// </summary>
	public class modMPGDialog : System.Windows.Forms.Form
	{
        private const int SIZE_OF_TORREVIK_IP_CFG = 931;
        /// <summary>
        /// Offsets past the configuration area: AIN 0 is read at byte 931 + 243 = 1174 and AIN 1 at
        /// 1176, two bytes apart for 16-bit values.
        /// </summary>
        private const int OFS_OF_TORREVIK_IP_MPG_ANALOG_IN_1_REG = 243;
        private const int OFS_OF_TORREVIK_IP_MPG_ANALOG_IN_2_REG = 245;

        private GroupBox gbIOAInputs;
        private Label label23;
        private Label label24;
        private Label label25;
        private ProgressBar pbMpgAin1;
        private Label label26;
        private Label label27;
        private Label label28;
        private ProgressBar pbMpgAin2;
        private Timer timer1;
        private System.ComponentModel.IContainer components;

        public modMPGDialog(int id)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
            // The id is used only in the title; the tick handler reads the same registers for any
            // id.
            this.Text = "MPG module (address " + id + ")";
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
            this.gbIOAInputs = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.pbMpgAin1 = new System.Windows.Forms.ProgressBar();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.pbMpgAin2 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.gbIOAInputs.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbIOAInputs
            // 
            this.gbIOAInputs.Controls.Add(this.label23);
            this.gbIOAInputs.Controls.Add(this.label24);
            this.gbIOAInputs.Controls.Add(this.label25);
            this.gbIOAInputs.Controls.Add(this.pbMpgAin1);
            this.gbIOAInputs.Controls.Add(this.label26);
            this.gbIOAInputs.Controls.Add(this.label27);
            this.gbIOAInputs.Controls.Add(this.label28);
            this.gbIOAInputs.Controls.Add(this.pbMpgAin2);
            this.gbIOAInputs.Location = new System.Drawing.Point(3, 3);
            this.gbIOAInputs.Name = "gbIOAInputs";
            this.gbIOAInputs.Size = new System.Drawing.Size(388, 111);
            this.gbIOAInputs.TabIndex = 7;
            this.gbIOAInputs.TabStop = false;
            this.gbIOAInputs.Text = "Analog inputs";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(9, 27);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(34, 13);
            this.label23.TabIndex = 29;
            this.label23.Text = "AIN 0";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(359, 43);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(20, 13);
            this.label24.TabIndex = 28;
            this.label24.Text = "5V";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(54, 43);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(20, 13);
            this.label25.TabIndex = 27;
            this.label25.Text = "0V";
            // 
            // pbMpgAin1
            // 
            this.pbMpgAin1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.pbMpgAin1.Location = new System.Drawing.Point(57, 22);
            this.pbMpgAin1.Name = "pbMpgAin1";
            this.pbMpgAin1.Size = new System.Drawing.Size(322, 18);
            this.pbMpgAin1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbMpgAin1.TabIndex = 26;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(9, 70);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(34, 13);
            this.label26.TabIndex = 25;
            this.label26.Text = "AIN 1";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(359, 88);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(20, 13);
            this.label27.TabIndex = 24;
            this.label27.Text = "5V";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(54, 88);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(20, 13);
            this.label28.TabIndex = 23;
            this.label28.Text = "0V";
            // 
            // pbMpgAin2
            // 
            this.pbMpgAin2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.pbMpgAin2.Location = new System.Drawing.Point(57, 67);
            this.pbMpgAin2.Name = "pbMpgAin2";
            this.pbMpgAin2.Size = new System.Drawing.Size(322, 18);
            this.pbMpgAin2.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbMpgAin2.TabIndex = 22;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // modMPGDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 118);
            this.Controls.Add(this.gbIOAInputs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "modMPGDialog";
            this.ShowIcon = false;
            this.Text = "modMPGDialog";
            this.TopMost = true;
            this.gbIOAInputs.ResumeLayout(false);
            this.gbIOAInputs.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs every 50 ms and shows each raw 16-bit analog reading on a 0 to 2000 scale, where 0
		/// is labelled 0V and 2000 is labelled 5V. A reading above 2000 shows as a full bar, and the
		/// range is set again before each assignment.
		/// </summary>
		private unsafe void timer1_Tick(object sender, System.EventArgs e)
		{
            pbMpgAin1.Minimum = 0;
            pbMpgAin1.Maximum = 2000;
            // Casting the UInt16 to int gives 0 to 65535, so clamping only the top keeps Value
            // within 0 to 2000; ProgressBar throws on a Value above Maximum.
            pbMpgAin1.Value = Math.Min((int)*((UInt16*)((Byte*)Module1.torrevik_ip + SIZE_OF_TORREVIK_IP_CFG + OFS_OF_TORREVIK_IP_MPG_ANALOG_IN_1_REG)), 2000);
            pbMpgAin2.Minimum = 0;
            pbMpgAin2.Maximum = 2000;
            pbMpgAin2.Value = Math.Min((int)*((UInt16*)((Byte*)Module1.torrevik_ip + SIZE_OF_TORREVIK_IP_CFG + OFS_OF_TORREVIK_IP_MPG_ANALOG_IN_2_REG)), 2000);
        }
	}
}
