/*
 * Follows the toolbar through a show's life. It appears at the top-left corner when a show begins
 * and hides when it ends, and after an unload and reload exactly one new toolbar answers the next
 * show.
 */
using System;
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

		[Fact]
		public void UnloadReleasesTheToolbarAndAReloadShowsOneToolbar()
		{
			using (Show show = new Show("One", "Two"))
			{
				// OnConnection and OnDisconnection take the custom array by ref, so it must be a
				// variable.
				Array custom = new object[0];
				MainForm unloaded = show.Toolbar;
				show.AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
				Assert.True(unloaded.IsDisposed);

				show.AddIn = new Connect();
				show.AddIn.OnConnection(show.Application, ext_ConnectMode.ext_cm_AfterStartup, null, ref custom);
				// The old Toolbar reference is disposed, so the helper is pointed at the new
				// add-in's form before the show restarts.
				show.Toolbar = Show.Get<MainForm>(show.AddIn, "powerPointerForm");
				show.Window.EndShow();
				show.Window.BeginShow();
				Assert.True(show.Toolbar.Visible);
			}
		}
	}
}
