/*
 * Presents a list of math operations with a value, an equal threshold and a
 * Replace/Include/Exclude mode, and hands the chosen settings to whatever is attached to
 * mathSelect. AddItem fills the operation list together with two per-operation flag lists.
 * Changing the operation then sets how many decimals the two number boxes show. On Apply, the
 * values pass through My3DUtil when the operation is flagged as a unit value, and the callback
 * receives the operation index, both values and the mode index.
 */
using System;

using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    public class MathSelectionControl : UserControl
    {
        /// <summary>
        /// style is the position in the operation list and booleanStyle the position in the
        /// Replace, Include, Exclude list, so 1 means Include.
        /// </summary>
        public delegate void MathSelect(int style, float val,float val2,int booleanStyle);
        public MathSelectionControl.MathSelect mathSelect;
        ArrayList isFloatNumbers;
        ArrayList isUnitFloats;
        AnimationDesignForm mainForm;
        private ToolTip toolTip1;
        public Panel gbxVertexSoftSelection;
        private NumericUpDown numNumber;
        private Button btnApply;
        private ComboBox cmbxMath;
        private ComboBox cmbxBoolean;
        private Label label3;
        private NumericUpDown nudRangeValue;
        private Label label2;
        private Label label1;
        private IContainer components;
         private AnimationDesignGraphicWindow graphicWindow
        {
            get{ return (AnimationDesignGraphicWindow)mainForm.graphicWindow;}
        }

        public MathSelectionControl(AnimationDesignForm mainForm)
         {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            AbstractGraphicWindow.AddToolTipControl(toolTip1);
            CheckBoxTwin.Create(new Control[] { btnApply });
         }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxVertexSoftSelection = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.nudRangeValue = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbxBoolean = new System.Windows.Forms.ComboBox();
            this.numNumber = new System.Windows.Forms.NumericUpDown();
            this.btnApply = new System.Windows.Forms.Button();
            this.cmbxMath = new System.Windows.Forms.ComboBox();
            this.gbxVertexSoftSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxVertexSoftSelection
            // 
            this.gbxVertexSoftSelection.Controls.Add(this.label3);
            this.gbxVertexSoftSelection.Controls.Add(this.nudRangeValue);
            this.gbxVertexSoftSelection.Controls.Add(this.label2);
            this.gbxVertexSoftSelection.Controls.Add(this.label1);
            this.gbxVertexSoftSelection.Controls.Add(this.cmbxBoolean);
            this.gbxVertexSoftSelection.Controls.Add(this.numNumber);
            this.gbxVertexSoftSelection.Controls.Add(this.btnApply);
            this.gbxVertexSoftSelection.Controls.Add(this.cmbxMath);
            this.gbxVertexSoftSelection.Location = new System.Drawing.Point(0, 0);
            this.gbxVertexSoftSelection.Name = "gbxVertexSoftSelection";
            this.gbxVertexSoftSelection.Size = new System.Drawing.Size(220, 151);
            this.gbxVertexSoftSelection.TabIndex = 135;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Equal threshold";
            // 
            // nudRangeValue
            // 
            this.nudRangeValue.DecimalPlaces = 8;
            this.nudRangeValue.Location = new System.Drawing.Point(104, 54);
            this.nudRangeValue.Maximum = new decimal(new int[] { 1410065408, 2, 0, 0 });
            this.nudRangeValue.Name = "nudRangeValue";
            this.nudRangeValue.Size = new System.Drawing.Size(111, 20);
            this.nudRangeValue.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Value";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(101, 90);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Boolean Options";
            // 
            // cmbxBoolean
            // 
            this.cmbxBoolean.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxBoolean.FormattingEnabled = true;
            this.cmbxBoolean.Items.AddRange(new object[] { "Replace", "Include", "Exclude" });
            this.cmbxBoolean.Location = new System.Drawing.Point(3, 87);
            this.cmbxBoolean.Name = "cmbxBoolean";
            this.cmbxBoolean.Size = new System.Drawing.Size(91, 21);
            this.cmbxBoolean.TabIndex = 3;
            // 
            // numNumber
            // 
            this.numNumber.DecimalPlaces = 8;
            this.numNumber.Location = new System.Drawing.Point(102, 33);
            this.numNumber.Maximum = new decimal(new int[] { 1410065408, 2, 0, 0 });
            this.numNumber.Name = "numNumber";
            this.numNumber.Size = new System.Drawing.Size(113, 20);
            this.numNumber.TabIndex = 2;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(3, 118);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(212, 23);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // cmbxMath
            // 
            this.cmbxMath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMath.FormattingEnabled = true;
            this.cmbxMath.Location = new System.Drawing.Point(3, 6);
            this.cmbxMath.Name = "cmbxMath";
            this.cmbxMath.Size = new System.Drawing.Size(212, 21);
            this.cmbxMath.TabIndex = 0;
            this.cmbxMath.SelectedIndexChanged += new System.EventHandler(this.cmbxMath_SelectedIndexChanged);
            // 
            // MathSelectionControl
            // 
            this.Controls.Add(this.gbxVertexSoftSelection);
            this.Name = "MathSelectionControl";
            this.Size = new System.Drawing.Size(220, 151);
            this.gbxVertexSoftSelection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumber)).EndInit();
            this.ResumeLayout(false);
        }

         /// <summary>
         /// The two flag lists are read by the same position as items, so entry i of each describes
         /// operation i. The boolean mode is reset to Replace on every call.
         /// </summary>
         public void AddItem(ArrayList items,ArrayList isFloatNumbers,ArrayList isUnitFloats)
         {
             this.isFloatNumbers = isFloatNumbers;
             this.isUnitFloats = isUnitFloats;
           foreach (String s in items)
           {
               cmbxMath.Items.Add(s);
           }
           if (cmbxMath.Items.Count > 0)
           {
               cmbxMath.SelectedIndex = 0;
               cmbxMath_SelectedIndexChanged(null, null);
           }

          
           cmbxBoolean.SelectedIndex = 0;
         }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Nothing happens until a handler is attached and an operation is chosen.
            if(mathSelect!=null&&cmbxMath.SelectedIndex > -1)
            {
                numNumber.Value = numNumber.Value;
                float result = (float)numNumber.Value;
                float result2 = (float)nudRangeValue.Value;
                // Unit-flagged operations pass both values through the generic conversion; all
                // others are passed on as entered.
                if ((bool)isUnitFloats[cmbxMath.SelectedIndex])
                {
                    result = My3DUtil.ConvertToGenericValue(result);
                    result2 = My3DUtil.ConvertToGenericValue(result2);
                }
                mathSelect(cmbxMath.SelectedIndex, result,result2,cmbxBoolean.SelectedIndex);
            }
            
            
        }

        private void cmbxMath_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The flags are read only when the list exists and reaches the selected index.
            // Otherwise the boxes fall back to two decimals, so 1.23456789 shows as 1.23.
            if (isFloatNumbers != null&& cmbxMath.SelectedIndex > - 1 && cmbxMath.SelectedIndex < isFloatNumbers.Count && (bool)isFloatNumbers[cmbxMath.SelectedIndex])
            {
                numNumber.DecimalPlaces = 8;
                nudRangeValue.DecimalPlaces = 8;
            }
            else
            {
                numNumber.DecimalPlaces = 2;
                nudRangeValue.DecimalPlaces = 2;
            }
            
            
        }
    }
}
