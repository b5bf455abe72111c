// Stand-in for DevExpress WinForms (DevExpress.XtraBars): bar manager, bars and bar items shown as Windows Forms tool strips, written from what LanlaNor calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom }

    public enum BarButtonStyle { Default, DropDown }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            this.Item = item;
        }

        public BarItem Item { get; }
    }

    /// <summary>A command shown on bars; every link on a bar is one tool strip item.</summary>
    public abstract class BarItem : Component
    {
        readonly List<ToolStripItem> toolItems = new List<ToolStripItem>();
        string caption = string.Empty;
        int imageIndex = -1;
        SuperToolTip superTip;

        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemDoubleClick;

        public BarManager Manager { get; internal set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Caption { get { return this.caption; } set { this.caption = value ?? string.Empty; this.Refresh(); } }

        public int ImageIndex { get { return this.imageIndex; } set { this.imageIndex = value; this.Refresh(); } }

        public SuperToolTip SuperTip { get { return this.superTip; } set { this.superTip = value; this.Refresh(); } }

        /// <summary>Redraws every link of the item with the current caption, image and tip.</summary>
        public void Refresh()
        {
            foreach (ToolStripItem ti in this.toolItems) this.UpdateToolItem(ti);
        }

        internal ToolStripItem CreateLink()
        {
            ToolStripItem ti = this.CreateToolItem();
            ti.DoubleClickEnabled = true;
            ti.DoubleClick += (s, e) => this.OnItemDoubleClick();
            this.toolItems.Add(ti);
            this.UpdateToolItem(ti);
            return ti;
        }

        protected abstract ToolStripItem CreateToolItem();

        protected virtual void UpdateToolItem(ToolStripItem ti)
        {
            Image image = null;
            ImageList images = this.Manager != null ? this.Manager.Images : null;
            if (images != null && this.imageIndex >= 0 && this.imageIndex < images.Images.Count) image = images.Images[this.imageIndex];
            ti.Image = image;
            ti.Text = this.caption;
            ti.DisplayStyle = image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            ti.ToolTipText = this.superTip != null && this.superTip.Items.Count > 0 ? this.superTip.ToString() : this.caption;
        }

        protected void OnItemClick()
        {
            this.ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        void OnItemDoubleClick()
        {
            this.ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    /// <summary>Button on a bar; with ButtonStyle DropDown its arrow opens the DropDownControl.</summary>
    public class BarButtonItem : BarItem
    {
        public BarButtonStyle ButtonStyle { get; set; }

        public PopupControlContainer DropDownControl { get; set; }

        protected override ToolStripItem CreateToolItem()
        {
            if (this.ButtonStyle == BarButtonStyle.DropDown && this.DropDownControl != null)
            {
                PopupSplitButton split = new PopupSplitButton(this.DropDownControl);
                split.ButtonClick += (s, e) => this.OnItemClick();
                return split;
            }
            ToolStripButton button = new ToolStripButton();
            button.Click += (s, e) => this.OnItemClick();
            return button;
        }
    }

    /// <summary>Toggle button on a bar.</summary>
    public class BarCheckItem : BarItem
    {
        bool isChecked;
        BorderStyles border;

        public event ItemClickEventHandler CheckedChanged;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public BorderStyles Border { get { return this.border; } set { this.border = value; this.Refresh(); } }

        public bool Checked
        {
            get { return this.isChecked; }
            set
            {
                if (this.isChecked == value) return;
                this.isChecked = value;
                this.Refresh();
                this.CheckedChanged?.Invoke(this, new ItemClickEventArgs(this));
            }
        }

        protected override ToolStripItem CreateToolItem()
        {
            ToolStripButton button = new ToolStripButton();
            button.Click += (s, e) =>
            {
                this.Checked = !this.Checked;
                this.OnItemClick();
            };
            return button;
        }

        protected override void UpdateToolItem(ToolStripItem ti)
        {
            base.UpdateToolItem(ti);
            ((ToolStripButton)ti).Checked = this.isChecked;
        }
    }

    /// <summary>One item placed on a bar; BeginGroup puts a separator before it.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            this.Item = item;
            this.BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        public void AddRange(LinkPersistInfo[] links)
        {
            foreach (LinkPersistInfo link in links) this.Add(link);
        }
    }

    public class BarItems : Collection<BarItem>
    {
        readonly BarManager manager;

        internal BarItems(BarManager manager)
        {
            this.manager = manager;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items) this.Add(item);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            item.Manager = this.manager;
            base.InsertItem(index, item);
        }
    }

    public class Bars : Collection<Bar>
    {
        readonly BarManager manager;

        internal Bars(BarManager manager)
        {
            this.manager = manager;
        }

        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars) this.Add(bar);
        }

        protected override void InsertItem(int index, Bar bar)
        {
            bar.Manager = this.manager;
            base.InsertItem(index, bar);
        }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
    }

    /// <summary>A tool bar: a tool strip filled from LinksPersistInfo and placed in the dock control of its DockStyle.</summary>
    public class Bar : Component
    {
        readonly ToolStrip toolStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Stretch = false, CanOverflow = true };
        bool visible = true;

        public BarManager Manager { get; internal set; }

        public string BarName { get; set; }

        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;

        public Point FloatLocation { get; set; }

        public int Offset { get; set; }

        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        public string Text { get { return this.toolStrip.Text; } set { this.toolStrip.Text = value; } }

        public bool Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
                this.toolStrip.Visible = value;
                (this.toolStrip.Parent as BarDockControl)?.ArrangeBars();
            }
        }

        internal ToolStrip ToolStrip { get { return this.toolStrip; } }

        /// <summary>Repaints the bar, taking the current images of its items.</summary>
        public void Invalidate()
        {
            if (this.Manager != null && this.Manager.Images != null) this.toolStrip.ImageScalingSize = this.Manager.Images.ImageSize;
            foreach (LinkPersistInfo link in this.LinksPersistInfo) link.Item.Refresh();
            this.toolStrip.Invalidate();
        }

        /// <summary>Fills the tool strip with one tool strip item per link.</summary>
        internal void BuildToolStrip()
        {
            this.toolStrip.Items.Clear();
            if (this.Manager != null && this.Manager.Images != null) this.toolStrip.ImageScalingSize = this.Manager.Images.ImageSize;
            foreach (LinkPersistInfo link in this.LinksPersistInfo)
            {
                if (link.Item.Manager == null) link.Item.Manager = this.Manager;
                if (link.BeginGroup && this.toolStrip.Items.Count > 0) this.toolStrip.Items.Add(new ToolStripSeparator());
                this.toolStrip.Items.Add(link.Item.CreateLink());
            }
            this.toolStrip.Visible = this.visible;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) this.toolStrip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Strip along one side of the form that holds the bars docked there. It lays its bars out
    /// in rows (top/bottom) or columns (left/right) by DockRow and DockCol and sizes itself to them.
    /// </summary>
    public class BarDockControl : Panel
    {
        readonly List<Bar> bars = new List<Bar>();

        internal void AddBar(Bar bar)
        {
            this.bars.Add(bar);
            bar.ToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            bool vertical = this.Dock == System.Windows.Forms.DockStyle.Left || this.Dock == System.Windows.Forms.DockStyle.Right;
            if (vertical)
            {
                // A top-down flow keeps a left or right bar vertical under Mono as well.
                bar.ToolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
                ((FlowLayoutSettings)bar.ToolStrip.LayoutSettings).FlowDirection = FlowDirection.TopDown;
                ((FlowLayoutSettings)bar.ToolStrip.LayoutSettings).WrapContents = false;
            }
            else
            {
                bar.ToolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            }
            bar.ToolStrip.AutoSize = true;
            bar.ToolStrip.SizeChanged += (s, e) => this.ArrangeBars();
            this.Controls.Add(bar.ToolStrip);
            this.ArrangeBars();
        }

        internal void ArrangeBars()
        {
            bool vertical = this.Dock == System.Windows.Forms.DockStyle.Left || this.Dock == System.Windows.Forms.DockStyle.Right;
            int across = 0;
            foreach (IGrouping<int, Bar> row in this.bars.Where(b => b.Visible).OrderBy(b => b.DockRow).GroupBy(b => b.DockRow))
            {
                int along = 0, thickness = 0;
                foreach (Bar bar in row.OrderBy(b => b.DockCol))
                {
                    Size size = bar.ToolStrip.PreferredSize;
                    int length = vertical ? size.Height : size.Width;
                    // A bar keeps its Offset along the row while that still fits in the strip.
                    if (bar.Offset > along && bar.Offset + length <= (vertical ? this.Height : this.Width)) along = bar.Offset;
                    bar.ToolStrip.Location = vertical ? new Point(across, along) : new Point(along, across);
                    along += length;
                    thickness = Math.Max(thickness, vertical ? size.Width : size.Height);
                }
                across += thickness;
            }
            if (vertical) this.Width = across; else this.Height = across;
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            if (this.bars.Count > 0 && !this.arranging)
            {
                this.arranging = true;
                this.ArrangeBars();
                this.arranging = false;
            }
        }
        bool arranging;
    }

    public class BarManagerProperties
    {
        public bool AllowLinkLighting { get; set; } = true;
    }

    /// <summary>Appearance settings shared by the bar and dock managers.</summary>
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public DockManagerAppearances AppearancesDocking { get; } = new DockManagerAppearances();

        public BarManagerProperties PropertiesBar { get; } = new BarManagerProperties();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Owns the bars and items of a form; on EndInit it builds the bars' tool strips into the dock controls.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            this.Bars = new Bars(this);
            this.Items = new BarItems(this);
            if (container != null) container.Add(this);
        }

        public Bars Bars { get; }

        public BarItems Items { get; }

        public BarDockControls DockControls { get; } = new BarDockControls();

        /// <summary>
        /// This is only stored in this stub. In DevExpress it turns on end-user customization of
        /// the bars.
        /// </summary>
        public bool AllowCustomization { get; set; }

        public BarAndDockingController Controller { get; set; }

        public DockManager DockManager { get; set; }

        public Control Form { get; set; }

        public ImageList Images { get; set; }

        public int MaxItemId { get; set; }

        /// <summary>
        /// Alt and F10 do nothing to any bar in this stub, because both flags are only kept. In
        /// DevExpress they decide whether that key activates the main menu.
        /// </summary>
        public bool UseAltKeyForMenu { get; set; }

        public bool UseF10KeyForMenu { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            foreach (Bar bar in this.Bars)
            {
                bar.BuildToolStrip();
                // A bar whose DockStyle is None is put on the top side in this stub, and
                // FloatLocation is never read, unlike DevExpress, where None makes the bar float
                // at FloatLocation.
                System.Windows.Forms.DockStyle side = bar.DockStyle == BarDockStyle.Left ? System.Windows.Forms.DockStyle.Left
                    : bar.DockStyle == BarDockStyle.Right ? System.Windows.Forms.DockStyle.Right
                    : bar.DockStyle == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : System.Windows.Forms.DockStyle.Top;
                BarDockControl dockControl = this.DockControls.FirstOrDefault(d => d.Dock == side);
                if (dockControl != null)
                {
                    dockControl.AddBar(bar);
                }
                else if (this.Form != null)
                {
                    bar.ToolStrip.Dock = side;
                    this.Form.Controls.Add(bar.ToolStrip);
                }
            }
        }
    }

    /// <summary>Bar button whose arrow opens a PopupControlContainer beside it.</summary>
    class PopupSplitButton : ToolStripSplitButton
    {
        readonly PopupControlContainer popup;

        internal PopupSplitButton(PopupControlContainer popup)
        {
            this.popup = popup;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.X >= this.Width - this.DropDownButtonWidth && this.Owner != null)
            {
                bool vertical = this.Owner.Height > this.Owner.Width;
                Rectangle rc = this.Bounds;
                Point at = this.Owner.PointToScreen(vertical ? new Point(rc.Right, rc.Top) : new Point(rc.Left, rc.Bottom));
                Form owner = this.Owner.FindForm();
                // Once the bar's own MouseDown handlers have run, so that the panel opens over what they do.
                this.Owner.BeginInvoke((MethodInvoker)(() => this.popup.ShowPopupAt(at, owner)));
                return;
            }
            base.OnMouseDown(e);
        }
    }

    /// <summary>
    /// Panel that drops down under a bar button. It opens in a borderless window of its own, which
    /// closes on Escape and when it loses activation; Popup and CloseUp tell when it opens and closes.
    /// </summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        Form popupForm;
        BorderStyles borderStyle;

        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public PopupControlContainer(IContainer container)
        {
        }

        public BarManager Manager { get; set; }

        public new BorderStyles BorderStyle
        {
            get { return this.borderStyle; }
            set
            {
                this.borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        /// <summary>Shows the panel in a borderless window at a screen point.</summary>
        public void ShowPopup(Point screenLocation)
        {
            Form owner = this.FindForm();
            this.ShowPopupAt(screenLocation, owner == null || owner == this.popupForm ? Form.ActiveForm : owner);
        }

        internal void ShowPopupAt(Point screenLocation, Form owner)
        {
            if (this.popupForm == null)
            {
                this.popupForm = new Form
                {
                    FormBorderStyle = FormBorderStyle.None,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.Manual,
                    KeyPreview = true
                };
                this.popupForm.Deactivate += (s, e) => this.HidePopup();
                this.popupForm.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) this.HidePopup(); };
                this.popupForm.VisibleChanged += (s, e) =>
                {
                    if (!this.popupForm.Visible) this.CloseUp?.Invoke(this, EventArgs.Empty);
                };
            }
            if (this.popupForm.Visible) return;
            // Before it shows, so that a handler may fill and size the panel.
            this.Popup?.Invoke(this, EventArgs.Empty);
            Size size = this.Size;
            if (this.Parent != this.popupForm)
            {
                this.Parent?.Controls.Remove(this);
                this.popupForm.Controls.Add(this);
            }
            this.Dock = DockStyle.Fill;
            this.Visible = true;
            this.popupForm.ClientSize = size;
            this.popupForm.Location = screenLocation;
            this.popupForm.Show(owner);
            this.popupForm.Activate();
        }

        /// <summary>Closes the window that shows the panel.</summary>
        public void HidePopup()
        {
            if (this.popupForm != null && this.popupForm.Visible) this.popupForm.Hide();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.popupForm != null)
            {
                if (this.Parent == this.popupForm) this.popupForm.Controls.Remove(this);
                this.popupForm.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
