/*
 * Small always-on-top window for editing one speaker comment. The caller assigns a UserComment and
 * shows the form, and each activation copies its numbers into the caption line and its text into
 * the editor. OK or Ctrl+Enter writes the text back into that same object, raises OnCommentChange
 * with it and hides the form. Cancel, Esc or focus moving elsewhere only hide it, so unsaved edits
 * are dropped at the next activation. Dragging the title label moves the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerPointer
{
	public class UserCommenter : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.PictureBox pictureBoxTitle;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.RichTextBox richTextBoxComment;
		private MELBEREN.SensitiveButton buttonCancel;
		private MELBEREN.SensitiveButton buttonClose;
		private System.Windows.Forms.Label labelNotes;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserCommenter()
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
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserCommenter));
			this.richTextBoxComment = new System.Windows.Forms.RichTextBox();
			this.panelTitle = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.pictureBoxTitle = new System.Windows.Forms.PictureBox();
			this.labelNotes = new System.Windows.Forms.Label();
			this.buttonCancel = new MELBEREN.SensitiveButton();
			this.buttonClose = new MELBEREN.SensitiveButton();
			this.panelTitle.SuspendLayout();
			this.SuspendLayout();
			// 
			// richTextBoxComment
			// 
			this.richTextBoxComment.Location = new System.Drawing.Point(16, 40);
			this.richTextBoxComment.Name = "richTextBoxComment";
			this.richTextBoxComment.Size = new System.Drawing.Size(208, 104);
			this.richTextBoxComment.TabIndex = 0;
			this.richTextBoxComment.Text = "";
			this.richTextBoxComment.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextBoxComment_KeyDown);
			// 
			// panelTitle
			// 
			this.panelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelTitle.Controls.Add(this.labelTitle);
			this.panelTitle.Controls.Add(this.pictureBoxTitle);
			this.panelTitle.Location = new System.Drawing.Point(0, 0);
			this.panelTitle.Name = "panelTitle";
			this.panelTitle.Size = new System.Drawing.Size(288, 20);
			this.panelTitle.TabIndex = 1;
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelTitle.Location = new System.Drawing.Point(16, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(268, 16);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "Speaker Comments";
			this.labelTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelTitle_MouseUp);
			this.labelTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labelTitle_MouseMove);
			this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelTitle_MouseDown);
			// 
			// pictureBoxTitle
			// 
			this.pictureBoxTitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxTitle.BackgroundImage")));
			this.pictureBoxTitle.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxTitle.Name = "pictureBoxTitle";
			this.pictureBoxTitle.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxTitle.TabIndex = 0;
			this.pictureBoxTitle.TabStop = false;
			// 
			// labelNotes
			// 
			this.labelNotes.Location = new System.Drawing.Point(16, 22);
			this.labelNotes.Name = "labelNotes";
			this.labelNotes.Size = new System.Drawing.Size(104, 16);
			this.labelNotes.TabIndex = 2;
			this.labelNotes.Text = "Note:2 of Slide:5";
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
			this.buttonCancel.Location = new System.Drawing.Point(168, 149);
			this.buttonCancel.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonCancel.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(56, 20);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonClose.BackgroundImage")));
			this.buttonClose.Location = new System.Drawing.Point(104, 149);
			this.buttonClose.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonClose.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(56, 20);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "OK";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// UserCommenter
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(238, 174);
			this.ControlBox = false;
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.labelNotes);
			this.Controls.Add(this.panelTitle);
			this.Controls.Add(this.richTextBoxComment);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "UserCommenter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.Activated += new System.EventHandler(this.UserCommenter_Activated);
			this.Deactivate += new System.EventHandler(this.UserCommenter_Deactivate);
			this.panelTitle.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DiscardComment();
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			UpdateComment();
		}
		
		private void richTextBoxComment_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				// Without Ctrl, Enter is left to the text box as a line break.
				case Keys.Enter:
					if (e.Control)//ctrl+enter
					{
						UpdateComment();
					}
					break;
				case Keys.Escape:	//esc key pressed
					DiscardComment();
					break;

			}
		}

		
		// message to send back message to main form
		public delegate void UserUpdateCommentMessage(UserComment comment);


		// operator to send back the user comments
		public event UserUpdateCommentMessage OnCommentChange;

		// stores the user comments
		UserComment _userComment = new UserComment();
		/// <summary>
		/// Replacing the object means later saves write into the new instance, and the old one is
		/// left as it was.
		/// </summary>
		public UserComment userComment
		{
			get
			{
				return(_userComment);
			}
			set
			{
				_userComment = value;
			}
		}

		
		/// <summary>
		/// The text goes into the caller's own object before the event fires, so subscribers and
		/// anyone holding the reference see the same updated instance. The return value is always
		/// 0.
		/// </summary>
		private int UpdateComment()
		{
			_userComment.CommentContent = richTextBoxComment.Text;
			OnCommentChange(_userComment);		
			this.Hide();
			return 0;
		}

		private int DiscardComment()
		{
			this.Hide();
			return 0;
		}

				
		private void UserCommenter_Activated(object sender, System.EventArgs e)
		{
			// This is rebuilt on every activation; for example, CommentNum 2 and SlideNum 5 give
			// "Note:2 of Slide:5".
			labelNotes.Text = _str_Note + _userComment.CommentNum.ToString() + _str_Slide + _userComment.SlideNum.ToString();

			// Reloading here is what drops unsaved edits after Cancel, Esc or deactivation.
			richTextBoxComment.Text = _userComment.CommentContent;
			richTextBoxComment.Focus();
		}

		private void UserCommenter_Deactivate(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		//move with mouse
		private void labelTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Records the grab point relative to the panel. labelTitle.Left is added because the
			// label starts 16 pixels in, while its top is 0, so e.Y needs no shift.
			mouseIsDownInTitleBar = true;

			// mouse pos relat to title_label
			mouse_pos.X = e.X + labelTitle.Left;
			mouse_pos.Y = e.Y;
		}

		private void labelTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseIsDownInTitleBar = false;
		}

		private void labelTitle_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(mouseIsDownInTitleBar)
			{
				Point p = Control.MousePosition;
				p.X -= mouse_pos.X;
				p.Y -= mouse_pos.Y;
				// Subtracting the grab offset keeps that point under the pointer. For example, a
				// grab at label x 10 gives offset 26, and a pointer at (500, 300) with Y offset 5
				// moves the form to (474, 295).
				this.Location = p;
			}
		}

		private bool mouseIsDownInTitleBar = false;
		private System.Drawing.Point mouse_pos = new System.Drawing.Point(0,0);
		private string _str_Note = "Note:";
		private string _str_Slide = " of Slide:";

	}

	public class UserComment
	{
		public UserComment()
		{
		}

		public string CommentContent = "Comment:";
		public int CommentNum = 1;
		public int SlideNum = 1;
		public float Comment_xPos = 30;
		public float Comment_yPos = 30;
		public string CommentAuthor = "MELBEREN-PowerPointer";
		public string CommentAuthorInitials = "Note";

		
	}
}
