/*
 * Finds the part of the main form's client area that the dock panels and bar dock controls leave
 * free, and lets the user drag or reset the splitters between the viewports in a multi-viewport
 * layout. The mouse handlers work in two stages: a move with no button pressed hit-tests the gaps
 * between viewports and latches the `inWGap`/`inHGap` flags, then a left-button move reads those
 * latched flags to rewrite `wRatio`/`hRatio` and re-lay the viewports. `viewportSizeChanged` is
 * cleared on mouse down, set by every re-layout and checked on mouse up to decide whether all
 * views are updated. The `panelSelected*` handlers shift their coordinates and pass the events on
 * to the same three main-form handlers.
 */
#nullable disable
namespace LanlaNor.AnimationDesign
{
  using DevExpress.XtraBars.Docking;
  using SlimDX;
  using System;
  using System.Collections;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Drawing.Text;
  using System.Linq;
  using System.Windows.Forms;

  public partial class AnimationDesignForm : BaseAppForm
  {
    public partial class ViewPortLayoutManager
    {
      /// <summary>
      /// Returns the free rectangle in client coordinates. It starts from the full client size and
      /// insets each side by the auto-hide container thickness (only on sides where a panel is
      /// docked), the menu strip height on the top when no top panel exists, and each bar dock
      /// control. It then pushes each edge further inward past any visible docked panel. Example:
      /// client width 1000, a left panel exists, autoHideLeft 24, barDockControlLeft width 0, left
      /// panel at X 24 with width 200 gives x1 = 224.
      /// </summary>
      private Rectangle ComputeWorkingSpaceDockPanelAndBar()
      {
        // Set per side when at least one top-level, non-floating, non-fill panel on that side is
        // visible or auto-hidden; they only decide whether that side's auto-hide thickness is
        // taken off.
        bool leftInUse = false;
        bool rightInUse = false;
        bool topInUse = false;
        bool bottomInUse = false;
        foreach (DockPanel panel in mainForm.dockManager1.Panels)
        {
          // Only root panels count, because panels with a parent lie inside another panel's area
          // and add no edge of their own.
          if (panel.ParentPanel == null && (panel.Visibility == DockVisibility.Visible | panel.Visibility == DockVisibility.AutoHide))
          {
            if (panel.Dock != DockingStyle.Float && panel.Dock != DockingStyle.Fill)
            {
              switch (panel.Dock)
              {
                case DockingStyle.Top:
                  topInUse = true;
                  continue;
                case DockingStyle.Bottom:
                  bottomInUse = true;
                  continue;
                case DockingStyle.Left:
                  leftInUse = true;
                  continue;
                case DockingStyle.Right:
                  rightInUse = true;
                  continue;
                default:
                  continue;
              }
            }
          }
        }
        float num = My3DUtil.GUIScale;
        int autoHideTop = 0;
        int autoHideBottom = 0;
        int autoHideLeft = 0;
        int autoHideRight = 0;
        // Each auto-hide container's thickness is recorded by its side; when more than one
        // container shares a side, the last one enumerated wins.
        if (this.mainForm.dockManager1.AutoHideContainers != null && this.mainForm.dockManager1.AutoHideContainers.Count > 0)
        {
          foreach (AutoHideContainer hideContainer in (CollectionBase)this.mainForm.dockManager1.AutoHideContainers)
          {
            switch (hideContainer.Dock)
            {
              case DockStyle.Top:
                autoHideTop = hideContainer.Height;
                break;
              case DockStyle.Bottom:
                autoHideBottom = hideContainer.Height;
                break;
              case DockStyle.Left:
                autoHideLeft = hideContainer.Width;
                break;
              case DockStyle.Right:
                autoHideRight = hideContainer.Width;
                break;
            }
          }
        }
        // The menu strip height is used as the top inset only when no panel is docked at the top;
        // otherwise the top auto-hide thickness replaces it.
        int menuStripHeight = 0;
        if (this.mainForm.MainMenuStrip != null)
        {
          menuStripHeight = this.mainForm.MainMenuStrip.Height;
        }
        // Right and bottom edges are coordinates rather than widths, so their insets are
        // subtracted from the client size.
        int x1 = leftInUse ? autoHideLeft : 0;
        int x2 = rightInUse ? this.mainForm.ClientRectangle.Size.Width - autoHideRight : this.mainForm.ClientRectangle.Size.Width;
        int y1 = topInUse ? autoHideTop : menuStripHeight;
        int y2 = bottomInUse ? this.mainForm.ClientRectangle.Size.Height - autoHideBottom : this.mainForm.ClientRectangle.Size.Height;
        // The bar dock controls are added after the panel insets, so toolbars stack on top of the
        // auto-hide or menu inset.
        x1 += this.mainForm.barDockControlLeft.Width;
        x2 -= this.mainForm.barDockControlRight.Width;
        y1 += this.mainForm.barDockControlTop.Height;
        y2 -= this.mainForm.barDockControlBottom.Height;
        // Second pass: only panels that are actually Visible (not auto-hidden) cut into the area,
        // because an auto-hidden panel only takes its container strip, which was handled above.
        foreach (DockPanel panel in mainForm.dockManager1.Panels)
        {
          if (panel.ParentPanel == null && panel.Visibility == DockVisibility.Visible && panel.Dock != DockingStyle.Float && panel.Dock != DockingStyle.Fill)
          {
            switch (panel.Dock)
            {
              case DockingStyle.Left:
                // The edge only ever moves inward: a left panel whose right edge lies left of x1
                // leaves it alone. For example, x1 224 and a panel ending at 180 changes nothing.
                if (x1 >= panel.Location.X + panel.Size.Width)
                {
                  continue;
                }
                x1 = panel.Location.X + panel.Size.Width;
                continue;
              case DockingStyle.Right:
                // For right and bottom panels, the panel's own Location is the new limit, so x2
                // becomes the panel's left coordinate if that is smaller.
                if (x2 <= panel.Location.X)
                {
                  continue;
                }
                x2 = panel.Location.X;
                continue;
              case DockingStyle.Top:
                if (y1 >= panel.Location.Y + panel.Size.Height)
                {
                  continue;
                }
                y1 = panel.Location.Y + panel.Size.Height;
                continue;
              case DockingStyle.Bottom:
                if (y2 <= panel.Location.Y)
                {
                  continue;
                }
                y2 = panel.Location.Y;
                continue;
              default:
                continue;
            }
          }
        }
        // Clamping keeps the origin non-negative and the far edge no smaller than the near one.
        // When panels overlap the whole client area, the result has zero width or height instead
        // of a negative one.
        x1 = Math.Max(0, x1);
        x2 = Math.Max(x1, x2);
        y1 = Math.Max(0, y1);
        y2 = Math.Max(y1, y2);
        return new Rectangle(x1, y1, x2 - x1, y2 - y1);
      }

      /// <summary>
      /// Works like ComputeWorkingSpaceDockPanelAndBar with three differences. Panels qualify by
      /// DockLevel &lt;= 1 instead of having no parent panel. Each occupied side takes a fixed
      /// inset instead of the auto-hide container size. The menu strip and bar dock controls are
      /// ignored.
      /// </summary>
      private Rectangle ComputeWorkingSpaceDockPanelOnly()
      {
        bool leftInUse = false;
        bool rightInUse = false;
        bool topInUse = false;
        bool bottomInUse = false;
        foreach (DockPanel panel in mainForm.dockManager1.Panels)
        {
          // Panels at dock level 0 or 1 that are visible or auto-hidden and docked to a side mark
          // that side as occupied.
          if (panel.DockLevel <= 1 && (panel.Visibility == DockVisibility.Visible | panel.Visibility == DockVisibility.AutoHide)
            && panel.Dock != DockingStyle.Float && panel.Dock != DockingStyle.Fill)
          {
            switch (panel.Dock)
            {
              case DockingStyle.Top:
                topInUse = true;
                continue;
              case DockingStyle.Bottom:
                bottomInUse = true;
                continue;
              case DockingStyle.Left:
                leftInUse = true;
                continue;
              case DockingStyle.Right:
                rightInUse = true;
                continue;
              default:
                continue;
            }
          }
        }
        // The same fixed inset of 20 is reserved on every side flagged above, whether or not an
        // auto-hide container is actually there.
        int outB = 20;
        int x1 = leftInUse ? outB : 0;
        int x2 = rightInUse ? this.mainForm.ClientRectangle.Size.Width - outB : this.mainForm.ClientRectangle.Size.Width;
        int y1 = topInUse ? outB : 0;
        int y2 = bottomInUse ? this.mainForm.ClientRectangle.Size.Height - outB : this.mainForm.ClientRectangle.Size.Height;
        // As in the other method, only Visible panels push an edge inward, and only when they
        // reach past the current edge.
        foreach (DockPanel panel in mainForm.dockManager1.Panels)
        {
          if (panel.DockLevel <= 1 && panel.Visibility == DockVisibility.Visible && panel.Dock != DockingStyle.Float && panel.Dock != DockingStyle.Fill)
          {
            switch (panel.Dock)
            {
              case DockingStyle.Left:
                if (x1 >= panel.Location.X + panel.Size.Width)
                {
                  continue;
                }
                x1 = panel.Location.X + panel.Size.Width;
                continue;
              case DockingStyle.Right:
                if (x2 <= panel.Location.X)
                {
                  continue;
                }
                x2 = panel.Location.X;
                continue;
              case DockingStyle.Top:
                if (y1 >= panel.Location.Y + panel.Size.Height)
                {
                  continue;
                }
                y1 = panel.Location.Y + panel.Size.Height;
                continue;
              case DockingStyle.Bottom:
                if (y2 <= panel.Location.Y)
                {
                  continue;
                }
                y2 = panel.Location.Y;
                continue;
              default:
                continue;
            }
          }
        }
        // Clamps the origin to zero and the far edges to at least the near edges, so width and
        // height never go negative.
        x1 = Math.Max(0, x1);
        x2 = Math.Max(x1, x2);
        y1 = Math.Max(0, y1);
        y2 = Math.Max(y1, y2);
        return new Rectangle(x1, y1, x2 - x1, y2 - y1);
      }

      /// <summary>
      /// Every splitter change goes through here, so `viewportSizeChanged` is set before the main
      /// form re-lays the render windows; mouse up relies on that flag to refresh all views.
      /// </summary>
      private void AdjustRenderwindowGeometries()
      {
        this.viewportSizeChanged = true;
        this.mainForm.AdjustRenderwindowGeometries();
      }

      /// <summary>
      /// Has two modes. With no button pressed it hit-tests the splitter gaps and sets the cursor.
      /// With the left button pressed in a multi-viewport layout, it turns the pointer position
      /// into split ratios using the gap flags latched during the last button-free move; the flags
      /// are not recomputed while dragging.
      /// </summary>
      private void mainForm_MouseMove(object sender, MouseEventArgs e)
      {
        // While the render target's cursor handler reports a pressed button, the press belongs to
        // the viewport itself, so neither hover nor drag is processed.
        if (this.mainForm.graphicWindow.selectedPresentTarget.cursorClerk.IsAnyButtonDown)
        {
          return;
        }
        // The flags are cleared first so that leaving the render area, or a single-viewport
        // layout, always ends with the default cursor.
        if (e.Button == MouseButtons.None)
        {
          this.inWGap = false;
          this.inHGap = false;
          if (this.mainForm.IsMultyWindow && !this.mainForm.IsSingleViewPortLayout)
          {
            // Gap tests use open intervals widened by one on each side. For example, viewPorts[2]
            // at X 0 with width 400 and viewPorts[3].X at 404 give inWGap for X values 400 to 404.
            // The viewport indices used for each layout follow that layout's arrangement.
            if (this.renderAreaUsed.Contains(e.X, e.Y))
            {
              switch (this.mainForm.viewPorLayout)
              {
                case ViewPorLayout.Four:
                  this.inWGap = e.X > this.viewPorts[2].X + this.viewPorts[2].Width - 1 && e.X < this.viewPorts[3].X + 1;
                  this.inHGap = e.Y > this.viewPorts[2].Y + this.viewPorts[2].Height - 1 && e.Y < this.viewPorts[1].Y + 1;
                  // When the pointer is inside only one gap, the other gap's band is widened by
                  // `centerSnapValue`, so a pointer near the crossing grabs both splitters. With a
                  // snap value of 10 and a horizontal gap spanning Y 300 to 304, any Y from 291 to
                  // 313 also sets inHGap.
                  if (this.inWGap && !this.inHGap)
                  {
                    this.inHGap = e.Y > this.viewPorts[2].Y + this.viewPorts[2].Height - this.centerSnapValue && e.Y < this.viewPorts[1].Y + this.centerSnapValue;
                    break;
                  }
                  // This is reached when both flags are already true or neither is; only the case
                  // "horizontal gap only" still needs the widened vertical test below.
                  if (this.inWGap || !this.inHGap)
                  {
                    break;
                  }
                  this.inWGap = e.X > this.viewPorts[2].X + this.viewPorts[2].Width - this.centerSnapValue && e.X < this.viewPorts[3].X + this.centerSnapValue;
                  break;
                // Same scheme as Four, but with the viewport indices that border this layout's
                // vertical and horizontal gaps.
                case ViewPorLayout.ThreeTop:
                  this.inWGap = e.X > this.viewPorts[1].X + this.viewPorts[1].Width - 1 && e.X < this.viewPorts[0].X + 1;
                  this.inHGap = e.Y > this.viewPorts[2].Y + this.viewPorts[2].Height - 1 && e.Y < this.viewPorts[1].Y + 1;
                  if (this.inWGap && !this.inHGap)
                  {
                    this.inHGap = e.Y > this.viewPorts[2].Y + this.viewPorts[2].Height - this.centerSnapValue && e.Y < this.viewPorts[1].Y + this.centerSnapValue;
                    break;
                  }
                  if (this.inWGap || !this.inHGap)
                  {
                    break;
                  }
                  this.inWGap = e.X > this.viewPorts[1].X + this.viewPorts[1].Width - this.centerSnapValue && e.X < this.viewPorts[0].X + this.centerSnapValue;
                  break;
                case ViewPorLayout.ThreeBottom:
                  this.inWGap = e.X > this.viewPorts[1].X + this.viewPorts[1].Width - 1 && e.X < this.viewPorts[2].X + 1;
                  this.inHGap = e.Y > this.viewPorts[1].Y + this.viewPorts[1].Height - 1 && e.Y < this.viewPorts[0].Y + 1;
                  if (this.inWGap && !this.inHGap)
                  {
                    this.inHGap = e.Y > this.viewPorts[1].Y + this.viewPorts[1].Height - this.centerSnapValue && e.Y < this.viewPorts[0].Y + this.centerSnapValue;
                    break;
                  }
                  if (this.inWGap || !this.inHGap)
                  {
                    break;
                  }
                  this.inWGap = e.X > this.viewPorts[1].X + this.viewPorts[1].Width - this.centerSnapValue && e.X < this.viewPorts[2].X + this.centerSnapValue;
                  break;
                case ViewPorLayout.ThreeLeft:
                  this.inWGap = e.X > this.viewPorts[1].X + this.viewPorts[1].Width - 1 && e.X < this.viewPorts[2].X + 1;
                  this.inHGap = e.Y > this.viewPorts[2].Y + this.viewPorts[2].Height - 1 && e.Y < this.viewPorts[0].Y + 1;
                  if (this.inWGap && !this.inHGap)
                  {
                    this.inHGap = e.Y > this.viewPorts[2].Y + this.viewPorts[2].Height - this.centerSnapValue && e.Y < this.viewPorts[0].Y + this.centerSnapValue;
                    break;
                  }
                  if (this.inWGap || !this.inHGap)
                  {
                    break;
                  }
                  this.inWGap = e.X > this.viewPorts[1].X + this.viewPorts[1].Width - this.centerSnapValue && e.X < this.viewPorts[2].X + this.centerSnapValue;
                  break;
                case ViewPorLayout.ThreeRight:
                  this.inWGap = e.X > this.viewPorts[2].X + this.viewPorts[2].Width - 1 && e.X < this.viewPorts[0].X + 1;
                  this.inHGap = e.Y > this.viewPorts[2].Y + this.viewPorts[2].Height - 1 && e.Y < this.viewPorts[1].Y + 1;
                  if (this.inWGap && !this.inHGap)
                  {
                    this.inHGap = e.Y > this.viewPorts[2].Y + this.viewPorts[2].Height - this.centerSnapValue && e.Y < this.viewPorts[1].Y + this.centerSnapValue;
                    break;
                  }
                  if (this.inWGap || !this.inHGap)
                  {
                    break;
                  }
                  this.inWGap = e.X > this.viewPorts[2].X + this.viewPorts[2].Width - this.centerSnapValue && e.X < this.viewPorts[0].X + this.centerSnapValue;
                  break;
                // A two-viewport stacked layout has only a horizontal splitter, so inWGap is
                // forced off.
                case ViewPorLayout.TwoVertical:
                  this.inWGap = false;
                  this.inHGap = e.Y > this.viewPorts[1].Y + this.viewPorts[1].Height - 1 && e.Y < this.viewPorts[0].Y + 1;
                  break;
                // A side-by-side two-viewport layout has only a vertical splitter, so inHGap is
                // forced off.
                case ViewPorLayout.TwoHorizontal:
                  this.inWGap = e.X > this.viewPorts[1].X + this.viewPorts[1].Width - 1 && e.X < this.viewPorts[0].X + 1;
                  this.inHGap = false;
                  break;
              }
            }
          }
          // The cursor shows which splitters a press would move: both, vertical only, horizontal
          // only, or none.
          if (this.inWGap && this.inHGap)
          {
            this.mainForm.Cursor = Cursors.SizeAll;
          }
          else if (this.inWGap)
          {
            this.mainForm.Cursor = Cursors.SizeWE;
          }
          else if (this.inHGap)
          {
            this.mainForm.Cursor = Cursors.SizeNS;
          }
          else
          {
            this.mainForm.Cursor = Cursors.Default;
          }
        }
        else if (e.Button == MouseButtons.Left && this.mainForm.IsMultyWindow && !this.mainForm.IsSingleViewPortLayout)
        {
          // Dragging uses the gap flags latched during the last hover. The gap flags are not
          // rechecked here.
          switch (this.mainForm.viewPorLayout)
          {
            case ViewPorLayout.Four:
              if (this.inWGap && this.inHGap)
              {
                this.mainForm.SuspendLayout();
                // The ratio is the pointer's offset from a viewport's left or top edge divided by
                // the render area size, clamped to 0..1. Example: viewPorts[2].X 50,
                // renderAreaUsed.Width 1000, pointer X 550 gives wRatio 0.5.
                // SuspendLayout/ResumeLayout groups the resulting child resizes into one layout
                // pass.
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[2].X) / this.renderAreaUsed.Width));
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[2].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inWGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[2].X) / this.renderAreaUsed.Width));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inHGap)
              {
                // Only this branch breaks out early; the other branches fall through to the same
                // break below, so the result is the same.
                this.mainForm.SuspendLayout();
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[2].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
                break;
              }
              break;
            case ViewPorLayout.ThreeTop:
              if (this.inWGap && this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[1].X) / this.renderAreaUsed.Width));
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[2].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inWGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[1].X) / this.renderAreaUsed.Width));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[2].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
                break;
              }
              break;
            case ViewPorLayout.ThreeBottom:
              if (this.inWGap && this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[1].X) / this.renderAreaUsed.Width));
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[1].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inWGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[1].X) / this.renderAreaUsed.Width));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[1].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
                break;
              }
              break;
            case ViewPorLayout.ThreeLeft:
              if (this.inWGap && this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[1].X) / this.renderAreaUsed.Width));
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[2].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inWGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[1].X) / this.renderAreaUsed.Width));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[2].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
                break;
              }
              break;
            case ViewPorLayout.ThreeRight:
              if (this.inWGap && this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[2].X) / this.renderAreaUsed.Width));
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[2].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inWGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[2].X) / this.renderAreaUsed.Width));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              else if (this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[2].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
                break;
              }
              break;
            // The stacked layout only changes hRatio, measured from viewPorts[1]'s top.
            case ViewPorLayout.TwoVertical:
              if (this.inHGap)
              {
                this.mainForm.SuspendLayout();
                this.hRatio = Math.Min(1f, Math.Max(0f, (float)(e.Y - this.viewPorts[1].Y) / this.renderAreaUsed.Height));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              break;
            // The side-by-side layout only changes wRatio, measured from viewPorts[1]'s left.
            case ViewPorLayout.TwoHorizontal:
              if (this.inWGap)
              {
                this.mainForm.SuspendLayout();
                this.wRatio = Math.Min(1f, Math.Max(0f, (float)(e.X - this.viewPorts[1].X) / this.renderAreaUsed.Width));
                this.AdjustRenderwindowGeometries();
                this.mainForm.ResumeLayout();
              }
              break;
          }
          // The last drag position is stored for every left-button move in a multi-viewport
          // layout, even when no gap was latched.
          this.lmbPt = new System.Drawing.Point(e.X, e.Y);
        }
      }

      /// <summary>
      /// A left press records the start point and clears `viewportSizeChanged`, so mouse up
      /// refreshes views only if a drag actually resized something. A right press over a gap resets
      /// that splitter to the middle.
      /// </summary>
      private void mainForm_MouseDown(object sender, MouseEventArgs e)
      {
        // `lmbDown` is set before the cursor handler check, so it tracks the button even when the
        // viewport owns the press.
        if (e.Button == MouseButtons.Left)
        {
          this.lmbDown = true;
        }
        // The rest of the handler is skipped when the render target already has a button down, so
        // the gap flags and cursor are left as they are.
        if (this.mainForm.graphicWindow.selectedPresentTarget.cursorClerk.IsAnyButtonDown)
        {
          return;
        }
        this.mainForm.Cursor = Cursors.Default;
        if (e.Button == MouseButtons.Left)
        {
          this.viewportSizeChanged = false;
          this.lmbPt = new System.Drawing.Point(e.X, e.Y);
        }
        else
        {
          // Middle and other buttons do nothing beyond the steps above.
          if (e.Button != MouseButtons.Right)
          {
            return;
          }
          this.viewportSizeChanged = false;
          // A right click resets the hovered splitters to 0.5. Re-laying sets
          // `viewportSizeChanged` again, so the following mouse up refreshes all views.
          if (this.inWGap && this.inHGap)
          {
            this.mainForm.SuspendLayout();
            this.wRatio = 0.5f;
            this.hRatio = 0.5f;
            this.AdjustRenderwindowGeometries();
            this.mainForm.ResumeLayout();
          }
          else if (this.inWGap)
          {
            this.mainForm.SuspendLayout();
            this.wRatio = 0.5f;
            this.AdjustRenderwindowGeometries();
            this.mainForm.ResumeLayout();
          }
          else if (this.inHGap)
          {
            this.mainForm.SuspendLayout();
            this.hRatio = 0.5f;
            this.AdjustRenderwindowGeometries();
            this.mainForm.ResumeLayout();
          }
          // The flags and cursor are cleared after the reset, so a later left drag needs a fresh
          // hover to latch a gap.
          this.inWGap = false;
          this.inHGap = false;
          this.mainForm.Cursor = Cursors.Default;
        }
      }

      /// <summary>
      /// Refreshes every view once, after a press that resized the viewports; the flag is not
      /// cleared here but on the next mouse down.
      /// </summary>
      private void mainForm_MouseUp(object sender, MouseEventArgs e)
      {
        if (e.Button == MouseButtons.Left)
        {
          lmbDown = false;
        }
        if (this.viewportSizeChanged == false)
        {
          return;
        }
        this.mainForm.graphicWindow.UpdateAllViews();
      }

      /// <summary>
      /// Forwards moves from this panel to mainForm_MouseMove; the other three `panelSelected`
      /// groups below do the same for their own panels and stored points.
      /// </summary>
      private void panelSelectedT_MouseMove(object sender, MouseEventArgs e)
      {
        // A repeated move at the same local point is dropped, so identical move events do not
        // re-run hit-testing or re-layout.
        if (this.panelSelectedTMousePt != null && this.panelSelectedTMousePt.X == e.X && this.panelSelectedTMousePt.Y == e.Y)
          return;
        this.panelSelectedTMousePt = new ReferencePoint(e.X, e.Y);
        // Adding the sender's Location moves the point from the panel's own coordinates into its
        // parent's coordinates, which the shared handler compares against viewport rectangles.
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseMove(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      private void panelSelectedT_MouseDown(object sender, MouseEventArgs e)
      {
        // The press point is stored so that a move event at the same spot right after the press is
        // treated as a repeat.
        this.panelSelectedTMousePt = new ReferencePoint(e.X, e.Y);
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseDown(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      private void panelSelectedT_MouseUp(object sender, MouseEventArgs e)
      {
        // Dropping the stored point makes the first move after release always pass through.
        this.panelSelectedTMousePt = null;
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseUp(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      /// <summary>
      /// The same forwarding as the T panel, for the B panel and its own stored point.
      /// </summary>
      private void panelSelectedB_MouseMove(object sender, MouseEventArgs e)
      {
        if (this.panelSelectedBMousePt != null && this.panelSelectedBMousePt.X == e.X && this.panelSelectedBMousePt.Y == e.Y)
          return;
        this.panelSelectedBMousePt = new ReferencePoint(e.X, e.Y);
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseMove(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      private void panelSelectedB_MouseDown(object sender, MouseEventArgs e)
      {
        this.panelSelectedBMousePt = new ReferencePoint(e.X, e.Y);
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseDown(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      private void panelSelectedB_MouseUp(object sender, MouseEventArgs e)
      {
        this.panelSelectedBMousePt = null;
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseUp(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      /// <summary>
      /// The same forwarding as the T panel, for the L panel and its own stored point.
      /// </summary>
      private void panelSelectedL_MouseMove(object sender, MouseEventArgs e)
      {
        if (this.panelSelectedLMousePt != null && this.panelSelectedLMousePt.X == e.X && this.panelSelectedLMousePt.Y == e.Y)
          return;
        this.panelSelectedLMousePt = new ReferencePoint(e.X, e.Y);
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseMove(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      private void panelSelectedL_MouseDown(object sender, MouseEventArgs e)
      {
        this.panelSelectedLMousePt = new ReferencePoint(e.X, e.Y);
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseDown(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      private void panelSelectedL_MouseUp(object sender, MouseEventArgs e)
      {
        this.panelSelectedLMousePt = null;
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseUp(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      /// <summary>
      /// The same forwarding as the T panel, for the R panel and its own stored point.
      /// </summary>
      private void panelSelectedR_MouseMove(object sender, MouseEventArgs e)
      {
        if (this.panelSelectedRMousePt != null && this.panelSelectedRMousePt.X == e.X && this.panelSelectedRMousePt.Y == e.Y)
          return;
        this.panelSelectedRMousePt = new ReferencePoint(e.X, e.Y);
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseMove(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      private void panelSelectedR_MouseDown(object sender, MouseEventArgs e)
      {
        this.panelSelectedRMousePt = new ReferencePoint(e.X, e.Y);
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseDown(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      private void panelSelectedR_MouseUp(object sender, MouseEventArgs e)
      {
        this.panelSelectedRMousePt = null;
        int x = e.X + ((Control)sender).Location.X;
        int y = e.Y + ((Control)sender).Location.Y;
        this.mainForm_MouseUp(sender, new MouseEventArgs(e.Button, e.Clicks, x, y, e.Delta));
      }

      /// <summary>
      /// Control.Refresh invalidates and repaints at once, so both controls are redrawn immediately
      /// instead of waiting for queued paint messages.
      /// </summary>
      private void RefreshOnSizeModifying()
      {
        this.mainForm.panelMainControl.Refresh();
        this.mainForm.modellingControlBottomBar.Refresh();
      }
    }
  }
}
