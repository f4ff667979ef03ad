/*
 * Collects toolbar settings and an activation attempt in one dialog and hands both to its owner
 * through events, never acting on them itself. The owner fills the four setting properties, which
 * read and write the NumericUpDown and CheckBox controls directly, then shows the form. OK raises
 * OnUpdateConfiguration with the current control values and hides; Cancel only hides. Activate
 * raises OnPowerPointerActivation, and only a true answer flips PowerPointerRegistered, whose
 * setter relabels and locks the activation fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerPointer
{
	/// <summary>
	/// The options and activation dialog. OK reports the settings as entered; the owner checks
	/// their ranges. Activate reports the user name and key; the owner checks the key.
	/// </summary>
	public class Options : System.Windows.Forms.Form
	{
		/// <summary>
		/// Carries the four values exactly as read from the controls at the moment OK is clicked,
		/// with opacity as a whole percentage.
		/// </summary>
		public delegate void UpdateConfigurationMessage(int newOpacity, bool newAutoHide, uint newSize, uint newCoefficient);
		public event UpdateConfigurationMessage OnUpdateConfiguration;

		/// <summary>
		/// The handler returns whether the key is accepted. This dialog always passes false for
		/// checkOnly, and only a true result marks the copy registered.
		/// </summary>
		public delegate bool PowerPointerActivationMessage(string userName, string activationKey, bool checkOnly);
		public event PowerPointerActivationMessage OnPowerPointerActivation;

		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.GroupBox groupBoxSettings;
		private System.Windows.Forms.Label labelOpacity;
		private System.Windows.Forms.NumericUpDown numericUpDownOpacity;
		private System.Windows.Forms.CheckBox checkBoxAutoHide;
		private System.Windows.Forms.Label labelGlassSize;
		private System.Windows.Forms.NumericUpDown numericUpDownGlassSize;
		private System.Windows.Forms.Label labelGlassCoefficient;
		private System.Windows.Forms.NumericUpDown numericUpDownGlassCoefficient;
		private System.Windows.Forms.GroupBox groupBoxActivation;
		private System.Windows.Forms.Label labelRegistration;
		private System.Windows.Forms.Label labelUserName;
		private System.Windows.Forms.TextBox textBoxUserName;
		private System.Windows.Forms.Label labelActivationKey;
		private System.Windows.Forms.TextBox textBoxActivationKey;
		private MELBEREN.SensitiveButton buttonActivate;
		private MELBEREN.SensitiveButton buttonOK;
		private MELBEREN.SensitiveButton buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Backing value only. What the user sees comes from the property setter below, so assign
		/// the property rather than this field; false matches the designer's unregistered label
		/// text.
		/// </summary>
		private bool _PowerPointerRegistered = false;

		public Options()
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
			// Only an explicit Dispose frees the designer container; with disposing false the call
			// goes straight to the base class.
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
			this.labelTitle = new System.Windows.Forms.Label();
			this.groupBoxSettings = new System.Windows.Forms.GroupBox();
			this.labelOpacity = new System.Windows.Forms.Label();
			this.numericUpDownOpacity = new System.Windows.Forms.NumericUpDown();
			this.checkBoxAutoHide = new System.Windows.Forms.CheckBox();
			this.labelGlassSize = new System.Windows.Forms.Label();
			this.numericUpDownGlassSize = new System.Windows.Forms.NumericUpDown();
			this.labelGlassCoefficient = new System.Windows.Forms.Label();
			this.numericUpDownGlassCoefficient = new System.Windows.Forms.NumericUpDown();
			this.groupBoxActivation = new System.Windows.Forms.GroupBox();
			this.labelRegistration = new System.Windows.Forms.Label();
			this.labelUserName = new System.Windows.Forms.Label();
			this.textBoxUserName = new System.Windows.Forms.TextBox();
			this.labelActivationKey = new System.Windows.Forms.Label();
			this.textBoxActivationKey = new System.Windows.Forms.TextBox();
			this.buttonActivate = new MELBEREN.SensitiveButton();
			this.buttonOK = new MELBEREN.SensitiveButton();
			this.buttonCancel = new MELBEREN.SensitiveButton();
			this.groupBoxSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOpacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownGlassSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownGlassCoefficient)).BeginInit();
			this.groupBoxActivation.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(264, 16);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "Options";
			// 
			// groupBoxSettings
			// 
			this.groupBoxSettings.Controls.Add(this.labelOpacity);
			this.groupBoxSettings.Controls.Add(this.numericUpDownOpacity);
			this.groupBoxSettings.Controls.Add(this.checkBoxAutoHide);
			this.groupBoxSettings.Controls.Add(this.labelGlassSize);
			this.groupBoxSettings.Controls.Add(this.numericUpDownGlassSize);
			this.groupBoxSettings.Controls.Add(this.labelGlassCoefficient);
			this.groupBoxSettings.Controls.Add(this.numericUpDownGlassCoefficient);
			this.groupBoxSettings.Location = new System.Drawing.Point(8, 20);
			this.groupBoxSettings.Name = "groupBoxSettings";
			this.groupBoxSettings.Size = new System.Drawing.Size(248, 116);
			this.groupBoxSettings.TabIndex = 1;
			this.groupBoxSettings.TabStop = false;
			this.groupBoxSettings.Text = "Settings";
			// 
			// labelOpacity
			// 
			this.labelOpacity.Location = new System.Drawing.Point(8, 20);
			this.labelOpacity.Name = "labelOpacity";
			this.labelOpacity.Size = new System.Drawing.Size(160, 20);
			this.labelOpacity.TabIndex = 0;
			this.labelOpacity.Text = "Default opacity (%):";
			// 
			// numericUpDownOpacity
			// 
			this.numericUpDownOpacity.Location = new System.Drawing.Point(172, 18);
			this.numericUpDownOpacity.Maximum = new System.Decimal(new int[] {1000, 0, 0, 0});
			this.numericUpDownOpacity.Name = "numericUpDownOpacity";
			this.numericUpDownOpacity.Size = new System.Drawing.Size(68, 20);
			this.numericUpDownOpacity.TabIndex = 1;
			// 
			// checkBoxAutoHide
			// 
			this.checkBoxAutoHide.Location = new System.Drawing.Point(8, 42);
			this.checkBoxAutoHide.Name = "checkBoxAutoHide";
			this.checkBoxAutoHide.Size = new System.Drawing.Size(232, 20);
			this.checkBoxAutoHide.TabIndex = 2;
			this.checkBoxAutoHide.Text = "Auto-hide the toolbar";
			// 
			// labelGlassSize
			// 
			this.labelGlassSize.Location = new System.Drawing.Point(8, 66);
			this.labelGlassSize.Name = "labelGlassSize";
			this.labelGlassSize.Size = new System.Drawing.Size(160, 20);
			this.labelGlassSize.TabIndex = 3;
			this.labelGlassSize.Text = "Magnifying glass size:";
			// 
			// numericUpDownGlassSize
			// 
			this.numericUpDownGlassSize.Location = new System.Drawing.Point(172, 64);
			this.numericUpDownGlassSize.Maximum = new System.Decimal(new int[] {1000, 0, 0, 0});
			this.numericUpDownGlassSize.Name = "numericUpDownGlassSize";
			this.numericUpDownGlassSize.Size = new System.Drawing.Size(68, 20);
			this.numericUpDownGlassSize.TabIndex = 4;
			// 
			// labelGlassCoefficient
			// 
			this.labelGlassCoefficient.Location = new System.Drawing.Point(8, 90);
			this.labelGlassCoefficient.Name = "labelGlassCoefficient";
			this.labelGlassCoefficient.Size = new System.Drawing.Size(160, 20);
			this.labelGlassCoefficient.TabIndex = 5;
			this.labelGlassCoefficient.Text = "Magnifying coefficient:";
			// 
			// numericUpDownGlassCoefficient
			// 
			this.numericUpDownGlassCoefficient.Location = new System.Drawing.Point(172, 88);
			this.numericUpDownGlassCoefficient.Maximum = new System.Decimal(new int[] {1000, 0, 0, 0});
			this.numericUpDownGlassCoefficient.Name = "numericUpDownGlassCoefficient";
			this.numericUpDownGlassCoefficient.Size = new System.Drawing.Size(68, 20);
			this.numericUpDownGlassCoefficient.TabIndex = 6;
			// 
			// groupBoxActivation
			// 
			this.groupBoxActivation.Controls.Add(this.labelRegistration);
			this.groupBoxActivation.Controls.Add(this.labelUserName);
			this.groupBoxActivation.Controls.Add(this.textBoxUserName);
			this.groupBoxActivation.Controls.Add(this.labelActivationKey);
			this.groupBoxActivation.Controls.Add(this.textBoxActivationKey);
			this.groupBoxActivation.Controls.Add(this.buttonActivate);
			this.groupBoxActivation.Location = new System.Drawing.Point(8, 140);
			this.groupBoxActivation.Name = "groupBoxActivation";
			this.groupBoxActivation.Size = new System.Drawing.Size(248, 116);
			this.groupBoxActivation.TabIndex = 2;
			this.groupBoxActivation.TabStop = false;
			this.groupBoxActivation.Text = "Activation";
			// 
			// labelRegistration
			// 
			this.labelRegistration.Location = new System.Drawing.Point(8, 18);
			this.labelRegistration.Name = "labelRegistration";
			this.labelRegistration.Size = new System.Drawing.Size(232, 16);
			this.labelRegistration.TabIndex = 0;
			this.labelRegistration.Text = "This copy is not registered.";
			// 
			// labelUserName
			// 
			this.labelUserName.Location = new System.Drawing.Point(8, 40);
			this.labelUserName.Name = "labelUserName";
			this.labelUserName.Size = new System.Drawing.Size(88, 20);
			this.labelUserName.TabIndex = 1;
			this.labelUserName.Text = "User name:";
			// 
			// textBoxUserName
			// 
			this.textBoxUserName.Location = new System.Drawing.Point(96, 38);
			this.textBoxUserName.Name = "textBoxUserName";
			this.textBoxUserName.Size = new System.Drawing.Size(144, 20);
			this.textBoxUserName.TabIndex = 2;
			this.textBoxUserName.Text = "";
			// 
			// labelActivationKey
			// 
			this.labelActivationKey.Location = new System.Drawing.Point(8, 64);
			this.labelActivationKey.Name = "labelActivationKey";
			this.labelActivationKey.Size = new System.Drawing.Size(88, 20);
			this.labelActivationKey.TabIndex = 3;
			this.labelActivationKey.Text = "Activation key:";
			// 
			// textBoxActivationKey
			// 
			this.textBoxActivationKey.Location = new System.Drawing.Point(96, 62);
			this.textBoxActivationKey.Name = "textBoxActivationKey";
			this.textBoxActivationKey.Size = new System.Drawing.Size(144, 20);
			this.textBoxActivationKey.TabIndex = 4;
			this.textBoxActivationKey.Text = "";
			// 
			// buttonActivate
			// 
			this.buttonActivate.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonActivate.Location = new System.Drawing.Point(168, 86);
			this.buttonActivate.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonActivate.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonActivate.Name = "buttonActivate";
			this.buttonActivate.Size = new System.Drawing.Size(72, 24);
			this.buttonActivate.TabIndex = 5;
			this.buttonActivate.Text = "&Activate";
			this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonOK.Location = new System.Drawing.Point(136, 262);
			this.buttonOK.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonOK.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(56, 24);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonCancel.Location = new System.Drawing.Point(200, 262);
			this.buttonCancel.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonCancel.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(56, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// Options
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(264, 292);
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxActivation);
			this.Controls.Add(this.groupBoxSettings);
			this.Controls.Add(this.labelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Options";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.groupBoxSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOpacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownGlassSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownGlassCoefficient)).EndInit();
			this.groupBoxActivation.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A registered copy shows so, and its activation fields are closed.
		/// </summary>
		public bool PowerPointerRegistered
		{
			get
			{
				return _PowerPointerRegistered;
			}
			set
			{
				// True disables the name, key and Activate controls so a registered copy cannot be
				// activated again; false re-enables them and restores the unregistered text.
				_PowerPointerRegistered = value;
				labelRegistration.Text = value ? "This copy is registered." : "This copy is not registered.";
				textBoxUserName.Enabled = !value;
				textBoxActivationKey.Enabled = !value;
				buttonActivate.Enabled = !value;
			}
		}

		public bool AutoHidePowerPointer
		{
			get
			{
				return checkBoxAutoHide.Checked;
			}
			set
			{
				checkBoxAutoHide.Checked = value;
			}
		}

		public int DefaultOpacity
		{
			get
			{
				// Values lie between the NumericUpDown default Minimum of 0 and the designer
				// Maximum of 1000, so the cast never overflows.
				return (int)numericUpDownOpacity.Value;
			}
			set
			{
				// NumericUpDown rejects a Value outside 0 to 1000 with
				// ArgumentOutOfRangeException, so the owner must pass values already in that
				// range. The same holds for the two uint setters.
				numericUpDownOpacity.Value = value;
			}
		}

		public uint MagnifyGlassSize
		{
			get
			{
				return (uint)numericUpDownGlassSize.Value;
			}
			set
			{
				numericUpDownGlassSize.Value = value;
			}
		}

		public uint MagnifyGlassCoefficient
		{
			get
			{
				return (uint)numericUpDownGlassCoefficient.Value;
			}
			set
			{
				numericUpDownGlassCoefficient.Value = value;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Every click reports, even when nothing changed, and a handler must already be
			// attached. The owner decides what to keep: an opacity of 10 reported here is not
			// stored.
			OnUpdateConfiguration(DefaultOpacity, AutoHidePowerPointer, MagnifyGlassSize, MagnifyGlassCoefficient);
			// Hiding rather than closing keeps this instance and its controls alive for the next
			// time the owner shows it.
			this.Hide();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Nothing is reported, and any edits stay in the controls.
			this.Hide();
		}

		private void buttonActivate_Click(object sender, System.EventArgs e)
		{
			// Field text is passed as typed, empty included. On a false answer nothing changes
			// here, so any failure notice is up to the handler.
			if(OnPowerPointerActivation(textBoxUserName.Text, textBoxActivationKey.Text, false))
			{
				PowerPointerRegistered = true;
			}
		}
	}
}
