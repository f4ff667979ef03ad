/*
 * A small floating window for choosing a slide from thumbnails. The owner fills
 * imageListSlideImage, where image i is slide i+1, sets CurrentSlide and shows the form. Each
 * activation lays three labels out as a window over the slide list and highlights the current
 * slide. The up and down buttons, their hold-to-repeat timers and the mouse wheel slide that
 * window, with _CurrentSlide tracking the highlighted slide. Clicking a label works out that
 * label's slide number from _CurrentSlide and the list size, raises OnSlideChange and hides the
 * form, while End Presentation raises OnPresentationEnd.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PowerPointer
{
	/// <summary>
	/// The form has no control box and is not shown in the taskbar, and the title label serves as
	/// the drag handle through its mouse handlers.
	/// </summary>
	public class SlidePicker : System.Windows.Forms.Form
	{
		/// <summary>
		/// The visible labels show consecutive slides from top to bottom, and _SetActiveLabel
		/// decides which one is highlighted.
		/// </summary>
		private MELBEREN.SensitiveLabel labelSlide1;
		private MELBEREN.SensitiveLabel labelSlide2;
		private MELBEREN.SensitiveLabel labelSlide3;
		private System.Windows.Forms.Button buttonSlideUp;
		private System.Windows.Forms.Button buttonSlideDown;
		/// <summary>
		/// Fires the repeated scroll step while an arrow button is held and is started only by
		/// timerValve_Tick.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.PictureBox pictureBoxTitle;
		private System.Windows.Forms.PictureBox pictureBoxSlideIndexer;
		private MELBEREN.SensitiveButton buttonCancel;
		private MELBEREN.SensitiveButton buttonEndPresentation;
		private System.Windows.Forms.ImageList imageListButtonImages;
		/// <summary>
		/// This is the hold delay: its 1004 ms interval must pass after an arrow MouseDown before
		/// timer1 begins repeating.
		/// </summary>
		private System.Windows.Forms.Timer timerValve;
		private System.Windows.Forms.ToolTip toolSlidePicker;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 1-based number of the highlighted slide, whose thumbnail is imageListSlideImage.Images[n
		/// - 1].
		/// </summary>
		private int _CurrentSlide = 1;
		private event SlideChangeMessage slideChangeHandler;
		/// <summary>
		/// Scroll direction for timer1_Tick, set by the arrow MouseDown handlers.
		/// </summary>
		private bool ScrollUp = false;
		private bool mouseIsDownInTitleBar = false;
		/// <summary>
		/// Cursor position inside labelTitle at the moment of the press, used as the drag offset.
		/// </summary>
		private Point mouse_pos = new Point(0, 0);
		private event PresentationEndMessage presentationEndHandler;
		/// <summary>
		/// Filled by the owner, and its Count is the number of slides that every layout branch
		/// below depends on. Thumbnails are scaled to 160 x 120.
		/// </summary>
		public System.Windows.Forms.ImageList imageListSlideImage;

		public SlidePicker()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Disposes the timers, image lists and tooltip registered with components, then the base
		/// form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Places the slide labels and arrow buttons in panel2 and the title in panel1, and wires
		/// every click, mouse, wheel and activation handler below. No slide images are added here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SlidePicker));
			this.labelSlide1 = new MELBEREN.SensitiveLabel();
			this.labelSlide2 = new MELBEREN.SensitiveLabel();
			this.labelSlide3 = new MELBEREN.SensitiveLabel();
			this.buttonSlideUp = new System.Windows.Forms.Button();
			this.buttonSlideDown = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.pictureBoxTitle = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pictureBoxSlideIndexer = new System.Windows.Forms.PictureBox();
			this.buttonCancel = new MELBEREN.SensitiveButton();
			this.buttonEndPresentation = new MELBEREN.SensitiveButton();
			this.imageListButtonImages = new System.Windows.Forms.ImageList(this.components);
			this.imageListSlideImage = new System.Windows.Forms.ImageList(this.components);
			this.timerValve = new System.Windows.Forms.Timer(this.components);
			this.toolSlidePicker = new System.Windows.Forms.ToolTip(this.components);
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelSlide1
			// 
			this.labelSlide1.ActiveColor = System.Drawing.Color.Brown;
			this.labelSlide1.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelSlide1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelSlide1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelSlide1.IsLabelActive = false;
			this.labelSlide1.Location = new System.Drawing.Point(24, 22);
			this.labelSlide1.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.labelSlide1.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelSlide1.Name = "labelSlide1";
			this.labelSlide1.Size = new System.Drawing.Size(164, 124);
			this.labelSlide1.TabIndex = 1;
			this.labelSlide1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.labelSlide1.Click += new System.EventHandler(this.labelSlide1_Click);
			// 
			// labelSlide2
			// 
			this.labelSlide2.ActiveColor = System.Drawing.Color.Brown;
			this.labelSlide2.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelSlide2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelSlide2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelSlide2.IsLabelActive = false;
			this.labelSlide2.Location = new System.Drawing.Point(24, 149);
			this.labelSlide2.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.labelSlide2.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelSlide2.Name = "labelSlide2";
			this.labelSlide2.Size = new System.Drawing.Size(164, 124);
			this.labelSlide2.TabIndex = 2;
			this.labelSlide2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.labelSlide2.Click += new System.EventHandler(this.labelSlide2_Click);
			// 
			// labelSlide3
			// 
			this.labelSlide3.ActiveColor = System.Drawing.Color.Brown;
			this.labelSlide3.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelSlide3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelSlide3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelSlide3.IsLabelActive = false;
			this.labelSlide3.Location = new System.Drawing.Point(24, 277);
			this.labelSlide3.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.labelSlide3.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelSlide3.Name = "labelSlide3";
			this.labelSlide3.Size = new System.Drawing.Size(164, 124);
			this.labelSlide3.TabIndex = 3;
			this.labelSlide3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.labelSlide3.Click += new System.EventHandler(this.labelSlide3_Click);
			// 
			// buttonSlideUp
			// 
			this.buttonSlideUp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.buttonSlideUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonSlideUp.Image")));
			this.buttonSlideUp.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonSlideUp.Location = new System.Drawing.Point(24, 3);
			this.buttonSlideUp.Name = "buttonSlideUp";
			this.buttonSlideUp.Size = new System.Drawing.Size(164, 16);
			this.buttonSlideUp.TabIndex = 4;
			this.buttonSlideUp.Click += new System.EventHandler(this.buttonSlideUp_Click);
			this.buttonSlideUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonSlideUp_MouseUp);
			this.buttonSlideUp.MouseEnter += new System.EventHandler(this.buttonSlideUp_MouseEnter);
			this.buttonSlideUp.MouseLeave += new System.EventHandler(this.buttonSlideUp_MouseLeave);
			this.buttonSlideUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonSlideUp_MouseDown);
			// 
			// buttonSlideDown
			// 
			this.buttonSlideDown.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.buttonSlideDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonSlideDown.Image")));
			this.buttonSlideDown.Location = new System.Drawing.Point(24, 404);
			this.buttonSlideDown.Name = "buttonSlideDown";
			this.buttonSlideDown.Size = new System.Drawing.Size(164, 16);
			this.buttonSlideDown.TabIndex = 5;
			this.buttonSlideDown.Click += new System.EventHandler(this.buttonSlideDown_Click);
			this.buttonSlideDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonSlideDown_MouseUp);
			this.buttonSlideDown.MouseEnter += new System.EventHandler(this.buttonSlideDown_MouseEnter);
			this.buttonSlideDown.MouseLeave += new System.EventHandler(this.buttonSlideDown_MouseLeave);
			this.buttonSlideDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonSlideDown_MouseDown);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.labelTitle);
			this.panel1.Controls.Add(this.pictureBoxTitle);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(200, 20);
			this.panel1.TabIndex = 6;
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelTitle.Location = new System.Drawing.Point(16, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(176, 16);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "Slide Picker";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelTitle_MouseUp);
			this.labelTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labelTitle_MouseMove);
			this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelTitle_MouseDown);
			// 
			// pictureBoxTitle
			// 
			this.pictureBoxTitle.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTitle.Image")));
			this.pictureBoxTitle.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxTitle.Name = "pictureBoxTitle";
			this.pictureBoxTitle.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxTitle.TabIndex = 0;
			this.pictureBoxTitle.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.pictureBoxSlideIndexer);
			this.panel2.Controls.Add(this.labelSlide1);
			this.panel2.Controls.Add(this.labelSlide2);
			this.panel2.Controls.Add(this.labelSlide3);
			this.panel2.Controls.Add(this.buttonSlideUp);
			this.panel2.Controls.Add(this.buttonSlideDown);
			this.panel2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.panel2.Location = new System.Drawing.Point(0, 20);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(192, 424);
			this.panel2.TabIndex = 7;
			// 
			// pictureBoxSlideIndexer
			// 
			this.pictureBoxSlideIndexer.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSlideIndexer.Image")));
			this.pictureBoxSlideIndexer.Location = new System.Drawing.Point(8, 55);
			this.pictureBoxSlideIndexer.Name = "pictureBoxSlideIndexer";
			this.pictureBoxSlideIndexer.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxSlideIndexer.TabIndex = 4;
			this.pictureBoxSlideIndexer.TabStop = false;
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
			this.buttonCancel.Location = new System.Drawing.Point(130, 447);
			this.buttonCancel.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonCancel.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(56, 20);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonEndPresentation
			// 
			this.buttonEndPresentation.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonEndPresentation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonEndPresentation.BackgroundImage")));
			this.buttonEndPresentation.Location = new System.Drawing.Point(6, 447);
			this.buttonEndPresentation.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonEndPresentation.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonEndPresentation.Name = "buttonEndPresentation";
			this.buttonEndPresentation.Size = new System.Drawing.Size(104, 20);
			this.buttonEndPresentation.TabIndex = 9;
			this.buttonEndPresentation.Text = "&End Presentation";
			this.buttonEndPresentation.Click += new System.EventHandler(this.buttonEndPresentation_Click);
			// 
			// imageListButtonImages
			// 
			this.imageListButtonImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageListButtonImages.ImageSize = new System.Drawing.Size(13, 12);
			this.imageListButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtonImages.ImageStream")));
			this.imageListButtonImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageListSlideImage
			// 
			this.imageListSlideImage.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageListSlideImage.ImageSize = new System.Drawing.Size(160, 120);
			this.imageListSlideImage.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// timerValve
			// 
			this.timerValve.Interval = 1004;
			this.timerValve.Tick += new System.EventHandler(this.timerValve_Tick);
			// 
			// toolSlidePicker
			// 
			this.toolSlidePicker.ShowAlways = true;
			// 
			// SlidePicker
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(194, 470);
			this.ControlBox = false;
			this.Controls.Add(this.buttonEndPresentation);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "SlidePicker";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.SlidePicker_MouseWheel);
			this.Activated += new System.EventHandler(this.SlidePicker_Activated);
			this.Deactivate += new System.EventHandler(this.SlidePicker_Deactivate);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void labelSlide1_Click(object sender, System.EventArgs e)
		{
			// Label 1 shows _CurrentSlide unless the window is pinned to the end of the list,
			// where it shows Count - 2, and the Min picks that case. Example: Count 10 and current
			// 10 give 8.
			this._CurrentSlide = System.Math.Min(imageListSlideImage.Images.Count - 2, _CurrentSlide);
			// With fewer than three slides Count - 2 is 0 or -1, so this clamps the result to
			// slide 1.
			_CurrentSlide = System.Math.Max(1, _CurrentSlide);
			this.slideChangeHandler(_CurrentSlide);
			this.Hide();
		}

		private void labelSlide2_Click(object sender, System.EventArgs e)
		{
			// Label 2 shows _CurrentSlide + 1 when label 1 is highlighted, otherwise Count - 1.
			// Example: with Count 10, current 10 gives 9 and current 4 gives 5.
			this._CurrentSlide = System.Math.Min(imageListSlideImage.Images.Count - 1, _CurrentSlide + 1);
			// With two slides Count - 1 is 1, yet label 2 shows slide 2, so the lower bound is
			// raised to 2.
			if (imageListSlideImage.Images.Count == 2) {
				_CurrentSlide = System.Math.Max(2, _CurrentSlide);
			}
			else {
				_CurrentSlide = System.Math.Max(1, _CurrentSlide);
			}
			this.slideChangeHandler(_CurrentSlide);
			this.Hide();
		}

		private void labelSlide3_Click(object sender, System.EventArgs e)
		{
			// Label 3 shows _CurrentSlide + 2, capped at the last slide. Example: Count 10 and
			// current 9 give 10.
			this._CurrentSlide = System.Math.Min(imageListSlideImage.Images.Count, _CurrentSlide + 2);
			if (imageListSlideImage.Images.Count == 3) {
				_CurrentSlide = System.Math.Max(3, _CurrentSlide);
			}
			else {
				_CurrentSlide = System.Math.Max(1, _CurrentSlide);
			}
			this.slideChangeHandler(_CurrentSlide);
			this.Hide();
		}

		/// <summary>
		/// These accessors combine subscribers into the private slideChangeHandler, which the label
		/// clicks invoke directly.
		/// </summary>
		public event SlideChangeMessage OnSlideChange
		{
			add
			{
				slideChangeHandler = (SlideChangeMessage)Delegate.Combine(slideChangeHandler, value);
			}
			remove
			{
				slideChangeHandler = (SlideChangeMessage)Delegate.Remove(slideChangeHandler, value);
			}
		}

		private void buttonSlideUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With one or two slides every thumbnail is already shown, so only the highlight
				// moves, from slide 2 to slide 1.
				if (imageListSlideImage.Images.Count <= 2)
				{
					if (_CurrentSlide == 2)
					{
						_CurrentSlide -= 1;
						this._SetActiveLabel(1);
					}
				}
				else if (_CurrentSlide == imageListSlideImage.Images.Count)
				{
					// The highlight is on label 3 at the last slide, so the last three slides are
					// reloaded and the highlight moves to label 2. Example: Count 5 and current 5
					// show slides 3, 4, 5, and current becomes 4.
					this.labelSlide1.Image = this.imageListSlideImage.Images[this._CurrentSlide - 3];
					this.labelSlide1.Text = "Slide" + (this._CurrentSlide - 2).ToString();
					this.labelSlide2.Image = this.imageListSlideImage.Images[this._CurrentSlide - 2];
					this.labelSlide2.Text = "Slide" + (this._CurrentSlide - 1).ToString();
					this.labelSlide3.Image = this.imageListSlideImage.Images[this._CurrentSlide - 1];
					this.labelSlide3.Text = "Slide" + this._CurrentSlide.ToString();
					_CurrentSlide -= 1;
					this._SetActiveLabel(2);
				}
				else if ((_CurrentSlide > 1) && (_CurrentSlide < imageListSlideImage.Images.Count))
				{
					// Shifts the window so that label 1 shows the slide above the current one and
					// highlights it. Example: current 4 shows 3, 4, 5, and current becomes 3. At
					// slide 1 neither branch runs and nothing moves.
					this.labelSlide1.Image = this.imageListSlideImage.Images[this._CurrentSlide - 2];
					this.labelSlide1.Text = "Slide" + (this._CurrentSlide - 1).ToString();
					this.labelSlide2.Image = this.imageListSlideImage.Images[this._CurrentSlide - 1];
					this.labelSlide2.Text = "Slide" + this._CurrentSlide.ToString();
					this.labelSlide3.Image = this.imageListSlideImage.Images[this._CurrentSlide];
					this.labelSlide3.Text = "Slide" + (this._CurrentSlide + 1).ToString();
					_CurrentSlide -= 1;
					this._SetActiveLabel(1);
				}
				// The title is rewritten even when nothing moved.
				this.labelTitle.Text = "SlidePicker - " + this._CurrentSlide.ToString() + " of " + imageListSlideImage.Images.Count;
				this._RefreshToolTips();
			}
			catch(System.Exception theException)
			{
				// Exceptions are shown to the user in a message box instead of leaving the event
				// handler.
				System.Windows.Forms.MessageBox.Show(theException.Message, "buttonSlideUp_Click");
			}

		}

		private void buttonSlideDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With two slides only the move from 1 to 2 is possible, and with one slide
				// nothing moves.
				if (imageListSlideImage.Images.Count <= 2) 
				{
					if ((this._CurrentSlide == 1) && (imageListSlideImage.Images.Count == 2))
					{
						_CurrentSlide += 1;
						this._SetActiveLabel(2);
					}
				}
				else if ((_CurrentSlide > 0) && (_CurrentSlide < imageListSlideImage.Images.Count - 2))
				{
					// Runs only while current < Count - 2, shifting the window down one so that
					// label 1 shows the new current slide. Example: Count 5 and current 2 show 3,
					// 4, 5, and current becomes 3. From Count - 2 on, further presses change
					// nothing.
					this.labelSlide1.Image = this.imageListSlideImage.Images[this._CurrentSlide];
					this.labelSlide1.Text = "Slide" + (this._CurrentSlide + 1).ToString();
					this.labelSlide2.Image = this.imageListSlideImage.Images[this._CurrentSlide + 1];
					this.labelSlide2.Text = "Slide" + (this._CurrentSlide + 2).ToString();
					this.labelSlide3.Image = this.imageListSlideImage.Images[this._CurrentSlide + 2];
					this.labelSlide3.Text = "Slide" + (this._CurrentSlide + 3).ToString();
					
					_CurrentSlide += 1;
					this._SetActiveLabel(1);
				}
				this.labelTitle.Text = "SlidePicker - " + this._CurrentSlide.ToString() + " of " + imageListSlideImage.Images.Count;
				this._RefreshToolTips();
			}
			catch(System.Exception theException)
			{
				System.Windows.Forms.MessageBox.Show(theException.Message, "buttonSlideDown_Click");
			}
		}

		/// <summary>
		/// Repeats one scroll step per tick in the direction chosen at MouseDown.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (this.ScrollUp)
			{
				this.buttonSlideUp_Click(sender, e);
			}
			else
			{
				this.buttonSlideDown_Click(sender, e);
			}
		}

		/// <summary>
		/// The owner sets this before showing the form. No range check or redraw happens here, and
		/// the next Activated lays out from this value.
		/// </summary>
		public int CurrentSlide
		{
			get
			{
				return this._CurrentSlide;
			}
			set
			{
				this._CurrentSlide = value;
			}
		}

		/// <summary>
		/// Only arms the hold delay, because the single step itself comes from Click.
		/// </summary>
		private void buttonSlideUp_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ScrollUp = true;
			this.timerValve.Enabled = true;
			this.timerValve.Start();
		}

		/// <summary>
		/// Releasing stops both the repeat and a pending delay, so the next press waits the full
		/// delay again.
		/// </summary>
		private void buttonSlideUp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.timer1.Enabled = false;
			this.timer1.Stop();
			this.timerValve.Enabled = false;
			this.timerValve.Stop();
		}

		private void buttonSlideDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ScrollUp = false;
			this.timerValve.Enabled = true;
			this.timerValve.Start();
		}

		private void buttonSlideDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.timer1.Enabled = false;
			this.timer1.Stop();
			this.timerValve.Enabled = false;
			this.timerValve.Stop();
		}

		/// <summary>
		/// Once the button has been held for the delay, repeating starts, and later ticks while the
		/// button is still held leave timer1 running.
		/// </summary>
		private void timerValve_Tick(object sender, System.EventArgs e)
		{
			this.timer1.Enabled = true;
			this.timer1.Start();
		}

		/// <summary>
		/// A positive Delta scrolls up one step, and zero or a negative Delta scrolls down one
		/// step.
		/// </summary>
		private void SlidePicker_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Delta > 0)
			{
				this.buttonSlideUp_Click(sender, e);
			}
			else
			{
				this.buttonSlideDown_Click(sender, e);
			}
		}

		/// <summary>
		/// imageListButtonImages holds the arrow pictures: 0 and 1 for up, 2 and 3 for down, with
		/// the odd index being the hover picture.
		/// </summary>
		private void buttonSlideUp_MouseEnter(object sender, System.EventArgs e)
		{
			this.buttonSlideUp.Image = this.imageListButtonImages.Images[1];
		}

		private void buttonSlideUp_MouseLeave(object sender, System.EventArgs e)
		{
			this.buttonSlideUp.Image = this.imageListButtonImages.Images[0];
		}

		private void buttonSlideDown_MouseEnter(object sender, System.EventArgs e)
		{
			this.buttonSlideDown.Image = this.imageListButtonImages.Images[3];
		}

		private void buttonSlideDown_MouseLeave(object sender, System.EventArgs e)
		{
			this.buttonSlideDown.Image = this.imageListButtonImages.Images[2];
		}

		/// <summary>
		/// Records where inside labelTitle the press happened, so the form keeps that offset under
		/// the cursor.
		/// </summary>
		private void labelTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.mouseIsDownInTitleBar = true;
			this.mouse_pos.X = e.X;
			this.mouse_pos.Y = e.Y;		
		}

		private void labelTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.mouseIsDownInTitleBar)
			{
				// The new location is the screen cursor minus the press offset, and X also
				// subtracts labelTitle.Left because the offset is relative to the label. Example:
				// Left 16, a press at (30, 5) and the cursor at (500, 300) put the form at (454,
				// 295).
				Point location = System.Windows.Forms.Control.MousePosition;
				location.X = (-labelTitle.Left + location.X) - this.mouse_pos.X;
				location.Y -= this.mouse_pos.Y;
				this.Location = location;
			}
		}

		private void labelTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.mouseIsDownInTitleBar = false;
		}

		/// <summary>
		/// Hides rather than closes, so the form and its image lists stay available for reuse.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Rebuilds the whole display from _CurrentSlide and Count each time the form is activated,
		/// and expects _CurrentSlide to lie in 1..Count.
		/// </summary>
		private void SlidePicker_Activated(object sender, System.EventArgs e)
		{
			try
			{
				// With a single slide, label 1 shows it and the other two labels are hidden.
				if (imageListSlideImage.Images.Count == 1)
				{
					this.labelSlide1.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 1];
					this.labelSlide1.Text = "Slide" + this._CurrentSlide.ToString();
					this.labelSlide2.Visible = false;
					this.labelSlide3.Visible = false;
					this._SetActiveLabel(1);
				}
				else if (imageListSlideImage.Images.Count == 2)
				{
					// With two slides, label 1 shows slide 1 and label 2 shows slide 2, and the
					// highlight goes to the label whose number equals _CurrentSlide.
					if (_CurrentSlide == 1)
					{ 
						this.labelSlide1.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 2];
						this.labelSlide1.Text = "Slide" + this._CurrentSlide.ToString();
						this.labelSlide2.Visible = true;
						this.labelSlide2.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 1];
						this.labelSlide2.Text = "Slide" + (this._CurrentSlide + 1).ToString();
						this.labelSlide3.Visible = false;
						this._SetActiveLabel(this._CurrentSlide);
					}
					else
					{
						this.labelSlide1.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 2];
						this.labelSlide1.Text = "Slide" + (this._CurrentSlide - 1).ToString();
						this.labelSlide2.Visible = true;
						this.labelSlide2.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 1];
						this.labelSlide2.Text = "Slide" + this._CurrentSlide.ToString();
						this.labelSlide3.Visible = false;
						this._SetActiveLabel(this._CurrentSlide);
					}
				}
				else
				{
					// Labels that were hidden for a shorter deck at an earlier activation are
					// shown again.
					if (!labelSlide2.Visible) {
						labelSlide2.Visible = true;
					}
					if (!labelSlide3.Visible) {
						labelSlide3.Visible = true;
					}
					// The distance from the end picks the window. A distance of 0 or 1 pins it to
					// the last three slides with label 3 or label 2 highlighted, and any other
					// distance puts the current slide in label 1. Example: Count 10 and current 9
					// show 8, 9, 10 with label 2 highlighted.
					switch (imageListSlideImage.Images.Count - _CurrentSlide)
					{
						case 0:
							this.labelSlide1.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 3];
							this.labelSlide1.Text = "Slide" + (imageListSlideImage.Images.Count - 2).ToString();
							this.labelSlide2.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 2];
							this.labelSlide2.Text = "Slide" + (imageListSlideImage.Images.Count - 1).ToString();
							this.labelSlide3.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 1];
							this.labelSlide3.Text = "Slide" + imageListSlideImage.Images.Count.ToString();
							this._SetActiveLabel(3);
							break;

						case 1:
							this.labelSlide1.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 3];
							this.labelSlide1.Text = "Slide" + (imageListSlideImage.Images.Count - 2).ToString();
							this.labelSlide2.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 2];
							this.labelSlide2.Text = "Slide" + (imageListSlideImage.Images.Count - 1).ToString();
							this.labelSlide3.Image = this.imageListSlideImage.Images[imageListSlideImage.Images.Count - 1];
							this.labelSlide3.Text = "Slide" + imageListSlideImage.Images.Count.ToString();
							this._SetActiveLabel(2);
							break;

						default:
							this.labelSlide1.Image = this.imageListSlideImage.Images[this._CurrentSlide - 1];
							this.labelSlide1.Text = "Slide" + this._CurrentSlide.ToString();
							this.labelSlide2.Image = this.imageListSlideImage.Images[this._CurrentSlide];
							this.labelSlide2.Text = "Slide" + (this._CurrentSlide + 1).ToString();
							this.labelSlide3.Image = this.imageListSlideImage.Images[this._CurrentSlide + 1];
							this.labelSlide3.Text = "Slide" + (this._CurrentSlide + 2).ToString();
							this._SetActiveLabel(1);
							break;
					}
				}
				this.labelTitle.Text = "SlidePicker - " + this._CurrentSlide.ToString() + " of " + imageListSlideImage.Images.Count;
				this._RefreshToolTips();
			}
			catch(System.Exception theException)
			{
				System.Windows.Forms.MessageBox.Show(theException.Message, "LorbeVan PowerPointer SlidePicker_Activated");
			}
		}

		/// <summary>
		/// Clicking outside the picker hides it, as Cancel does.
		/// </summary>
		private void SlidePicker_Deactivate(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Moves the indexer arrow beside the chosen label, gives that label ActiveColor and resets
		/// the other two labels to MouseLeaveBackColor. Any value other than 2 or 3 selects label
		/// 1. With 124-pixel labels the arrow's Y is 55, 181 or 307, and the method returns 0.
		/// </summary>
		private int _SetActiveLabel(int inNum)
		{
			switch (inNum)
			{
				case 2:
					pictureBoxSlideIndexer.Location = new Point(8, 57 + labelSlide1.Height);
					labelSlide1.IsLabelActive = false;
					labelSlide1.BackColor = labelSlide1.MouseLeaveBackColor;
					labelSlide2.IsLabelActive = true;
					labelSlide2.BackColor = labelSlide2.ActiveColor;
					labelSlide3.IsLabelActive = false;
					labelSlide3.BackColor = labelSlide3.MouseLeaveBackColor;
					break;
				case 3:
					pictureBoxSlideIndexer.Location = new Point(8, 59 + (2 * labelSlide1.Height));
					labelSlide1.IsLabelActive = false;
					labelSlide1.BackColor = labelSlide1.MouseLeaveBackColor;
					labelSlide2.IsLabelActive = false;
					labelSlide2.BackColor = labelSlide2.MouseLeaveBackColor;
					labelSlide3.IsLabelActive = true;
					labelSlide3.BackColor = labelSlide3.ActiveColor;
					break;
				default:
					pictureBoxSlideIndexer.Location = new Point(8, 55);
					labelSlide1.IsLabelActive = true;
					labelSlide1.BackColor = labelSlide1.ActiveColor;
					labelSlide2.IsLabelActive = false;
					labelSlide2.BackColor = labelSlide2.MouseLeaveBackColor;
					labelSlide3.IsLabelActive = false;
					labelSlide3.BackColor = labelSlide3.MouseLeaveBackColor;
					break;
			}
			return 0;
		}

		/// <summary>
		/// Each tooltip repeats its label's current text, and this is called after every relayout
		/// so the tooltips follow the scrolled labels.
		/// </summary>
		private int _RefreshToolTips()
		{
			this.toolSlidePicker.SetToolTip(this.labelSlide1, this.labelSlide1.Text);
			this.toolSlidePicker.SetToolTip(this.labelSlide2, this.labelSlide2.Text);
			this.toolSlidePicker.SetToolTip(this.labelSlide3, this.labelSlide3.Text);
			
			return 0;
		}

		/// <summary>
		/// Raises the end event without hiding the form.
		/// </summary>
		private void buttonEndPresentation_Click(object sender, System.EventArgs e)
		{
			this.presentationEndHandler();
		}

		public event PresentationEndMessage OnPresentationEnd
		{
			add
			{
				presentationEndHandler = (PresentationEndMessage)Delegate.Combine(presentationEndHandler, value);
			}
			remove
			{
				presentationEndHandler = (PresentationEndMessage)Delegate.Remove(presentationEndHandler, value);
			}
		}
		/// <summary>
		/// Receives the 1-based number of the chosen slide.
		/// </summary>
		public delegate void SlideChangeMessage(int _newSlide);

		public delegate void PresentationEndMessage();
	}
}
