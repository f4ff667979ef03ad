// Stand-in for PowerPoint's slide show window: a real window that shows the running show (the
// slide's title, n of N, the pointer and its colour, the slide's comments, the last command it
// received). Arrow keys and Page Up/Down change slides, Esc ends the show, and once it has ended
// F5 starts a new one. Messages posted to its handle through the user32 stand-in reach it here.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
	public class SlideShowWindow : Form
	{
		private const int WM_COMMAND = 0x111;
		private const int ID_ERASEALL = 65937;
		private const int ID_SHOWTASKBAR = 65978;

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void MessageReceiver(IntPtr hWnd, int msg, int wParam, int lParam);

		// Not a user32 call: the stand-in's way for a window to receive what is posted to it.
		[DllImport("user32.dll")]
		private static extern int RegisterWindow(IntPtr hWnd, MessageReceiver receiver);

		private MessageReceiver receiver;

		public SlideShowWindow(Application application, Presentation presentation)
		{
			Application = application;
			Presentation = presentation;
			Status = "";
			receiver = new MessageReceiver(Receive);
			Text = "Slide Show - " + presentation.Name;
			BackColor = Color.White;
			ClientSize = new Size(800, 600);
			StartPosition = FormStartPosition.Manual;
			Location = new Point(0, 0);
		}

		public Application Application { get; private set; }

		public Presentation Presentation { get; private set; }

		public SlideShowView View { get; private set; }

		public bool Running { get; private set; }

		/// <summary>
		/// The last command that the window received, as it shows it.
		/// </summary>
		public string Status { get; private set; }

		public int HWND
		{
			get { return Handle.ToInt32(); }
		}

		public new void Activate()
		{
			base.Activate();
			Invalidate();
		}

		public void BeginShow()
		{
			View = new SlideShowView(this);
			Running = true;
			Status = "";
			Console.WriteLine("slide show begins: {0}, {1} slides", Presentation.Name, Presentation.Slides.Count);
			Invalidate();
			Application.RaiseEvent(2011, this);
		}

		public void EndShow()
		{
			if (!Running)
			{
				return;
			}
			Running = false;
			Console.WriteLine("slide show ends");
			Invalidate();
			Application.RaiseEvent(2014, Presentation);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			RegisterWindow(Handle, receiver);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			RegisterWindow(Handle, null);
			base.OnHandleDestroyed(e);
		}

		// PostMessage calls this at once; the message is queued to the window, as Windows does.
		private void Receive(IntPtr hWnd, int msg, int wParam, int lParam)
		{
			BeginInvoke(new MethodInvoker(delegate { OnCommand(msg, wParam); }));
		}

		private void OnCommand(int msg, int id)
		{
			if (msg != WM_COMMAND)
			{
				return;
			}
			if (id == ID_ERASEALL)
			{
				Status = "All ink erased";
			}
			else if (id == ID_SHOWTASKBAR)
			{
				Status = "Task bar shown";
			}
			else
			{
				Status = "Command " + id;
			}
			Console.WriteLine("command: {0}", Status);
			Invalidate();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (Running)
			{
				switch (keyData)
				{
					case Keys.Escape:
						EndShow();
						return true;
					case Keys.Left:
					case Keys.Up:
					case Keys.PageUp:
						Step(-1);
						return true;
					case Keys.Right:
					case Keys.Down:
					case Keys.PageDown:
						Step(1);
						return true;
				}
			}
			else if (keyData == Keys.F5)
			{
				BeginShow();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void Step(int by)
		{
			int to = View.CurrentShowPosition + by;
			if (to >= 1 && to <= Presentation.Slides.Count)
			{
				View.GotoSlide(to, MsoTriState.msoTrue);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics graphics = e.Graphics;
			if (!Running)
			{
				graphics.DrawString("The slide show has ended. Press F5 to start it again.", Font, Brushes.Black, 20, 80);
				return;
			}
			Slide slide = Presentation.Slides[View.CurrentShowPosition];
			using (Font titleFont = new Font(FontFamily.GenericSansSerif, 28))
			{
				graphics.DrawString(slide.Title, titleFont, Brushes.Black, 20, 80);
			}
			Color pointerColor = ColorTranslator.FromOle(View.PointerColor.RGB);
			string pointer = View.PointerType.ToString().Replace("ppSlideShowPointer", "");
			string text = "Slide " + slide.SlideIndex + " of " + Presentation.Slides.Count + "\n"
				+ "Pointer: " + pointer + ", colour " + pointerColor.R + "," + pointerColor.G + "," + pointerColor.B + "\n"
				+ Status + "\n";
			for (int i = 1; i <= slide.Comments.Count; i++)
			{
				Comment comment = slide.Comments[i];
				text += "\nComment " + i + " at (" + comment.Left + ", " + comment.Top + ") by " + comment.Author + ": " + comment.Text;
			}
			graphics.DrawString(text, Font, Brushes.Black, 20, 160);
			using (Brush swatch = new SolidBrush(pointerColor))
			{
				graphics.FillRectangle(swatch, 760, 560, 24, 24);
			}
		}
	}
}
