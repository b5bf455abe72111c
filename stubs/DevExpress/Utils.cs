// Stand-in for DevExpress WinForms (DevExpress.Utils): tool tips and appearance bags, written from what LanlaNor calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near }

    public enum WordWrap { Default, Wrap }

    /// <summary>One line of a super tool tip.</summary>
    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipItemCollection : Collection<ToolTipItem>
    {
    }

    /// <summary>A tool tip made of text items; shown as plain text joined line by line.</summary>
    public class SuperToolTip : IDisposable
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        public override string ToString()
        {
            string text = null;
            foreach (ToolTipItem item in this.Items)
            {
                if (string.IsNullOrEmpty(item.Text)) continue;
                text = text == null ? item.Text : text + Environment.NewLine + item.Text;
            }
            return text ?? string.Empty;
        }

        public void Dispose()
        {
            this.Items.Clear();
        }

        /// <summary>Shared Windows Forms tool tip that shows super tips of the editors.</summary>
        internal static readonly ToolTip Shared = new ToolTip();

        internal static void Attach(Control control, SuperToolTip tip)
        {
            Shared.SetToolTip(control, tip == null ? null : tip.ToString());
        }
    }

    /// <summary>Tool tip settings shared by controls; shows the tips through a Windows Forms ToolTip.</summary>
    public class ToolTipController : Component
    {
        readonly ToolTip toolTip = new ToolTip();

        public int AutoPopDelay
        {
            get { return this.toolTip.AutoPopDelay; }
            set { this.toolTip.AutoPopDelay = value; }
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        internal void SetToolTip(Control control, string text)
        {
            this.toolTip.SetToolTip(control, text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) this.toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class AppearanceOptions
    {
        internal Action Changed;
        bool useBackColor, useForeColor, useFont, useBorderColor, useTextOptions;

        public bool UseBackColor { get { return this.useBackColor; } set { this.useBackColor = value; this.Changed?.Invoke(); } }
        public bool UseForeColor { get { return this.useForeColor; } set { this.useForeColor = value; this.Changed?.Invoke(); } }
        public bool UseFont { get { return this.useFont; } set { this.useFont = value; this.Changed?.Invoke(); } }
        public bool UseBorderColor { get { return this.useBorderColor; } set { this.useBorderColor = value; this.Changed?.Invoke(); } }
        public bool UseTextOptions { get { return this.useTextOptions; } set { this.useTextOptions = value; this.Changed?.Invoke(); } }
    }

    public class TextOptions
    {
        internal Action Changed;
        WordWrap wordWrap;
        HorzAlignment hAlignment;

        public WordWrap WordWrap { get { return this.wordWrap; } set { this.wordWrap = value; this.Changed?.Invoke(); } }
        public HorzAlignment HAlignment { get { return this.hAlignment; } set { this.hAlignment = value; this.Changed?.Invoke(); } }

        /// <summary>The content alignment a Windows Forms button uses for this horizontal alignment.</summary>
        internal ContentAlignment ToContentAlignment()
        {
            switch (this.hAlignment)
            {
                case HorzAlignment.Near: return ContentAlignment.MiddleLeft;
                default: return ContentAlignment.MiddleCenter;
            }
        }
    }

    /// <summary>
    /// Colours and font of a control. A colour or font takes effect once it is set; the owner
    /// control listens to Changed and copies the values onto itself.
    /// </summary>
    public class AppearanceObject
    {
        Color backColor = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
        Font font;

        public AppearanceObject()
        {
            this.Options.Changed = this.RaiseChanged;
            this.TextOptions.Changed = this.RaiseChanged;
        }

        public event EventHandler Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; } = new TextOptions();

        public Color BackColor { get { return this.backColor; } set { this.backColor = value; this.RaiseChanged(); } }
        public Color ForeColor { get { return this.foreColor; } set { this.foreColor = value; this.RaiseChanged(); } }
        public Color BorderColor { get { return this.borderColor; } set { this.borderColor = value; this.RaiseChanged(); } }
        /// <summary>The set font, or the default control font while none is set.</summary>
        public Font Font { get { return this.font ?? Control.DefaultFont; } set { this.font = value; this.RaiseChanged(); } }

        void RaiseChanged()
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Copies the set colours and font onto a control.</summary>
        internal void ApplyTo(Control control)
        {
            if (!this.backColor.IsEmpty) control.BackColor = this.backColor;
            if (!this.foreColor.IsEmpty) control.ForeColor = this.foreColor;
            if (this.font != null) control.Font = this.font;
        }
    }
}
