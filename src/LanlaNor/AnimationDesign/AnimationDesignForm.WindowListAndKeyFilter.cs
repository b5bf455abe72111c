/*
 * Keeps a popup list of checkboxes in step with the visibility of the form's dock panels. The
 * constructor pairs each panel with its checkbox in two lookup tables and subscribes to the
 * checkbox, mouse and popup events. Each time the popup opens, every checkbox is set from its
 * panel's visibility; ticking or clearing a box then shows or hides the panel. The popup's window
 * can be dragged with the left mouse button. A separate message filter records which keys are down
 * from the raw key-down and key-up messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.Xml.Serialization;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : LanlaNor.BaseAppForm
    {
        partial class ModelingWindowListController
        {
            public ModelingWindowListController(AnimationDesignForm mainForm)
            {
                // Both tables are filled with the same nineteen checkbox and panel pairs in
                // opposite directions. cbx_dp_table lets an event handler find the panel from the
                // checkbox that raised the event, and dp_cbx_table maps each panel back to its
                // checkbox.
                this.mainForm = mainForm;
                popup = this.mainForm.popupControlContainerWindowList;
                cbx_dp_table = new Hashtable();
                dp_cbx_table = new Hashtable();
                dp_cbx_table[this.mainForm.dockPanelTools] = this.mainForm.cbxWindowVisualTool;
                dp_cbx_table[this.mainForm.dockPanelLightSettings] = this.mainForm.cbxWindowLightSetting;
                dp_cbx_table[this.mainForm.dockPanelSoftSelection] = this.mainForm.cbxWindowSoftSelection;
                dp_cbx_table[this.mainForm.dockPanelManipulation] = this.mainForm.cbxWindowManipulation;
                dp_cbx_table[this.mainForm.dockPanelTransformList] = this.mainForm.cbxWindowTransformList;
                dp_cbx_table[this.mainForm.dockPanelSceneExplorer] = this.mainForm.cbxWindowSceneExplorer;
                dp_cbx_table[this.mainForm.dockPanelSceneHierarchy] = this.mainForm.cbxWindowSceneHierarchy;
                dp_cbx_table[this.mainForm.dockPanelSteppings] = this.mainForm.cbxWindowSteppings;
                dp_cbx_table[this.mainForm.dockPanelMatCap] = this.mainForm.cbxWindowMatCap;
                dp_cbx_table[this.mainForm.dockPanelObjectList] = this.mainForm.cbxWindowObjectList;
                dp_cbx_table[this.mainForm.dockPanelRetopo] = this.mainForm.cbxWindowRetopoReferenceList;
                dp_cbx_table[this.mainForm.dockPanelSceneInfo] = this.mainForm.cbxWindowSceneInfo;
                dp_cbx_table[this.mainForm.dockPanelMathSelection] = this.mainForm.cbxWindowMathSelection;
                dp_cbx_table[this.mainForm.dockPanelSubdEdgeCreaseGroups] = this.mainForm.cbxWindowSubdEdgeCreaseGroups;
                dp_cbx_table[this.mainForm.dockPanelMaterialLibrary] = this.mainForm.cbxWindowMaterials;
                dp_cbx_table[this.mainForm.dockPanelSimpleMaterial] = this.mainForm.cbxWindowMaterialSimple;
                dp_cbx_table[this.mainForm.dockPanelMaterialLibrary2] = this.mainForm.cbxWindowMaterialLibrary;
                dp_cbx_table[this.mainForm.dockPanelToolSearch] = this.mainForm.cbxWindowToolSearch;
                dp_cbx_table[this.mainForm.dockPanelManipulationInput] = this.mainForm.cbxWindowManipulationInput;

                cbx_dp_table[this.mainForm.cbxWindowVisualTool] = this.mainForm.dockPanelTools;
                cbx_dp_table[this.mainForm.cbxWindowLightSetting] = this.mainForm.dockPanelLightSettings;
                cbx_dp_table[this.mainForm.cbxWindowSoftSelection] = this.mainForm.dockPanelSoftSelection;
                cbx_dp_table[this.mainForm.cbxWindowManipulation] = this.mainForm.dockPanelManipulation;
                cbx_dp_table[this.mainForm.cbxWindowTransformList] = this.mainForm.dockPanelTransformList;
                cbx_dp_table[this.mainForm.cbxWindowSceneExplorer] = this.mainForm.dockPanelSceneExplorer;
                cbx_dp_table[this.mainForm.cbxWindowSceneHierarchy] = this.mainForm.dockPanelSceneHierarchy;
                cbx_dp_table[this.mainForm.cbxWindowSteppings] = this.mainForm.dockPanelSteppings;
                cbx_dp_table[this.mainForm.cbxWindowMatCap] = this.mainForm.dockPanelMatCap;
                cbx_dp_table[this.mainForm.cbxWindowObjectList] = this.mainForm.dockPanelObjectList;
                cbx_dp_table[this.mainForm.cbxWindowRetopoReferenceList] = this.mainForm.dockPanelRetopo;
                cbx_dp_table[this.mainForm.cbxWindowSceneInfo] = this.mainForm.dockPanelSceneInfo;
                cbx_dp_table[this.mainForm.cbxWindowMathSelection] = this.mainForm.dockPanelMathSelection;
                cbx_dp_table[this.mainForm.cbxWindowSubdEdgeCreaseGroups] = this.mainForm.dockPanelSubdEdgeCreaseGroups;
                cbx_dp_table[this.mainForm.cbxWindowMaterials] = this.mainForm.dockPanelMaterialLibrary;
                cbx_dp_table[this.mainForm.cbxWindowMaterialSimple] = this.mainForm.dockPanelSimpleMaterial;
                cbx_dp_table[this.mainForm.cbxWindowMaterialLibrary] = this.mainForm.dockPanelMaterialLibrary2;
                cbx_dp_table[this.mainForm.cbxWindowToolSearch] = this.mainForm.dockPanelToolSearch;
                cbx_dp_table[this.mainForm.cbxWindowManipulationInput] = this.mainForm.dockPanelManipulationInput;
                
                // Handlers are attached only after the table is complete, and walking its keys
                // attaches exactly one handler per registered checkbox.
                foreach (DevExpress.XtraEditors.CheckEdit cbx in cbx_dp_table.Keys)
                {
                    cbx.CheckedChanged += new EventHandler(cbx_CheckedChanged);
                }

                // Pressing and moving the left button on the popup drags the window that hosts it,
                // so the list can be moved out of the way.
                this.mainForm.popupControlContainerWindowList.MouseMove += new MouseEventHandler(popupControlContainerWindowList_MouseMove);
                this.mainForm.popupControlContainerWindowList.MouseDown += new MouseEventHandler(popupControlContainerWindowList_MouseDown);

                this.mainForm.popupControlContainerWindowList.Popup += new EventHandler(popupControlContainerWindowList_Popup);
            }

            /// <summary>
            /// Moves the hosting form by the pointer's distance from the point saved on MouseDown.
            /// For example, with the form at (100,50), a press at (10,10) and the pointer now at
            /// (15,12), the form moves to (105,52). The popup moves with its form, so the pointer
            /// returns to roughly the saved offset and the drag stays smooth.
            /// </summary>
            void popupControlContainerWindowList_MouseMove(object sender, MouseEventArgs e)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    Form f = popup.FindForm();
                    Point NewPt = new System.Drawing.Point(f.Location.X + e.X - MLBPt.X, f.Location.Y + e.Y - MLBPt.Y);
                    f.Location = NewPt;
                }
            }

            void popupControlContainerWindowList_MouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    MLBPt = new Point(e.X, e.Y);
                }
            }

            /// <summary>
            /// The sender must be a checkbox registered in cbx_dp_table, because the panel is
            /// looked up from it. A checked box gets a flat border and an unchecked box gets none,
            /// so the border shows the state.
            /// </summary>
            void cbx_CheckedChanged(object sender, EventArgs e)
            {
                DevExpress.XtraEditors.CheckEdit cbx = (DevExpress.XtraEditors.CheckEdit)sender;
                DockPanel dp = (DockPanel)cbx_dp_table[cbx];
                if (cbx.Checked)
                {
                    cbx.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
                    // AutoHide already counts as shown, so an auto-hidden panel keeps its mode and
                    // is not forced open when its box is ticked.
                    if (dp.Visibility != DockVisibility.Visible &&
                        dp.Visibility != DockVisibility.AutoHide)
                    {
                        dp.Visibility = DockVisibility.Visible;
                        mainForm.dockManager1.ActivePanel = dp;
                    }
                }
                else
                {
                    cbx.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                    // Both Visible and AutoHide panels are hidden when their box is cleared.
                    // Panels that are already hidden are left untouched, so a repeated call
                    // changes nothing.
                    if (dp.Visibility == DockVisibility.Visible ||
                        dp.Visibility == DockVisibility.AutoHide)
                    {
                        dp.Visibility = DockVisibility.Hidden;
                        mainForm.dockManager1.ActivePanel = dp;
                    }
                }
            }

            /// <summary>
            /// Rebuilds the checkbox states from the panels each time the list opens, because
            /// panels can be closed or opened elsewhere while the popup is not showing.
            /// </summary>
            void popupControlContainerWindowList_Popup(object sender, EventArgs e)
            {
                foreach (DevExpress.XtraEditors.CheckEdit cbx in cbx_dp_table.Keys)
                {
                    DockPanel dp = (DockPanel)cbx_dp_table[cbx];
                    // Any state other than Hidden counts as checked, AutoHide included, which
                    // matches the rule in cbx_CheckedChanged. The handler therefore finds nothing
                    // to change and only updates the border.
                    cbx.Checked = (dp.Visibility != DockVisibility.Hidden);
                    // Calling the handler directly updates the border even when the assignment
                    // above left Checked as it was.
                    cbx_CheckedChanged(cbx, null);
                }
            }

            void cbxSymmetrAxis_CheckedChanged(object sender, EventArgs e)
            {
            }

            void Control_MouseUp(object sender, MouseEventArgs e)
            {
            }

            /// <summary>
            /// Registers one more checkbox and panel pair after construction, in both directions.
            /// Adding the same checkbox twice attaches its handler twice.
            /// </summary>
            internal void Add(DevExpress.XtraEditors.CheckEdit checkEdit, DockPanel dockPanel)
            {
                cbx_dp_table[checkEdit] = dockPanel;
                dp_cbx_table[dockPanel] = checkEdit;
                checkEdit.CheckedChanged += new EventHandler(cbx_CheckedChanged);
            }
        }
        /// <summary>
        /// Tracks key state for the whole application once it is added as a message filter. It
        /// watches only key-down and key-up messages and leaves every message to be dispatched as
        /// usual.
        /// </summary>
        public class KeyMessageFilter : IMessageFilter
        {

            private const int WM_KEYDOWN = 0x0100;
            private const int WM_KEYUP = 0x0101;

            public Dictionary<Keys, bool> KeyTable
            {
                get { return m_keyTable; }
                private set { m_keyTable = value; }
            }

            /// <summary>
            /// Holds a true or false entry for each key seen so far. A key that has never been
            /// pressed has no entry.
            /// </summary>
            private Dictionary<Keys, bool> m_keyTable = new Dictionary<Keys, bool>();
            /// <summary>
            /// Reflects only the most recent key message, not whether any key is still held.
            /// </summary>
            bool m_keyPressed = false;

            public bool IsKeyPressed()
            {
                return m_keyPressed;
            }

            /// <summary>
            /// Returns false for a key that has never been pressed, as well as for a key that has
            /// been released.
            /// </summary>
            public bool IsKeyPressed(Keys k)
            {
                bool val = false;
                if (KeyTable.TryGetValue(k, out val))
                {
                    return val;
                }

                return false;
            }

            /// <summary>
            /// WParam holds the virtual-key code, so entries are plain keys without modifier bits.
            /// If A and then B are pressed and A is released, IsKeyPressed() returns false even
            /// though KeyTable[B] is still true.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_KEYDOWN)
                {
                    KeyTable[(Keys)(int)m.WParam] = true;
                    m_keyPressed = true;
                }

                if (m.Msg == WM_KEYUP)
                {
                    KeyTable[(Keys)(int)m.WParam] = false;
                    m_keyPressed = false;
                }

                // Returning false means the message is never consumed, so controls still receive
                // every keystroke.
                return false;
            }

        }



        public delegate void AppKeyDownPasser(object sender, KeyEventArgs key);
        public delegate void OnMainFormActivated();
        public delegate void OnMainFormDeactivated();

        enum ViewPorLayout
        {
            Four, ThreeTop, ThreeBottom, ThreeLeft, ThreeRight, TwoVertical, TwoHorizontal, One
        }
    }
}
