/*
 * Shows a small topmost popup where the user picks one of six swatch colors for the active pen.
 * Before showing it, the caller sets ActivePen, ActiveColor and optionally TitleImage. When the
 * form is activated, the title strip takes that image and color, and the indexer arrow moves
 * beside the matching swatch. Clicking a swatch stores the color for the active pen, raises
 * OnColorChange and hides the form. Cancel, Leave or Deactivate only hide it. The form has no
 * control box, so dragging the title picture moves the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Runtime;
using System.Windows;


namespace PowerPointer
{
	/// <summary>
	/// Selects which of the three stored colors a swatch click overwrites.
	/// </summary>
	public enum PenType
	{
		BallPen = 0,
		FeltTipPen = 1,
		HighLighter = 2
	};

	/// <summary>
	/// The enum order matches the swatches' top-to-bottom order in panel1, from Y 0 to Y 80 in
	/// steps of 16.
	/// </summary>
	public enum PenColorType
	{
		ColorGreen = 0, 
		ColorBlue = 1,
		ColorYellow = 2, 
		ColorOrange = 3,
		ColorRed = 4,
		ColorBrown = 5
	}


	public class PenColor : System.Windows.Forms.Form
	{

		public delegate void ColorChangeMessage(PenType penType, Color newColor);
		/// <summary>
		/// Raised from every swatch click with no null check, so a handler must be attached before
		/// the form is shown.
		/// </summary>
		public event ColorChangeMessage OnColorChange;

		private MELBEREN.SlimLabel labelGreen;
		private MELBEREN.SlimLabel labelOrange;
		private MELBEREN.SlimLabel labelYellow;
		private MELBEREN.SlimLabel labelRed;
		private MELBEREN.SlimLabel labelBrown;
		private MELBEREN.SlimLabel labelBlue;
		private System.Windows.Forms.PictureBox pictureBoxTitle;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pictureBoxIndexer;
		private MELBEREN.SensitiveButton buttonCancel;
      /// <summary>
      /// Required designer variable.
      /// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// These three defaults are replaced in the constructor by the swatch colors.
		/// </summary>
		private Color _FeltTipColor = Color.Green;
		private Color _HighLighterColor = Color.Honeydew;
		private Color _BallPenColor = Color.Blue;
		/// <summary>
		/// White matches no swatch, so until the caller sets ActiveColor, activation falls back to
		/// marking the blue row.
		/// </summary>
		private Color _ActiveColor = Color.White;
		/// <summary>
		/// A blank 12 by 12 bitmap that replaces the designer title image on each activation.
		/// </summary>
		private System.Drawing.Image _TitleImage = new Bitmap(12,12);	//default size be 12 by 12
		private bool mouseIsDownInTitleBar = false;
		/// <summary>
		/// The offset of the press inside pictureBoxTitle, kept for the whole drag.
		/// </summary>
		private Point mouse_pos = new Point(0,0);
		/// <summary>
		/// Left at its default of 0, BallPen, until the caller sets ActivePen.
		/// </summary>
		private PenType _ActivePen;



		public PenColor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent because it reads the labels' BackColor values.
			InitDefaultPenColor();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PenColor));
			this.labelGreen		= new MELBEREN.SlimLabel();
			this.labelOrange	= new MELBEREN.SlimLabel();
			this.labelYellow	= new MELBEREN.SlimLabel();
			this.labelRed		= new MELBEREN.SlimLabel();
			this.labelBrown		= new MELBEREN.SlimLabel();
			this.labelBlue		= new MELBEREN.SlimLabel();
			this.pictureBoxTitle = new System.Windows.Forms.PictureBox();
         this.panel1 = new System.Windows.Forms.Panel();
         this.pictureBoxIndexer = new System.Windows.Forms.PictureBox();
         this.buttonCancel = new MELBEREN.SensitiveButton();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // labelGreen
         // 
         this.labelGreen.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(255)), ((System.Byte)(128)));
         this.labelGreen.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.labelGreen.ForeColor = System.Drawing.SystemColors.ActiveCaption;
         this.labelGreen.Location = new System.Drawing.Point(0, 0);
         this.labelGreen.Name = "labelGreen";
         this.labelGreen.TabIndex = 0;
         this.labelGreen.Size = new System.Drawing.Size(56, 16);
         this.labelGreen.Click += new System.EventHandler(this.labelGreen_Click);
         // 
         // labelOrange
         // 
         this.labelOrange.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(0)));
         this.labelOrange.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.labelOrange.Location = new System.Drawing.Point(0, 48);
         this.labelOrange.Name = "labelOrange";
         this.labelOrange.TabIndex = 1;
         this.labelOrange.Size = new System.Drawing.Size(56, 16);
         this.labelOrange.Click += new System.EventHandler(this.labelOrange_Click);
         // 
         // labelYellow
         // 
         this.labelYellow.BackColor = System.Drawing.Color.Yellow;
         this.labelYellow.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.labelYellow.Location = new System.Drawing.Point(0, 32);
         this.labelYellow.Name = "labelYellow";
         this.labelYellow.TabIndex = 2;
         this.labelYellow.Size = new System.Drawing.Size(56, 16);
         this.labelYellow.Click += new System.EventHandler(this.labelYellow_Click);
         // 
         // labelRed
         // 
         this.labelRed.BackColor = System.Drawing.Color.Red;
         this.labelRed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.labelRed.Location = new System.Drawing.Point(0, 64);
         this.labelRed.Name = "labelRed";
         this.labelRed.TabIndex = 3;
         this.labelRed.Size = new System.Drawing.Size(56, 16);
         this.labelRed.Click += new System.EventHandler(this.labelRed_Click);
         // 
         // labelBrown
         // 
         this.labelBrown.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(64)), ((System.Byte)(0)));
         this.labelBrown.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.labelBrown.Location = new System.Drawing.Point(0, 80);
         this.labelBrown.Name = "labelBrown";
         this.labelBrown.TabIndex = 4;
         this.labelBrown.Size = new System.Drawing.Size(56, 16);
         this.labelBrown.Click += new System.EventHandler(this.labelBrown_Click);
         // 
         // labelBlue
         // 
         this.labelBlue.BackColor = System.Drawing.Color.Blue;
         this.labelBlue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.labelBlue.Location = new System.Drawing.Point(0, 16);
         this.labelBlue.Name = "labelBlue";
         this.labelBlue.TabIndex = 5;
         this.labelBlue.Size = new System.Drawing.Size(56, 16);
         this.labelBlue.Click += new System.EventHandler(this.labelBlue_Click);
         // 
         // pictureBoxTitle
         // 
         this.pictureBoxTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.pictureBoxTitle.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTitle.Image")));
         this.pictureBoxTitle.Location = new System.Drawing.Point(0, 0);
         this.pictureBoxTitle.Name = "pictureBoxTitle";
         this.pictureBoxTitle.TabIndex = 6;
         this.pictureBoxTitle.TabStop = false;
         this.pictureBoxTitle.Size = new System.Drawing.Size(76, 20);
         this.pictureBoxTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxTitle_MouseMove);
         this.pictureBoxTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxTitle_MouseUp);
         this.pictureBoxTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxTitle_MouseDown);
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.labelGreen);
         this.panel1.Controls.Add(this.labelBlue);
         this.panel1.Controls.Add(this.labelYellow);
         this.panel1.Controls.Add(this.labelOrange);
         this.panel1.Controls.Add(this.labelRed);
         this.panel1.Controls.Add(this.labelBrown);
         this.panel1.Location = new System.Drawing.Point(18, 21);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(56, 96);
         this.panel1.TabIndex = 7;
         // 
         // pictureBoxIndexer
         // 
         this.pictureBoxIndexer.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxIndexer.Image")));
         this.pictureBoxIndexer.Location = new System.Drawing.Point(2, 21);
         this.pictureBoxIndexer.Name = "pictureBoxIndexer";
         this.pictureBoxIndexer.Size = new System.Drawing.Size(16, 16);
         this.pictureBoxIndexer.TabIndex = 8;
         this.pictureBoxIndexer.TabStop = false;
         // 
         // buttonCancel
         // 
         this.buttonCancel.BackColor = System.Drawing.SystemColors.ActiveCaption;
         this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
         this.buttonCancel.Location = new System.Drawing.Point(18, 120);
         this.buttonCancel.MouseEnterBackColor = System.Drawing.Color.Orange;
         this.buttonCancel.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
         this.buttonCancel.Name = "buttonCancel";
         this.buttonCancel.Size = new System.Drawing.Size(56, 20);
         this.buttonCancel.TabIndex = 9;
         this.buttonCancel.Text = "&Cancel";
         this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
         // 
         // PenColor
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
         this.ClientSize = new System.Drawing.Size(75, 142);
         this.ControlBox = false;
         this.Controls.Add(this.buttonCancel);
         this.Controls.Add(this.pictureBoxIndexer);
         this.Controls.Add(this.panel1);
         this.Controls.Add(this.pictureBoxTitle);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "PenColor";
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
         this.TopMost = true;
         this.Activated += new System.EventHandler(this.PenColor_Activated);
         this.Leave += new System.EventHandler(this.PenColor_Leave);
         this.Deactivate += new System.EventHandler(this.PenColor_Deactivate);
         this.panel1.ResumeLayout(false);
         this.ResumeLayout(false);

      }
		#endregion

		private void pictureBoxTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseIsDownInTitleBar = true;
			// Store where inside the title picture the press happened, so the window does not jump
			// to the cursor.
			mouse_pos.X = e.X;
			mouse_pos.Y = e.Y;
		}

		private void pictureBoxTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(mouseIsDownInTitleBar == true)
			{
				// Control.MousePosition is in screen coordinates. Subtracting the press offset
				// keeps the grabbed point under the cursor: a press at (10,5) with the cursor at
				// (300,200) puts the form at (290,195).
				Point relative_pos = Control.MousePosition;
				relative_pos.X -= mouse_pos.X;
				relative_pos.Y -= mouse_pos.Y;
				this.Location = relative_pos;	
			}
		}

		private void pictureBoxTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any release ends the drag, and MouseMove then stops moving the form.
			mouseIsDownInTitleBar = false;
		}

		private void PenColor_Activated(object sender, System.EventArgs e)
		{
			// Overwrites the title image on every activation with whatever TitleImage holds.
			pictureBoxTitle.Image = _TitleImage;	
			pictureBoxTitle.BackColor = _ActiveColor;

         // Blue is the fallback when ActiveColor equals none of the six swatch colors.
         PenColorType pct = PenColorType.ColorBlue;
			if(_ActiveColor == labelGreen.BackColor)
				pct = PenColorType.ColorGreen;
			if(_ActiveColor == labelBlue.BackColor)
				pct = PenColorType.ColorBlue;
			if(_ActiveColor == labelYellow.BackColor)
				pct = PenColorType.ColorYellow;
			if(_ActiveColor == labelOrange.BackColor)
				pct = PenColorType.ColorOrange;
			if(_ActiveColor == labelRed.BackColor)
				pct = PenColorType.ColorRed;
			if(_ActiveColor == labelBrown.BackColor)
				pct = PenColorType.ColorBrown;

			switch(pct)
			{
				case PenColorType.ColorGreen:
					// The indexer keeps its X position. Its Y is the swatch's Y inside panel1 plus
					// panel1's Y in the form, so green gives 0+21 = 21 and orange gives 48+21 =
					// 69.
					pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelGreen.Location.Y + panel1.Location.Y);	
					break;
				case PenColorType.ColorBlue:
					pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelBlue.Location.Y + panel1.Location.Y);	
					break;
				case PenColorType.ColorYellow:
					pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelYellow.Location.Y + panel1.Location.Y);	
					break;
				case PenColorType.ColorOrange:
					pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelOrange.Location.Y + panel1.Location.Y);	
					break;
				case PenColorType.ColorRed:
					pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelRed.Location.Y + panel1.Location.Y); 					
					break;
				case PenColorType.ColorBrown:
					pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelBrown.Location.Y + panel1.Location.Y);	
					break;			
			}

		}

		private void PenColor_Leave(object sender, System.EventArgs e)
		{
			// Hiding instead of closing keeps the instance and its stored colors for the next time
			// it is shown.
			this.Hide();
		}

		private void PenColor_Deactivate(object sender, System.EventArgs e)
		{
			// Clicking anywhere outside the popup deactivates it, which dismisses it like Cancel.
			this.Hide();
		}

		/// <summary>
		/// Marks the chosen swatch, writes its color into the field for the current pen, notifies
		/// listeners and then hides the form.
		/// </summary>
		private void labelGreen_Click(object sender, System.EventArgs e)
		{
			pictureBoxTitle.BackColor = labelGreen.BackColor;
			pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelGreen.Location.Y + panel1.Location.Y);
			
			// Only the active pen's field changes. ActiveColor is left alone, so the next
			// activation still marks whatever color the caller assigns.
			switch(_ActivePen)
			{
				case PenType.BallPen:
					_BallPenColor = labelGreen.BackColor;					
					break;
				case PenType.FeltTipPen:
					_FeltTipColor = labelGreen.BackColor;
					break;
				case PenType.HighLighter:
					_HighLighterColor = labelGreen.BackColor;
					break;
			}
			
			// Raised before Hide, so a handler runs while the popup is still visible.
			OnColorChange(_ActivePen,labelGreen.BackColor);
			this.Hide();
		}

		/// <summary>
		/// Same steps as labelGreen_Click, using the blue swatch.
		/// </summary>
		private void labelBlue_Click(object sender, System.EventArgs e)
		{
			pictureBoxTitle.BackColor = labelBlue.BackColor;
			pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelBlue.Location.Y + panel1.Location.Y);

			switch(_ActivePen)
			{
				case PenType.BallPen:
					_BallPenColor = labelBlue.BackColor;					
					break;
				case PenType.FeltTipPen:
					_FeltTipColor = labelBlue.BackColor;
					break;
				case PenType.HighLighter:
					_HighLighterColor = labelBlue.BackColor;
					break;
			}

			OnColorChange(_ActivePen,labelBlue.BackColor);
			this.Hide();
		}

		/// <summary>
		/// Same steps as labelGreen_Click, using the yellow swatch.
		/// </summary>
		private void labelYellow_Click(object sender, System.EventArgs e)
		{
			pictureBoxTitle.BackColor = labelYellow.BackColor;
			pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelYellow.Location.Y + panel1.Location.Y);

			switch(_ActivePen)
			{
				case PenType.BallPen:
					_BallPenColor = labelYellow.BackColor;					
					break;
				case PenType.FeltTipPen:
					_FeltTipColor = labelYellow.BackColor;
					break;
				case PenType.HighLighter:
					_HighLighterColor = labelYellow.BackColor;
					break;
			}

			OnColorChange(_ActivePen, labelYellow.BackColor);
			this.Hide();
		}

		/// <summary>
		/// Same steps as labelGreen_Click, using the orange swatch.
		/// </summary>
		private void labelOrange_Click(object sender, System.EventArgs e)
		{
			pictureBoxTitle.BackColor = labelOrange.BackColor;
			pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelOrange.Location.Y + panel1.Location.Y);

			switch(_ActivePen)
			{
				case PenType.BallPen:
					_BallPenColor = labelOrange.BackColor;					
					break;
				case PenType.FeltTipPen:
					_FeltTipColor = labelOrange.BackColor;
					break;
				case PenType.HighLighter:
					_HighLighterColor = labelOrange.BackColor;
					break;
			}

			OnColorChange(_ActivePen, labelOrange.BackColor);
			this.Hide();
		}

		/// <summary>
		/// Same steps as labelGreen_Click, using the red swatch.
		/// </summary>
		private void labelRed_Click(object sender, System.EventArgs e)
		{
			pictureBoxTitle.BackColor = labelRed.BackColor;
			pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelRed.Location.Y + panel1.Location.Y);

			switch(_ActivePen)
			{
				case PenType.BallPen:
					_BallPenColor = labelRed.BackColor;					
					break;
				case PenType.FeltTipPen:
					_FeltTipColor = labelRed.BackColor;
					break;
				case PenType.HighLighter:
					_HighLighterColor = labelRed.BackColor;
					break;
			}

			OnColorChange(_ActivePen, labelRed.BackColor);
			this.Hide();
		}

		/// <summary>
		/// Same steps as labelGreen_Click, using the brown swatch.
		/// </summary>
		private void labelBrown_Click(object sender, System.EventArgs e)
		{
			pictureBoxTitle.BackColor = labelBrown.BackColor;
			pictureBoxIndexer.Location = new Point(pictureBoxIndexer.Location.X, labelBrown.Location.Y + panel1.Location.Y);

			switch(_ActivePen)
			{
				case PenType.BallPen:
					_BallPenColor = labelBrown.BackColor;					
					break;
				case PenType.FeltTipPen:
					_FeltTipColor = labelBrown.BackColor;
					break;
				case PenType.HighLighter:
					_HighLighterColor = labelBrown.BackColor;
					break;
			}

			OnColorChange(_ActivePen, labelBrown.BackColor);
			this.Hide();
		}	
		
		/// <summary>
		/// Plain accessor. Setting it updates only the stored value, not the title strip or the
		/// indexer.
		/// </summary>
		public System.Drawing.Color FeltTipColor
		{
			get
			{
				return _FeltTipColor;
			}
			set
			{
				_FeltTipColor = value;
			}
		}

		public System.Drawing.Color HighLighterColor
		{
			get
			{
				return _HighLighterColor;
			}
			set
			{
				_HighLighterColor = value;
			}
		}

		public System.Drawing.Color BallPenColor
		{
			get
			{
				return _BallPenColor;
			}
			set
			{
				_BallPenColor = value;
			}
		}

		/// <summary>
		/// Read only in PenColor_Activated to choose the title color and indexer row. Swatch clicks
		/// never write it.
		/// </summary>
		public System.Drawing.Color ActiveColor
		{
			get
			{
				return _ActiveColor;
			}
			set
			{
				_ActiveColor = value;
			}
		}

		/// <summary>
		/// Takes effect at the next activation, when it is copied into pictureBoxTitle.
		/// </summary>
		public System.Drawing.Image TitleImage
		{
			get
			{
				return _TitleImage;
			}
			set
			{
				_TitleImage = value;
			}
		}

		/// <summary>
		/// Decides which color field a swatch click writes and which pen type is passed to
		/// OnColorChange.
		/// </summary>
		public PenType ActivePen
		{
			get
			{
				return _ActivePen;
			}
			set
			{
				_ActivePen = value;
			}
		}

		/// <summary>
		/// Sets the ball pen to blue, the felt tip to red and the highlighter to yellow, taken from
		/// the swatches. It always returns 0, and the constructor ignores that value.
		/// </summary>
		private int InitDefaultPenColor()
		{
			_BallPenColor = labelBlue.BackColor;
			_FeltTipColor = labelRed.BackColor;
			_HighLighterColor = labelYellow.BackColor;

			return 0;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Hides the form without raising OnColorChange or changing any stored color.
			this.Hide();
		}
		
	}
}
