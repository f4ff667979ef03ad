/*
 * Label that highlights on mouse entry like the sensitive button. On leaving, it falls back to
 * ActiveColor when flagged active and to the leave colour otherwise, so one label in a group can
 * stay marked as the current choice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

//Class to create a "sensitive" label that responds to mouse movements
namespace MELBEREN
{
	public class SensitiveLabel : System.Windows.Forms.Label
	{
		public SensitiveLabel()
		{
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			this.BackColor = _mouseEnterBackColor;
			base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			// Setting IsLabelActive repaints nothing by itself, because the flag is only read
			// here. A change shows after the next mouse leave unless the caller also sets
			// BackColor.
			if (_IsLabelActive)
			this.BackColor = _activeColor;
			else
			this.BackColor = _mouseLeaveBackColor;
	
			base.OnMouseLeave (e);
		}

		//Properties
		public Color MouseEnterBackColor
		{
			get
			{
				return _mouseEnterBackColor;
			}
			set
			{
				_mouseEnterBackColor = value;
			}
		}

		public Color MouseLeaveBackColor
		{
			get
			{
				return _mouseLeaveBackColor;
			}
			set
			{
				_mouseLeaveBackColor = value;
			}
		}

		public Color ActiveColor
		{
			get
			{
				return _activeColor;
			}
			set
			{
				_activeColor = value;
			}
		}

		public bool IsLabelActive
		{
			get
			{
				return _IsLabelActive;
			}
			set
			{
				_IsLabelActive = value;
			}
		}

		private bool _IsLabelActive;
		private System.Drawing.Color _mouseEnterBackColor=System.Drawing.Color.Orange;
		private System.Drawing.Color _mouseLeaveBackColor=System.Drawing.SystemColors.ActiveCaption;		
		private System.Drawing.Color _activeColor=System.Drawing.Color.Brown;		
	}
}
