/*
 * Attribute instance that remembers the bounds of forms passed to SetEvents: on close it stores
 * the normal-state location and size, and on the next load it puts them back. The record belongs
 * to the attribute instance, so forms sharing one instance share one saved position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor
{
	[AttributeUsage(AttributeTargets.Class)]
	public class FrontOperationFormAttribute : Attribute
	{
		private class FormPositionRecord
		{
			public Point location;

			public Size size;
		}

		private FormPositionRecord formPositionRecord;

		public void SetEvents(Form form)
		{
            form.Load += form_Load;
            form.Closed += form_Closed;
		}

		private void form_Load(object sender, EventArgs e)
		{
			Form obj = (Form)sender;
			if (formPositionRecord != null)
			{
				obj.Location = formPositionRecord.location;
				obj.Size = formPositionRecord.size;
			}
		}

		private void form_Closed(object sender, EventArgs e)
		{
			Form form = (Form)sender;
			formPositionRecord = new FormPositionRecord();
			// Maximized or minimized forms save RestoreBounds, so they reopen at normal size.
			Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			formPositionRecord.location = bounds.Location;
			formPositionRecord.size = bounds.Size;
		}
	}
}
