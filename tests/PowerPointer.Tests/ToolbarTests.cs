/*
 * Exercises each toolbar control against a running show through the Show helper, then reads the
 * effect back from the show window's view, the pop-up forms or the toolbar itself. The pen,
 * colour, eraser and arrow tests check PointerType and PointerColor, and the comment tests check
 * the slide's Comments. The slider, nail and title bar tests move the real pointer with
 * Cursor.Position before calling the handlers. The last test follows the scrolling title and the
 * notice for an unlicensed copy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace PowerPointer.Tests
{
	public class ToolbarTests
	{
		static Color PointerColour(Show show)
		{
			// PointerColor.RGB is an OLE colour, so it goes through ColorTranslator.FromOle.
			// Callers compare ToArgb values because Color equality also compares names, and the
			// named Color.Red differs from an equal unnamed colour.
			return Color.FromArgb(ColorTranslator.FromOle(show.Window.View.PointerColor.RGB).ToArgb());
		}

		[Fact]
		public void PenStartsInRed()
		{
			using (Show show = new Show("One", "Two"))
			{
				show.Call("buttonFeltTipPen_Click");
				Assert.Equal(PpSlideShowPointerType.ppSlideShowPointerPen, show.Window.View.PointerType);
				Assert.Equal(Color.Red.ToArgb(), PointerColour(show).ToArgb());
			}
		}

		[Fact]
		public void HotKeysWithoutCtrlDoNothing()
		{
			using (Show show = new Show("One"))
			{
				// A key message carrying only the E key and no window handle. The hook must leave
				// the pointer on the auto arrow.
				Message key = Message.Create(IntPtr.Zero, 0x100, (IntPtr)Keys.E, IntPtr.Zero);
				show.Toolbar._gHook.PreFilterMessage(ref key);
				Assert.Equal(PpSlideShowPointerType.ppSlideShowPointerAutoArrow, show.Window.View.PointerType);
			}
		}

		[Fact]
		public void SwatchSetsThePenAndIsMarkedNextTime()
		{
			using (Show show = new Show("One"))
			{
				PenColor colours = show.Get<PenColor>("penColorForm");
				PictureBox marker = Show.Get<PictureBox>(colours, "pictureBoxIndexer");
				// The marker is a child of the form while the swatch labels sit in panel1, so its
				// expected Top is the panel's Top plus the label's Top.
				int panelTop = Show.Get<Panel>(colours, "panel1").Top;

				// On first opening the marker sits on red, the pen's starting colour.
				show.Call("buttonFeltTipPenColor_Click");
				Show.Call(colours, "PenColor_Activated");
				Assert.True(colours.Visible);
				Assert.Equal(panelTop + Show.Get<Label>(colours, "labelRed").Top, marker.Top);

				// Choosing blue closes the picker, switches to the pen in blue and paints the
				// colour button blue, and the next opening marks blue.
				Show.Call(colours, "labelBlue_Click");
				Assert.False(colours.Visible);
				Assert.Equal(PpSlideShowPointerType.ppSlideShowPointerPen, show.Window.View.PointerType);
				Assert.Equal(Color.Blue.ToArgb(), PointerColour(show).ToArgb());
				Assert.Equal(Color.Blue, show.Get<Button>("buttonFeltTipPenColor").BackColor);

				show.Call("buttonFeltTipPenColor_Click");
				Show.Call(colours, "PenColor_Activated");
				Assert.Equal(panelTop + Show.Get<Label>(colours, "labelBlue").Top, marker.Top);
				// Cancel only hides, and the pen stays blue.
				Show.Call(colours, "buttonCancel_Click");
				Assert.False(colours.Visible);
				Assert.Equal(Color.Blue.ToArgb(), PointerColour(show).ToArgb());
			}
		}

		[Fact]
		public void EraserAndArrowChangeThePointer()
		{
			using (Show show = new Show("One"))
			{
				show.Call("buttonEraser_Click");
				Assert.Equal(PpSlideShowPointerType.ppSlideShowPointerEraser, show.Window.View.PointerType);
				show.Call("buttonArrow_Click");
				Assert.Equal(PpSlideShowPointerType.ppSlideShowPointerAutoArrow, show.Window.View.PointerType);
			}
		}

		[Fact]
		public void EraseAllAndTaskBarArePostedToTheShowWindow()
		{
			using (Show show = new Show("One"))
			{
				// These two leave no pointer state to read, so the test reads show.Window.Status
				// after each.
				show.Call("buttonEraseAll_Click");
				Assert.Equal("All ink erased", show.Window.Status);
				show.Call("buttonDeskTop_Click");
				Assert.Equal("Task bar shown", show.Window.Status);
			}
		}

		[Fact]
		public void CommentsGoToTheCurrentSlideEachBelowTheLast()
		{
			using (Show show = new Show("One", "Two"))
			{
				// Comments go to the slide the show is on, here slide 2. The label counts the note
				// about to be added: Note:1 before the first, Note:2 after it.
				show.Window.View.GotoSlide(2, MsoTriState.msoTrue);
				UserCommenter commenter = show.Get<UserCommenter>("userCommenter");
				RichTextBox text = Show.Get<RichTextBox>(commenter, "richTextBoxComment");
				Comments comments = show.Window.Presentation.Slides[2].Comments;

				show.Call("buttonTextComment_Click");
				Show.Call(commenter, "UserCommenter_Activated");
				Assert.Equal("Note:1 of Slide:2", Show.Get<Label>(commenter, "labelNotes").Text);
				text.Text = "First";
				Show.Call(commenter, "buttonClose_Click");
				Assert.Equal("Comment added succussfully.", show.Message);

				show.Call("buttonTextComment_Click");
				Show.Call(commenter, "UserCommenter_Activated");
				Assert.Equal("Note:2 of Slide:2", Show.Get<Label>(commenter, "labelNotes").Text);
				// The text box is emptied after each comment, and Ctrl+Enter in it adds a comment
				// just as the close button does.
				Assert.Equal("", text.Text);
				text.Text = "Second";
				Show.Call(commenter, "richTextBoxComment_KeyDown", text, new KeyEventArgs(Keys.Enter | Keys.Control));

				Assert.Equal(2, comments.Count);
				Assert.Equal("Second", comments[2].Text);
				// Each new comment sits 10 units right of and below the one before.
				Assert.Equal(comments[1].Left + 10, comments[2].Left);
				Assert.Equal(comments[1].Top + 10, comments[2].Top);
				Assert.Equal(0, show.Window.Presentation.Slides[1].Comments.Count);
			}
		}

		[Fact]
		public void CancelOrEscAddsNoComment()
		{
			using (Show show = new Show("One"))
			{
				UserCommenter commenter = show.Get<UserCommenter>("userCommenter");
				RichTextBox text = Show.Get<RichTextBox>(commenter, "richTextBoxComment");

				show.Call("buttonTextComment_Click");
				text.Text = "Not this";
				// Cancel and Esc add nothing, and after Esc the commenter is hidden.
				Show.Call(commenter, "buttonCancel_Click");
				show.Call("buttonTextComment_Click");
				Show.Call(commenter, "richTextBoxComment_KeyDown", text, new KeyEventArgs(Keys.Escape));

				Assert.False(commenter.Visible);
				Assert.Equal(0, show.Window.Presentation.Slides[1].Comments.Count);
			}
		}

		[Fact]
		public void MagnifierTurnsThePointerToTheArrow()
		{
			using (Show show = new Show("One"))
			{
				show.Call("buttonFeltTipPen_Click");
				// Turning on the magnifier after the pen puts the show pointer back to the auto
				// arrow and sets _AmplifierInited.
				show.Call("buttonAmplifier_Click");
				Assert.Equal(PpSlideShowPointerType.ppSlideShowPointerAutoArrow, show.Window.View.PointerType);
				Assert.True(show.Get<bool>("_AmplifierInited"));
			}
		}

		[Fact]
		public void ClockSwitchesToTheShowsTimeAndBack()
		{
			using (Show show = new Show("One"))
			{
				Label clock = show.Get<Label>("labelPresentationTime");
				show.Call("_UpdateTimerLabel");
				// By default the label shows the time of day, checked to within 2 seconds of now.
				Assert.InRange((DateTime.Now - DateTime.Parse(clock.Text)).TotalSeconds, -2, 2);

				// The first click switches to elapsed show time in 00:00:ss form, still under a
				// minute here, and the second click switches back.
				show.Call("labelPresentationTime_Click");
				show.Call("_UpdateTimerLabel");
				Assert.Matches(@"^00:00:\d\d$", clock.Text);

				show.Call("labelPresentationTime_Click");
				show.Call("_UpdateTimerLabel");
				Assert.InRange((DateTime.Now - DateTime.Parse(clock.Text)).TotalSeconds, -2, 2);
			}
		}

		[Fact]
		public void SliderSetsTheOpacityOfTheToolbarAndItsPopups()
		{
			using (Show show = new Show("One"))
			{
				Panel track = show.Get<Panel>("panel3");
				Button slider = show.Get<Button>("buttonOpacitySlider");
				// The slider starts at Left 75.
				Assert.Equal(75, slider.Left);

				// A click 40 pixels into the track moves the slider there. Left 40 gives opacity
				// 0.65, and later Left 5 gives 0.15 and Left 0 gives 0.1.
				Cursor.Position = new Point(show.Toolbar.Left + track.Left + 40, 5);
				show.Call("panel3_Click");
				Assert.Equal(40, slider.Left);
				Assert.Equal(0.65, show.Toolbar.Opacity, 2);

				// The handlers get null event args, so the 35-pixel move to the left is given only
				// through Cursor.Position. It leaves the slider at 5.
				show.Call("buttonOpacitySlider_MouseDown", slider, null);
				Cursor.Position = new Point(Cursor.Position.X - 35, 5);
				show.Call("buttonOpacitySlider_MouseMove", slider, null);
				show.Call("buttonOpacitySlider_MouseUp", slider, null);
				Assert.Equal(5, slider.Left);
				Assert.Equal(0.15, show.Toolbar.Opacity, 2);
				// The three pop-ups follow the toolbar's opacity.
				foreach (string popup in new string[] { "penColorForm", "slidePicker", "userCommenter" })
				{
					Assert.Equal(0.15, show.Get<Form>(popup).Opacity, 2);
				}

				// A quick drag past the left end stops the slider at the end of its track.
				show.Call("buttonOpacitySlider_MouseDown", slider, null);
				Cursor.Position = new Point(Cursor.Position.X - 30, 5);
				show.Call("buttonOpacitySlider_MouseMove", slider, null);
				Assert.Equal(0, slider.Left);
				Assert.Equal(0.1, show.Toolbar.Opacity, 2);
			}
		}

		[Fact]
		public void NailHidesTheToolbarUntilTheMouseComes()
		{
			using (Show show = new Show("One"))
			{
				Timer timer = show.Get<Timer>("timerSpinWindow");
				// The pointer is parked away from the toolbar at the top-left, so the nail's timer
				// can hide it.
				Cursor.Position = new Point(700, 500);
				show.Call("buttonNail_Click");
				Assert.True(timer.Enabled);
				// The nail starts timerSpinWindow at 30000 ms, and the test calls Tick directly
				// instead of waiting.
				Assert.Equal(30000, timer.Interval);

				// At most 100 ticks, so a toolbar that never hides fails the check instead of
				// looping forever. Hidden means Top = 2 - Height, a 2-pixel strip.
				for (int i = 0; i < 100 && !show.Get<bool>("HidenWindow"); i++)
				{
					show.Call("timerSpinWindow_Tick");
				}
				Assert.Equal(2 - show.Toolbar.Height, show.Toolbar.Top);

				// MouseEnter brings the toolbar back down, tick by tick, until Top is 0.
				show.Call("MainForm_MouseEnter");
				for (int i = 0; i < 100 && show.Toolbar.Top < 0; i++)
				{
					show.Call("timerSpinWindow_Tick");
				}
				Assert.Equal(0, show.Toolbar.Top);

				// A second click on the nail stops the timer.
				show.Call("buttonNail_Click");
				Assert.False(timer.Enabled);
			}
		}

		[Fact]
		public void TitleBarDragsClosesAndShowsWhetherActive()
		{
			using (Show show = new Show("One"))
			{
				PictureBox bar = show.Get<PictureBox>("pictureBox1");
				// Grabbed 10 by 5 into the bar and released with the pointer at 200, 100, the
				// toolbar moves to 190, 95: the pointer position minus the grab offset.
				show.Call("pictureBox1_MouseDown", bar, new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
				Cursor.Position = new Point(200, 100);
				show.Call("pictureBox1_MouseMove", bar, new MouseEventArgs(MouseButtons.Left, 0, 10, 5, 0));
				show.Call("pictureBox1_MouseUp", bar, new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
				Assert.Equal(new Point(190, 95), show.Toolbar.Location);

				show.Call("MainForm_Deactivate");
				// The bar image is redrawn on deactivation and on activation, and pixel (0, 0)
				// tells the two colours apart.
				Assert.Equal(Color.FromArgb(120, 140, 220).ToArgb(), ((Bitmap)bar.Image).GetPixel(0, 0).ToArgb());
				show.Call("MainForm_Activated");
				Assert.Equal(Color.FromArgb(0, 88, 233).ToArgb(), ((Bitmap)bar.Image).GetPixel(0, 0).ToArgb());

				// Close hides the toolbar.
				show.Call("buttonClose_Click");
				Assert.False(show.Toolbar.Visible);
			}
		}

		[Fact]
		public void UnlicensedCopyScrollsItsTitleAndIsNagged()
		{
			const string title = "LorbeVan Power Pointer (C) - Unlicensed Copy";
			using (Show show = new Show("One"))
			{
				LinkLabel link = show.Get<LinkLabel>("linkLabel1");
				// Each tick shows up to 25 characters of the title, starting at end modulo the
				// title length as read before the tick, and fewer near the end. Running length + 1
				// ticks takes the position past the end, so it wraps to 0.
				for (int i = 0; i <= title.Length; i++)
				{
					int start = show.Get<int>("end") % title.Length;
					show.Call("_UpdateTimerLabel");
					Assert.Equal(title.Substring(start, Math.Min(25, title.Length - start)), link.Text);
				}

				// The licence check posts its notice through the message box, shows it, and writes
				// no Data3.
				show.Call("_CheckUserLicense");
				Assert.Contains("unlicensed copy", show.Message);
				Assert.True(show.Get<PPMessageBox>("msgBox").Visible);
				Assert.Null(Show.Stored("Data3"));
			}
		}
	}
}
