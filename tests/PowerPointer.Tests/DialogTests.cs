/*
 * Drives the message box, the options dialog and the activation path of a running add-in through
 * the Show helper, which reaches members by name. The first two tests compare a normal notice with
 * an error notice, both in colour and in how long each stays up. The third round-trips settings
 * through the dialog, the stored values and a second start. The last feeds a bad key and checks
 * that nothing is recorded.
 */
using System.Drawing;
using System.Windows.Forms;
using Extensibility;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace PowerPointer.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// The ref argument needs a variable, hence the null local. Putting show.Window back
		/// afterwards lets the rest of the test use the pen and other buttons normally.
		/// </summary>
		static void CauseAnError(Show show)
		{
			// Without a show window the pen fails, and the toolbar reports the error.
			PowerPoint.SlideShowWindow none = null;
			show.Toolbar.SetPowerPointWindow(ref none);
			show.Call("buttonFeltTipPen_Click");
			show.Toolbar.SetPowerPointWindow(ref show.Window);
		}

		[Fact]
		public void AfterAnErrorTheNextNoticeComesInTheDefaultColour()
		{
			using (Show show = new Show("One"))
			{
				// The label is fetched once, before the error, so both checks see the same
				// control's colour and text change in place.
				Label text = Show.Get<Label>(show.Get<PPMessageBox>("msgBox"), "labelMessage");
				CauseAnError(show);
				Assert.Equal(Color.Red, text.ForeColor);

				// An empty UserComment is enough to make the add-in post its success notice, and
				// that notice must reset the red colour the error left.
				show.Call("updateUserComment", new UserComment());
				Assert.Equal("Comment added succussfully.", text.Text);
				Assert.Equal(SystemColors.ControlText, text.ForeColor);
			}
		}

		[Fact]
		public void NoticeHidesItselfAndAnErrorStays()
		{
			using (Show show = new Show("One"))
			{
				PPMessageBox box = show.Get<PPMessageBox>("msgBox");
				show.Call("updateUserComment", new UserComment());
				Assert.True(box.Visible);
				// After the same 3500 wait the success notice is gone but the error notice is
				// still up, so an error needs the close button.
				Show.Pump(3500);
				Assert.False(box.Visible);

				CauseAnError(show);
				Show.Pump(3500);
				Assert.True(box.Visible);
				Show.Call(box, "buttonClose_Click");
				Assert.False(box.Visible);
			}
		}

		[Fact]
		public void OptionsAreCheckedStoredAppliedAndReadAtTheNextStart()
		{
			// Settings are cleared so the first opening shows the defaults: 100 percent opacity
			// and a glass size of 200.
			Show.ClearSettings();
			using (Show show = new Show("11.0", ext_ConnectMode.ext_cm_Startup, "One"))
			{
				Options options = show.Get<Options>("optionDialog");
				show.Call("buttonOptions_Click");
				Assert.True(options.Visible);
				Assert.Equal(100, options.DefaultOpacity);
				Assert.Equal(200u, options.MagnifyGlassSize);
				options.DefaultOpacity = 60;
				options.AutoHidePowerPointer = true;
				options.MagnifyGlassSize = 300;
				options.MagnifyGlassCoefficient = 4;
				// After OK the four values are stored as text, and opacity 60 becomes a toolbar
				// Opacity of 0.6. Auto-hide pulls the toolbar up until only its bottom 2 pixels
				// stay on screen, which gives Top = 2 - Height.
				Show.Call(options, "buttonOK_Click");

				Assert.False(options.Visible);
				Assert.Equal("Your options have been updated successfully!", show.Message);
				Assert.Equal(new string[] { "60", "true", "300", "4" },
					new string[] { Show.Stored("Data1"), Show.Stored("Data2"), Show.Stored("GData1"), Show.Stored("GData2") });
				Assert.Equal(0.6, show.Toolbar.Opacity, 2);
				Assert.Equal(2 - show.Toolbar.Height, show.Toolbar.Top);

				show.Call("buttonOptions_Click");
				Assert.Equal(60, options.DefaultOpacity);
				// Opacity 10 is refused while coefficient 5 from the same click is kept, so each
				// value is checked on its own. The old 60 stays both stored and applied.
				options.DefaultOpacity = 10;
				options.MagnifyGlassCoefficient = 5;
				Show.Call(options, "buttonOK_Click");
				Assert.Equal("60", Show.Stored("Data1"));
				Assert.Equal("5", Show.Stored("GData2"));
				Assert.Equal(0.6, show.Toolbar.Opacity, 2);

				show.Call("buttonOptions_Click");
				options.DefaultOpacity = 30;
				// Cancel stores nothing, so 30 never reaches Data1.
				Show.Call(options, "buttonCancel_Click");
				Assert.False(options.Visible);
				Assert.Equal("60", Show.Stored("Data1"));
			}
			// A fresh start with no clearing reads back what the first session stored, auto-hide
			// included.
			using (Show show = new Show("11.0", ext_ConnectMode.ext_cm_Startup, "One"))
			{
				Assert.Equal(0.6, show.Toolbar.Opacity, 2);
				Assert.Equal(300u, show.Get<uint>("_AmplifierSize"));
				Assert.Equal(5u, show.Get<uint>("_AmplifierCoff"));
				Assert.Equal(2 - show.Toolbar.Height, show.Toolbar.Top);
			}
		}

		[Fact]
		public void WrongKeyIsRefusedAndNothingIsWritten()
		{
			using (Show show = new Show("One"))
			{
				Options options = show.Get<Options>("optionDialog");
				show.Call("buttonOptions_Click");
				Assert.False(options.PowerPointerRegistered);
				// An empty name with a made-up key. The failure comes through the add-in's
				// message, the dialog keeps its unregistered state and text, and none of Data3,
				// Data4 or Data5 is created.
				Show.Get<TextBox>(options, "textBoxUserName").Text = "";
				Show.Get<TextBox>(options, "textBoxActivationKey").Text = "not a key";
				Show.Call(options, "buttonActivate_Click");

				Assert.StartsWith("Activation Failed", show.Message);
				Assert.False(options.PowerPointerRegistered);
				Assert.Equal("This copy is not registered.", Show.Get<Label>(options, "labelRegistration").Text);
				Assert.Null(Show.Stored("Data3"));
				Assert.Null(Show.Stored("Data4"));
				Assert.Null(Show.Stored("Data5"));
			}
		}
	}
}
