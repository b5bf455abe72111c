/*
 * WinForms helpers for numeric input in the animation designer. TabControlCycler moves focus
 * through a fixed list of controls on Tab or Return. NudResetter restores a NumericUpDown to a
 * stored value. NudTwin either lays a MyNumericUpDown over a NumericUpDown or wraps it in a
 * bordered UserControl, and keeps the two in step. NudTrbPair keeps a NumericUpDown and a TrackBar
 * in sync through a linear, square-root or square mapping, while NudCtrlPtxPair scales a value by
 * wheel or drag on a picture box. Static lists (AnimationDesignForm.tabControlCyclerContainer,
 * NudTwin.nudTwins) hold live instances between construction and removal or refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using System.Web;
using SlimDX.Direct3D9;
using LanlaNor;
using WorkShop;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Each instance adds itself to AnimationDesignForm.tabControlCyclerContainer and subscribes to
    /// key events when constructed. Remove must be called to take it out of the container and
    /// detach those handlers.
    /// </summary>
    public class TabControlCycler
    {
        Form mainForm;
        /// <summary>
        /// Undoes everything the constructor attached. The handlers are removed with new delegate
        /// instances, which works because delegate equality compares target and method. A null
        /// cycler is ignored.
        /// </summary>
        public static void Remove(TabControlCycler cycler)
        {
            if (cycler != null)
            {
                AnimationDesignForm.tabControlCyclerContainer.Remove(cycler);
                if (cycler.mainForm is AnimationDesignForm)
                {
                    ((AnimationDesignForm)cycler.mainForm).appKeyDownPasser -= new AnimationDesignForm.AppKeyDownPasser(cycler.ctrl_KeyDownFromMainForm);
                }
                foreach (Control ctrl in cycler.controls)
                {
                    ctrl.KeyDown -= new KeyEventHandler(cycler.ctrl_KeyDownFromLocalControl);
                }
            }
        }
        /// <summary>
        /// True if any listed control both contains focus and is visible; an empty array gives
        /// false.
        /// </summary>
        public bool ControlFocused
        {
            get
            {
                for (int i = 0; i < controls.Length; i++)
                {
                    if (controls[i].ContainsFocus && controls[i].Visible)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Subscribes to both key sources, the main form's appKeyDownPasser and each control's
        /// KeyDown. Which one acts is decided at key time by the form the first control is on.
        /// </summary>
        public TabControlCycler(Form mainForm, params Control[] controls)
        {
            this.controls = controls;
            this.mainForm = mainForm;
            if (mainForm is AnimationDesignForm)
            {
                ((AnimationDesignForm)mainForm).appKeyDownPasser += new AnimationDesignForm.AppKeyDownPasser(ctrl_KeyDownFromMainForm);
            }
            foreach (Control ctrl in controls)
            {
                ctrl.KeyDown += new KeyEventHandler(ctrl_KeyDownFromLocalControl);
            }
            AnimationDesignForm.tabControlCyclerContainer.Add(this);
        }
        public void PassTabKeyDownInfo()
        {
            ctrl_KeyDown(Keys.Tab);
        }
        /// <summary>
        /// Acts only when the first control sits on an AnimationDesignForm. The local handler tests
        /// the opposite, so for a given placement exactly one path forwards each key. A null or
        /// empty array forwards nothing.
        /// </summary>
        private void ctrl_KeyDownFromMainForm(object sender, KeyEventArgs e)
        {
            bool bl = false;
            if (controls != null && controls.Length > 0)
            {
                bl = controls[0].FindForm() is AnimationDesignForm;
            }
            if (bl)
            {
                ctrl_KeyDown(e.KeyCode);
            }
        }
        /// <summary>
        /// FindForm returning null also counts as "not an AnimationDesignForm". Controls not yet
        /// placed on any form therefore handle keys locally.
        /// </summary>
        private void ctrl_KeyDownFromLocalControl(object sender, KeyEventArgs e)
        {
            bool bl = false;
            if (controls != null && controls.Length > 0)
            {
                bl = !(controls[0].FindForm() is AnimationDesignForm);
            }
            if (bl)
            {
                ctrl_KeyDown(e.KeyCode);
            }
        }
        /// <summary>
        /// Tab and Return both advance; all other keys are ignored. The first control containing
        /// focus is the start, and the walk goes forward cyclically, skipping hidden or disabled
        /// controls. Example: with three controls and focus in index 2, the next is controls[0], or
        /// controls[1] if controls[0] is disabled. If the walk comes back to the start, nothing
        /// changes.
        /// </summary>
        private void ctrl_KeyDown(Keys key)
        {
            switch (key)
            {
                case Keys.Tab:
                case Keys.Return:
                    {
                        for (int i = 0; i < controls.Length; i++)
                        {
                            if (controls[i].ContainsFocus)
                            {
                                int j = i;
                                while (true)
                                {
                                    // The modulo wraps the index, so the loop ends at the latest
                                    // after one full lap, when it reaches controls[i] again.
                                    Control subseqCtrl = controls[(j + 1) % controls.Length];
                                    if (subseqCtrl == controls[i]) return;
                                    if (subseqCtrl.Visible && subseqCtrl.Enabled)
                                    {
                                        subseqCtrl.Focus();
                                        // Selecting the text lets typing replace the old value.
                                        // For a NumericUpDown, Select(0, 50) selects the first 50
                                        // characters of its text.
                                        if (subseqCtrl is TextBox)
                                        {
                                            ((TextBox)subseqCtrl).SelectAll();
                                            return;
                                        }
                                        if (subseqCtrl is NumericUpDown)
                                        {
                                            ((NumericUpDown)subseqCtrl).Select(0, 50);
                                            return;
                                        }
                                        return;
                                    }
                                    j++;
                                }
                            }
                        }
                    }
                    break;
            }
        }
        Control[] controls;
    }
    /// <summary>
    /// Resets a NumericUpDown to resetValue on a right-click on its spin buttons, or on reset from
    /// a NudTwin. An instance is kept alive by the event handlers it attaches.
    /// </summary>
    public class NudResetter
    {
        public delegate void OnNudReset(NumericUpDown nud);

        /// <summary>
        /// Each control's current value becomes its reset value, and no callback is set.
        /// </summary>
        public static void CreateWithNudTwin(params NumericUpDown[] nuds)
        {
            foreach (NumericUpDown nud in nuds)
            {
                new NudResetter(nud, (float)nud.Value, null);
            }
        }
        public NudResetter(NumericUpDown nud) :
            this(nud, (float)nud.Value, null)
        { }
        public NudResetter(NumericUpDown nud, float resetValue, OnNudReset onNudReset) :
            this(nud, resetValue, onNudReset, true)
        { }
        /// <summary>
        /// Passing false for canCreteMyNud lets a caller that builds its own NudTwin, as NudTrbPair
        /// does, avoid a second overlay. The twin is kept only if IsValid.
        /// </summary>
        public NudResetter(NumericUpDown nud, float resetValue, OnNudReset onNudReset, bool canCreteMyNud)
        {
            this.nud = nud;

            if (canCreteMyNud && My3DUtil.CanAddMyNudControl)
            {
                NudTwin nudTwin1 = new NudTwin(nud);
                if (nudTwin1.IsValid)
                {
                    nudTwin = nudTwin1;
                    nudTwin.reset += new NudTwin.Reset(Reset);
                }
            }
            this.resetValue = resetValue;
            this.onNudReset = onNudReset;
            this.nud.MouseUp += new MouseEventHandler(nud_MouseUp);
        }
        /// <summary>
        /// Resets only when the right button is released over the child whose runtime type name is
        /// the spin-button class, and the value differs. A right-click on the text area does
        /// nothing.
        /// </summary>
        private void nud_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && nud.Value != (decimal)resetValue)
            {
                Control ctrl = nud.GetChildAtPoint(new Point(e.X, e.Y));
                if (ctrl != null && ctrl.GetType().ToString() == "System.Windows.Forms.UpDownBase+UpDownButtons")
                {
                    Reset();
                }
            }
        }
        /// <summary>
        /// A no-op when the value already equals resetValue, so onNudReset is not called then.
        /// Otherwise it sets the value, moves focus to the original control through the twin, then
        /// calls the callback.
        /// </summary>
        public void Reset()
        {
            if (nud.Value != (decimal)resetValue)
            {
                My3DUtil.SetNudControlValue(resetValue, nud);
                if (nudTwin != null)
                {
                    nudTwin.PassFocus();
                }
                if (onNudReset != null) onNudReset(nud);
            }
        }
        public NudResetter.OnNudReset onNudReset;
        public static System.Collections.ArrayList nudResetters = new System.Collections.ArrayList();

        NudTwin nudTwin;

        NumericUpDown nud;
        float resetValue;
    }
    /// <summary>
    /// style 0 maps linearly, style 1 puts the trackbar at the square root of the normalized value,
    /// and style -1 puts it at the square. Any other style leaves the two controls unsynced.
    /// </summary>
    public class NudTrbPair
    {
        public delegate void OnValueChanged();

        /// <summary>
        /// The setter writes the control and syncs the trackbar but does not itself call
        /// onValueChanged.
        /// </summary>
        public float Value
        {
            get
            {
                return (float)nud.Value;
            }
            set
            {
                My3DUtil.SetNudControlValue(value, nud);
                NudToTrb();
            }
        }

        /// <summary>
        /// The twin is made here, so the resetter is created with canCreteMyNud false and a single
        /// overlay exists. The twin's reset goes through ResetValue to nudResetter.Reset. The final
        /// NudToTrb aligns the trackbar with the starting value.
        /// </summary>
        public NudTrbPair(NumericUpDown nud, TrackBar trb, int style)
        {
            this.nud = nud;
            if (My3DUtil.CanAddMyNudControl)
            {
                NudTwin nudTwin1 = new NudTwin(nud);
                if (nudTwin1.IsValid)
                {
                    nudTwin = nudTwin1;
                    nudTwin.valueChanged += new NudTwin.ValueChanged(OnNudTwinValueChaged);
                    nudTwin.reset += new NudTwin.Reset(ResetValue);
                }
            }
            this.trb = trb;
            this.style = style;
            nudResetter = new NudResetter(this.nud, (float)this.nud.Value, new NudResetter.OnNudReset(ONNudReset), false);
            this.nud.LostFocus += new EventHandler(nud_LostFocus);
            this.nud.ValueChanged += new EventHandler(nud_ValueChanged);
            this.trb.ValueChanged += new EventHandler(trb_ValueChanged);

            this.nud.KeyDown += new KeyEventHandler(nud_KeyDown);

            NudToTrb();
        }
        /// <summary>
        /// End and Return are marked handled and suppressed, so the control does not process them.
        /// </summary>
        private void nud_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.End || e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }
        /// <summary>
        /// NumericUpDown's Value getter parses pending user-typed text. The self-assignment
        /// therefore commits typed text before the trackbar sync and before onValueChanged.
        /// </summary>
        private void nud_LostFocus(object sender, EventArgs e)
        {
            nud.Value = nud.Value;
            NudToTrb();
            if (onValueChanged != null)
            {
                onValueChanged();
            }
        }
        /// <summary>
        /// nud_ValueChanged forwards only when the control has focus, so this reset path syncs the
        /// trackbar itself. onValueChanged is not raised here.
        /// </summary>
        private void ONNudReset(NumericUpDown nud)
        {
            this.nud.Value = this.nud.Value;
            if (nudTwin != null)
            {
                nudTwin.PassFocus();
            }
            NudToTrb();
        }
        /// <summary>
        /// The focus guard keeps programmatic changes, such as those from trb_ValueChanged, from
        /// bouncing back into the trackbar and raising onValueChanged a second time.
        /// </summary>
        private void nud_ValueChanged(object sender, EventArgs e)
        {
            if (nud.ContainsFocus)
            {
                OnNudValueChanged();
            }
        }
        /// <summary>
        /// Example: control range 0..10 with value 2.5 and trb.Maximum 100 gives f = 0.25. Style 0
        /// gives 25, style 1 gives sqrt 0.5 → 50, and style -1 gives 6.25 + 0.5 → 6. Adding 0.5
        /// before truncating rounds non-negative values to the nearest integer.
        /// </summary>
        private void NudToTrb()
        {
            float f = (float)(nud.Value - nud.Minimum) / (float)(nud.Maximum - nud.Minimum);
            switch (style)
            {
                case 0:
                    My3DUtil.SetTrackBarValue((int)(f * trb.Maximum + .5f), trb);
                    break;
                case 1:
                    My3DUtil.SetTrackBarValue((int)((float)Math.Sqrt(f) * trb.Maximum + .5f), trb);
                    break;
                case -1:
                    My3DUtil.SetTrackBarValue((int)(f * f * trb.Maximum + .5f), trb);
                    break;
            }
        }
        /// <summary>
        /// The inverse of NudToTrb, applied only while the trackbar has focus, so trackbar moves
        /// caused by NudToTrb never write back. Example: style 1, trackbar 50 of 100, range 0..10
        /// gives 0.25 * 10 = 2.5, the value that maps back to 50.
        /// </summary>
        private void trb_ValueChanged(object sender, EventArgs e)
        {
            if (trb.ContainsFocus)
            {
                float f = (float)trb.Value / trb.Maximum;
                switch (style)
                {
                    case 0:
                        My3DUtil.SetNudControlValue((float)nud.Minimum +
                            f * (float)(nud.Maximum - nud.Minimum), nud);
                        break;
                    case 1:
                        My3DUtil.SetNudControlValue((float)nud.Minimum +
                            f * f * (float)(nud.Maximum - nud.Minimum), nud);

                        break;
                    case -1:
                        My3DUtil.SetNudControlValue((float)nud.Minimum +
                            (float)Math.Sqrt(f) * (float)(nud.Maximum - nud.Minimum), nud);
                        break;
                }
                if (onValueChanged != null)
                {
                    onValueChanged();
                }
            }
        }
        /// <summary>
        /// The shared path for control-driven changes: sync the trackbar, then notify.
        /// </summary>
        private void OnNudValueChanged()
        {
            NudToTrb();
             if (onValueChanged != null)
            {
                onValueChanged();
            }
        }
        /// <summary>
        /// MyNudValueChanged focuses the control while writing it when some control of the twin had
        /// focus. In that case nud_ValueChanged already ran OnNudValueChanged, and this guard skips
        /// a second run. Without that focus, nud_ValueChanged skipped it, and this call does it
        /// instead.
        /// </summary>
        private void OnNudTwinValueChaged()
        {
            if (!nud.ContainsFocus)
            {
                OnNudValueChanged();
            }
        }
        /// <summary>
        /// Forwards the twin's reset request to the resetter created in the constructor.
        /// </summary>
        private void ResetValue()
        {
            if (nudResetter != null)
            {
                nudResetter.Reset();
            }
        }
        public OnValueChanged onValueChanged;
        NumericUpDown nud;
        TrackBar trb;
        NudResetter nudResetter;
        int style;

        NudTwin nudTwin;
    }
    /// <summary>
    /// When IsValid, a MyNumericUpDown is laid over the control in the same parent, its border
    /// removed, and state, value and position mirrored. Otherwise, outside the dark scheme, the
    /// control is wrapped in a FixedSingle-bordered UserControl. Only the overlay case is
    /// registered in nudTwins.
    /// </summary>
    public class NudTwin
    {
        public delegate void ValueChanged();
        public delegate void Reset();

        public ValueChanged valueChanged;
        public Reset reset;
        MyNumericUpDown myNud;
        NumericUpDown nud;
        Form frm;
        UserControl userCtrl;
        UserControl backCtrl;
        bool backCtrlHidden;

        /// <summary>
        /// Drops twins whose form or user control has been disposed, swaps in the filtered list,
        /// then repositions the overlays that remain.
        /// </summary>
        public static void RefreshCtrls()
        {
            System.Collections.ArrayList newNudTwins = new System.Collections.ArrayList();
            foreach (NudTwin tw in nudTwins)
            {
                if (tw.frm == null || !tw.frm.IsDisposed)
                {
                    if (tw.userCtrl == null || !tw.userCtrl.IsDisposed)
                    {
                        newNudTwins.Add(tw);
                    }
                }
            }
            nudTwins.Clear();
            nudTwins = newNudTwins;
            foreach (NudTwin tw in nudTwins)
            {
                tw.Refresh();
            }
        }
        public static System.Collections.ArrayList nudTwins = new System.Collections.ArrayList();


        public bool ContainsFocus
        {
            get
            {
                return myNud.ContainsFocus;
            }
        }

        /// <summary>
        /// Computed on each read: a GUI scale of one makes it false, otherwise it needs a Form or
        /// UserControl ancestor found by FindTheForm.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if(GraphicForm.IsGUIScaleOne)
                {
                    return false;
                }
                return (frm != null || userCtrl != null);
            }
        }

        /// <summary>
        /// The overlay copies range, increment and decimals, and is added after the original so it
        /// draws in front. Example of its extra height: GUIScale 1.5 gives (int)(6 + 0.5) + 1 = 7
        /// px taller than the original.
        /// </summary>
        public NudTwin(NumericUpDown nud)
        {
            this.nud = nud;
            FindTheForm();
            if (IsValid)
            {
                myNud = new MyNumericUpDown(nud.Value, nud.Maximum, nud.Minimum, nud.Increment, nud.DecimalPlaces);
                myNud.nud = nud;
                myNud.Visible = nud.Visible;
                ConformSizeAndLocation();
                myNud.Enabled = nud.Enabled;
                myNud.Anchor = nud.Anchor;
                nud.Parent.Controls.Add(myNud);
                myNud.BringToFront();
                nud.BorderStyle = BorderStyle.None;
                nud.LocationChanged += new EventHandler(nud_LocationChanged);
                nud.EnabledChanged += new EventHandler(nud_EnabledChanged);
                if (frm != null)
                {
                    frm.Load += new EventHandler(NudTwin_Load);
                }
                else if (userCtrl != null)
                {
                    userCtrl.Load += new EventHandler(NudTwin_Load);
                }
                this.nud.ValueChanged += new EventHandler(nud_ValueChanged);
                this.nud.VisibleChanged += new EventHandler(nud_VisibleChanged);
                this.nud.ParentChanged += new EventHandler(nud_ParentChanged);
                nudTwins.Add(this);
                myNud.onValueChanged += new MyNumericUpDown.OnValueChanged(MyNudValueChanged);
                myNud.reset += new MyNumericUpDown.Reset(ResetValue);
                myNud.Load += new EventHandler(myNud_Load);
                this.nud.SizeChanged += new EventHandler(nud_SizeChanged);
            }
            // In the wrapper case, the wrapper takes the control's location and size, and the
            // control moves inside it to (0,0).
            if (!IsValid && !GraphicForm.IsDarkScheme)
            {
                backCtrl = new UserControl();
                backCtrl.BorderStyle = BorderStyle.FixedSingle;
                backCtrl.Location = nud.Location;
                backCtrl.Size = new Size(nud.Size.Width, nud.Size.Height);
                backCtrl.Anchor = nud.Anchor;
                nud.Parent.Controls.Add(backCtrl);
                nud.Parent.Controls.Remove(nud);
                backCtrl.Controls.Add(nud);
                nud.Location = Point.Empty;
                nud.VisibleChanged += new EventHandler(nud_VisibleChanged);
                nud.LocationChanged += new EventHandler(nud_LocationChanged);
                this.nud.SizeChanged += new EventHandler(nud_SizeChanged);
                this.backCtrl.SizeChanged += new EventHandler(backCtrl_SizeChanged);
            }
        }

        /// <summary>
        /// Once the overlay loads, the original is sent behind it so only the overlay shows.
        /// </summary>
        private void myNud_Load(object sender, EventArgs e)
        {
            nud.SendToBack();
        }

        void backCtrl_SizeChanged(object sender, EventArgs e)
        {
            nud.Size = backCtrl.Size;
        }

        /// <summary>
        /// The overlay follows the width but keeps its own taller height. backCtrl_SizeChanged
        /// writes the size back, but the sizes are then equal, so the exchange stops.
        /// </summary>
        void nud_SizeChanged(object sender, EventArgs e)
        {
            if (myNud != null)
            {
                myNud.Size = new Size(nud.Size.Width, myNud.Height);
            }
            if (backCtrl != null)
                backCtrl.Size = nud.Size;
        }

        private void nud_ParentChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A Visible read returns false whenever an ancestor is hidden. The wrapper is therefore
        /// hidden only when its parent is absent or visible, and backCtrlHidden marks that hiding
        /// so the next change shows it again.
        /// </summary>
        private void nud_VisibleChanged(object sender, EventArgs e)
        {
            if (myNud != null)
            {
                myNud.Visible = nud.Visible;
            }
            if (backCtrl != null)
            {
                if (backCtrlHidden)
                {
                    backCtrlHidden = false;
                    backCtrl.Visible = true;
                }
                else if ((backCtrl.Parent == null || backCtrl.Parent.Visible) && !nud.Visible)
                {
                    backCtrlHidden = true;
                    backCtrl.Visible = false;
                }
                if(backCtrl.Visible)
                {
                    backCtrl.BringToFront();
                }
            }
        }

        private void nud_EnabledChanged(object sender, EventArgs e)
        {
            if (myNud != null)
            {
                myNud.Enabled = nud.Enabled;
            }
        }

        private void ResetValue()
        {
            if (reset != null) reset();
        }

        /// <summary>
        /// The inequality check stops the two controls from endlessly re-setting each other.
        /// </summary>
        private void nud_ValueChanged(object sender, EventArgs e)
        {
            if (myNud != null && nud.Value != myNud.Value)
            {
                myNud.Value = nud.Value;
            }
        }
        /// <summary>
        /// The original is focused during the write so focus-gated ValueChanged handlers, like
        /// NudTrbPair's, run. valueChanged is raised next, and focus then returns to the overlay's
        /// focused child. With no focused child, focus is left alone.
        /// </summary>
        private void MyNudValueChanged()
        {
            if (myNud != null && nud.Value != myNud.Value)
            {
                myNud.Value = myNud.Value;
                Control focusedCtrl = myNud.focusedCtrl;
                if (focusedCtrl != null)
                {
                    nud.Focus();
                }
                nud.Value = myNud.Value;
                if (valueChanged != null) valueChanged();
                if (focusedCtrl != null)
                {
                    focusedCtrl.Focus();
                }
            }
        }
        

        /// <summary>
        /// Walks up the parents, and the first Form or UserControl found wins. A control inside a
        /// UserControl on a form is therefore bound to the UserControl. With neither, both stay
        /// null and IsValid is false.
        /// </summary>
        private void FindTheForm()
        {
            Control ctrl = nud;
            while (true)
            {
                Control parent = ctrl.Parent;
                if (parent is Form)
                {
                    frm = (Form)parent;
                    break;
                }
                if (parent is UserControl)
                {
                    userCtrl = (UserControl)parent;
                    break;
                }
                if (parent == null) break;
                ctrl = parent;
            }
        }
        /// <summary>
        /// Repositions once the container has loaded and its layout is final.
        /// </summary>
        private void NudTwin_Load(object sender, EventArgs e)
        {
            nud_LocationChanged(null, null);
        }
        /// <summary>
        /// In overlay mode, copies location and size and lets the overlay refresh against the
        /// original. In wrapper mode, the control's new offset becomes the wrapper's location, and
        /// the control returns to (0,0).
        /// </summary>
        private void nud_LocationChanged(object sender, EventArgs e)
        {
            if (myNud != null)
            {
                myNud.Location = nud.Location;
                ConformSizeAndLocation();
                myNud.RefreshChild(nud);
            }
            if (backCtrl != null)
            {
                Point location = nud.Location;
                nud.Location = Point.Empty;
                backCtrl.Location = location;
            }
        }
        bool IsSizeAndLocationConformed()
        {
            return (myNud == null ||
                    (myNud.Location != nud.Location || myNud.Size != nud.Size));
        }
        private void ConformSizeAndLocation()
        {
            if (myNud != null)
            {
                myNud.Location = new Point(nud.Location.X, nud.Location.Y);
                myNud.Size = new Size(nud.Size.Width,
                    nud.Size.Height + (int)(My3DUtil.GUIScale * 4.0f + .5f) +1);
            }
            if(backCtrl != null)
            {
                backCtrl.Location = nud.Location;
                backCtrl.Size = nud.Size;
                nud.Location = Point.Empty;
            }
        }
        public void Refresh()
        {
            nud_LocationChanged(null, null);
        }

        /// <summary>
        /// Used after a reset so focus lands on the original control, not the overlay.
        /// </summary>
        internal void PassFocus()
        {
            nud.Focus();
        }
    }
    /// <summary>
    /// The picture box acts as a drag and wheel handle for the value held by NudCtrlPair, which
    /// binds the control and the other controls.
    /// </summary>
    public class NudCtrlPtxPair
    {

        public NudCtrlPtxPair(PictureBox ptx, NumericUpDown nud, Control ctrlParent, Control ctrlChild, int style, bool doActionOnNudValueInput)
        {
            NTxtPtxUnitPair.SetPictureImage(ptx);
            this.ptx = ptx;
            this.ptx.SizeMode = PictureBoxSizeMode.StretchImage;

            nudCtrlPair = new NudCtrlPair(nud, ctrlParent, ctrlChild, style, doActionOnNudValueInput);
            this.ptx.MouseWheel += new MouseEventHandler(ctrl_MouseWheel);

            this.ptx.MouseDown += new MouseEventHandler(ptx_MouseDown);
            this.ptx.MouseMove += new MouseEventHandler(ptx_MouseMove);
        }
        /// <summary>
        /// A positive delta (wheel up) calls Scale(-10), growing the value by about 1.01^10 ≈
        /// 1.105. Wheel down shrinks it.
        /// </summary>
        private void ctrl_MouseWheel(object sender, MouseEventArgs e)
        {
            Scale(e.Delta > 0 ? -10 : 10);
        }
        private void ptx_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ptxMouseDownPt = new Point(e.X, e.Y);
            }
        }
        /// <summary>
        /// Each move scales by the vertical distance from the press point, then puts the cursor
        /// back there. Every event then measures only new motion, and a drag can go on past the
        /// screen edge. Capture holds the mouse while the left button is down.
        /// </summary>
        private void ptx_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (sender is Control && (Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                {
                    ((Control)sender).Capture = true;
                }
                int yDif = e.Y - ptxMouseDownPt.Y;
                if (yDif != 0)
                {
                    Scale(yDif);
                    Cursor.Position = ((Control)sender).PointToScreen(ptxMouseDownPt);
                }
            }
        }
        /// <summary>
        /// Each pixel of drag multiplies the value once. Downward drag shrinks it, by 0.99 per px
        /// normally, so 10 px gives about 0.904. Upward drag grows it by 1.01 per px, or by
        /// 1 + 0.01 * speed per px in fine mode.
        /// </summary>
        private void Scale(int yDif)
        {
            if (yDif == 0)
            {
                return;
            }

            float d = 1;
            if (yDif > 0)
            {
                float scaleRate = 0.99f;
                if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                {
                    // Fine mode also shrinks downward by 1 - 0.01 * speed per px. For example,
                    // speed 0.5 gives 0.995 per px.
                    scaleRate = 1 - 0.01f * AbstractGraphicWindow.fineTransformNavigateSpeed;
                }
                for (int i = 0; i < yDif; i++)
                {
                    d *= scaleRate;
                }
            }
            else
            {
                float scaleRate = 1.01f;
                if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                {
                    scaleRate = 1 + 0.01f * AbstractGraphicWindow.fineTransformNavigateSpeed;
                }
                for (int i = 0; i < -yDif; i++)
                {
                    d *= scaleRate;
                }
            }
            // The change is multiplicative, so a value of zero stays zero and the sign never
            // flips.
            float newValue = d * nudCtrlPair.GetValue();
            nudCtrlPair.SetValue(newValue);
        }
        PictureBox ptx;
        private NudCtrlPair nudCtrlPair;
        private Point ptxMouseDownPt;
    }


}
