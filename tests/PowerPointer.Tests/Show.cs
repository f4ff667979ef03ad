using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Win32;
using PowerPointer;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PowerPointer.Tests
{
	/// <summary>
	/// A slide show in the stand-in PowerPoint with the add-in loaded as the host loads it. The
	/// tests keep their settings in a registry folder of their own, and there is no window
	/// manager under Xvfb: where a job needs a window activated, the test raises it by hand.
	/// </summary>
	public class Show : IDisposable
	{
		public const string SettingsKey = "SOFTWARE\\KIBase\\PowerPointer";

		public PowerPoint.Application Application;
		public PowerPoint.SlideShowWindow Window;
		public Connect AddIn;
		public MainForm Toolbar;

		static Show()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH",
				Path.Combine(Path.GetTempPath(), "PowerPointer.Tests." + Guid.NewGuid().ToString("N")));
		}

		/// <summary>
		/// Clears the stored settings; the next start finds none.
		/// </summary>
		public static string[] ClearSettings(params string[] titles)
		{
			Registry.LocalMachine.DeleteSubKeyTree(SettingsKey, false);
			return titles;
		}

		public static void Store(string name, string value)
		{
			new MELBEREN.RegistryManager("PowerPointer").KIWriteKey(name, value);
		}

		public static string Stored(string name)
		{
			return new MELBEREN.RegistryManager("PowerPointer").KIReadKey(name);
		}

		/// <summary>
		/// A show with no stored settings, as on a new machine.
		/// </summary>
		public Show(params string[] titles) : this("11.0", ext_ConnectMode.ext_cm_Startup, ClearSettings(titles))
		{
		}

		public Show(string version, ext_ConnectMode mode, params string[] titles)
		{
			Application = new PowerPoint.Application(version);
			AddIn = new Connect();
			Array custom = new object[0];
			AddIn.OnConnection(Application, mode, null, ref custom);
			if (mode == ext_ConnectMode.ext_cm_Startup)
			{
				AddIn.OnStartupComplete(ref custom);
			}
			Toolbar = Get<MainForm>(AddIn, "powerPointerForm");
			Begin(new PowerPoint.Presentation("Presentation1", titles));
			// The clock and the licence re-check run when a test calls them, not at random.
			Get<System.Windows.Forms.Timer>("timerMain").Stop();
		}

		public void Begin(PowerPoint.Presentation presentation)
		{
			if (Window != null)
			{
				Window.Dispose();
			}
			Window = new PowerPoint.SlideShowWindow(Application, presentation);
			Window.Show();
			Window.BeginShow();
			Pump();
		}

		public static T Get<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		public T Get<T>(string field)
		{
			return Get<T>(Toolbar, field);
		}

		/// <summary>
		/// Runs a handler of the form as its event would, with an empty sender and arguments
		/// unless given.
		/// </summary>
		public static object Call(object target, string method, params object[] args)
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (args.Length == 0 && info.GetParameters().Length == 2)
			{
				args = new object[] { target, EventArgs.Empty };
			}
			object result = info.Invoke(target, args);
			Pump();
			return result;
		}

		public object Call(string method, params object[] args)
		{
			return Call(Toolbar, method, args);
		}

		public static void Pump(int milliseconds = 50)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			do
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(5);
			}
			while (DateTime.Now < end);
		}

		public string Message
		{
			get { return Get<PPMessageBox>("msgBox").MsgString; }
		}

		public void Dispose()
		{
			foreach (string popup in new string[] { "penColorForm", "slidePicker", "userCommenter", "optionDialog", "msgBox" })
			{
				Get<Form>(popup).Dispose();
			}
			Toolbar.Close();
			Toolbar.Dispose();
			Window.Dispose();
			Pump();
		}
	}
}
