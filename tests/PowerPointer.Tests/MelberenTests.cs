/*
 * Checks the hover feedback of the MELBEREN controls and the RegistryManager settings store on
 * their own, without a running show. Mouse calls the protected OnMouseEnter or OnMouseLeave
 * through reflection, so colours and borders can be read without moving the real pointer. The
 * exception is the second test, which needs the pointer over a shown label.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using MELBEREN;
using Xunit;

namespace PowerPointer.Tests
{
	public class MelberenTests
	{
		static void Mouse(Control control, string what)
		{
			// Instance and NonPublic are both needed to find a protected instance method by name.
			control.GetType().GetMethod(what, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void ControlsAnswerTheMouse()
		{
			// A new SensitiveButton with no colours set goes Orange on enter and ActiveCaption on
			// leave, so these are its defaults. The picture box behaves the same way.
			SensitiveButton button = new SensitiveButton();
			Mouse(button, "OnMouseEnter");
			Assert.Equal(Color.Orange, button.BackColor);
			Mouse(button, "OnMouseLeave");
			Assert.Equal(SystemColors.ActiveCaption, button.BackColor);

			SensitivePictureBox picture = new SensitivePictureBox();
			Mouse(picture, "OnMouseEnter");
			Assert.Equal(Color.Orange, picture.BackColor);
			Mouse(picture, "OnMouseLeave");
			Assert.Equal(SystemColors.ActiveCaption, picture.BackColor);

			SensitiveLabel label = new SensitiveLabel();
			// An active label returns to Brown rather than ActiveCaption on leave, so its active
			// state survives hovering; once IsLabelActive is cleared, a leave gives ActiveCaption.
			label.IsLabelActive = true;
			Mouse(label, "OnMouseEnter");
			Assert.Equal(Color.Orange, label.BackColor);
			Mouse(label, "OnMouseLeave");
			Assert.Equal(Color.Brown, label.BackColor);
			label.IsLabelActive = false;
			Mouse(label, "OnMouseLeave");
			Assert.Equal(SystemColors.ActiveCaption, label.BackColor);

			SlimLabel slim = new SlimLabel();
			Mouse(slim, "OnMouseEnter");
			Assert.Equal(BorderStyle.FixedSingle, slim.BorderStyle);
			Mouse(slim, "OnMouseLeave");
			Assert.Equal(BorderStyle.Fixed3D, slim.BorderStyle);
		}

		/// <summary>
		/// Under Mono a new border recreates the label's window, which raises a leave while the
		/// mouse is still on it: the hover border stays.
		/// </summary>
		[Fact]
		public void SlimLabelKeepsItsHoverBorderWhileTheMouseIsOnIt()
		{
			using (Form form = new Form())
			{
				SlimLabel slim = new SlimLabel();
				slim.Dock = DockStyle.Fill;
				form.Controls.Add(slim);
				form.FormBorderStyle = FormBorderStyle.None;
				form.StartPosition = FormStartPosition.Manual;
				// The borderless form is placed with the pointer 5 pixels inside its top-left
				// corner, and the docked label fills it, so the pointer really is on the label.
				// DoEvents lets the window appear before the calls.
				form.Location = new Point(Control.MousePosition.X - 5, Control.MousePosition.Y - 5);
				form.Show();
				Application.DoEvents();

				Mouse(slim, "OnMouseEnter");
				Mouse(slim, "OnMouseLeave");
				Assert.Equal(BorderStyle.FixedSingle, slim.BorderStyle);
			}
		}

		[Fact]
		public void RegistryManagerWritesReadsAndTellsWhatExists()
		{
			Show.ClearSettings();
			RegistryManager settings = new RegistryManager("PowerPointer");
			// After ClearSettings the name is absent, and reading it returns null rather than
			// throwing.
			Assert.False(settings.KIIsKeyExist("Name"));
			Assert.Null(settings.KIReadKey("Name"));
			// Reads open the key for reading only, so they make no key.
			Assert.Null(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Show.SettingsKey));
			settings.KIWriteKey("Name", "Value");
			Assert.True(settings.KIIsKeyExist("Name"));
			// The lowercase lookup also succeeds, as registry value names ignore case.
			Assert.True(settings.KIIsKeyExist("name"));
			Assert.Equal("Value", settings.KIReadKey("Name"));
		}
	}
}
