using System.Drawing;
using Extensibility;
using Xunit;

namespace PowerPointer.Tests
{
	public class ShowTests
	{
		[Fact]
		public void ToolbarShowsOverTheShowAndHidesWhenItEnds()
		{
			using (Show show = new Show("One", "Two", "Three"))
			{
				Assert.True(show.Toolbar.Visible);
				Assert.Equal(new Point(0, 0), show.Toolbar.Location);

				show.Window.EndShow();
				Assert.False(show.Toolbar.Visible);

				show.Window.BeginShow();
				Assert.True(show.Toolbar.Visible);
			}
		}
	}
}
