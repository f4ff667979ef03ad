using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerPointer
{
	/// <summary>
	/// The toolbar's message window. A message that is not persistent hides itself after a few
	/// seconds; a persistent one stays until the user closes it.
	/// </summary>
	public class PPMessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelMessage;
		private MELBEREN.SensitiveButton buttonClose;
		private System.Windows.Forms.Timer timerHide;
		private System.ComponentModel.IContainer components;

		private Color _MsgTextColor = SystemColors.ControlText;
		private bool _PersistentMessage = false;

		public PPMessageBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.components = new System.ComponentModel.Container();
			this.labelMessage = new System.Windows.Forms.Label();
			this.buttonClose = new MELBEREN.SensitiveButton();
			this.timerHide = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(8, 8);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(304, 64);
			this.labelMessage.TabIndex = 0;
			// 
			// buttonClose
			// 
			this.buttonClose.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonClose.Location = new System.Drawing.Point(256, 72);
			this.buttonClose.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonClose.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(56, 24);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "OK";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// timerHide
			// 
			this.timerHide.Interval = 3000;
			this.timerHide.Tick += new System.EventHandler(this.timerHide_Tick);
			// 
			// PPMessageBox
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(320, 100);
			this.ControlBox = false;
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PPMessageBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.VisibleChanged += new System.EventHandler(this.PPMessageBox_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		public string MsgString
		{
			get
			{
				return labelMessage.Text;
			}
			set
			{
				labelMessage.Text = value;
				labelMessage.ForeColor = _MsgTextColor;
			}
		}

		/// <summary>
		/// The colour of the text. It stays until PPMessageBox_ColorResume.
		/// </summary>
		public Color MsgTextColor
		{
			get
			{
				return _MsgTextColor;
			}
			set
			{
				_MsgTextColor = value;
				labelMessage.ForeColor = value;
			}
		}

		/// <summary>
		/// Keeps the next message shown until the user closes it. It is cleared when the message
		/// goes away.
		/// </summary>
		public bool PersistentMessage
		{
			get
			{
				return _PersistentMessage;
			}
			set
			{
				_PersistentMessage = value;
				if(_PersistentMessage)
					timerHide.Stop();
			}
		}

		/// <summary>
		/// The message on screen keeps its colour; the next one comes in the default colour.
		/// </summary>
		public void PPMessageBox_ColorResume()
		{
			_MsgTextColor = SystemColors.ControlText;
		}

		private void PPMessageBox_VisibleChanged(object sender, System.EventArgs e)
		{
			timerHide.Enabled = Visible && !_PersistentMessage;
			if(!Visible)
			{
				_PersistentMessage = false;
			}
		}

		private void timerHide_Tick(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}
	}
}
