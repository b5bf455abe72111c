// Stand-in for DevExpress WinForms (DevExpress.XtraEditors and its Controls/Repository namespaces): editors as Windows Forms controls, written from what LanlaNor calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Flat, HotFlat, UltraFlat }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings behind CheckEdit.Properties; the caption is the check box's text.</summary>
    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        readonly CheckEdit owner;

        internal RepositoryItemCheckEdit(CheckEdit owner)
        {
            this.owner = owner;
        }

        public string Caption
        {
            get { return this.owner.Text; }
            set { this.owner.Text = value; }
        }

        /// <summary>
        /// This is only stored in this stub. In DevExpress it changes how the check editor's border
        /// is drawn.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>Where a button puts its image; the numbers are the ones LanlaNor stores in its tool-button files.</summary>
    public enum ImageLocation
    {
        Default = 0, MiddleLeft = 1, MiddleCenter = 2, MiddleRight = 3, TopCenter = 4, TopLeft = 5, TopRight = 6,
        BottomCenter = 7, BottomLeft = 8, BottomRight = 9
    }

    /// <summary>Push button.</summary>
    public class SimpleButton : Button
    {
        SuperToolTip superTip;

        public SimpleButton()
        {
            this.Appearance.Changed += (s, e) => CheckButton.ApplyAppearance(this, this.Appearance);
        }

        public new AppearanceObject Appearance { get; } = new AppearanceObject();

        public SuperToolTip SuperTip
        {
            get { return this.superTip; }
            set { this.superTip = value; SuperToolTip.Attach(this, value); }
        }
    }

    /// <summary>Check box with a caption; CheckedChanged comes from the Windows Forms check box.</summary>
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            this.Properties = new RepositoryItemCheckEdit(this);
            this.Appearance.Changed += (s, e) => this.Appearance.ApplyTo(this);
        }

        public RepositoryItemCheckEdit Properties { get; }

        public new AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// This is only stored in this stub, and no border is drawn from it. In DevExpress it sets
        /// the editor's border style.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        /// <summary>The bar manager that supplies context menus; kept only.</summary>
        public object MenuManager { get; set; }
    }

    /// <summary>Toggle button: a check box drawn as a button.</summary>
    public class CheckButton : CheckBox
    {
        SuperToolTip superTip;
        ToolTipController toolTipController;
        string toolTip;
        ImageLocation imageLocation;

        public CheckButton()
        {
            base.Appearance = System.Windows.Forms.Appearance.Button;
            this.Appearance.Changed += (s, e) => ApplyAppearance(this, this.Appearance);
        }

        public new AppearanceObject Appearance { get; } = new AppearanceObject();

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public SuperToolTip SuperTip
        {
            get { return this.superTip; }
            set { this.superTip = value; SuperToolTip.Attach(this, value); }
        }

        public ToolTipController ToolTipController
        {
            get { return this.toolTipController; }
            set { this.toolTipController = value; this.ToolTip = this.toolTip; }
        }

        public string ToolTip
        {
            get { return this.toolTip; }
            set
            {
                this.toolTip = value;
                if (this.toolTipController != null) this.toolTipController.SetToolTip(this, value);
                else SuperToolTip.Shared.SetToolTip(this, value);
            }
        }

        public ImageLocation ImageLocation
        {
            get { return this.imageLocation; }
            set
            {
                this.imageLocation = value;
                switch (value)
                {
                    case ImageLocation.MiddleLeft: this.ImageAlign = ContentAlignment.MiddleLeft; break;
                    case ImageLocation.MiddleRight: this.ImageAlign = ContentAlignment.MiddleRight; break;
                    case ImageLocation.TopCenter: this.ImageAlign = ContentAlignment.TopCenter; break;
                    case ImageLocation.TopLeft: this.ImageAlign = ContentAlignment.TopLeft; break;
                    case ImageLocation.TopRight: this.ImageAlign = ContentAlignment.TopRight; break;
                    case ImageLocation.BottomCenter: this.ImageAlign = ContentAlignment.BottomCenter; break;
                    case ImageLocation.BottomLeft: this.ImageAlign = ContentAlignment.BottomLeft; break;
                    case ImageLocation.BottomRight: this.ImageAlign = ContentAlignment.BottomRight; break;
                    default: this.ImageAlign = ContentAlignment.MiddleCenter; break;
                }
            }
        }

        /// <summary>Copies an appearance onto a button: colours, font, text alignment and border colour.</summary>
        internal static void ApplyAppearance(ButtonBase button, AppearanceObject appearance)
        {
            appearance.ApplyTo(button);
            button.TextAlign = appearance.TextOptions.ToContentAlignment();
            if (!appearance.BorderColor.IsEmpty)
            {
                button.FlatStyle = FlatStyle.Flat;
                button.FlatAppearance.BorderColor = appearance.BorderColor;
            }
        }

        /// <summary>Brings the drawn state up to date with the mouse; repaints the button.</summary>
        protected virtual void UpdateViewInfoState(bool useValidMouse)
        {
            this.Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.UpdateViewInfoState(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.UpdateViewInfoState(true);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            this.UpdateViewInfoState(true);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            this.UpdateViewInfoState(true);
        }
    }
}
