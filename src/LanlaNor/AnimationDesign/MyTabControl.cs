/*
 * A Windows Forms tab control that, under a dark scheme, sets a window attribute on its own native
 * handle as soon as the handle exists, then lets the base class finish handle creation.
 */
using System;
using System.Windows.Forms;
using LanlaNor;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Controls;

using System.Drawing.Printing;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars;

namespace LanlaNor.AnimationDesign
{
    public class MyTabControl : System.Windows.Forms.TabControl
    {
        protected override void OnHandleCreated(EventArgs e)
        {
            // The handle is only guaranteed to exist from this override on, so the attribute is
            // set here; with a light scheme the control is left unchanged.
            if (GraphicForm.IsDarkScheme)
                GraphicForm.DwmSetWindowAttribute(base.Handle, 14, ref GraphicForm._dark_mode, 4);

            base.OnHandleCreated(e);
        }

        public MyTabControl() {
        }
    }
}
