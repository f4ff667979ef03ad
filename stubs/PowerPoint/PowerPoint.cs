// Stand-in for PowerPoint's object model (Microsoft.Office.Interop.PowerPoint): only the members
// that the add-in calls, doing the work for real on an in-memory presentation. Each change that
// the add-in makes prints one line on standard output.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
	public enum PpSlideShowPointerType
	{
		ppSlideShowPointerPen = 2,
		ppSlideShowPointerAutoArrow = 4,
		ppSlideShowPointerEraser = 5
	}

	/// <summary>
	/// The application's event interface. Its sinks are called by dispatch id.
	/// </summary>
	[Guid("6F0C4F4B-2C1E-4D55-9A57-3C1D2B7E5A10")]
	public interface EApplication
	{
		[DispId(2011)]
		void SlideShowBegin(SlideShowWindow Wn);

		[DispId(2014)]
		void SlideShowEnd(Presentation Pres);
	}

	/// <summary>
	/// The application object. It is its own single connection point, for EApplication.
	/// </summary>
	public class Application : IConnectionPointContainer, IConnectionPoint
	{
		private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

		private Dictionary<int, object> sinks = new Dictionary<int, object>();
		private int lastCookie;

		public Application(string version)
		{
			Version = version;
		}

		public string Version { get; private set; }

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			if (riid != typeof(EApplication).GUID)
			{
				throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
			}
			ppCP = this;
		}

		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
		{
			throw new NotSupportedException();
		}

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			pdwCookie = ++lastCookie;
			sinks[pdwCookie] = pUnkSink;
		}

		public void Unadvise(int dwCookie)
		{
			sinks.Remove(dwCookie);
		}

		public void GetConnectionInterface(out Guid pIID)
		{
			pIID = typeof(EApplication).GUID;
		}

		public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
		{
			ppCPC = this;
		}

		public void EnumConnections(out IEnumConnections ppEnum)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Raises an event as COM does: each sink's method with that dispatch id is called,
		/// whatever its name.
		/// </summary>
		public void RaiseEvent(int dispId, object argument)
		{
			foreach (object sink in new List<object>(sinks.Values))
			{
				foreach (MethodInfo method in sink.GetType().GetMethods())
				{
					DispIdAttribute id = (DispIdAttribute)Attribute.GetCustomAttribute(method, typeof(DispIdAttribute));
					if (id != null && id.Value == dispId)
					{
						method.Invoke(sink, new object[] { argument });
					}
				}
			}
		}
	}

	public class Presentation
	{
		public Presentation(string name, params string[] titles)
		{
			Name = name;
			Slides = new Slides(titles);
		}

		public string Name { get; private set; }

		public Slides Slides { get; private set; }
	}

	/// <summary>
	/// The slides, numbered from 1.
	/// </summary>
	public class Slides
	{
		private List<Slide> slides = new List<Slide>();

		public Slides(string[] titles)
		{
			foreach (string title in titles)
			{
				slides.Add(new Slide(slides.Count + 1, title));
			}
		}

		public int Count
		{
			get { return slides.Count; }
		}

		public Slide this[int index]
		{
			get { return slides[index - 1]; }
		}
	}

	public class Slide
	{
		public Slide(int slideIndex, string title)
		{
			SlideIndex = slideIndex;
			Title = title;
			Comments = new Comments(this);
		}

		public int SlideIndex { get; private set; }

		public string Title { get; private set; }

		public Comments Comments { get; private set; }

		/// <summary>
		/// Writes a JPEG picture of the slide, of the asked size, that shows its title.
		/// </summary>
		public void Export(string FileName, string FilterName, int ScaleWidth, int ScaleHeight)
		{
			using (Bitmap picture = new Bitmap(ScaleWidth, ScaleHeight))
			using (Graphics graphics = Graphics.FromImage(picture))
			using (Font font = new Font(FontFamily.GenericSansSerif, ScaleHeight / 8f))
			{
				StringFormat centered = new StringFormat();
				centered.Alignment = StringAlignment.Center;
				centered.LineAlignment = StringAlignment.Center;
				graphics.Clear(Color.White);
				graphics.DrawString(Title, font, Brushes.Black, new RectangleF(0, 0, ScaleWidth, ScaleHeight), centered);
				picture.Save(FileName, ImageFormat.Jpeg);
			}
			Console.WriteLine("export: slide {0} to {1} ({2}x{3})", SlideIndex, FileName, ScaleWidth, ScaleHeight);
		}
	}

	/// <summary>
	/// A slide's comments, numbered from 1.
	/// </summary>
	public class Comments
	{
		private List<Comment> comments = new List<Comment>();
		private Slide slide;

		public Comments(Slide owner)
		{
			slide = owner;
		}

		public int Count
		{
			get { return comments.Count; }
		}

		public Comment this[int index]
		{
			get { return comments[index - 1]; }
		}

		public Comment Add(float Left, float Top, string Author, string AuthorInitials, string Text)
		{
			Comment comment = new Comment(Left, Top, Author, AuthorInitials, Text);
			comments.Add(comment);
			Console.WriteLine("comment: slide {0} at ({1}, {2}) by {3}: {4}", slide.SlideIndex, Left, Top, Author, Text);
			return comment;
		}
	}

	public class Comment
	{
		public Comment(float left, float top, string author, string authorInitials, string text)
		{
			Left = left;
			Top = top;
			Author = author;
			AuthorInitials = authorInitials;
			Text = text;
		}

		public float Left { get; private set; }

		public float Top { get; private set; }

		public string Author { get; private set; }

		public string AuthorInitials { get; private set; }

		public string Text { get; private set; }
	}

	/// <summary>
	/// A colour as PowerPoint keeps it: RGB holds 0x00BBGGRR.
	/// </summary>
	public class ColorFormat
	{
		private int rgb;
		private SlideShowWindow window;

		public ColorFormat(SlideShowWindow owner)
		{
			window = owner;
		}

		public int RGB
		{
			get { return rgb; }
			set
			{
				rgb = value;
				Color color = ColorTranslator.FromOle(value);
				Console.WriteLine("pointer colour: {0},{1},{2}", color.R, color.G, color.B);
				window.Invalidate();
			}
		}
	}

	/// <summary>
	/// The view of a running show: which slide it shows, and the pointer.
	/// </summary>
	public class SlideShowView
	{
		private SlideShowWindow window;
		private int position = 1;
		private PpSlideShowPointerType pointerType = PpSlideShowPointerType.ppSlideShowPointerAutoArrow;

		public SlideShowView(SlideShowWindow owner)
		{
			window = owner;
			PointerColor = new ColorFormat(owner);
		}

		public int CurrentShowPosition
		{
			get { return position; }
		}

		public ColorFormat PointerColor { get; private set; }

		public PpSlideShowPointerType PointerType
		{
			get { return pointerType; }
			set
			{
				pointerType = value;
				Console.WriteLine("pointer: {0}", value);
				window.Invalidate();
			}
		}

		public void GotoSlide(int Index, MsoTriState ResetSlide)
		{
			if (Index < 1 || Index > window.Presentation.Slides.Count)
			{
				throw new ArgumentOutOfRangeException("Index", Index, "There is no such slide.");
			}
			position = Index;
			Console.WriteLine("slide: {0} of {1}", position, window.Presentation.Slides.Count);
			window.Invalidate();
		}

		public void Exit()
		{
			window.EndShow();
		}
	}
}
