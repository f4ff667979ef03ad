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
			control.GetType().GetMethod(what, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void ControlsAnswerTheMouse()
		{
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

		[Fact]
		public void RegistryManagerWritesReadsAndTellsWhatExists()
		{
			Show.ClearSettings();
			RegistryManager settings = new RegistryManager("PowerPointer");
			Assert.False(settings.KIIsKeyExist("Name"));
			Assert.Null(settings.KIReadKey("Name"));
			settings.KIWriteKey("Name", "Value");
			Assert.True(settings.KIIsKeyExist("Name"));
			Assert.False(settings.KIIsKeyExist("name"));
			Assert.Equal("Value", settings.KIReadKey("Name"));
		}
	}
}
