// Stand-in for the PowerPoint program, the host's part and no more: it makes the Application and
// a presentation of the slide titles it is given, creates the add-in from its ProgId as COM
// would, connects it, and starts a slide show. Closing the show window shuts the host down.
//   PowerPoint.exe [--version V] Title1 Title2 ...
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Extensibility;

namespace Microsoft.Office.Interop.PowerPoint
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			string version = "11.0";
			List<string> titles = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--version" && i + 1 < args.Length)
				{
					version = args[++i];
				}
				else
				{
					titles.Add(args[i]);
				}
			}
			if (titles.Count == 0)
			{
				Console.Error.WriteLine("usage: PowerPoint.exe [--version V] Title1 Title2 ...");
				return 2;
			}

			Application application = new Application(version);
			Presentation presentation = new Presentation("Presentation1", titles.ToArray());
			IDTExtensibility2 addIn = (IDTExtensibility2)CreateObject("PowerPointer.Connect");
			Array custom = new object[0];
			addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
			addIn.OnStartupComplete(ref custom);

			SlideShowWindow window = new SlideShowWindow(application, presentation);
			window.Shown += delegate { window.BeginShow(); };
			// PowerPoint reports an add-in's unhandled exception and the show goes on.
			System.Windows.Forms.Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { Console.Error.WriteLine(e.Exception); };
			System.Windows.Forms.Application.Run(window);

			addIn.OnBeginShutdown(ref custom);
			addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			return 0;
		}

		/// <summary>
		/// COM finds a ProgId in the registry; here it is looked for on the classes of the
		/// assemblies beside this program.
		/// </summary>
		public static object CreateObject(string progId)
		{
			string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
			foreach (string file in Directory.GetFiles(folder, "*.dll"))
			{
				Type[] types;
				try
				{
					types = Assembly.LoadFrom(file).GetTypes();
				}
				catch (Exception)
				{
					continue;
				}
				foreach (Type type in types)
				{
					ProgIdAttribute id = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
					if (id != null && id.Value == progId)
					{
						return Activator.CreateInstance(type);
					}
				}
			}
			throw new COMException("Class not registered: " + progId);
		}
	}
}
