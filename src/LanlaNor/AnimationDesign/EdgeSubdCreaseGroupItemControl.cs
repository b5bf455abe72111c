/*
 * A WinForms user control for one row in a list of edge subdivision crease groups. The row holds
 * an editable name box, a bordered label with an edge count, and a weight text box driven by a
 * TxtCtrlPair built over two panels. The constructor builds the children, sends mouse-down from
 * the control and two levels of children to one handler that forwards to onItemMouseDown, wires
 * the name box's focus and key events, and scales heights by GUIScale. A rename is reported
 * through onNameChanged only when the trimmed text on focus loss differs from the text on focus
 * gain. A nested comparer orders rows by name, count or weight, chosen by two static fields shared
 * by all rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{   
    public class EdgeSubdCreaseGroupItemControl : UserControl
    {

        #region Var

        /// <summary>
        /// Shared by every row and read by the comparer: 1 sorts by edge count, 2 by weight, and
        /// any other value by name.
        /// </summary>
        public static int SubdEdgeCreaseGroupType = 0;
        /// <summary>
        /// When true, the comparer puts larger counts and weights first and names in reverse
        /// case-insensitive order. When false, the natural increasing order is used.
        /// </summary>
        public static bool SubdEdgeCreaseGroupSortAscend = false;

        public delegate void OnItemMouseDown(object sender, MouseEventArgs e);
        public OnItemMouseDown onItemMouseDown = null;

        public delegate void OnNameChanged(string newName, string oldName);
        public OnNameChanged onNameChanged = null;


        AnimationDesignForm mainForm = null;

        public int indexInParentCtrl = 0;
        /// <summary>
        /// Backs Selected. While it is false, KeyPress discards typed characters in the name box.
        /// </summary>
        bool selected = false;


        public TxtCtrlPair txtCtrlPair;

        #endregion

        #region Member


        public string CtrlName
        {
            get
            {
                return this.txtName.Text.Trim();
            }
            set
            {
                txtName.Text = value.Trim();
            }
        }

        /// <summary>
        /// Write-only. The label text it sets is what the comparer parses when sorting by edge
        /// count.
        /// </summary>
        public int NumEdges
        {
            set
            {
                lblNumEdges.Text = value.ToString();
            }
        }

        /// <summary>
        /// Delegates to txtCtrlPair, so it is usable only after the constructor has created it.
        /// </summary>
        public float Weight 
        {
            get
            {
                return txtCtrlPair.Value;
            }
            set
            {
                txtCtrlPair.Value = value;
            }
	    }


	/// <summary>
	/// Selection is shown only by giving the name box a 3D border.
	/// </summary>
	public bool Selected {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
                if (value)
                {
                    this.txtName.BorderStyle = BorderStyle.Fixed3D;
                }
                else
                {
                    this.txtName.BorderStyle = BorderStyle.None;
                }

		}
	}


        #endregion

        #region Construct

        public EdgeSubdCreaseGroupItemControl(AnimationDesignForm mainForm)
        {
            
            InitializeComponent();


            this.mainForm = mainForm;
            

            // Handlers are attached two levels deep so clicks on panelWeightChild, inside
            // panelWeightParent, also reach c_MouseDown. Controls nested deeper would not forward.
            this.MouseDown += new MouseEventHandler(c_MouseDown);
            foreach (Control c in this.Controls)
            {
                c.MouseDown += new MouseEventHandler(c_MouseDown);
                foreach (Control cc in c.Controls)
                {
                    cc.MouseDown += new MouseEventHandler(c_MouseDown);
                }
            }

            



            // The GotFocus/LostFocus pair brackets a name edit: the text is captured on entry and
            // compared on exit.
            txtName.GotFocus += new EventHandler(txtName_GotFocus);
            txtName.LostFocus += new EventHandler(txtName_LostFocus);

            txtName.KeyDown += new KeyEventHandler(txtName_KeyDown);

            txtName.KeyUp += new KeyEventHandler(txtName_KeyUp);

            txtName.KeyPress += new KeyPressEventHandler(txtName_KeyPress);




            // Created after InitializeComponent because it needs txtWeight and both weight panels
            // to exist.
            txtCtrlPair = new TxtCtrlPair(this.mainForm, this.txtWeight, 1, 4,
                false, panelWeightParent, panelWeightChild, 1, 0.0f, 1.0f, float.NaN);

            // Runs last so the designer sizes are scaled exactly once. Calling ScalUI again would
            // compound the scaling.
            ScalUI();
        }



        public void ScalUI()
        {


            // Rounds to nearest. With GUIScale 1.5, a height of 13 gives 19.5 + 0.5 = 20.
            this.Height = (int)((float)(this.Height) * My3DUtil.GUIScale + 0.5f);

            // Only heights and Y positions are scaled here. Widths and X positions come from
            // UpdateArrangement.
            foreach (Control button in Controls)
            {
                button.Height = (int)((float)(button.Height) * My3DUtil.GUIScale + 0.5f);

                foreach (Control c in button.Controls)
                {
                    c.Height = (int)((float)(c.Height) * My3DUtil.GUIScale + 0.5f);
                }

                button.Location = new Point(button.Location.X, (int)((float)(button.Location.Y) * My3DUtil.GUIScale + 0.5f));
            }


        }


        #region Only allow nice keys

        /// <summary>
        /// Blocks character input unless the row is selected, so a name can only be typed into the
        /// selected row. KeyDown still runs.
        /// </summary>
        void txtName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Selected)
            {
                e.Handled = true;
            }
        }


        void txtName_KeyUp(object sender, KeyEventArgs e)
        {

        }


        void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            // Moving focus to the control itself raises LostFocus on the name box, which commits
            // the rename.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
            {
                this.Focus();
            }

        }
        #endregion




        #region Make this only listen to name change, not trigger on minimal text or cursor change

        string namePrev = "";

        /// <summary>
        /// Both sides are trimmed, so edits that only add or remove outer spaces never fire
        /// onNameChanged.
        /// </summary>
        void txtName_LostFocus(object sender, EventArgs e)
        {
            string newName = txtName.Text.Trim();
            if (newName != namePrev)
            {
                if (onNameChanged != null)
                {
                    onNameChanged(newName, namePrev);
                }
            }

        }
        void txtName_GotFocus(object sender, EventArgs e)
        {
            namePrev = this.txtName.Text.Trim();
        }

        #endregion





        #endregion

        #region Override Func

        //Trigger on what Selected Item Button want it to trigger on
        void c_MouseDown(object sender, MouseEventArgs e)
        {
            // A left click focuses the clicked child. On the name box this raises GotFocus and
            // captures namePrev. Other buttons do not move focus but are still forwarded.
            if (e.Button == MouseButtons.Left)
            {
                ((Control)sender).Focus();
            }

            if (onItemMouseDown != null)
            {
                onItemMouseDown(sender, e);
            }
        }
        #endregion


        #region Interface

        /// <summary>
        /// Needs Parent to be set, because foreground colours are copied from it.
        /// </summary>
        public void SetColor(Color color)
        {
            BackColor = color;
            txtName.BackColor = color;
            txtWeight.BackColor = color;

            lblNumEdges.BackColor = color;

            //Font
            txtName.ForeColor = this.Parent.ForeColor;
            txtWeight.ForeColor = this.Parent.ForeColor;
            lblNumEdges.ForeColor = this.Parent.ForeColor;


        }

        /// <summary>
        /// With true, the name box gets focus with all text selected, ready for renaming. With
        /// false, the selection is cleared and focus moves to the control, which commits any
        /// pending rename through LostFocus.
        /// </summary>
        public void MakeNameEditReady(bool selectAll)
        {
            if (selectAll)
            {
                txtName.Focus();
                txtName.SelectAll();
            }
            else
            {
                txtName.DeselectAll();

                this.Focus();
            }
        }

        /// <summary>
        /// Gap between children in unscaled pixels. UpdateArrangement shadows it with a local
        /// holding the scaled value.
        /// </summary>
        const int textWidge = 3;


        public void UpdateArrangement(int L)
        {


            int textWidge = (int)((float)(EdgeSubdCreaseGroupItemControl.textWidge) * My3DUtil.GUIScale + 0.5f);

            this.Width = L;
            // The name box takes whatever width the other two boxes and three gaps leave. With L =
            // 424, scale 1, label width 44 and weight width 178: 424 - 3 - 44 - 3 - 178 - 3 = 193.
            txtName.Width = L - textWidge - lblNumEdges.Width - textWidge - txtWeight.Width - textWidge;


            // Centres the name box vertically. With height 34 and box height 13: (21 + 0.5) * 0.5
            // = 10.75, truncated to 10.
            txtName.Location = new Point(textWidge, (int)(0.5f * ((float)(this.Height - txtName.Height) + 0.5f)));

            lblNumEdges.Location =
                new Point(txtName.Location.X + txtName.Width + textWidge, txtName.Location.Y);


            // txtWeight keeps its own Y. The panel below it follows its X so the two stay aligned.
            txtWeight.Location =
                new Point(lblNumEdges.Location.X + lblNumEdges.Width + textWidge, txtWeight.Location.Y);


            panelWeightParent.Location = new Point(txtWeight.Location.X, panelWeightParent.Location.Y);
        }
        #endregion

        #region Dispose

        protected override void Dispose( bool disposing )
        {

            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region InitializeComponent

        private IContainer components;
        private Panel panelWeightParent;
        private Panel panelWeightChild;
        public TextBox txtWeight;
        public TextBox txtName;
        public Label lblNumEdges;


        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.panelWeightParent = new Panel();
            this.panelWeightChild = new Panel();
            this.lblNumEdges = new Label();
            this.txtWeight = new TextBox();
            this.panelWeightParent.SuspendLayout();
            this.SuspendLayout();

            // 
            // txtName
            // 
            this.txtName.BorderStyle = BorderStyle.None;
            this.txtName.Location = new Point(3, 13);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(182, 13);
            this.txtName.TabIndex = 146;
            this.txtName.Text = "Group A";



            // panelWeightParent
            // 
            this.panelWeightParent.BackColor = Color.DarkSlateGray;
            this.panelWeightParent.Controls.Add(this.panelWeightChild);
            this.panelWeightParent.Location = new Point(241, 21);
            this.panelWeightParent.Name = "panelWeightParent";
            this.panelWeightParent.Size = new Size(178, 10);
            this.panelWeightParent.TabIndex = 149;
            // 
            // panelWeightChild
            // 
            this.panelWeightChild.BackColor = Color.Aquamarine;
            this.panelWeightChild.Location = new Point(0, 0);
            this.panelWeightChild.Name = "panelWeightChild";
            this.panelWeightChild.Size = new Size(114, 10);
            this.panelWeightChild.TabIndex = 146;
            // 



            // lblNumEdges
            //
            this.lblNumEdges.BorderStyle = BorderStyle.FixedSingle;
            this.lblNumEdges.Location = new Point(191, 10);
            this.lblNumEdges.Name = "lblNumEdges";
            this.lblNumEdges.Size = new Size(44, 13);
            this.lblNumEdges.TabIndex = 147;
            this.lblNumEdges.Text = "45";
            this.lblNumEdges.TextAlign = ContentAlignment.MiddleLeft;


            // txtWeight
            // 
            this.txtWeight.BorderStyle = BorderStyle.None;
            this.txtWeight.Location = new Point(241, 2);
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.Size = new Size(178, 13);
            this.txtWeight.TabIndex = 148;
            this.txtWeight.Text = "0.0000";
            this.txtWeight.TextAlign = HorizontalAlignment.Center;
            // 


            // EdgeSubdCreaseGroupItemControl
            // 
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.panelWeightParent);

            this.Controls.Add(this.lblNumEdges);
            this.Controls.Add(this.txtWeight);
            this.Name = "EdgeSubdCreaseGroupItemControl";
            this.Size = new Size(424, 34);
            this.panelWeightParent.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Sort

        /// <summary>
        /// Non-generic comparer on controls, for sorting with IComparer-based APIs. Every argument
        /// must be an EdgeSubdCreaseGroupItemControl, or the cast throws.
        /// </summary>
        public class EdgeSubdCreaseGroupItemControlSortClass : IComparer
        {
            public int Compare(object l, object r)
            {
                EdgeSubdCreaseGroupItemControl _l = (EdgeSubdCreaseGroupItemControl)l;
                EdgeSubdCreaseGroupItemControl _r = (EdgeSubdCreaseGroupItemControl)r;

                if (SubdEdgeCreaseGroupType == 1)
                {
                    try
                    {
                        // Label text that is not an integer throws. The exception is caught, shown
                        // only in debug mode, and the pair is treated as equal.
                        int a = int.Parse(_l.lblNumEdges.Text);
                        int b = int.Parse(_r.lblNumEdges.Text);

                        if (SubdEdgeCreaseGroupSortAscend)
                        {
                            if (a < b)
                            {
                                return 1;
                            }
                            else if (a > b)
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            if (a < b)
                            {
                                return -1;
                            }
                            else if (a > b)
                            {
                                return 1;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(e.ToString());
                        }
                    }
                }
                else if (SubdEdgeCreaseGroupType == 2)
                {
                    try
                    {
                        // float.Parse uses the current culture, so the weight text must match that
                        // culture's number format.
                        float a = float.Parse(_l.txtWeight.Text);
                        float b = float.Parse(_r.txtWeight.Text);

                        if (SubdEdgeCreaseGroupSortAscend)
                        {
                            if (a < b)
                            {
                                return 1;
                            }
                            else if (a > b)
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            if (a < b)
                            {
                                return -1;
                            }
                            else if (a > b)
                            {
                                return 1;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(e.ToString());
                        }
                    }
                }
                else
                {
                    if (SubdEdgeCreaseGroupSortAscend)
                    {
                        // The true argument makes the comparison case-insensitive. Negating it
                        // reverses the order.
                        return -string.Compare(_l.CtrlName, _r.CtrlName, true);
                    }
                    else
                    {
                        return string.Compare(_l.CtrlName, _r.CtrlName, true);
                    }

                }


                // Reached for equal counts or weights and after a parse failure, so those pairs
                // compare as equal.
                return 0;
            }

        }
        #endregion



    }



}
