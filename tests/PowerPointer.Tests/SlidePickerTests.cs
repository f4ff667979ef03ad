/*
 * Tests the thumbnail picker in two settings. Inside a running show it lists one image per slide
 * and moves the show to a clicked slide. On its own it scrolls a three-label window over the
 * slides and maps each label to a slide number. Picker builds a bare picker with blank thumbnails
 * and records every OnSlideChange, so the scrolling test can also show that scrolling alone never
 * picks a slide.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace PowerPointer.Tests
{
	public class SlidePickerTests
	{
		[Fact]
		public void ThumbnailTakesTheShowToItsSlide()
		{
			using (Show show = new Show("One", "Two", "Three", "Four", "Five"))
			{
				SlidePicker picker = show.Get<SlidePicker>("slidePicker");
				Assert.Equal(5, picker.imageListSlideImage.Images.Count);
				Assert.True(show.Get<Button>("buttonGoToSlides").Enabled);

				// With the show on slide 2 the labels start there, so labelSlide3 shows slide 4.
				// Clicking it moves the show to position 4 and hides the picker.
				show.Window.View.GotoSlide(2, MsoTriState.msoTrue);
				show.Call("buttonGoToSlides_Click");
				Show.Call(picker, "SlidePicker_Activated");
				Assert.Equal("SlidePicker - 2 of 5", Show.Get<Label>(picker, "labelTitle").Text);
				Show.Call(picker, "labelSlide3_Click");
				Assert.Equal(4, show.Window.View.CurrentShowPosition);
				Assert.False(picker.Visible);

				show.Call("buttonGoToSlides_Click");
				Show.Call(picker, "buttonEndPresentation_Click");
				Assert.False(show.Window.Running);
				Assert.False(show.Toolbar.Visible);
			}
		}

		[Fact]
		public void AnotherPresentationRebuildsTheThumbnails()
		{
			using (Show show = new Show("One", "Two", "Three"))
			{
				show.Window.EndShow();
				// After the first show ends, a show of a four-slide presentation begins, and
				// activating the toolbar rebuilds the image list to four thumbnails.
				show.Begin(new Presentation("Presentation2", "A", "B", "C", "D"));
				show.Call("MainForm_Activated");
				Assert.Equal(4, show.Get<SlidePicker>("slidePicker").imageListSlideImage.Images.Count);
			}
		}

		static SlidePicker Picker(int count, int current, List<int> chosen)
		{
			SlidePicker picker = new SlidePicker();
			for (int i = 0; i < count; i++)
			{
				// Blank bitmaps give the picker its slide count without a presentation.
				picker.imageListSlideImage.Images.Add(new Bitmap(160, 120));
			}
			picker.CurrentSlide = current;
			picker.OnSlideChange += slide => chosen.Add(slide);
			// Activated lays out the labels from CurrentSlide, so it is called after CurrentSlide
			// is set.
			Show.Call(picker, "SlidePicker_Activated");
			return picker;
		}

		static string Labels(SlidePicker picker)
		{
			return Show.Get<Label>(picker, "labelSlide1").Text + " " + Show.Get<Label>(picker, "labelSlide2").Text + " "
				+ Show.Get<Label>(picker, "labelSlide3").Text;
		}

		[Fact]
		public void ScrollingStopsAtTheEnds()
		{
			List<int> chosen = new List<int>();
			using (SlidePicker two = Picker(2, 1, chosen))
			{
				// With two slides, one step down reaches slide 2 and one step up returns. With
				// three slides starting at 1, all are already visible, so down does not move.
				Show.Call(two, "buttonSlideDown_Click");
				Assert.Equal(2, two.CurrentSlide);
				Show.Call(two, "buttonSlideUp_Click");
				Assert.Equal(1, two.CurrentSlide);
			}
			using (SlidePicker three = Picker(3, 1, chosen))
			{
				Show.Call(three, "buttonSlideDown_Click");
				Assert.Equal(1, three.CurrentSlide);
			}
			using (SlidePicker many = Picker(10, 7, chosen))
			{
				// From 7 of 10, one step reaches 8, the last start that still fills three labels
				// (8, 9, 10). A wheel delta of -120 scrolls the same way and stays at 8, while
				// +120 goes back to 7.
				Show.Call(many, "buttonSlideDown_Click");
				Assert.Equal(8, many.CurrentSlide);
				Assert.Equal("Slide8 Slide9 Slide10", Labels(many));
				Show.Call(many, "SlidePicker_MouseWheel", many, new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
				Assert.Equal(8, many.CurrentSlide);
				Show.Call(many, "SlidePicker_MouseWheel", many, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
				Assert.Equal(7, many.CurrentSlide);
				Assert.Equal("Slide7 Slide8 Slide9", Labels(many));
			}
			using (SlidePicker last = Picker(10, 10, chosen))
			{
				// Starting on the last slide, the window shows 8 to 10 with slide 10 in the third
				// label. Stepping up makes 9 current, now the second label, without shifting the
				// window.
				Assert.True(Show.Get<MELBEREN.SensitiveLabel>(last, "labelSlide3").IsLabelActive);
				Show.Call(last, "buttonSlideUp_Click");
				Assert.Equal(9, last.CurrentSlide);
				Assert.Equal("Slide8 Slide9 Slide10", Labels(last));
				Assert.True(Show.Get<MELBEREN.SensitiveLabel>(last, "labelSlide2").IsLabelActive);
			}
			// None of the scrolling above raised OnSlideChange.
			Assert.Empty(chosen);
		}

		[Fact]
		public void LabelsNearTheEndChooseTheSlidesTheyShow()
		{
			List<int> chosen = new List<int>();
			foreach (string label in new string[] { "labelSlide1_Click", "labelSlide2_Click", "labelSlide3_Click" })
			{
				using (SlidePicker picker = Picker(10, 10, chosen))
				{
					Show.Call(picker, label);
				}
			}
			using (SlidePicker picker = Picker(10, 9, chosen))
			{
				Show.Call(picker, "labelSlide3_Click");
			}
			using (SlidePicker picker = Picker(2, 1, chosen))
			{
				Show.Call(picker, "labelSlide2_Click");
			}
			using (SlidePicker picker = Picker(3, 1, chosen))
			{
				Show.Call(picker, "labelSlide3_Click");
			}
			// Near the end each label keeps the slide it shows. On 10 of 10 the labels give 8, 9
			// and 10, and on 9 of 10 the third still gives 10. With two or three slides the window
			// starts at 1, so the last label gives 2 or 3.
			Assert.Equal(new int[] { 8, 9, 10, 10, 2, 3 }, chosen.ToArray());
		}
	}
}
