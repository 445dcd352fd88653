/*
 * Shows a live view of one IO module's 16 digital inputs, 8 digital outputs and one
 * output-overload flag as LED pictures. The constructor turns the module id into a slot index and
 * builds the LED and caption rows inside the group boxes that InitializeComponent creates. A 50 ms
 * timer then reads that slot's registers from the shared Module1.torrevik_ip memory block and
 * swaps each LED image. The slot starts SIZE_OF_TORREVIK_IP_CFG bytes into the block and each
 * module takes SIZE_OF_TORREVIK_IP_MOD bytes, so addr and the arrays built in the constructor are
 * the state the tick handler depends on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORREVIK_IP_P_plugin
{
	/// <summary>
	/// Summary description for IODialog.
	/// </summary>
	public class modIODialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Byte offset of the first module slot in the shared block; slot n starts at 931 + n * 14,
		/// so slot 2 starts at 959.
		/// </summary>
		private const int SIZE_OF_TORREVIK_IP_CFG = 931;
		private const int SIZE_OF_TORREVIK_IP_MOD = 14;
		/// <summary>
		/// Register offsets within a slot; for slot 2 the overload, input and output registers sit
		/// at bytes 968, 970 and 972.
		/// </summary>
		private const int OFS_OF_TORREVIK_IP_OUT_OVERLOAD_REG = 9;
		private const int OFS_OF_TORREVIK_IP_INPUT_REG = 11;
		private const int OFS_OF_TORREVIK_IP_OUTPUT_REG = 13;

		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Slot index into the shared block; set once from the id in the constructor and read on
		/// every tick.
		/// </summary>
		private int addr;
		private System.ComponentModel.IContainer components;
        private PictureBox[] pbIOInLEDs;
        private Label[] lbIOIn;
        private PictureBox[] pbIOOutLEDs;
        private Label[] lbIOOut;
        private PictureBox[] pbIOOvrLEDs;
        private Label[] lbIOOvr;
        private GroupBox gbIODOutputs;
        private GroupBox gbIODInputs;
        private GroupBox gbIODOoverload;

        public modIODialog(int id)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
            this.Text = "IO module (address " + id + ")";

            // Ids from 16 up map to slot id - 16, so id 18 reads slot 2; smaller ids leave addr at
            // its default of 0.
            if (id >= 16)
            {
                addr = id - 16;
            }

            // InitializeComponent has already enabled the timer, but a Windows Forms timer only
            // ticks through the message loop, so the arrays below are filled before the first tick
            // reads them.
            int i, pos;
                        
            // Create
            pbIOInLEDs = new PictureBox[16];                    
            lbIOIn = new Label[16];
            // Centres the row: 16 cells 18 px apart take 288 px, so in the 385 px wide box pos is
            // (385 - 288) / 2 = 48.
            pos = (gbIODInputs.Size.Width - 18 * 16)/2;
            for (i = 0; i < 16; i++)
            {
                pbIOInLEDs[i] = new PictureBox();
                pbIOInLEDs[i].Name = "DInLED" + i;
                pbIOInLEDs[i].SizeMode = PictureBoxSizeMode.AutoSize;
                pbIOInLEDs[i].Location = new Point (pos + (i * 18), 20); 
                // Every LED starts with image 0, keyed IOLED_off, until the first tick sets its
                // real state.
                pbIOInLEDs[i].Image = imageList1.Images[0];

                lbIOIn[i] = new Label();
                lbIOIn[i].Name = "DInLabel" + i;
                lbIOIn[i].AutoSize = false;
                lbIOIn[i].Text = i.ToString();
                lbIOIn[i].TextAlign = ContentAlignment.TopCenter;
                lbIOIn[i].Size = new Size(16, 10);
                lbIOIn[i].Location = new Point(pos + (i * 18), 20 + 16); 
                lbIOIn[i].Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
                lbIOIn[i].Visible = true;
                

                this.gbIODInputs.Controls.Add(pbIOInLEDs[i]);
                this.gbIODInputs.Controls.Add(lbIOIn[i]);
            }


            pbIOOutLEDs = new PictureBox[8];
            lbIOOut = new Label[8];
            // Same centring for 8 cells in the 271 px box: (271 - 144) / 2 = 63.
            pos = (gbIODOutputs.Size.Width - 18 * 8) / 2;
            for (i = 0; i < 8; i++)
            {
                pbIOOutLEDs[i] = new PictureBox();
                pbIOOutLEDs[i].Name = "DOutLED" + i;
                pbIOOutLEDs[i].SizeMode = PictureBoxSizeMode.AutoSize;
                pbIOOutLEDs[i].Location = new Point(pos + (i * 18), 20);
                pbIOOutLEDs[i].Image = imageList1.Images[0];

                lbIOOut[i] = new Label();
                lbIOOut[i].Name = "DOutLabel" + i;
                lbIOOut[i].AutoSize = false;
                lbIOOut[i].Text = i.ToString();
                lbIOOut[i].TextAlign = ContentAlignment.TopCenter;
                lbIOOut[i].Size = new Size(16, 10);
                lbIOOut[i].Location = new Point(pos + (i * 18), 20 + 16);
                lbIOOut[i].Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
                lbIOOut[i].Visible = true;

                this.gbIODOutputs.Controls.Add(pbIOOutLEDs[i]);
                this.gbIODOutputs.Controls.Add(lbIOOut[i]);
            }

            pbIOOvrLEDs = new PictureBox[1];
            lbIOOvr = new Label[1];
            // A single 16 px LED in the 108 px box gives pos 46; its 40 px caption is shifted 12
            // px left so it sits roughly under the LED.
            pos = (gbIODOoverload.Size.Width - 16 * 1) / 2;
            for (i = 0; i < 1; i++)
            {
                pbIOOvrLEDs[i] = new PictureBox();
                pbIOOvrLEDs[i].Name = "DOoverloadLED" + i;
                pbIOOvrLEDs[i].SizeMode = PictureBoxSizeMode.AutoSize;
                pbIOOvrLEDs[i].Location = new Point(pos + (i * 2 * 16), 20);
                pbIOOvrLEDs[i].Image = imageList1.Images[0];

                lbIOOvr[i] = new Label();
                lbIOOvr[i].Name = "DOoverloadLabel" + i;
                lbIOOvr[i].AutoSize = false;
                // With i at 0 this yields the caption 0-7, so the one overload LED stands for all
                // eight outputs.
                lbIOOvr[i].Text = (i * 4) + "-" + (4 + 4 - 1);
                lbIOOvr[i].TextAlign = ContentAlignment.TopCenter;
                lbIOOvr[i].Size = new Size(40, 10);
                lbIOOvr[i].Location = new Point(pos + (i * (2 * 16)) - 12, 20 + 16);
                lbIOOvr[i].Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
                lbIOOvr[i].Visible = true;

                this.gbIODOoverload.Controls.Add(pbIOOvrLEDs[i]);
                this.gbIODOoverload.Controls.Add(lbIOOvr[i]);
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(modIODialog));
            this.gbIODOutputs = new System.Windows.Forms.GroupBox();
            this.gbIODInputs = new System.Windows.Forms.GroupBox();
            this.gbIODOoverload = new System.Windows.Forms.GroupBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // gbIODOutputs
            // 
            this.gbIODOutputs.Location = new System.Drawing.Point(4, 5);
            this.gbIODOutputs.Name = "gbIODOutputs";
            this.gbIODOutputs.Size = new System.Drawing.Size(271, 61);
            this.gbIODOutputs.TabIndex = 3;
            this.gbIODOutputs.TabStop = false;
            this.gbIODOutputs.Text = "Digital outputs";
            // 
            // gbIODInputs
            // 
            this.gbIODInputs.Location = new System.Drawing.Point(4, 67);
            this.gbIODInputs.Name = "gbIODInputs";
            this.gbIODInputs.Size = new System.Drawing.Size(385, 61);
            this.gbIODInputs.TabIndex = 4;
            this.gbIODInputs.TabStop = false;
            this.gbIODInputs.Text = "Digital inputs";
            // 
            // gbIODOoverload
            // 
            this.gbIODOoverload.Location = new System.Drawing.Point(281, 5);
            this.gbIODOoverload.Name = "gbIODOoverload";
            this.gbIODOoverload.Size = new System.Drawing.Size(108, 61);
            this.gbIODOoverload.TabIndex = 5;
            this.gbIODOoverload.TabStop = false;
            this.gbIODOoverload.Text = "Outputs overload";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "IOLED_off.bmp");
            this.imageList1.Images.SetKeyName(1, "IOLED_on.bmp");
            this.imageList1.Images.SetKeyName(2, "IOLED_red.bmp");
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // modIODialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 131);
            this.Controls.Add(this.gbIODOoverload);
            this.Controls.Add(this.gbIODInputs);
            this.Controls.Add(this.gbIODOutputs);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "modIODialog";
            this.ShowIcon = false;
            this.Text = "modIODialog";
            this.TopMost = true;
            this.ResumeLayout(false);

		}
		#endregion

		private unsafe void timer1_Tick(object sender, System.EventArgs e)
		{
            int i;

            // The input register is read as a 16-bit word and bit i lights input LED i with image
            // 1, keyed IOLED_on; a value of 0x0005 lights inputs 0 and 2.
            for (i = 0; i < 16; i++)
            {
                if (((*((UInt16*)((Byte*)Module1.torrevik_ip + SIZE_OF_TORREVIK_IP_CFG + addr * SIZE_OF_TORREVIK_IP_MOD + OFS_OF_TORREVIK_IP_INPUT_REG))) & (1 << i)) != 0)
                {
                    pbIOInLEDs[i].Image = imageList1.Images[1];
                }
                else
                {
                    pbIOInLEDs[i].Image = imageList1.Images[0];
                }                
            }

            for (i = 0; i < 8; i++)
            {
                // The output register is read as a single byte, one bit per output LED.
                if (((*((Byte*)Module1.torrevik_ip + SIZE_OF_TORREVIK_IP_CFG + addr * SIZE_OF_TORREVIK_IP_MOD + OFS_OF_TORREVIK_IP_OUTPUT_REG)) & (1 << i)) != 0)
                {
                    pbIOOutLEDs[i].Image = imageList1.Images[1];
                }
                else
                {
                    pbIOOutLEDs[i].Image = imageList1.Images[0];
                }
            }

            // Only bit 0 of the 16-bit overload register is tested; when it is set the LED shows
            // image 2, keyed IOLED_red.
            if (((*((UInt16*)((Byte*)Module1.torrevik_ip + SIZE_OF_TORREVIK_IP_CFG + addr * SIZE_OF_TORREVIK_IP_MOD + OFS_OF_TORREVIK_IP_OUT_OVERLOAD_REG))) & 1) != 0)
            {
                pbIOOvrLEDs[0].Image = imageList1.Images[2];
            }
            else
            {
                pbIOOvrLEDs[0].Image = imageList1.Images[0];
            }
            
		}
	}
}
