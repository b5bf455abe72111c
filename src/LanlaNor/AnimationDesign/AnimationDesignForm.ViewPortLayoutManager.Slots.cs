namespace LanlaNor.AnimationDesign
{
  using System;
  using System.Drawing;
  using System.Text;
  using System.Windows.Forms;

  public partial class AnimationDesignForm
  {
    public partial class ViewPortLayoutManager
    {
      /// <summary>
      /// Pixels between neighbouring viewports; the border panels of the selected viewport and
      /// the divider dragging live in this gap.
      /// </summary>
      private int viewportGap = 3;

      /// <summary>
      /// 1: the render area is what dock panels, auto-hide strips, menu and bars leave free;
      /// otherwise only the dock panels are taken off.
      /// </summary>
      private int renderAreaStyle = 1;

      public void SetRenderArea(int style)
      {
        this.renderAreaStyle = style;
        this.RestoreViewportPosition();
      }

      /// <summary>
      /// Lays the viewports out again in the current mode: the layout's views side by side in
      /// multi-window display, otherwise the selected view over the whole render area.
      /// </summary>
      public void RestoreViewportPosition()
      {
        if (this.mainForm.graphicWindow == null || this.mainForm.graphicWindow.isInMultyWindowDisplay)
        {
          this.SetEvenRenderWindows(false);
        }
        else
        {
          this.ExpandSelectedRenderWindow(null);
        }
      }

      private void UpdateRenderArea()
      {
        Rectangle r = this.renderAreaStyle == 1 ? this.ComputeWorkingSpaceDockPanelAndBar() : this.ComputeWorkingSpaceDockPanelOnly();
        r.Width = Math.Max(0, r.Width - this.widthModifier);
        r.Height = Math.Max(0, r.Height - this.heightModifier);
        this.renderAreaUsed = r;
      }

      /// <summary>
      /// Present target index shown in each slot of the current layout.
      /// </summary>
      private int[] CurrentLayoutSlots()
      {
        switch (this.mainForm.viewPorLayout)
        {
          case ViewPorLayout.Four: return this.mainForm.viewPortLayout_Four;
          case ViewPorLayout.ThreeTop: return this.mainForm.viewPortLayout_ThreeTop;
          case ViewPorLayout.ThreeBottom: return this.mainForm.viewPortLayout_ThreeBottom;
          case ViewPorLayout.ThreeLeft: return this.mainForm.viewPortLayout_ThreeLeft;
          case ViewPorLayout.ThreeRight: return this.mainForm.viewPortLayout_ThreeRight;
          case ViewPorLayout.TwoVertical: return this.mainForm.viewPortLayout_TwoVertical;
          case ViewPorLayout.TwoHorizontal: return this.mainForm.viewPortLayout_TwoHorizontal;
          default: return this.mainForm.viewPortLayout_One;
        }
      }

      private static int SlotCount(ViewPorLayout layout)
      {
        switch (layout)
        {
          case ViewPorLayout.Four: return 4;
          case ViewPorLayout.TwoVertical:
          case ViewPorLayout.TwoHorizontal: return 2;
          case ViewPorLayout.One: return 1;
          default: return 3;
        }
      }

      /// <summary>
      /// Orders viewPorts by slot: the panels the layout names come first in slot order (a panel
      /// named twice or out of range is skipped), the others follow, so every panel appears once.
      /// </summary>
      private void OrderViewPortsBySlot()
      {
        ViewPortPanel[] all = new ViewPortPanel[] { this.mainForm.panel1, this.mainForm.panel2, this.mainForm.panel3, this.mainForm.panel4 };
        ViewPortPanel[] ordered = new ViewPortPanel[all.Length];
        bool[] used = new bool[all.Length];
        int n = 0;
        int[] slots = this.CurrentLayoutSlots();
        if (slots != null)
        {
          foreach (int i in slots)
          {
            if (i >= 0 && i < all.Length && !used[i])
            {
              used[i] = true;
              ordered[n++] = all[i];
            }
          }
        }
        for (int i = 0; i < all.Length; i++)
        {
          if (!used[i])
          {
            ordered[n++] = all[i];
          }
        }
        this.viewPorts = ordered;
      }

      /// <summary>
      /// Places the views of the current layout over the render area, split at wRatio and hRatio.
      /// Slot 0 is the main view (bottom right in four views, the big one in three, the right or
      /// bottom one in two); unused panels are hidden.
      /// </summary>
      public void SetEvenRenderWindows(bool isChangingFromSingleViewport)
      {
        this.UpdateRenderArea();
        this.OrderViewPortsBySlot();
        Rectangle r = this.renderAreaUsed;
        int g = this.viewportGap;
        int xm = r.X + (int)Math.Round(r.Width * Math.Min(1f, Math.Max(0f, this.wRatio)));
        int ym = r.Y + (int)Math.Round(r.Height * Math.Min(1f, Math.Max(0f, this.hRatio)));
        int xl = Math.Min(r.Right, Math.Max(r.X, xm - g / 2));
        int xr = Math.Min(r.Right, xl + g);
        int yt = Math.Min(r.Bottom, Math.Max(r.Y, ym - g / 2));
        int yb = Math.Min(r.Bottom, yt + g);
        Rectangle full = r;
        Rectangle left = Rectangle.FromLTRB(r.X, r.Y, xl, r.Bottom);
        Rectangle right = Rectangle.FromLTRB(xr, r.Y, r.Right, r.Bottom);
        Rectangle top = Rectangle.FromLTRB(r.X, r.Y, r.Right, yt);
        Rectangle bottom = Rectangle.FromLTRB(r.X, yb, r.Right, r.Bottom);
        Rectangle[] cells;
        switch (this.mainForm.viewPorLayout)
        {
          case ViewPorLayout.Four:
            cells = new Rectangle[] { Rectangle.Intersect(right, bottom), Rectangle.Intersect(left, bottom), Rectangle.Intersect(left, top), Rectangle.Intersect(right, top) };
            break;
          case ViewPorLayout.ThreeTop:
            cells = new Rectangle[] { Rectangle.Intersect(right, bottom), Rectangle.Intersect(left, bottom), top };
            break;
          case ViewPorLayout.ThreeBottom:
            cells = new Rectangle[] { bottom, Rectangle.Intersect(left, top), Rectangle.Intersect(right, top) };
            break;
          case ViewPorLayout.ThreeLeft:
            cells = new Rectangle[] { Rectangle.Intersect(right, bottom), left, Rectangle.Intersect(right, top) };
            break;
          case ViewPorLayout.ThreeRight:
            cells = new Rectangle[] { right, Rectangle.Intersect(left, bottom), Rectangle.Intersect(left, top) };
            break;
          case ViewPorLayout.TwoVertical:
            cells = new Rectangle[] { bottom, top };
            break;
          case ViewPorLayout.TwoHorizontal:
            cells = new Rectangle[] { right, left };
            break;
          default:
            cells = new Rectangle[] { full };
            break;
        }
        for (int i = 0; i < this.viewPorts.Length; i++)
        {
          if (i < cells.Length && i < SlotCount(this.mainForm.viewPorLayout))
          {
            Rectangle c = cells[i];
            this.viewPorts[i].SetBounds(c.X, c.Y, Math.Max(1, c.Width), Math.Max(1, c.Height));
            this.viewPorts[i].Visible = true;
          }
          else
          {
            this.viewPorts[i].Visible = false;
          }
        }
        if (isChangingFromSingleViewport && this.mainForm.graphicWindow != null)
        {
          this.mainForm.graphicWindow.renderTargetSizeChanged = true;
        }
        this.PlaceSelectionBorder(cells.Length > 1);
      }

      /// <summary>
      /// Lets one view take the whole render area (single-window display); the other panels are
      /// hidden. A null control means the graphic window's selected view.
      /// </summary>
      public void ExpandSelectedRenderWindow(Control control)
      {
        this.UpdateRenderArea();
        if (control == null && this.mainForm.graphicWindow != null && this.mainForm.graphicWindow.SelectedPresentTarget != null)
        {
          control = this.mainForm.graphicWindow.SelectedPresentTarget.renderTarget;
        }
        ViewPortPanel expanded = Array.IndexOf(this.viewPorts, control) >= 0 ? (ViewPortPanel)control : this.mainForm.panel1;
        Rectangle r = this.renderAreaUsed;
        expanded.SetBounds(r.X, r.Y, Math.Max(1, r.Width), Math.Max(1, r.Height));
        expanded.Visible = true;
        foreach (ViewPortPanel vp in this.viewPorts)
        {
          if (vp != expanded)
          {
            vp.Visible = false;
          }
        }
        this.PlaceSelectionBorder(false);
      }

      /// <summary>
      /// Frames the form's selected view again once the graphic window selects another view; the
      /// frame shows only while the layout puts more than one view side by side.
      /// </summary>
      public static void PlaceSelectionBorder(AnimationDesignForm form)
      {
        if (form != null && form.viewPortLayoutManager != null && form.graphicWindow != null)
        {
          form.viewPortLayoutManager.PlaceSelectionBorder(form.graphicWindow.isInMultyWindowDisplay && form.viewPorLayout != ViewPorLayout.One);
        }
      }

      /// <summary>
      /// Frames the selected view with the four border panels, cut to the render area; the frame
      /// is hidden when only one view shows.
      /// </summary>
      private void PlaceSelectionBorder(bool show)
      {
        Control sel = null;
        if (show && this.mainForm.graphicWindow != null && this.mainForm.graphicWindow.SelectedPresentTarget != null)
        {
          sel = this.mainForm.graphicWindow.SelectedPresentTarget.renderTarget;
        }
        if (sel == null || !sel.Visible)
        {
          show = false;
        }
        Control[] borders = new Control[] { this.mainForm.panelSelectedT, this.mainForm.panelSelectedB, this.mainForm.panelSelectedL, this.mainForm.panelSelectedR };
        if (!show)
        {
          foreach (Control b in borders)
          {
            b.Visible = false;
          }
          return;
        }
        int g = this.viewportGap;
        Rectangle s = sel.Bounds;
        Rectangle[] rects = new Rectangle[] {
          new Rectangle(s.X - g, s.Y - g, s.Width + 2 * g, g),
          new Rectangle(s.X - g, s.Bottom, s.Width + 2 * g, g),
          new Rectangle(s.X - g, s.Y, g, s.Height),
          new Rectangle(s.Right, s.Y, g, s.Height) };
        for (int i = 0; i < borders.Length; i++)
        {
          Rectangle c = Rectangle.Intersect(rects[i], this.renderAreaUsed);
          borders[i].Visible = c.Width > 0 && c.Height > 0;
          if (borders[i].Visible)
          {
            borders[i].Bounds = c;
            borders[i].BringToFront();
          }
        }
      }

      /// <summary>
      /// Puts the view panels above the form's other free-standing controls in slot order, with
      /// the selection frame on top of them.
      /// </summary>
      public void SortRenderPanelZOrder()
      {
        for (int i = this.viewPorts.Length - 1; i >= 0; i--)
        {
          this.viewPorts[i].BringToFront();
        }
        this.mainForm.panelSelectedT.BringToFront();
        this.mainForm.panelSelectedB.BringToFront();
        this.mainForm.panelSelectedL.BringToFront();
        this.mainForm.panelSelectedR.BringToFront();
      }

      /// <summary>
      /// Shows the vertical measures the layout works from: client area, menu and bar heights,
      /// the render area and each view's bounds. A test box: shown in debug mode only, as the
      /// program's other debug boxes are.
      /// </summary>
      public void ShowYTestInfo()
      {
        if (!AbstractGraphicWindow.DebugingStatic)
        {
          return;
        }
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("Client: " + this.mainForm.ClientRectangle);
        sb.AppendLine("Menu height: " + (this.mainForm.MainMenuStrip != null ? this.mainForm.MainMenuStrip.Height : 0));
        sb.AppendLine("Bar top/bottom: " + this.mainForm.barDockControlTop.Height + " / " + this.mainForm.barDockControlBottom.Height);
        sb.AppendLine("Render area: " + this.renderAreaUsed);
        for (int i = 0; i < this.viewPorts.Length; i++)
        {
          sb.AppendLine("Slot " + i + ": " + this.viewPorts[i].Bounds + (this.viewPorts[i].Visible ? "" : " (hidden)"));
        }
        MessageBox.Show(this.mainForm, sb.ToString(), "Viewport layout");
      }
    }
  }
}
