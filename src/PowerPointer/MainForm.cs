/*
 * A small always-on-top toolbar that drives a running PowerPoint slide show through the window
 * object given to SetPowerPointWindow: pen, eraser, arrow, erase-all, taskbar, comments, slide
 * jumps and a magnifier from a native library. Button clicks and Ctrl hotkeys from a global key
 * hook go to the same handlers, most of which change the show's view or post a window message to
 * it and then give focus back to the show. Settings and the activation record live in the
 * registry. _QueryRegKeys loads them, _UpdateSettings applies them, and the options dialog writes
 * them back. A one-second timer drives the clock label, a scrolling title text and a random
 * license recheck, while a second timer slides the window off the top edge and back for auto-hide.
 * The popup forms for pen color, slide picking, comments, options and messages are created once in
 * the constructor and reused.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System.IO;
using System.Diagnostics;

using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using MELBEREN;

using Microsoft.Win32;


namespace PowerPointer
{
	/// <summary>
	/// Holds ppWindow and all tool state; almost every handler dereferences ppWindow, so
	/// SetPowerPointWindow must run before the tools are used. Most handlers catch their own
	/// exceptions and show them through msgBox.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
	#region Constants Definations

		private const string versionReg = "Version";
		private const string timeReg = "Time";
		private const string userNameReg = "User";
		private const string opacityReg = "DefaultOpacity";
		private const string autoHideReg = "AutoHide";
		
		private const string strPirateIsBad = "LorbeVan Power Pointer (C) - Unlicensed Copy";

		/// <summary>
		/// Standard Windows message numbers; WM_COMMAND is the one the slide show commands below
		/// are posted with.
		/// </summary>
		private const int WM_COMMAND = 0x111;
		private const int WM_CONTEXTMENU = 0x007B;
		private const int WM_CLOSE = 0x10;
		private const int WM_USER = 0x400;

		/// <summary>
		/// lParam posted with each command, followed by the wParam values that _ActivateEraserAll
		/// and _ShowTaskBar post with WM_COMMAND to the slide show window's handle.
		/// </summary>
		private const int lP_PC_DEFAULT_ZERO = 0;
		private const int wP_PC_SHOWTASKBAR = 65978;
		private const int wP_PC_ERASEALL = 65937;
		private const int wP_PC_SHOWSPEAKERNOTES = 7931802;
		private const int lp_PC_SHOWSPEAKERNOTES = 16581163;

	#endregion

	#region Win32 API

		/// <summary>
		/// PostMessage queues the message on the target window and returns without waiting for it
		/// to be processed.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]

			public static extern IntPtr PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
		
		/// <summary>
		/// Native magnifier entry points: InitAmplifier is called with the stored size and
		/// coefficient, UpdateAmplifierSettings on later changes, ActivateAmplifier from the
		/// magnifier button and UninitAmplifier when the form closes.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("GraphyUtil.dll")]

			private static extern bool InitAmplifier(uint iRadius,uint nCoff, bool drawBorder, bool isRound, bool highQuality);

		[System.Runtime.InteropServices.DllImport("GraphyUtil.dll")]

			private static extern bool UninitAmplifier();

		[System.Runtime.InteropServices.DllImport("GraphyUtil.dll")]
			
			private static extern bool ActivateAmplifier();

		[System.Runtime.InteropServices.DllImport("GraphyUtil.dll")]

			private static extern bool UpdateAmplifierSettings(uint iRadius, uint nCoff, bool drawBorder, bool isRound, 
			bool highQuality);

	#endregion

	#region UI Controls and other objects used in this program
		
		//Controls

		private MELBEREN.SensitiveButton buttonFeltTipPen;
		/// <summary>
		/// Its BackColor is where the chosen felt-tip color is kept; _ActivatePointerPen reads it
		/// from here when it applies the pen.
		/// </summary>
		private System.Windows.Forms.Button buttonFeltTipPenColor;
		private MELBEREN.SensitiveButton buttonEraseAll;
		private MELBEREN.SensitiveButton buttonEraser;
		private MELBEREN.SensitiveButton buttonTextComment;
		private MELBEREN.SensitiveButton buttonDeskTop;
		private MELBEREN.SensitiveButton buttonAmplifier;
		private MELBEREN.SensitiveButton buttonGoToSlides;
		private MELBEREN.SlimLabel labelPresentationTime;
		private MELBEREN.SensitiveButton buttonOptions;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private MELBEREN.SensitiveButton buttonClose;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private MELBEREN.SensitiveButton buttonNail;
		private System.Windows.Forms.Panel panel3;
		/// <summary>
		/// Its Left inside panel3 encodes the form opacity, as mapped in _UpdateSettings and the
		/// slider mouse handlers.
		/// </summary>
		private MELBEREN.SensitiveButton buttonOpacitySlider;
		private System.Windows.Forms.ImageList imageListSmallPen;
		private MELBEREN.SensitiveButton buttonArrow;
		private System.Windows.Forms.ImageList imageListUpDown;
		private System.Windows.Forms.ImageList imageListSpin;
		private System.Windows.Forms.Timer timerSpinWindow;
		/// <summary>
		/// Ticks every second to update the clock label and the title ticker and to run the license
		/// recheck.
		/// </summary>
		private System.Windows.Forms.Timer timerMain;

		/// <summary>
		/// Popups created once in the constructor, then hidden, moved under their button and shown
		/// again as needed; Dispose releases them.
		/// </summary>
		private PenColor	penColorForm;
		private	SlidePicker slidePicker;
		private UserCommenter userCommenter;
		private	Options optionDialog;
		private	PPMessageBox msgBox;

		private System.Windows.Forms.PictureBox pictureBox1;

		//Data
		
		private	double _FormOpacity = 1.0;

		/// <summary>
		/// Global keyboard hook whose KeyDown events go to HotKeyProcesser.
		/// </summary>
		public UserActivityHook _gHook;

		/// <summary>
		/// Launch count read from the registry; timerMain_Tick uses it to decide how often the
		/// license is rechecked.
		/// </summary>
		uint _UserUseTimes = 1;
		/// <summary>
		/// Magnifier size is kept in 100..500 and the coefficient in 2..5 when loaded or updated.
		/// </summary>
		uint _AmplifierSize = 200;
		uint _AmplifierCoff = 2;

		/// <summary>
		/// True when auto-hide is chosen; stored in the registry as the text true or false.
		/// </summary>
		private bool _IsWindowAutoHide;
		/// <summary>
		/// Settings go under this registry manager with these key names: Data1 opacity, Data2
		/// auto-hide, GData1 and GData2 magnifier, Data3 to Data5 activation, Session10 launch
		/// count.
		/// </summary>
		private MELBEREN.RegistryManager _regManager = new MELBEREN.RegistryManager("PowerPointer");
		/// <summary>
		/// Cursor offset inside the title bar picture when the mouse was pressed, used while
		/// dragging.
		/// </summary>
		private Point mouse_pos = new Point(0,0);

		/// <summary>
		/// Screen X of the cursor at the previous slider event.
		/// </summary>
		private Point mouse_posOnOpacitySlider = new Point(0,0);

		/// <summary>
		/// Parsed with the invariant culture in MainForm_Load to decide which buttons are enabled;
		/// "10.0" parses as 10.
		/// </summary>
		private string _HostAppVersion = "10.0";
		private bool _canExportImage = true;	//If the export images function works

		/// <summary>
		/// The slide show window every tool acts on; null until SetPowerPointWindow is called.
		/// </summary>
		private PowerPoint.SlideShowWindow ppWindow;

		private System.Windows.Forms.ToolTip toolTipMain;

		/// <summary>
		/// Becomes true once an activation record is found or accepted. While it is false, the
		/// title ticker runs and the recheck can show the license notice.
		/// </summary>
		private bool pirateIsBad;
		private bool _canWeSupportThisVersion = false;
		private bool mouseIsDownInTitleBar;
		/// <summary>
		/// SpinWindow true means auto-hide is off; buttonNail_Click and _UpdateSettings set it
		/// false when they arm the hide timer.
		/// </summary>
		private bool SpinWindow = true;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// HidenWindow means the window is parked above the screen edge; HidingWindow means it is
		/// still sliding up.
		/// </summary>
		private bool HidenWindow;
		private bool HidingWindow;
		private	UserComment _activeUserComment = new UserComment();
		/// <summary>
		/// True only during the first MainForm_Load. While it is true, _InitSlidesImages deletes
		/// old temp subfolders and MainForm_Activated does not rebuild thumbnails.
		/// </summary>
		private bool bPowerPointerFirstStartUp = true;
		/// <summary>
		/// Name of the presentation the current thumbnails were built from.
		/// </summary>
		private	string strPreviousPresentationName = "";
		/// <summary>
		/// Set by the first successful InitAmplifier, so later setting changes go through
		/// UpdateAmplifierSettings instead.
		/// </summary>
		private	bool _AmplifierInited = false;

		/// <summary>
		/// Start index and length of the visible part of strPirateIsBad in the scrolling title.
		/// </summary>
		private	int	end=0, length=0;

		private bool mouseDownOnOpacitySlider;
		/// <summary>
		/// Start of the elapsed-time display; set again in MainForm_Load.
		/// </summary>
		DateTime _slideBeginTime = DateTime.Now;
		TimeSpan _presentationTotalTime = TimeSpan.FromSeconds(0);
		/// <summary>
		/// When true the label shows the current time; when false it shows the time elapsed since
		/// _slideBeginTime.
		/// </summary>
		bool _showCurrentTime = true;
		
	#endregion

	#region Basic Functions
		/// <summary>
		/// Builds the designer controls, then the reusable popups, and subscribes to their events
		/// so the user's choices come back to this form's handlers. A failure here only shows a
		/// message box and the form still starts.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			
			try
			{
				penColorForm	= new	PenColor();
				slidePicker		= new	SlidePicker();
				userCommenter	= new	UserCommenter();
				optionDialog	= new	Options();
				msgBox			= new	PPMessageBox();

				penColorForm.OnColorChange	+=new PenColor.ColorChangeMessage(updatePenColor);
				userCommenter.OnCommentChange+=new UserCommenter.UserUpdateCommentMessage(updateUserComment);
				slidePicker.OnSlideChange	+=new SlidePicker.SlideChangeMessage(slidePicker_OnSlideChange);
				slidePicker.OnPresentationEnd+=new SlidePicker.PresentationEndMessage(slidePicker_OnPresentationEnd);
				optionDialog.OnUpdateConfiguration+=new Options.UpdateConfigurationMessage(optionDialog_OnUpdateConfiguration);

				optionDialog.OnPowerPointerActivation+=new Options.PowerPointerActivationMessage
					(optionDialog_OnPowerPointerActivation);
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message,"Failed to startup PowerPointer.");
			}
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
				// The popups are made by this form, so they go with it.
				penColorForm.Dispose();
				slidePicker.Dispose();
				userCommenter.Dispose();
				optionDialog.Dispose();
				msgBox.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.buttonFeltTipPenColor = new System.Windows.Forms.Button();
			this.buttonFeltTipPen = new MELBEREN.SensitiveButton();
			this.buttonEraseAll = new MELBEREN.SensitiveButton();
			this.buttonEraser = new MELBEREN.SensitiveButton();
			this.buttonTextComment = new MELBEREN.SensitiveButton();
			this.buttonDeskTop = new MELBEREN.SensitiveButton();
			this.buttonAmplifier = new MELBEREN.SensitiveButton();
			this.buttonGoToSlides = new MELBEREN.SensitiveButton();
			this.labelPresentationTime = new MELBEREN.SlimLabel();
			this.buttonOptions = new MELBEREN.SensitiveButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonArrow = new MELBEREN.SensitiveButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.buttonClose = new MELBEREN.SensitiveButton();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.buttonNail = new MELBEREN.SensitiveButton();
			this.panel3 = new System.Windows.Forms.Panel();
			this.buttonOpacitySlider = new MELBEREN.SensitiveButton();
			this.imageListSmallPen = new System.Windows.Forms.ImageList(this.components);
			this.imageListUpDown = new System.Windows.Forms.ImageList(this.components);
			this.imageListSpin = new System.Windows.Forms.ImageList(this.components);
			this.timerSpinWindow = new System.Windows.Forms.Timer(this.components);
			this.timerMain = new System.Windows.Forms.Timer(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonFeltTipPenColor
			// 
			this.buttonFeltTipPenColor.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.buttonFeltTipPenColor.Image = ((System.Drawing.Image)(resources.GetObject("buttonFeltTipPenColor.Image")));
			this.buttonFeltTipPenColor.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.buttonFeltTipPenColor.Location = new System.Drawing.Point(24, 6);
			this.buttonFeltTipPenColor.Name = "buttonFeltTipPenColor";
			this.buttonFeltTipPenColor.Size = new System.Drawing.Size(18, 18);
			this.buttonFeltTipPenColor.TabIndex = 3;
			this.buttonFeltTipPenColor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonFeltTipPenColor.Click += new System.EventHandler(this.buttonFeltTipPenColor_Click);
			// 
			// buttonFeltTipPen
			// 
			this.buttonFeltTipPen.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonFeltTipPen.Image = ((System.Drawing.Image)(resources.GetObject("buttonFeltTipPen.Image")));
			this.buttonFeltTipPen.Location = new System.Drawing.Point(0, 0);
			this.buttonFeltTipPen.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonFeltTipPen.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonFeltTipPen.Name = "buttonFeltTipPen";
			this.buttonFeltTipPen.Size = new System.Drawing.Size(24, 24);
			this.buttonFeltTipPen.TabIndex = 2;
			this.buttonFeltTipPen.Click += new System.EventHandler(this.buttonFeltTipPen_Click);
			// 
			// buttonEraseAll
			// 
			this.buttonEraseAll.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonEraseAll.Image = ((System.Drawing.Image)(resources.GetObject("buttonEraseAll.Image")));
			this.buttonEraseAll.Location = new System.Drawing.Point(67, 6);
			this.buttonEraseAll.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonEraseAll.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonEraseAll.Name = "buttonEraseAll";
			this.buttonEraseAll.Size = new System.Drawing.Size(18, 18);
			this.buttonEraseAll.TabIndex = 7;
			this.buttonEraseAll.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonEraseAll.Click += new System.EventHandler(this.buttonEraseAll_Click);
			// 
			// buttonEraser
			// 
			this.buttonEraser.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonEraser.Image = ((System.Drawing.Image)(resources.GetObject("buttonEraser.Image")));
			this.buttonEraser.Location = new System.Drawing.Point(43, 0);
			this.buttonEraser.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonEraser.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonEraser.Name = "buttonEraser";
			this.buttonEraser.Size = new System.Drawing.Size(24, 24);
			this.buttonEraser.TabIndex = 6;
			this.buttonEraser.Click += new System.EventHandler(this.buttonEraser_Click);
			// 
			// buttonTextComment
			// 
			this.buttonTextComment.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonTextComment.Image = ((System.Drawing.Image)(resources.GetObject("buttonTextComment.Image")));
			this.buttonTextComment.Location = new System.Drawing.Point(1, 0);
			this.buttonTextComment.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonTextComment.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonTextComment.Name = "buttonTextComment";
			this.buttonTextComment.Size = new System.Drawing.Size(24, 24);
			this.buttonTextComment.TabIndex = 8;
			this.buttonTextComment.Click += new System.EventHandler(this.buttonTextComment_Click);
			// 
			// buttonDeskTop
			// 
			this.buttonDeskTop.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonDeskTop.Image = ((System.Drawing.Image)(resources.GetObject("buttonDeskTop.Image")));
			this.buttonDeskTop.Location = new System.Drawing.Point(51, 0);
			this.buttonDeskTop.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonDeskTop.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonDeskTop.Name = "buttonDeskTop";
			this.buttonDeskTop.Size = new System.Drawing.Size(24, 24);
			this.buttonDeskTop.TabIndex = 11;
			this.buttonDeskTop.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonDeskTop.Click += new System.EventHandler(this.buttonDeskTop_Click);
			// 
			// buttonAmplifier
			// 
			this.buttonAmplifier.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonAmplifier.Image = ((System.Drawing.Image)(resources.GetObject("buttonAmplifier.Image")));
			this.buttonAmplifier.Location = new System.Drawing.Point(26, 0);
			this.buttonAmplifier.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonAmplifier.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonAmplifier.Name = "buttonAmplifier";
			this.buttonAmplifier.Size = new System.Drawing.Size(24, 24);
			this.buttonAmplifier.TabIndex = 10;
			this.buttonAmplifier.Click += new System.EventHandler(this.buttonAmplifier_Click);
			// 
			// buttonGoToSlides
			// 
			this.buttonGoToSlides.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonGoToSlides.Image = ((System.Drawing.Image)(resources.GetObject("buttonGoToSlides.Image")));
			this.buttonGoToSlides.Location = new System.Drawing.Point(76, 0);
			this.buttonGoToSlides.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonGoToSlides.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonGoToSlides.Name = "buttonGoToSlides";
			this.buttonGoToSlides.Size = new System.Drawing.Size(72, 24);
			this.buttonGoToSlides.TabIndex = 12;
			this.buttonGoToSlides.Click += new System.EventHandler(this.buttonGoToSlides_Click);
			// 
			// labelPresentationTime
			// 
			this.labelPresentationTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelPresentationTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.labelPresentationTime.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPresentationTime.ForeColor = System.Drawing.Color.Maroon;
			this.labelPresentationTime.Location = new System.Drawing.Point(338, 22);
			this.labelPresentationTime.Name = "labelPresentationTime";
			this.labelPresentationTime.Size = new System.Drawing.Size(96, 24);
			this.labelPresentationTime.TabIndex = 13;
			this.labelPresentationTime.Text = "00:00:00";
			this.labelPresentationTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelPresentationTime.Click += new System.EventHandler(this.labelPresentationTime_Click);
			// 
			// buttonOptions
			// 
			this.buttonOptions.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonOptions.Image = ((System.Drawing.Image)(resources.GetObject("buttonOptions.Image")));
			this.buttonOptions.Location = new System.Drawing.Point(265, 22);
			this.buttonOptions.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonOptions.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonOptions.Name = "buttonOptions";
			this.buttonOptions.Size = new System.Drawing.Size(72, 24);
			this.buttonOptions.TabIndex = 14;
			this.buttonOptions.Text = "&Options...";
			this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonArrow);
			this.panel1.Controls.Add(this.buttonEraser);
			this.panel1.Controls.Add(this.buttonEraseAll);
			this.panel1.Controls.Add(this.buttonFeltTipPenColor);
			this.panel1.Controls.Add(this.buttonFeltTipPen);
			this.panel1.Location = new System.Drawing.Point(2, 22);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(112, 26);
			this.panel1.TabIndex = 15;
			// 
			// buttonArrow
			// 
			this.buttonArrow.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonArrow.Image = ((System.Drawing.Image)(resources.GetObject("buttonArrow.Image")));
			this.buttonArrow.Location = new System.Drawing.Point(86, 0);
			this.buttonArrow.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonArrow.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonArrow.Name = "buttonArrow";
			this.buttonArrow.Size = new System.Drawing.Size(24, 24);
			this.buttonArrow.TabIndex = 8;
			this.buttonArrow.Click += new System.EventHandler(this.buttonArrow_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.buttonTextComment);
			this.panel2.Controls.Add(this.buttonGoToSlides);
			this.panel2.Controls.Add(this.buttonDeskTop);
			this.panel2.Controls.Add(this.buttonAmplifier);
			this.panel2.Location = new System.Drawing.Point(114, 22);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(150, 26);
			this.panel2.TabIndex = 16;
			// 
			// buttonClose
			// 
			this.buttonClose.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
			this.buttonClose.Location = new System.Drawing.Point(416, 1);
			this.buttonClose.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonClose.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(18, 18);
			this.buttonClose.TabIndex = 18;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(3, 2);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(16, 16);
			this.pictureBox2.TabIndex = 19;
			this.pictureBox2.TabStop = false;
			// 
			// linkLabel1
			// 
			this.linkLabel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(103)), ((System.Byte)(241)));
			this.linkLabel1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.linkLabel1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabel1.LinkColor = System.Drawing.Color.White;
			this.linkLabel1.Location = new System.Drawing.Point(23, 2);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(169, 16);
			this.linkLabel1.TabIndex = 20;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "LorbeVan PowerPointer(C)";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// buttonNail
			// 
			this.buttonNail.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonNail.Image = ((System.Drawing.Image)(resources.GetObject("buttonNail.Image")));
			this.buttonNail.Location = new System.Drawing.Point(397, 1);
			this.buttonNail.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonNail.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonNail.Name = "buttonNail";
			this.buttonNail.Size = new System.Drawing.Size(18, 18);
			this.buttonNail.TabIndex = 21;
			this.buttonNail.Click += new System.EventHandler(this.buttonNail_Click);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.buttonOpacitySlider);
			this.panel3.Location = new System.Drawing.Point(306, 2);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(90, 16);
			this.panel3.TabIndex = 22;
			this.panel3.Click += new System.EventHandler(this.panel3_Click);
			// 
			// buttonOpacitySlider
			// 
			this.buttonOpacitySlider.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOpacitySlider.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOpacitySlider.BackgroundImage")));
			this.buttonOpacitySlider.Location = new System.Drawing.Point(73, 0);
			this.buttonOpacitySlider.MouseEnterBackColor = System.Drawing.Color.Orange;
			this.buttonOpacitySlider.MouseLeaveBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.buttonOpacitySlider.Name = "buttonOpacitySlider";
			this.buttonOpacitySlider.Size = new System.Drawing.Size(13, 12);
			this.buttonOpacitySlider.TabIndex = 0;
			this.buttonOpacitySlider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonOpacitySlider_MouseUp);
			this.buttonOpacitySlider.MouseMove += new System.Windows.Forms.MouseEventHandler(this.buttonOpacitySlider_MouseMove);
			this.buttonOpacitySlider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonOpacitySlider_MouseDown);
			// 
			// imageListSmallPen
			// 
			this.imageListSmallPen.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageListSmallPen.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListSmallPen.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmallPen.ImageStream")));
			this.imageListSmallPen.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageListUpDown
			// 
			this.imageListUpDown.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageListUpDown.ImageSize = new System.Drawing.Size(13, 12);
			this.imageListUpDown.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListUpDown.ImageStream")));
			this.imageListUpDown.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageListSpin
			// 
			this.imageListSpin.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageListSpin.ImageSize = new System.Drawing.Size(13, 13);
			this.imageListSpin.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSpin.ImageStream")));
			this.imageListSpin.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// timerSpinWindow
			// 
			this.timerSpinWindow.Interval = 30000;
			this.timerSpinWindow.Tick += new System.EventHandler(this.timerSpinWindow_Tick);
			// 
			// timerMain
			// 
			this.timerMain.Enabled = true;
			this.timerMain.Interval = 1000;
			this.timerMain.Tick += new System.EventHandler(this.timerMain_Tick);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, -1);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(525, 22);
			this.pictureBox1.TabIndex = 17;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// toolTipMain
			// 
			this.toolTipMain.ShowAlways = true;
			// 
			// MainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.ClientSize = new System.Drawing.Size(436, 48);
			this.ControlBox = false;
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.buttonNail);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.buttonOptions);
			this.Controls.Add(this.labelPresentationTime);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.MouseEnter += new System.EventHandler(this.MainForm_MouseEnter);
			this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the toolbar in its own message loop.
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Host PowerPoint version text. MainForm_Load reads it, so it only affects which features
		/// are enabled if it is set before the form loads.
		/// </summary>
		public string HostAppVersion
		{
			get{return _HostAppVersion;}
			set{_HostAppVersion = value;}
		}

		/// <summary>
		/// Order matters here. _QueryRegKeys loads the stored values before _UpdateSettings applies
		/// them to the window and magnifier. bPowerPointerFirstStartUp is cleared only after the
		/// first thumbnail build, so that build also deletes the older temp folders.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				_gHook = new UserActivityHook();
				// Every key-down reported by the hook goes to HotKeyProcesser, which keeps only
				// Ctrl combinations.
				_gHook.KeyDown+=new KeyEventHandler(HotKeyProcesser);

				//initilize UI and other controls

				buttonFeltTipPenColor.BackColor = penColorForm.FeltTipColor;

				Opacity = _FormOpacity;
				_slideBeginTime = DateTime.Now;

				_InitToolTips();

				_QueryRegKeys();
				_UpdateSettings();

				timerMain.Start();

				// Below version 9 only a persistent warning is shown; all buttons stay enabled.
				if(Convert.ToDouble(_HostAppVersion, System.Globalization.CultureInfo.InvariantCulture) < 9)
				{
					msgBox.MsgString = "The PowerPoint you used is an old version that LorbeVan PowerPointer cannot fully support.\r\n\t\t\t\t\tIf you have problems consistantly with your presentations, please uninstall this software or upgrade your Microsoft Office.";
					msgBox.MsgTextColor = Color.Red;
					msgBox.Location = new System.Drawing.Point(320,240);
					msgBox.PersistentMessage = true;
					msgBox.Show(); 
					msgBox.PPMessageBox_ColorResume();
				}

				// At version 9 the comment, slide-jump, eraser and taskbar buttons are disabled.
				// At version 10 only the eraser and taskbar buttons are disabled.
				if(Convert.ToDouble(_HostAppVersion, System.Globalization.CultureInfo.InvariantCulture) == 9)	//Office 2000 version
				{
					buttonTextComment.Enabled = false;
						toolTipMain.SetToolTip(buttonTextComment,"This function is disabled on Microsoft Office 2000.");

					buttonGoToSlides.Enabled = false;
						toolTipMain.SetToolTip(buttonGoToSlides,"This function is disabled on Microsoft Office 2000.");

					buttonEraser.Enabled = false;
						toolTipMain.SetToolTip(buttonEraser,"This function is disabled on Microsoft Office 2000.");

					buttonDeskTop.Enabled = false;
						toolTipMain.SetToolTip(buttonDeskTop,"This function is disabled on Microsoft Office 2000.");
				}

				if(Convert.ToDouble(_HostAppVersion, System.Globalization.CultureInfo.InvariantCulture) == 10)	//Office XP version
				{
					buttonEraser.Enabled = false;
						toolTipMain.SetToolTip(buttonEraser,"This function is disabled on Microsoft Office XP.");

					buttonDeskTop.Enabled = false;
						toolTipMain.SetToolTip(buttonDeskTop , "This function is disabled on Microsoft Office XP.");

					_canWeSupportThisVersion = true;
				}
				else
					_canWeSupportThisVersion = true;
				

				if(_canWeSupportThisVersion)
				{
					// An empty image list after the export means no thumbnails could be made.
					// Slide jumping is then disabled, and MainForm_Activated will not try to
					// rebuild the thumbnails.
					_InitSlidesImages(slidePicker.imageListSlideImage);

					if(slidePicker.imageListSlideImage.Images.Count <= 0)
					{
						buttonGoToSlides.Enabled = false;
							toolTipMain.SetToolTip(buttonGoToSlides , "This function is disabled.");

						_canExportImage = false;
					}
				}

				bPowerPointerFirstStartUp = false;

				if(pirateIsBad)
				{
					linkLabel1.Text = "LorbeVan PowerPointer(C)";
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

	#endregion

	#region Control Event Handlers

		#region Title Bar Handler

		/// <summary>
		/// Dragging by the title bar picture: MouseDown stores the grab offset, MouseMove sets the
		/// form's Location to the cursor's screen position minus that offset, and MouseUp ends the
		/// drag and gives focus back to the show.
		/// </summary>
		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseIsDownInTitleBar = true;
			mouse_pos.X = e.X;
			mouse_pos.Y = e.Y;
		}
		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(mouseIsDownInTitleBar)
			{
				// Example: a grab at (40, 8) with the cursor at screen (500, 300) moves the form
				// to (460, 292).
				Point pos = Control.MousePosition;
				pos.X -= mouse_pos.X;
				pos.Y -= mouse_pos.Y;
				Location = pos;
			}
		}
		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseIsDownInTitleBar = false;

			ppWindow.Activate();
		}
		#endregion

		
		/// <summary>
		/// Opens the web address with the shell's default handler.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.lorbevan.example"); 
		}

		/// <summary>
		/// Loads the dimmed title bar bitmap from the embedded resources and dims the title bar
		/// buttons to match the inactive look.
		/// </summary>
		private void MainForm_Deactivate(object sender, System.EventArgs e)
		{
			try
			{
				System.IO.Stream s = this.GetType().Assembly.GetManifestResourceStream 
					("PowerPointer.DeactivitedTitleBar.bmp");

				// The bitmap reads from the stream while it lives; the one it replaces is released.
				System.Drawing.Image oldTitleBar = pictureBox1.Image;
				pictureBox1.Image = new System.Drawing.Bitmap(s);
				oldTitleBar.Dispose();
				
				buttonClose.BackColor = Color.FromArgb(120,140,220);
				buttonNail.BackColor = Color.FromArgb(120,140,220);
				linkLabel1.BackColor = Color.FromArgb(125,155,227);
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Restores the active title bar only when a slide show window is attached; otherwise the
		/// toolbar hides. After the first startup, thumbnails are rebuilt from scratch when the
		/// shown presentation's name differs from the one recorded at the last build, or when the
		/// image count no longer matches the slide count, for example after slides were added.
		/// </summary>
		private void MainForm_Activated(object sender, System.EventArgs e)
		{
			try
			{
				if (ppWindow != null)
				{
					System.IO.Stream s = this.GetType().Assembly.GetManifestResourceStream 
						("PowerPointer.TitleBar.bmp");

					System.Drawing.Image oldTitleBar = pictureBox1.Image;
					pictureBox1.Image = new System.Drawing.Bitmap(s);
					oldTitleBar.Dispose();
				
					buttonClose.BackColor = Color.FromArgb(0,88,233);
					buttonNail.BackColor = Color.FromArgb(0,88,233);
					linkLabel1.BackColor = Color.FromArgb(0,103,241);

					if(_canExportImage && _canWeSupportThisVersion && !bPowerPointerFirstStartUp 
						&& ( strPreviousPresentationName.CompareTo(ppWindow.Presentation.Name) !=0 
							|| slidePicker.imageListSlideImage.Images.Count != ppWindow.Presentation.Slides.Count) 
						)
					{
						// The picker goes back to slide 1 because the old position may not exist
						// in the new slide set.
						slidePicker.CurrentSlide=1;
						slidePicker.imageListSlideImage.Images.Clear();
						_InitSlidesImages(slidePicker.imageListSlideImage);

						if(slidePicker.imageListSlideImage.Images.Count <= 0)
						{
							buttonGoToSlides.Enabled = false;
								toolTipMain.SetToolTip(buttonGoToSlides , "This function is disabled.");
						}
					}
				}
				else
				{
					Hide();
				}
			}
			catch(System.Exception ex)
			{
				Hide();
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Closing only hides the form; the magnifier is released in MainForm_Closed.
		/// </summary>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Toggles auto-hide. Arming it shows the second nail image and starts a 30-second
		/// countdown before the window slides up; disarming it stops the timer.
		/// </summary>
		private void buttonNail_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(SpinWindow)
				{
					buttonNail.Image = imageListSpin.Images[1];
					SpinWindow=false;
					timerSpinWindow.Enabled = true;
					timerSpinWindow.Interval = 30000;
					timerSpinWindow.Start();
				}
				else
				{
					buttonNail.Image = imageListSpin.Images[0];
					timerSpinWindow.Stop();
					timerSpinWindow.Enabled = false;
					SpinWindow = true;
				}

				ppWindow.Activate();
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Two phases share this timer. While hiding, each tick raises the window 5 pixels, every
		/// 100 ms while Top is above 20 and every 500 ms after that, until Top passes -Height+8; it
		/// then parks at -Height+2, leaving a 2-pixel strip to catch the mouse, and stops. While
		/// showing, each 200 ms tick lowers it 5 pixels. At Top 0 the interval goes back to 30
		/// seconds and the timer keeps running.
		/// </summary>
		private void timerSpinWindow_Tick(object sender, System.EventArgs e)
		{
			if(!HidenWindow)
			{
				HidingWindow = true;

				if(Top > 20) timerSpinWindow.Interval = 100;
				else timerSpinWindow.Interval = 500;

				Top-=5;

				// Example: with Height 60, the slide stops once Top falls below -52 and the window
				// parks at -58.
				if (Top < (-Height+8))
				{
					Top = (-Height+2);
					timerSpinWindow.Stop(); 
					timerSpinWindow.Enabled = false;
					timerSpinWindow.Interval = 30000;
					HidenWindow = true;
					HidingWindow = false;
				}
			}
			else
			{
				HidingWindow = false;
				timerSpinWindow.Interval = 200;
				int loc=Top+5;
				// The clamp makes a step from -3 end at 0 rather than 2.
				if(loc >0) loc=0;
				Top = loc;
				if(Top >= 0)
				{
					timerSpinWindow.Interval = 30000;
					HidenWindow = false;
				}
			}
		}
		/// <summary>
		/// Mouse over the toolbar: a parked window starts sliding down in 200 ms steps. A window
		/// still sliding up with Top below 0 is marked hidden, so the next tick reverses it.
		/// Otherwise, if auto-hide is armed, the 30-second countdown starts over.
		/// </summary>
		private void MainForm_MouseEnter(object sender, System.EventArgs e)
		{
			//Restart the timer to hand over the display job.
			try
			{
				if (HidenWindow)
				{
					timerSpinWindow.Interval = 200;
					timerSpinWindow.Enabled = true;
					timerSpinWindow.Start();
				}
				else if (HidingWindow && Top < 0)
				{
					HidenWindow =true;
				}
				else if(!SpinWindow)
				{
					timerSpinWindow.Stop(); 
					timerSpinWindow.Interval = 30000;
					timerSpinWindow.Start();
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Acts only while the toolbar is visible and Control is the only modifier held. The switch
		/// compares the key's text, so only keys whose KeyData text is one of these single letters
		/// match. The click handlers ignore the placeholder sender and args.
		/// </summary>
		public	void HotKeyProcesser(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				if(Visible && Control.ModifierKeys == Keys.Control) 
				{
					object currentSender = new Object();
					System.EventArgs currentEvent = new EventArgs();

					switch(e.KeyData.ToString().ToUpper())
					{
						case "P":buttonFeltTipPen_Click(currentSender,currentEvent);break;
						case "E":buttonEraser_Click(currentSender,currentEvent);break;
						case "A":buttonArrow_Click(currentSender,currentEvent);break;
						case "C":buttonTextComment_Click(currentSender,currentEvent);break;
						case "M":buttonAmplifier_Click(currentSender,currentEvent);break;
						case "T":buttonDeskTop_Click(currentSender,currentEvent);break;
						case "J":buttonGoToSlides_Click(currentSender,currentEvent);break;
						case "O":buttonOptions_Click(currentSender,currentEvent);break;
					}
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Copies the current settings into the options dialog, with opacity as a whole percent
		/// (0.65 gives 65), and opens it under the Options button.
		/// </summary>
		private void buttonOptions_Click(object sender, System.EventArgs e)
		{
			try
			{
				optionDialog.PowerPointerRegistered = pirateIsBad;
				optionDialog.AutoHidePowerPointer = _IsWindowAutoHide;
				optionDialog.DefaultOpacity = (int)(100.0 * _FormOpacity);
				optionDialog.MagnifyGlassSize = _AmplifierSize;
				optionDialog.MagnifyGlassCoefficient = _AmplifierCoff;
				optionDialog.Opacity = _FormOpacity;
				optionDialog.Hide();	//Hide the option dialog for smoothing !
				optionDialog.Location = new System.Drawing.Point(buttonOptions.Left + this.Left, this.Bottom);
				optionDialog.Show();
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Each value is applied and written to the registry only when it is inside its range:
		/// opacity 20..100 percent, size 100..500, coefficient 2..5. A value outside its range
		/// leaves the current setting unchanged. Auto-hide is always stored. _UpdateSettings then
		/// applies the result to the window, slider and magnifier.
		/// </summary>
		private void optionDialog_OnUpdateConfiguration(int newOpacity, bool newAutoHide, 
			uint newSize, uint newCoefficient)
		{
			try
			{
				if(newOpacity >= 20 && newOpacity <= 100)
				{
					// Stored as the percent, to match the division by 100 in _QueryRegKeys: 65
					// becomes 0.65.
					_FormOpacity = newOpacity/100.0;
					_regManager.KIWriteKey("Data1",newOpacity.ToString());
				}

				if(newSize >= 100 && newSize <= 500)
				{
					_AmplifierSize = newSize;
					_regManager.KIWriteKey("GData1",newSize.ToString());
				}

				if(newCoefficient >= 2 && newCoefficient <= 5)
				{
					_AmplifierCoff = newCoefficient;
					_regManager.KIWriteKey("GData2",newCoefficient.ToString());
				}

				if(newAutoHide)
				{
					_IsWindowAutoHide = newAutoHide;
					_regManager.KIWriteKey("Data2","true");
				}
				else
				{
					_IsWindowAutoHide = newAutoHide;
					_regManager.KIWriteKey("Data2","false");
				}

				_UpdateSettings();

				msgBox.Location = new System.Drawing.Point(buttonOptions.Left + this.Left, this.Bottom);
				msgBox.MsgString = "Your options have been updated successfully!";
				msgBox.Show();
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.Location = new System.Drawing.Point(buttonOptions.Left + this.Left, this.Bottom);
				msgBox.MsgString = "An error occured when update your new options. Please try again later. Error Message - "
					+ ex.Message;
				msgBox.Show();
			}
		}

		/// <summary>
		/// Builds the expected key by hashing a fixed text followed by the user name and
		/// Base64-encoding the digest, then compares it with the given key as text. With checkOnly,
		/// only the result is returned. Otherwise a match writes Data3 to Data5, sets pirateIsBad
		/// and reports success, and a mismatch reports failure.
		/// </summary>
		private bool optionDialog_OnPowerPointerActivation(string userName, string activationKey, bool checkOnly)
		{
			try
			{
				string base64HashedValue;
				System.Text.UnicodeEncoding UE = new System.Text.UnicodeEncoding();
				byte[] hashedDataBytes;

				MD5 md5Hasher = MD5.Create();
				md5Hasher.Initialize();

				base64HashedValue = "Pragrammer and hacker are better than cracker." + userName;

				hashedDataBytes = UE.GetBytes(base64HashedValue);
				hashedDataBytes = md5Hasher.ComputeHash(hashedDataBytes);
				base64HashedValue = System.Convert.ToBase64String(hashedDataBytes);

				if(checkOnly)	//Just check the key
				{
					if(base64HashedValue.CompareTo(activationKey) == 0)
						return true;
					else
						return false;
				}
				else
				{
					try
					{
						if(base64HashedValue.CompareTo(activationKey) == 0)	//Activation Successfully
						{
							// _QueryRegKeys treats the presence of Data3 as activated. Data4 and
							// Data5 keep the name and key so _CheckUserLicense can check them
							// again.
							_regManager.KIWriteKey("Data3","(value not set)");
							_regManager.KIWriteKey("Data4",userName);
							_regManager.KIWriteKey("Data5",activationKey);

							msgBox.Hide();
							msgBox.Location = new System.Drawing.Point(buttonOptions.Left + this.Left, this.Bottom);
							msgBox.MsgString = "Activation Succeed. Thanks for using PowerPointer";
							msgBox.Show();

							pirateIsBad = true;
							return true;
						}
						else
						{
							msgBox.Hide();
							msgBox.MsgTextColor = Color.Red;
							msgBox.Location = new System.Drawing.Point(buttonOptions.Left + this.Left, this.Bottom);
							msgBox.MsgString = "Activation Failed. Please check if the activation information have been " +
								"inputted correctly. \r\n\t\t\t\t\t\t\t\t\t\t\t\tIf the problem persists,please contact the"
								+ " vendor or visit www.lorbevan.example for support.";
							msgBox.Show();
							msgBox.PPMessageBox_ColorResume();
							
							return false;
						}
					}
					catch(System.Exception unknown)
					{
						MessageBox.Show(unknown.Message,"optionDialog_OnPowerPointerActivation");
						return false;
					}
				}
				
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show();
				msgBox.PPMessageBox_ColorResume();
				return false;
			}
		}
		
		/// <summary>
		/// Clamps the show position into 1..slide count so the picker starts on an existing slide,
		/// then places the picker under the jump button (button Left plus panel2 Left plus form
		/// Left).
		/// </summary>
		private void buttonGoToSlides_Click(object sender, System.EventArgs e)
		{
			try
			{
				slidePicker.Hide();	//Hide the Picker for smoothing !
				slidePicker.CurrentSlide = ppWindow.View.CurrentShowPosition;

				if( slidePicker.CurrentSlide > ppWindow.Presentation.Slides.Count )
					slidePicker.CurrentSlide = ppWindow.Presentation.Slides.Count;

				if( slidePicker.CurrentSlide < 1 )
					slidePicker.CurrentSlide = 1;

				slidePicker.Location=new System.Drawing.Point(buttonGoToSlides.Left+panel2.Left+this.Left, this.Bottom);
				slidePicker.Show();
				slidePicker.Activate();
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Called when the picker selects a slide: focus goes to the show first, then GotoSlide
		/// runs with ResetSlide set to true.
		/// </summary>
		void slidePicker_OnSlideChange(int newSlide)
		{
			ppWindow.Activate();

			ppWindow.View.GotoSlide(newSlide,MsoTriState.msoTrue);
		}

		/// <summary>
		/// Ends the slide show when the picker asks for it.
		/// </summary>
		void slidePicker_OnPresentationEnd()
		{
			ppWindow.Activate();
			ppWindow.View.Exit();
		}

		#region Pen Tools Group
		/// <summary>
		///  Handler for Option 'Felt Tip Pen Color'.Pop up a ColorSelection dialog for user
		///	 to choose a color.
		/// </summary>
		private void buttonFeltTipPenColor_Click(object sender, System.EventArgs e)
		{
			try
			{
				penColorForm.Hide();	//Hide the pen dialog for smoothing !
				penColorForm.Location = new System.Drawing.Point(buttonFeltTipPen.Left+this.Left, this.Bottom);
				penColorForm.TitleImage = imageListSmallPen.Images[1];
				penColorForm.ActivePen = PenType.FeltTipPen;
				// The dialog starts from the stored felt-tip color; the user's choice comes back
				// through updatePenColor.
				penColorForm.ActiveColor = penColorForm.FeltTipColor;
				penColorForm.Show();	
				penColorForm.Activate();
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}
		/// <summary>
		/// Handler for Option 'Felt Tip Pen'.Change pen to Felt Tip Pen.
		/// </summary>
		private void buttonFeltTipPen_Click(object sender, System.EventArgs e)
		{
			try
			{
				_ActivatePointerPen(ref ppWindow, PenType.FeltTipPen);
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Update PenColor after user choose a new color.
		/// </summary>
		private void updatePenColor(PenType penType, Color newColor)
		{
			// Only FeltTipPen is handled; other pen types are ignored. The color is stored on the
			// button first because _ActivatePointerPen reads it from there.
			switch( penType )
			{
				case PenType.FeltTipPen:
					buttonFeltTipPenColor.BackColor = newColor;
					this._ActivatePointerPen(ref ppWindow , PenType.FeltTipPen);
					break;
			}
		}	

		#endregion

		#region Pointer Type
		private void buttonEraser_Click(object sender, System.EventArgs e)
		{
			try
			{
				_ActivateEraser(ref ppWindow);
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		private void buttonEraseAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				_ActivateEraserAll(ref ppWindow);
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		private void buttonArrow_Click(object sender, System.EventArgs e)
		{
			try
			{
				_ActivateArrow(ref ppWindow);
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}
		#endregion

		#region comment tool

		/// <summary>
		/// Add the user's comment to the slide.
		/// </summary>
		private void updateUserComment(UserComment newUserComment)
		{
			try
			{
				// If the slide already has comments, the new one goes 10 points right of and below
				// the last one, which has index CommentNum-1 in the 1-based collection. A last
				// comment at (100, 50) puts the new one at (110, 60). The first comment keeps the
				// position the commenter supplied.
				if(newUserComment.CommentNum > 1)
				{
					//Take the Position of last Comment into account
					newUserComment.Comment_xPos = ppWindow.Presentation.Slides[newUserComment.SlideNum].Comments[newUserComment.CommentNum-1].Left+10;
					newUserComment.Comment_yPos = ppWindow.Presentation.Slides[newUserComment.SlideNum].Comments[newUserComment.CommentNum-1].Top+10;
				}

				int res = SetUserComment(ref ppWindow, newUserComment);

				// On success the slide's new comment count is recorded; on failure SetUserComment
				// has already shown the error.
				if(res == 0 )
				{
					_activeUserComment.CommentNum = ppWindow.Presentation.Slides[newUserComment.SlideNum].Comments.Count;
					_activeUserComment.SlideNum = newUserComment.SlideNum;

					msgBox.MsgString = "Comment added succussfully.";
					msgBox.Location=new System.Drawing.Point(buttonTextComment.Left+panel2.Left+this.Left, this.Bottom);
					msgBox.Show();
				}
				else
				{
					System.Diagnostics.Trace.WriteLine("updateUserComment() Failed.");
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Fills _activeUserComment with the current slide and the next comment number (existing
		/// count plus 1), then opens the commenter. Show and Activate run after the try block, so
		/// the dialog opens even if reading the slide failed, keeping the values left from before.
		/// </summary>
		private void buttonTextComment_Click(object sender, System.EventArgs e)
		{
			try
			{
				userCommenter.Hide();	//Hide the pen dialog for smoothing !
				userCommenter.Location = new System.Drawing.Point
					(buttonTextComment.Left+panel2.Left+this.Left, this.Bottom);

				int CurrentSlide;
				
				CurrentSlide = ppWindow.View.CurrentShowPosition;

				// Only the upper end is clamped: a position past the last slide maps to the last
				// slide.
				if(CurrentSlide > ppWindow.Presentation.Slides.Count) CurrentSlide = ppWindow.Presentation.Slides.Count;

				_activeUserComment.CommentNum = ppWindow.Presentation.Slides[CurrentSlide].Comments.Count+1;
				_activeUserComment.SlideNum = CurrentSlide;
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
			_activeUserComment.CommentContent = "";
			userCommenter.userComment = _activeUserComment;
			userCommenter.Show();		//Active the user commenter dialog.
			userCommenter.Activate();
		}

		#endregion

		#region Office XP function

		private void buttonDeskTop_Click(object sender, System.EventArgs e)
		{
			try
			{
				_ShowTaskBar(ref ppWindow);
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		#endregion
	#endregion

	#region Functional Methods
		//Set an externel variable referring to the host ppt window.
		public int SetPowerPointWindow(ref PowerPoint.SlideShowWindow ppWn)
		{
			// Must be called with the running show's window before any tool is used; always
			// returns 0.
			ppWindow = ppWn;
			return 0;
		}

		//Activate Pointer Pen according to current pen setting.
		private int _ActivatePointerPen(ref PowerPoint.SlideShowWindow Wn, PenType penType)
		{
			// ColorTranslator.ToOle turns the button color into the OLE color value that the
			// interop RGB property takes.
			switch(penType)
			{
				case PenType.FeltTipPen:
					Wn.View.PointerColor.RGB = ColorTranslator.ToOle(buttonFeltTipPenColor.BackColor);
					Wn.View.PointerType = PowerPoint.PpSlideShowPointerType.ppSlideShowPointerPen;
					break;
			}
			
			// Each tool ends by activating the show window so focus leaves the toolbar.
			Wn.Activate();
			return 0;
		}

		//Activate Eraser-
		private int _ActivateEraser(ref PowerPoint.SlideShowWindow Wn)
		{
			Wn.View.PointerType = PowerPoint.PpSlideShowPointerType.ppSlideShowPointerEraser;
			Wn.Activate();
			return 0;
		}

		//Erase All Ink Annotations.
		private int _ActivateEraserAll(ref PowerPoint.SlideShowWindow Wn)
		{
			// Erase-all is sent as a posted command message rather than through the view object.
			PostMessage((IntPtr)Wn.HWND, WM_COMMAND , wP_PC_ERASEALL, lP_PC_DEFAULT_ZERO);
			Wn.Activate();
			return 0;
		}

		/// <summary>
		/// buttonAmplifier_Click also calls this before starting the magnifier.
		/// </summary>
		private int _ActivateArrow(ref PowerPoint.SlideShowWindow Wn)
		{
			//Change the pointer context here.
			Wn.View.PointerType = PowerPoint.PpSlideShowPointerType.ppSlideShowPointerAutoArrow;
			Wn.Activate();
			return 0;
		}

		#endregion

		#region OfficeXP Functions
		
		private int _ShowTaskBar(ref PowerPoint.SlideShowWindow Wn)
		{
			// The taskbar command is a posted message to the show window's handle, like erase-all.
			PostMessage((IntPtr)Wn.HWND, WM_COMMAND, wP_PC_SHOWTASKBAR, lP_PC_DEFAULT_ZERO);
			Wn.Activate();
			return 0;
		}

		/// <summary>
		/// Returns 0 after adding the comment and -1 after showing the error in a message box; the
		/// finally block activates the show in both cases.
		/// </summary>
		private int SetUserComment(ref PowerPoint.SlideShowWindow ppWn , UserComment userComment)
		{
			try
			{
				// The comment goes to userComment.SlideNum, the slide its number and position
				// were taken from.
				ppWn.Presentation.Slides[userComment.SlideNum].Comments.Add
					(
					userComment.Comment_xPos, 
					userComment.Comment_yPos,
					userComment.CommentAuthor,
					userComment.CommentAuthorInitials,
					userComment.CommentContent);
			
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message,"A system exception is caught.But Power-Pointer cannot handle it.");
				return -1;
			}
			finally
			{
				ppWn.Activate();
			}

			return 0;
		}

		#endregion

	#region Retrive files and other info

		/// <summary>
		/// Called every second. The label shows either the current time or the first eight
		/// characters of the time elapsed since _slideBeginTime. While not activated, the title
		/// shows up to 25 characters of the notice text from index end, which moves forward one
		/// step per call and wraps to 0 at the end of the text, so the text scrolls left and
		/// shortens near its tail.
		/// </summary>
		private int _UpdateTimerLabel()
		{
			try
			{
				if(_showCurrentTime)
				{
					labelPresentationTime.Text = System.DateTime.Now.ToLongTimeString();
				}
				else
				{
					_presentationTotalTime=(System.DateTime.Now - _slideBeginTime);
					// The TimeSpan text has the form 01:02:03.4567890, so its first eight
					// characters give 01:02:03 for spans under a day.
					labelPresentationTime.Text = _presentationTotalTime.ToString().Substring(0,8);
				}
				
				if(!pirateIsBad)
				{
					if(end == strPirateIsBad.Length)
						end = 0;

					// Near the end the shown part shrinks: with 10 characters left, length is 10.
					if((strPirateIsBad.Length - end) < 25)
						length = (strPirateIsBad.Length - end);
					else
						length = 25;

					linkLabel1.Text = strPirateIsBad.Substring(end,length);

					end++;
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}

			return 0;
		}

		/// <summary>
		/// Builds slide thumbnails into the given list. A new temp subfolder named after the
		/// current tick count is created under the PPointer folder of the system temp path, every
		/// slide is exported there as a 160x120 JPEG, and each file that exists is then loaded. A
		/// slide whose export left no file is skipped, so the list can hold fewer images than there
		/// are slides, which MainForm_Activated takes as a reason to rebuild.
		/// </summary>
		private int _InitSlidesImages(ImageList inImageList)
		{
			try
			{
				string sSubDir = "PPointer\\";
				string sAbsTmpDir = System.IO.Path.GetTempPath()+sSubDir;
				System.IO.DirectoryInfo dTmpDir = new System.IO.DirectoryInfo(sAbsTmpDir);
				System.IO.DirectoryInfo subDir = null;
				
				try
				{
					//Check the temporary directory
					if(! dTmpDir.Exists )
						dTmpDir.Create();
					else if(bPowerPointerFirstStartUp)
					{
						//Been told to delete all the directories.
						foreach(System.IO.DirectoryInfo aSubDir in dTmpDir.GetDirectories())
						{
							aSubDir.Delete(true);
						}
					}

					// The tick count gives each build a new folder, so files from an earlier build
					// are not picked up.
					subDir = dTmpDir.CreateSubdirectory(System.DateTime.Now.Ticks.ToString());

					//Get Absolute Directory Path
					if(subDir != null)
					{
						// DirectoryInfo.ToString may return a relative name. A rooted path is
						// taken as it is; otherwise the name is appended to the parent
						// directory.
						if(System.IO.Path.IsPathRooted(subDir.ToString()))
						{
							sAbsTmpDir = subDir.ToString();
						}
						else
						{
							sAbsTmpDir = dTmpDir.ToString() + subDir.ToString();
						}
					}
					else
						sAbsTmpDir = dTmpDir.ToString();
				}
				catch (System.IO.IOException e)
				{
					msgBox.MsgTextColor = Color.Red;
					msgBox.MsgString = e.Message;
					msgBox.Show(); 
					msgBox.PPMessageBox_ColorResume();
				}

				string sSlideFileName = "KISlide";
				string sSlideFileExt = ".jpg";
				string sAbsFileName = "";
				// Recorded so MainForm_Activated can tell whether a different presentation is now
				// showing.
				strPreviousPresentationName = ppWindow.Presentation.Name;

				//Export all slides to temporary files andput those pictures into the 
				//image list.

				for(int i = 1; i <= ppWindow.Presentation.Slides.Count; i++)
				{
					// Files are named KISlide1.jpg, KISlide2.jpg and so on, matching the 1-based
					// slide indexes used by both loops.
					sAbsFileName = sAbsTmpDir+"\\"+sSlideFileName+i+sSlideFileExt;
					ppWindow.Presentation.Slides[i].Export(sAbsFileName,sSlideFileExt,160,120);
				}
				
				for(int i = 1; i <= ppWindow.Presentation.Slides.Count; i++)
				{
					sAbsFileName = sAbsTmpDir+"\\"+sSlideFileName+i+sSlideFileExt;
					if(System.IO.File.Exists(sAbsFileName))
					{
						// Image.FromFile keeps the file open while the image lives, so the list
						// gets a copy and the image from the file is released.
						using(System.Drawing.Image slideImage = System.Drawing.Image.FromFile(sAbsFileName))
						{
							inImageList.Images.Add(new System.Drawing.Bitmap(slideImage));
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		
			return 0;
		}

		#endregion

		#region Other Funcitons
		/// <summary>
		/// Sets the hover help for each control; the hotkeys named here are the ones
		/// HotKeyProcesser handles.
		/// </summary>
		private int _InitToolTips()
		{
			toolTipMain.SetToolTip(linkLabel1 , "Click to visit www.lorbevan.example");

			toolTipMain.SetToolTip(buttonFeltTipPen , "Activate the pen (CTRL+P)");
			toolTipMain.SetToolTip(buttonFeltTipPenColor , "Choose a pen with different color");

			toolTipMain.SetToolTip(buttonEraser , "Activate the eraser (CTRL+E)");
			toolTipMain.SetToolTip(buttonEraseAll , "Erase all ink annotations in this slide");

			toolTipMain.SetToolTip(buttonArrow , "Change back to the arrow (CTRL+A)");

			toolTipMain.SetToolTip(buttonTextComment , "Add a comment to this slide (CTRL+C)");

			toolTipMain.SetToolTip(buttonAmplifier , 
				"Activate the magnifying glass.Right-click to change back. (CTRL+M)");
			
			toolTipMain.SetToolTip(buttonDeskTop , "Show the task bar (CTRL+T)");

			toolTipMain.SetToolTip(buttonGoToSlides , "Jump to another slide (CTRL+J)");

			toolTipMain.SetToolTip(buttonOptions , "Open the Option dialog (CTRL+O)");

			toolTipMain.SetToolTip(buttonOpacitySlider , "Move the button to change the opacity of this window");

			toolTipMain.SetToolTip(buttonNail , "Nail-down/ Auto-hide the window");

			toolTipMain.SetToolTip(buttonClose , "Close");
			
			toolTipMain.SetToolTip(labelPresentationTime , "Display the clock/timer for the presentation");

			toolTipMain.ShowAlways = true;

			return 0;
		}

		/// <summary>
		/// Loads every stored setting, clamps each into its range and writes a default for any
		/// missing key. A value that fails to parse falls back to its default without being
		/// rewritten. Without Data3, pirateIsBad stays false.
		/// </summary>
		int _QueryRegKeys()
		{
			try
			{
				if(_regManager.KIIsKeyExist("Data3"))	//Activation Key
				{
					pirateIsBad = true;
				}
				else
				{
					pirateIsBad = false;
				}
				
				
				
				try
				{
					// When Session10 is missing, this run uses a count of 20 and the key is
					// created as 1. An existing value is clamped to 10..50, then incremented and
					// saved: 7 becomes 11, and 60 becomes 51.
					_UserUseTimes = 20;
					if(_regManager.KIIsKeyExist("Session10"))	//User count of use
					{
						_UserUseTimes = System.Convert.ToUInt32(_regManager.KIReadKey("Session10"));
						if(_UserUseTimes >= 51)
							_UserUseTimes = 50;
						if(_UserUseTimes <= 10)
							_UserUseTimes = 10;
						_UserUseTimes++;
						_regManager.KIWriteKey("Session10" , _UserUseTimes.ToString());
					}
					else
					{
						_regManager.KIWriteKey("Session10" , "1");
					}
				}
				catch
				{
					_regManager.KIWriteKey("Session10" , "50");
				}
				if(_regManager.KIIsKeyExist("Data1"))
				{
					try
					{
						// Stored as a percent: 65 gives 0.65, 5 is raised to 0.2 and 150 is
						// lowered to 1.
						_FormOpacity = Convert.ToDouble(_regManager.KIReadKey("Data1"))/100.0;
						if(_FormOpacity > 1)
							_FormOpacity = 1;
						if(_FormOpacity < 0.2)
							_FormOpacity = 0.2;
					}
					catch
					{
						_FormOpacity = 1;
					}
					
				}
				else
				{
					_regManager.KIWriteKey("Data1","100");
					_FormOpacity = 1;
				}

				if(_regManager.KIIsKeyExist("Data2"))
				{
					try
					{
						string autoHideCheck = _regManager.KIReadKey("Data2");
						// Only the exact text true turns auto-hide on.
						if(autoHideCheck.CompareTo("true") == 0)
						{
							_IsWindowAutoHide = true;
						}
						else
						{
							_IsWindowAutoHide = false;
						}

					}
					catch
					{
						_IsWindowAutoHide = false;
					}
				}
				else
				{
					_regManager.KIWriteKey("Data2","false");
					_IsWindowAutoHide = false;
				}

				// Magnifier size and coefficient follow the same pattern: clamped to 100..500 and
				// 2..5, with defaults 200 and 2.
				if(_regManager.KIIsKeyExist("GData1"))
				{
					try
					{
						_AmplifierSize = Convert.ToUInt32(_regManager.KIReadKey("GData1"));
						if(_AmplifierSize > 500)
							_AmplifierSize = 500;
						if(_AmplifierSize < 100)
							_AmplifierSize = 100;
					}
					catch
					{
						_AmplifierSize = 200;
					}
				}
				else
				{
					_regManager.KIWriteKey("GData1","200");
					_AmplifierSize = 200;
				}

				if(_regManager.KIIsKeyExist("GData2"))
				{
					try
					{
						_AmplifierCoff = Convert.ToUInt32(_regManager.KIReadKey("GData2"));
						if(_AmplifierCoff > 5)
							_AmplifierCoff = 5;
						if(_AmplifierCoff < 2)
							_AmplifierCoff = 2;
					}
					catch
					{
						_AmplifierCoff = 2;
					}
				}
				else
				{
					_regManager.KIWriteKey("GData2","2");
					_AmplifierCoff = 2;
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}

			return 0;
		}

		/// <summary>
		/// Applies the loaded or updated settings: opacity and slider position, auto-hide, and the
		/// magnifier. Called at load after _QueryRegKeys and after each options update.
		/// </summary>
		int _UpdateSettings()
		{
			try
			{
				Opacity = _FormOpacity;

				// Maps opacity to the slider's Left as the mouse handlers read it back. Below 0.2
				// it uses Left = 100*op - 10, so 0.15 gives 5. Otherwise it uses Left = 100*op -
				// 25, so 0.5 gives 25 and 1.0 gives 75; the handlers read no Left as 0.2..0.34, so
				// those take Left 10, which reads 0.35.
				if(Opacity < 0.2)
				{
					buttonOpacitySlider.Left=(int)(100.0*Opacity-10);
				}
				else
				{
					buttonOpacitySlider.Left=Math.Max(10,(int)(100.0*Opacity-25));
				}

				// Auto-hide parks the window at once with a 2-pixel strip showing, marks it hidden
				// and arms the timer the same way buttonNail_Click does.
				if(_IsWindowAutoHide)
				{
					this.Top=-this.Height+2;
					
					HidenWindow = true;

					SpinWindow=true;
	
					if(SpinWindow)
					{
						buttonNail.Image = imageListSpin.Images[1];
						SpinWindow=false;
						timerSpinWindow.Enabled = true;
						timerSpinWindow.Interval = 30000;
						timerSpinWindow.Start();
					}
				}

				// InitAmplifier is only called again while no call has succeeded yet.
				if(_AmplifierInited)
				{
					UpdateAmplifierSettings(_AmplifierSize,_AmplifierCoff,true,true,true);
				}
				else
				{
					_AmplifierInited = InitAmplifier(_AmplifierSize, _AmplifierCoff, true, true, true);
				}

			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
			return 0;
		}
		
		/// <summary>
		/// License recheck: the copy counts as activated only when Data3, Data4 and Data5 all exist
		/// and the stored name and key pass the check-only path of
		/// optionDialog_OnPowerPointerActivation. The result replaces pirateIsBad, so a removed or
		/// altered key turns the ticker and notice back on.
		/// </summary>
		int _CheckUserLicense()
		{
			try
			{
				bool IsPirateGood = false;
				if(_regManager.KIIsKeyExist("Data3") && 
					_regManager.KIIsKeyExist("Data4") && _regManager.KIIsKeyExist("Data5"))
				{
					string userName, activationKey;

					userName = _regManager.KIReadKey("Data4");
					activationKey = _regManager.KIReadKey("Data5");

					if(optionDialog_OnPowerPointerActivation(userName,activationKey,true))
					{
						IsPirateGood = true;
					}
				}
				pirateIsBad = IsPirateGood;
				
				if(!pirateIsBad)	//Nag ! Need Purchasing !
				{
					msgBox.MsgTextColor = Color.Red;
					msgBox.MsgString = "You are using a unlicensed copy of PowerPointer. \r\n\t\t\t\t\t" +
						"It's illegal to use it after trial peroid expired. \r\n\t\t\t\t\t" +
						"If you'd like to get a legal license, please visit www.lorbevan.example for purchasing infomation. ";
					msgBox.Location = new System.Drawing.Point(320,240);
					msgBox.Show();
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
			return 0;
		}
		#endregion

		/// <summary>
		/// Slider drag: MouseDown records the cursor's screen X and shows the pressed image,
		/// MouseMove applies the movement since the previous event, and MouseUp restores the image
		/// and gives focus back to the show.
		/// </summary>
		private void buttonOpacitySlider_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				mouseDownOnOpacitySlider = true;
				mouse_posOnOpacitySlider.X = Control.MousePosition.X;
				mouse_posOnOpacitySlider.Y = Control.MousePosition.Y;
				buttonOpacitySlider.BackgroundImage = imageListUpDown.Images[1];
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}
		private void buttonOpacitySlider_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				mouseDownOnOpacitySlider = false;
				buttonOpacitySlider.BackgroundImage = imageListUpDown.Images[0];
				ppWindow.Activate();
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}
		private void buttonOpacitySlider_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				int mouseMoved;
				mouseMoved = Control.MousePosition.X - mouse_posOnOpacitySlider.X ;
				// Stored every move, so mouseMoved is a per-event delta rather than a distance
				// from the MouseDown point.
				mouse_posOnOpacitySlider.X = Control.MousePosition.X;

				// Moves only while the slider stays inside panel3: to the right until Right plus a
				// quarter of its width reaches the panel width, to the left down to Left 0.
				if((mouseMoved > 0 && buttonOpacitySlider.Right + buttonOpacitySlider.Width*0.25<panel3.Width) || 
					(mouseMoved < 0 && buttonOpacitySlider.Left >= 0))
				{
					// With the designer sizes (panel 90 wide, slider 13 wide), a move to the right
					// is allowed only while Right stays below 86.75, that is, while Left is at
					// most 73.
					if(mouseDownOnOpacitySlider)
					{
						// Left is never set below 0. The opacity then follows the Left mapping:
						// Left 5 gives 0.15 and Left 40 gives 0.65.
						buttonOpacitySlider.Location = new System.Drawing.Point(
							Math.Max(0, buttonOpacitySlider.Location.X+mouseMoved),buttonOpacitySlider.Location.Y);

						buttonOpacitySlider.Update();

						if(buttonOpacitySlider.Left <10)
						{
							Opacity = (buttonOpacitySlider.Left+10)/100.0;
						}
						else
						{
							Opacity = (buttonOpacitySlider.Left+25)/100.0;
						}
						_FormOpacity = Opacity;
						// The popups take the same opacity; the options dialog gets it when it is
						// opened.
						penColorForm.Opacity = _FormOpacity;
						slidePicker.Opacity = _FormOpacity;
						userCommenter.Opacity = _FormOpacity;
					}
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Clicking the track jumps the slider toward the click. mouseMoved is the cursor's screen
		/// X minus the form, panel and slider left edges: with form Left 100, panel Left 306,
		/// slider Left 40 and the cursor at 470, it is 24, so the slider moves to 64 and opacity
		/// becomes 0.89. The target is capped at the panel width minus 1.25 slider widths, which is
		/// 73 with the designer sizes.
		/// </summary>
		private void panel3_Click(object sender, System.EventArgs e)
		{
			try
			{
				int mouseMoved;
				mouseMoved = Control.MousePosition.X - Left 
					- panel3.Left - buttonOpacitySlider.Left ;

				mouse_posOnOpacitySlider.X = Control.MousePosition.X;

				if((mouseMoved > 0 && buttonOpacitySlider.Right + buttonOpacitySlider.Width*0.25<panel3.Width) || 
					(mouseMoved < 0 && buttonOpacitySlider.Left >= 0))
				{
					int newLoc;
					newLoc = 0;

					if(buttonOpacitySlider.Location.X+mouseMoved > panel3.Width-buttonOpacitySlider.Width*1.25)
					{
						newLoc = (int)(panel3.Width-buttonOpacitySlider.Width*1.25);
					}
					else
					{
						newLoc = buttonOpacitySlider.Location.X+mouseMoved;
					}

					buttonOpacitySlider.Location = new System.Drawing.Point(
						newLoc , buttonOpacitySlider.Location.Y);

					buttonOpacitySlider.Update();

					if(buttonOpacitySlider.Left <10)
					{
						Opacity = (buttonOpacitySlider.Left+10)/100.0;
					}
					else
					{
						Opacity = (buttonOpacitySlider.Left+25)/100.0;
					}
					_FormOpacity = Opacity;
					penColorForm.Opacity = _FormOpacity;
					slidePicker.Opacity = _FormOpacity;
					userCommenter.Opacity = _FormOpacity;
				}

				ppWindow.Activate();
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Every second this refreshes the label and ticker, then may recheck the license. rest is
		/// 1025 minus 20 times the launch count, and a random draw in 0..1024 triggers the check
		/// when it divides by rest. With count 20, rest is 625 and two draws (0 and 625) trigger
		/// it; with count 51, rest is 5 and one draw in five does.
		/// </summary>
		private void timerMain_Tick(object sender, System.EventArgs e)
		{
			_UpdateTimerLabel();

			//Calculate the time to recheck the registation information
			uint rest;
			rest = 1025-_UserUseTimes*20;

			Random rd = new Random(System.DateTime.Now.Millisecond);
			int toCheck = rd.Next(0 , 1025);

			if(toCheck % (long)rest == 0)
				_CheckUserLicense();
		}

		/// <summary>
		/// Switches the label between clock and elapsed time; the text changes on the next
		/// one-second tick. Elapsed time keeps counting from _slideBeginTime and is not reset by
		/// this toggle.
		/// </summary>
		private void labelPresentationTime_Click(object sender, System.EventArgs e)
		{
			if(_showCurrentTime)
			{
				//by defalt current time
				//reset to display presentation total time
				labelPresentationTime.ForeColor = Color.Green;
				_showCurrentTime = false;
			}
			else
			{
				labelPresentationTime.ForeColor = Color.Brown;
				_showCurrentTime = true;
			}
			ppWindow.Activate();
		}

		/// <summary>
		/// Sets the show's pointer to the arrow first, then starts the magnifier only if it was
		/// initialized.
		/// </summary>
		private void buttonAmplifier_Click(object sender, System.EventArgs e)
		{
			try
			{
				_ActivateArrow(ref ppWindow);

				//Let the amplifier show up
				if(_AmplifierInited)
				{
					ActivateAmplifier();
					ppWindow.Activate();
				}
			}
			catch(System.Exception ex)
			{
				msgBox.MsgTextColor = Color.Red;
				msgBox.MsgString = ex.Message;
				msgBox.PersistentMessage = true;
				msgBox.Show(); 
				msgBox.PPMessageBox_ColorResume();
			}
		}

		/// <summary>
		/// Releases the native magnifier when the form closes.
		/// </summary>
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			UninitAmplifier();
		}

		
	}
}
