// Stand-in for DevExpress WinForms (DevExpress.XtraBars.Docking): dock manager and dock panels as docked Windows Forms panels, floating tool windows and auto-hide strips, written from what LanlaNor calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public enum DockVisibility { Visible, Hidden, AutoHide }

    public class VisibilityChangedEventArgs : EventArgs
    {
        public VisibilityChangedEventArgs(DockPanel panel, DockVisibility visibility)
        {
            this.Panel = panel;
            this.Visibility = visibility;
        }

        public DockPanel Panel { get; }

        public DockVisibility Visibility { get; }
    }

    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);

    public class DockPanelOptions
    {
        internal Action Changed;
        bool showAutoHideButton = true, showCloseButton = true, showMaximizeButton = true;

        public bool ShowAutoHideButton { get { return this.showAutoHideButton; } set { this.showAutoHideButton = value; this.Changed?.Invoke(); } }
        public bool ShowCloseButton { get { return this.showCloseButton; } set { this.showCloseButton = value; this.Changed?.Invoke(); } }
        public bool ShowMaximizeButton { get { return this.showMaximizeButton; } set { this.showMaximizeButton = value; this.Changed?.Invoke(); } }

        // Kept for the caller; the stand-in's panels are not dragged between docks.
        public bool AllowDockLeft { get; set; } = true;
        public bool AllowDockRight { get; set; } = true;
        public bool AllowDockTop { get; set; } = true;
        public bool AllowDockBottom { get; set; } = true;
        public bool AllowDockFill { get; set; } = true;
        public bool AllowFloating { get; set; } = true;
    }

    /// <summary>Fonts and colours of panel captions, floating windows and auto-hide tabs.</summary>
    public class DockManagerAppearances
    {
        public AppearanceObject PanelCaption { get; } = new AppearanceObject();
        public AppearanceObject PanelCaptionActive { get; } = new AppearanceObject();
        public AppearanceObject FloatFormCaption { get; } = new AppearanceObject();
        public AppearanceObject FloatFormCaptionActive { get; } = new AppearanceObject();
        public AppearanceObject HidePanelButton { get; } = new AppearanceObject();
        public AppearanceObject HidePanelButtonActive { get; } = new AppearanceObject();
    }

    /// <summary>Panels known to a dock manager; adding one registers it with the manager.</summary>
    public class DockPanelCollection : Collection<DockPanel>
    {
        readonly DockManager manager;

        internal DockPanelCollection(DockManager manager)
        {
            this.manager = manager;
        }

        public void AddRange(DockPanel[] panels)
        {
            foreach (DockPanel panel in panels) this.Add(panel);
        }

        protected override void InsertItem(int index, DockPanel panel)
        {
            if (this.Contains(panel)) return;
            base.InsertItem(index, panel);
            if (this.manager != null && this != this.manager.Panels) this.manager.Register(panel);
        }
    }

    public class AutoHideContainerCollection : CollectionBase, IEnumerable<AutoHideContainer>
    {
        readonly DockManager manager;

        internal AutoHideContainerCollection(DockManager manager)
        {
            this.manager = manager;
        }

        public AutoHideContainer this[int index]
        {
            get { return (AutoHideContainer)this.List[index]; }
        }

        public void Add(AutoHideContainer container)
        {
            this.List.Add(container);
        }

        public void AddRange(AutoHideContainer[] containers)
        {
            foreach (AutoHideContainer container in containers) this.Add(container);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            AutoHideContainer container = (AutoHideContainer)value;
            container.Manager = this.manager;
            foreach (DockPanel panel in container.Controls.OfType<DockPanel>().ToList()) this.manager.Register(panel);
        }

        IEnumerator<AutoHideContainer> IEnumerable<AutoHideContainer>.GetEnumerator()
        {
            return this.InnerList.Cast<AutoHideContainer>().GetEnumerator();
        }
    }

    /// <summary>Client area of a dock panel; fills the panel below its caption.</summary>
    public class ControlContainer : Panel
    {
    }

    /// <summary>Tool window that holds a floating dock panel; closing it hides the panel.</summary>
    public class FloatForm : Form
    {
        readonly DockPanel panel;

        internal FloatForm(DockPanel panel)
        {
            this.panel = panel;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.panel.Visibility = DockVisibility.Hidden;
            }
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            if (this.Visible) this.panel.FloatLocation = this.Location;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.Visible && this.WindowState == FormWindowState.Normal) this.panel.FloatSize = this.ClientSize;
        }
    }

    /// <summary>Strip on a side of the form with one tab per auto-hidden panel; clicking a tab slides its panel out.</summary>
    public class AutoHideContainer : Panel
    {
        readonly System.Collections.Generic.List<DockPanel> tabs = new System.Collections.Generic.List<DockPanel>();

        public AutoHideContainer()
        {
            this.DoubleBuffered = true;
        }

        internal DockManager Manager { get; set; }

        bool Vertical { get { return this.Dock == DockStyle.Left || this.Dock == DockStyle.Right; } }

        internal void AddTab(DockPanel panel)
        {
            if (!this.tabs.Contains(panel)) this.tabs.Add(panel);
            this.Visible = true;
            this.Invalidate();
        }

        internal void RemoveTab(DockPanel panel)
        {
            this.tabs.Remove(panel);
            if (this.tabs.Count == 0) this.Visible = false;
            this.Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            DockPanel panel = e.Control as DockPanel;
            if (panel != null)
            {
                panel.Visible = false;
                if (this.Manager != null) this.Manager.Register(panel);
            }
        }

        Font TabFont
        {
            get
            {
                AppearanceObject look = this.Manager != null && this.Manager.Controller != null ? this.Manager.Controller.AppearancesDocking.HidePanelButton : null;
                return look != null && look.Options.UseFont ? look.Font : this.Font;
            }
        }

        Rectangle TabBounds(int index)
        {
            int along = 0;
            for (int i = 0; i <= index; i++)
            {
                int length = TextRenderer.MeasureText(this.tabs[i].Text, this.TabFont).Width + 16;
                if (i == index) return this.Vertical ? new Rectangle(0, along, this.Width, length) : new Rectangle(along, 0, length, this.Height);
                along += length + 2;
            }
            return Rectangle.Empty;
        }

        internal Rectangle TabScreenBounds(DockPanel panel)
        {
            int index = this.tabs.IndexOf(panel);
            return index < 0 ? Rectangle.Empty : this.RectangleToScreen(this.TabBounds(index));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            AppearanceObject look = this.Manager != null && this.Manager.Controller != null ? this.Manager.Controller.AppearancesDocking.HidePanelButton : null;
            Font font = this.TabFont;
            Color foreColor = look != null && look.Options.UseForeColor && !look.ForeColor.IsEmpty ? look.ForeColor : this.ForeColor;
            for (int i = 0; i < this.tabs.Count; i++)
            {
                Rectangle rc = this.TabBounds(i);
                e.Graphics.FillRectangle(SystemBrushes.ControlLight, rc);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
                using (Brush brush = new SolidBrush(foreColor))
                {
                    if (this.Vertical)
                    {
                        var state = e.Graphics.Save();
                        e.Graphics.TranslateTransform(rc.Right - 2, rc.Y + 8);
                        e.Graphics.RotateTransform(90);
                        e.Graphics.DrawString(this.tabs[i].Text, font, brush, 0, 0);
                        e.Graphics.Restore(state);
                    }
                    else
                    {
                        e.Graphics.DrawString(this.tabs[i].Text, font, brush, rc.X + 8, rc.Y + 2);
                    }
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int i = 0; i < this.tabs.Count; i++)
            {
                if (this.TabBounds(i).Contains(e.Location))
                {
                    this.tabs[i].ToggleSlide();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Dockable tool window. Docked it is a panel with a caption docked to a side of the form;
    /// floating it sits in a FloatForm; auto-hidden it is a tab on an AutoHideContainer and slides
    /// out over the form when the tab is clicked.
    /// </summary>
    public class DockPanel : Panel
    {
        const int ButtonSize = 16;
        DockManager manager;
        DockingStyle dock = DockingStyle.Left;
        DockVisibility visibility = DockVisibility.Visible;
        Point floatLocation;
        Size floatSize;
        FloatForm floatForm;
        AutoHideContainer autoHideHost;
        Timer slideTimer;
        bool applying, slidOut;

        public event VisibilityChangedEventHandler VisibilityChanged;

        public DockPanel()
        {
            this.DoubleBuffered = true;
            this.Options.Changed = this.Invalidate;
            this.Appearance.Changed += (s, e) => this.Appearance.ApplyTo(this);
            this.UpdateCaptionPadding();
        }

        public DockPanelOptions Options { get; } = new DockPanelOptions();

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public ControlContainer ControlContainer { get; private set; }

        public FloatForm FloatForm { get { return this.floatForm; } }

        /// <summary>
        /// ParentPanel is always null in this stub, because panels are never nested here. In
        /// DevExpress it returns the container panel (split or tab container) that holds a nested
        /// panel.
        /// </summary>
        public DockPanel ParentPanel { get { return null; } }

        /// <summary>
        /// DockLevel is always 0 here. DevExpress gives the depth of the panel inside nested
        /// container panels.
        /// </summary>
        public int DockLevel { get { return 0; } }

        public int Index { get { return this.Parent == null ? -1 : this.Parent.Controls.GetChildIndex(this); } }

        public Guid ID { get; set; }

        public Size OriginalSize { get; set; }

        public int SavedIndex { get; set; }

        public DockingStyle SavedDock { get; set; }

        public DockPanel SavedParent { get; set; }

        public bool FloatVertical { get; set; }

        public Point FloatLocation
        {
            get { return this.floatLocation; }
            set
            {
                this.floatLocation = value;
                if (this.floatForm != null && this.floatForm.Location != value) this.floatForm.Location = value;
            }
        }

        public Size FloatSize
        {
            get { return this.floatSize; }
            set
            {
                this.floatSize = value;
                if (this.floatForm != null && !value.IsEmpty && this.floatForm.ClientSize != value) this.floatForm.ClientSize = value;
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (this.floatForm != null) this.floatForm.Text = value;
                this.autoHideHost?.Invalidate();
                this.Invalidate();
            }
        }

        /// <summary>Side the panel is docked to, or Float.</summary>
        public new DockingStyle Dock
        {
            get { return this.dock; }
            set
            {
                if (this.dock == value) return;
                this.dock = value;
                if (value != DockingStyle.Float) this.SavedDock = value;
                this.ApplyState();
                this.OnDockChanged(EventArgs.Empty);
            }
        }

        public DockVisibility Visibility
        {
            get { return this.visibility; }
            set
            {
                if (this.visibility == value) return;
                this.visibility = value;
                this.ApplyState();
                this.VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(this, value));
            }
        }

        /// <summary>Shows the panel: an auto-hidden panel slides out, a hidden one becomes visible.</summary>
        public new void Show()
        {
            if (this.visibility == DockVisibility.AutoHide) this.SlideOut();
            else this.Visibility = DockVisibility.Visible;
        }

        internal DockManager Manager
        {
            get { return this.manager; }
            set { this.manager = value; }
        }

        bool IsActive { get { return this.manager != null && this.manager.ActivePanel == this; } }

        /// <summary>Caption font: the controller's panel caption font while its UseFont is on.</summary>
        Font CaptionFont
        {
            get
            {
                DockManagerAppearances looks = this.manager != null && this.manager.Controller != null ? this.manager.Controller.AppearancesDocking : null;
                AppearanceObject look = looks == null ? null : this.IsActive ? looks.PanelCaptionActive : looks.PanelCaption;
                return look != null && look.Options.UseFont ? look.Font : this.Font;
            }
        }

        int CaptionHeight { get { return this.CaptionFont.Height + 6; } }

        internal void UpdateCaptionPadding()
        {
            this.Padding = new Padding(0, this.dock == DockingStyle.Float ? 0 : this.CaptionHeight, 0, 0);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ControlContainer container = e.Control as ControlContainer;
            if (container != null)
            {
                this.ControlContainer = container;
                container.Dock = DockStyle.Fill;
            }
        }

        /// <summary>Puts the panel where its Dock and Visibility say, once its manager has finished initializing.</summary>
        internal void ApplyState()
        {
            if (this.applying || this.manager == null || this.manager.Initializing) return;
            this.applying = true;
            try
            {
                this.UpdateCaptionPadding();
                if (this.visibility != DockVisibility.AutoHide && this.autoHideHost != null)
                {
                    this.SlideIn();
                    this.autoHideHost.RemoveTab(this);
                    this.autoHideHost = null;
                }
                if (this.visibility == DockVisibility.Hidden)
                {
                    base.Visible = false;
                    this.floatForm?.Hide();
                    return;
                }
                Control form = this.manager.Form;
                if (this.visibility == DockVisibility.AutoHide)
                {
                    this.floatForm?.Hide();
                    DockingStyle side = this.dock == DockingStyle.Float || this.dock == DockingStyle.Fill ? this.SavedDock : this.dock;
                    this.autoHideHost = this.manager.GetAutoHideContainer(side == DockingStyle.Float || side == DockingStyle.Fill ? DockingStyle.Left : side);
                    if (this.autoHideHost != null)
                    {
                        base.Visible = false;
                        this.autoHideHost.AddTab(this);
                        return;
                    }
                }
                if (this.dock == DockingStyle.Float)
                {
                    Form owner = form != null ? form.FindForm() : null;
                    if (owner != null && !owner.Visible)
                    {
                        // The floating window opens once the main form is on screen.
                        EventHandler shown = null;
                        shown = (s, e) => { owner.VisibleChanged -= shown; this.ApplyState(); };
                        owner.VisibleChanged += shown;
                        return;
                    }
                    if (this.floatForm == null) this.floatForm = new FloatForm(this) { Text = this.Text };
                    if (this.Parent != this.floatForm) this.floatForm.Controls.Add(this);
                    base.Dock = DockStyle.Fill;
                    base.Visible = true;
                    this.floatForm.Location = this.floatLocation;
                    this.floatForm.ClientSize = this.floatSize.IsEmpty ? this.Size : this.floatSize;
                    if (!this.floatForm.Visible)
                    {
                        // The floating window opens without taking the keyboard from the main
                        // form's focused control, so the main form's keys still reach it.
                        Control focused = owner != null ? owner.ActiveControl : null;
                        this.floatForm.Show(owner);
                        if (focused != null) focused.Focus();
                    }
                    return;
                }
                this.floatForm?.Hide();
                if (form != null && (this.Parent != form || this.slidOut)) this.manager.AttachToForm(this);
                this.slidOut = false;
                // a panel filling a container stands beside the panel it was saved with (no tabs here), not over the form
                base.Dock = ToDockStyle(this.dock == DockingStyle.Fill && this.SavedParent != null ? this.SavedParent.Dock : this.dock);
                base.Visible = true;
            }
            finally
            {
                this.applying = false;
            }
        }

        static DockStyle ToDockStyle(DockingStyle style)
        {
            switch (style)
            {
                case DockingStyle.Top: return DockStyle.Top;
                case DockingStyle.Bottom: return DockStyle.Bottom;
                case DockingStyle.Right: return DockStyle.Right;
                case DockingStyle.Fill: return DockStyle.Fill;
                default: return DockStyle.Left;
            }
        }

        internal void ToggleSlide()
        {
            if (this.Visible) this.SlideIn(); else this.SlideOut();
        }

        /// <summary>Shows an auto-hidden panel over the form beside its tab strip.</summary>
        void SlideOut()
        {
            if (this.autoHideHost == null || this.manager == null || this.manager.Form == null) return;
            foreach (DockPanel other in this.manager.Panels) if (other != this && other.autoHideHost != null) other.SlideIn();
            Control form = this.manager.Form;
            if (this.Parent != form) form.Controls.Add(this);
            this.slidOut = true;
            base.Dock = DockStyle.None;
            Rectangle strip = this.autoHideHost.Bounds;
            Size size = this.OriginalSize.IsEmpty ? this.Size : this.OriginalSize;
            switch (this.autoHideHost.Dock)
            {
                case DockStyle.Right: this.Bounds = new Rectangle(strip.Left - size.Width, strip.Top, size.Width, strip.Height); break;
                case DockStyle.Top: this.Bounds = new Rectangle(strip.Left, strip.Bottom, strip.Width, size.Height); break;
                case DockStyle.Bottom: this.Bounds = new Rectangle(strip.Left, strip.Top - size.Height, strip.Width, size.Height); break;
                default: this.Bounds = new Rectangle(strip.Right, strip.Top, size.Width, strip.Height); break;
            }
            base.Visible = true;
            this.BringToFront();
            if (this.slideTimer == null)
            {
                this.slideTimer = new Timer();
                this.slideTimer.Tick += (s, e) => this.CheckSlideCursor();
            }
            this.slideTimer.Interval = 4000 / Math.Max(1, this.manager.AutoHideSpeed);
            this.slideTimer.Start();
        }

        void SlideIn()
        {
            this.slideTimer?.Stop();
            if (this.autoHideHost != null) base.Visible = false;
        }

        /// <summary>A slid-out panel goes back once the cursor has left both the panel and its tab.</summary>
        void CheckSlideCursor()
        {
            if (Control.MouseButtons != MouseButtons.None || !this.Visible) return;
            Point p = Cursor.Position;
            if (this.RectangleToScreen(this.ClientRectangle).Contains(p)) return;
            if (this.autoHideHost != null && this.autoHideHost.TabScreenBounds(this).Contains(p)) return;
            this.SlideIn();
        }

        Rectangle CloseButtonBounds { get { return new Rectangle(this.Width - ButtonSize - 3, (this.CaptionHeight - ButtonSize) / 2, ButtonSize, ButtonSize); } }

        Rectangle PinButtonBounds { get { return new Rectangle(this.Width - 2 * ButtonSize - 5, (this.CaptionHeight - ButtonSize) / 2, ButtonSize, ButtonSize); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.dock == DockingStyle.Float) return;
            DockManagerAppearances looks = this.manager != null && this.manager.Controller != null ? this.manager.Controller.AppearancesDocking : null;
            AppearanceObject look = looks == null ? null : this.IsActive ? looks.PanelCaptionActive : looks.PanelCaption;
            Font font = this.CaptionFont;
            Color foreColor = look != null && look.Options.UseForeColor && !look.ForeColor.IsEmpty ? look.ForeColor : this.IsActive ? SystemColors.ActiveCaptionText : SystemColors.ControlText;
            Rectangle caption = new Rectangle(0, 0, this.Width, this.CaptionHeight);
            e.Graphics.FillRectangle(this.IsActive ? SystemBrushes.ActiveCaption : SystemBrushes.ControlDark, caption);
            Rectangle textRect = new Rectangle(4, 0, Math.Max(0, this.PinButtonBounds.Left - 6), this.CaptionHeight);
            TextRenderer.DrawText(e.Graphics, this.Text, font, textRect, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.Left);
            if (this.Options.ShowCloseButton) TextRenderer.DrawText(e.Graphics, "x", this.Font, this.CloseButtonBounds, foreColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            if (this.Options.ShowAutoHideButton) TextRenderer.DrawText(e.Graphics, this.visibility == DockVisibility.AutoHide ? ">" : "v", this.Font, this.PinButtonBounds, foreColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        /// <summary>DockChanged tells about the DockingStyle; moves made while placing the panel are not reported.</summary>
        protected override void OnDockChanged(EventArgs e)
        {
            if (!this.applying) base.OnDockChanged(e);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            this.Invalidate();
        }

        /// <summary>The caption's close button hides the panel, its pin button switches auto-hide on and off.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.manager != null) this.manager.ActivePanel = this;
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || this.dock == DockingStyle.Float || e.Y >= this.CaptionHeight) return;
            if (this.Options.ShowCloseButton && this.CloseButtonBounds.Contains(e.Location))
                this.Visibility = DockVisibility.Hidden;
            else if (this.Options.ShowAutoHideButton && this.PinButtonBounds.Contains(e.Location))
                this.Visibility = this.visibility == DockVisibility.AutoHide ? DockVisibility.Visible : DockVisibility.AutoHide;
        }

        /// <summary>Double-clicking the caption floats a docked panel.</summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Here a caption double-click floats the panel even when Options.AllowFloating is
            // false. DevExpress does not float a panel whose AllowFloating is off.
            if (this.dock != DockingStyle.Float && this.visibility == DockVisibility.Visible && e.Y < this.CaptionHeight && e.X < this.PinButtonBounds.Left)
            {
                if (this.floatLocation.IsEmpty) this.floatLocation = this.PointToScreen(Point.Empty);
                if (this.floatSize.IsEmpty) this.floatSize = this.Size;
                this.Dock = DockingStyle.Float;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.slideTimer?.Dispose();
                if (this.floatForm != null && this.Parent == this.floatForm) this.floatForm.Controls.Remove(this);
                this.floatForm?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Keeps the dock panels of a form and their auto-hide strips; the active panel draws an active caption.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        DockPanel activePanel;

        public DockManager(IContainer container)
        {
            this.Panels = new DockPanelCollection(null);
            this.RootPanels = new DockPanelCollection(this);
            this.HiddenPanels = new DockPanelCollection(this);
            this.AutoHideContainers = new AutoHideContainerCollection(this);
            if (container != null) container.Add(this);
        }

        internal bool Initializing { get; private set; }

        /// <summary>Every panel of the manager.</summary>
        public DockPanelCollection Panels { get; }

        public DockPanelCollection RootPanels { get; }

        public DockPanelCollection HiddenPanels { get; }

        public AutoHideContainerCollection AutoHideContainers { get; }

        /// <summary>
        /// This stub only stores these names and never reads them. AttachToForm decides by type
        /// instead: auto-hide strips, bar dock controls and menu strips. In DevExpress the
        /// collection names the control classes that stay above the dock panels in z-order.
        /// </summary>
        public StringCollection TopZIndexControls { get; } = new StringCollection();

        /// <summary>Appearance source; a change of its docking appearances redraws captions and tabs.</summary>
        public BarAndDockingController Controller
        {
            get { return this.controller; }
            set
            {
                this.controller = value;
                if (value == null) return;
                DockManagerAppearances looks = value.AppearancesDocking;
                foreach (AppearanceObject look in new[] { looks.PanelCaption, looks.PanelCaptionActive, looks.HidePanelButton, looks.HidePanelButtonActive })
                {
                    look.Changed += (s, e) => this.RedrawCaptions();
                }
            }
        }
        BarAndDockingController controller;

        void RedrawCaptions()
        {
            foreach (DockPanel panel in this.Panels)
            {
                panel.UpdateCaptionPadding();
                panel.Invalidate();
            }
            foreach (AutoHideContainer container in this.AutoHideContainers) container.Invalidate();
        }

        public int DockModeVS2005FadeFramesCount { get; set; }

        /// <summary>How fast a slid-out auto-hidden panel goes back once the cursor has left it (1 to 10).</summary>
        public int AutoHideSpeed { get; set; } = 10;

        public ContainerControl Form { get; set; }

        public DockPanel ActivePanel
        {
            get { return this.activePanel; }
            set
            {
                if (this.activePanel == value) return;
                DockPanel old = this.activePanel;
                this.activePanel = value;
                foreach (DockPanel panel in new[] { old, value })
                {
                    if (panel == null) continue;
                    panel.UpdateCaptionPadding();
                    panel.Invalidate();
                }
            }
        }

        /// <summary>Writes each panel's caption, dock side, visibility and size as XML.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            // The XML holds only caption, dock side, visibility, width and height per panel.
            // DevExpress writes its own layout format, which also keeps panel IDs, floating bounds
            // and nesting, so files from the two are not interchangeable.
            var doc = new System.Xml.Linq.XElement("Layout", this.Panels.Select(p => new System.Xml.Linq.XElement("Panel",
                new System.Xml.Linq.XAttribute("Text", p.Text ?? ""), new System.Xml.Linq.XAttribute("Dock", p.Dock),
                new System.Xml.Linq.XAttribute("Visibility", p.Visibility), new System.Xml.Linq.XAttribute("Width", p.Width),
                new System.Xml.Linq.XAttribute("Height", p.Height))));
            doc.Save(xmlFile);
        }

        /// <summary>Gives the panels named in a layout written by SaveLayoutToXml their saved dock, visibility and size.</summary>
        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            foreach (var e in System.Xml.Linq.XElement.Load(stream).Elements("Panel"))
            {
                // Panels are matched by caption text. When several panels share a caption, only
                // the first one gets the saved values, and a renamed panel is skipped. DevExpress
                // matches panels by their ID.
                DockPanel p = this.Panels.FirstOrDefault(x => x.Text == (string)e.Attribute("Text"));
                if (p == null) continue;
                p.Dock = (DockingStyle)Enum.Parse(typeof(DockingStyle), (string)e.Attribute("Dock"));
                p.Size = new Size((int)e.Attribute("Width"), (int)e.Attribute("Height"));
                p.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), (string)e.Attribute("Visibility"));
            }
        }

        internal void Register(DockPanel panel)
        {
            panel.Manager = this;
            if (!this.Panels.Contains(panel)) this.Panels.Add(panel);
            panel.ApplyState();
        }

        /// <summary>Docks a panel into the form inside the bars, menus and auto-hide strips.</summary>
        internal void AttachToForm(DockPanel panel)
        {
            if (panel.Parent == this.Form) this.Form.Controls.Remove(panel);
            this.Form.Controls.Add(panel);
            for (int i = 0; i < this.Form.Controls.Count; i++)
            {
                Control c = this.Form.Controls[i];
                if (c is AutoHideContainer || c is BarDockControl || c is MenuStrip)
                {
                    this.Form.Controls.SetChildIndex(panel, i);
                    break;
                }
            }
        }

        internal AutoHideContainer GetAutoHideContainer(DockingStyle side)
        {
            DockStyle dockStyle = side == DockingStyle.Right ? DockStyle.Right : side == DockingStyle.Top ? DockStyle.Top : side == DockingStyle.Bottom ? DockStyle.Bottom : DockStyle.Left;
            AutoHideContainer container = this.AutoHideContainers.FirstOrDefault(c => c.Dock == dockStyle);
            if (container == null && this.Form != null)
            {
                container = new AutoHideContainer { Dock = dockStyle, Size = new Size(19, 19), Visible = false };
                this.AutoHideContainers.Add(container);
                this.Form.Controls.Add(container);
            }
            return container;
        }

        public void BeginInit()
        {
            this.Initializing = true;
        }

        public void EndInit()
        {
            this.Initializing = false;
            foreach (DockPanel panel in this.Panels.ToList()) panel.ApplyState();
        }
    }
}
