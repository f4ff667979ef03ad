/*
 * Covers how the add-in reads its stored settings at start: out-of-range values are clamped, text
 * that is not a number falls back, and a first start writes defaults. Start clears the store and
 * writes name and value pairs before each Show is created, so the add-in meets exactly those
 * values. The last tests cover the Office version checks and loading after startup.
 */
using Extensibility;
using Xunit;

namespace PowerPointer.Tests
{
	public class SettingsTests
	{
		static void Start(params string[] stored)
		{
			Show.ClearSettings();
			// Arguments are read in pairs, name then value. An odd count makes the last stored[i +
			// 1] run past the end and throw.
			for (int i = 0; i < stored.Length; i += 2)
			{
				Show.Store(stored[i], stored[i + 1]);
			}
		}

		[Fact]
		public void StoredSettingsAreClampedAtStart()
		{
			// Each value here lies below its range, and the next block lies above it. Together the
			// expected numbers pin the bounds: opacity 20 to 100 percent (10 gives 0.2, 150 gives
			// 1.0), glass size 100 to 500, and coefficient 2 to 5. Session10 is rewritten at
			// start, with 3 stored back as 11 and 80 as 51.
			Start("Data1", "10", "GData1", "900", "GData2", "1", "Session10", "3");
			using (Show show = new Show("11.0", ext_ConnectMode.ext_cm_Startup, "One"))
			{
				Assert.Equal(0.2, show.Get<double>("_FormOpacity"));
				Assert.Equal(500u, show.Get<uint>("_AmplifierSize"));
				Assert.Equal(2u, show.Get<uint>("_AmplifierCoff"));
				Assert.Equal("11", Show.Stored("Session10"));
			}
			Start("Data1", "150", "GData1", "50", "GData2", "9", "Session10", "80");
			using (Show show = new Show("11.0", ext_ConnectMode.ext_cm_Startup, "One"))
			{
				Assert.Equal(1.0, show.Get<double>("_FormOpacity"));
				Assert.Equal(100u, show.Get<uint>("_AmplifierSize"));
				Assert.Equal(5u, show.Get<uint>("_AmplifierCoff"));
				Assert.Equal("51", Show.Stored("Session10"));
			}
		}

		[Fact]
		public void ValuesThatAreNoNumbersFallBack()
		{
			// Non-numbers give the same values as a first start, except Session10, which becomes
			// 50 here against 1 on a first start.
			Start("Data1", "half", "Data2", "yes", "GData1", "big", "GData2", "x", "Session10", "many");
			using (Show show = new Show("11.0", ext_ConnectMode.ext_cm_Startup, "One"))
			{
				Assert.Equal(1.0, show.Get<double>("_FormOpacity"));
				Assert.False(show.Get<bool>("_IsWindowAutoHide"));
				Assert.Equal(200u, show.Get<uint>("_AmplifierSize"));
				Assert.Equal(2u, show.Get<uint>("_AmplifierCoff"));
				Assert.Equal("50", Show.Stored("Session10"));
			}
		}

		[Fact]
		public void FirstStartWritesTheDefaults()
		{
			using (Show show = new Show("One"))
			{
				// All five values are written as text on a first start, and _UserUseTimes begins
				// at 20.
				Assert.Equal(new string[] { "100", "false", "200", "2", "1" }, new string[] {
					Show.Stored("Data1"), Show.Stored("Data2"), Show.Stored("GData1"), Show.Stored("GData2"), Show.Stored("Session10") });
				Assert.Equal(20u, show.Get<uint>("_UserUseTimes"));
			}
		}

		[Fact]
		public void OlderVersionsDisableTheirButtons()
		{
			// Version 9.0 disables all four buttons and 10.0 only the last two, each with its own
			// tooltip. The 10.0 check reads these names in the same order.
			string[] office2000 = { "buttonTextComment", "buttonGoToSlides", "buttonEraser", "buttonDeskTop" };
			Show.ClearSettings();
			using (Show show = new Show("9.0", ext_ConnectMode.ext_cm_Startup, "One", "Two"))
			{
				foreach (string name in office2000)
				{
					System.Windows.Forms.Button button = show.Get<System.Windows.Forms.Button>(name);
					Assert.False(button.Enabled);
					Assert.Equal("This function is disabled on Microsoft Office 2000.",
						show.Get<System.Windows.Forms.ToolTip>("toolTipMain").GetToolTip(button));
				}
			}
			using (Show show = new Show("10.0", ext_ConnectMode.ext_cm_Startup, "One", "Two"))
			{
				Assert.Equal(new bool[] { true, true, false, false },
					System.Array.ConvertAll(office2000, name => show.Get<System.Windows.Forms.Button>(name).Enabled));
				Assert.Equal("This function is disabled on Microsoft Office XP.",
					show.Get<System.Windows.Forms.ToolTip>("toolTipMain").GetToolTip(show.Get<System.Windows.Forms.Button>("buttonEraser")));
			}
			// Version 8.0 is answered at once with a persistent notice mentioning an old version.
			using (Show show = new Show("8.0", ext_ConnectMode.ext_cm_Startup, "One", "Two"))
			{
				Assert.Contains("old version", show.Message);
				Assert.True(show.Get<PPMessageBox>("msgBox").PersistentMessage);
				Assert.True(show.Get<PPMessageBox>("msgBox").Visible);
			}
		}

		[Fact]
		public void AddInLoadedAfterStartupStillGetsTheToolbar()
		{
			// Loaded after startup, the add-in still shows its toolbar for the running show.
			using (Show show = new Show("11.0", ext_ConnectMode.ext_cm_AfterStartup, "One"))
			{
				Assert.True(show.Toolbar.Visible);
			}
		}
	}
}
