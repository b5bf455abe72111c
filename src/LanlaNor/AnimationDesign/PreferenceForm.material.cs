/*
 * Sets position, size, text and handlers for the form's edge-color swatches, cycle-filter
 * checkboxes and grid settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WorkShop;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
   public partial class PreferenceForm : LanlaNor.FrontOperationForm
    {
    

              
      /// <summary>
      /// Swatch labels share one click handler per group, and every checkbox uses
      /// checkControl_CheckedChanged.
      /// </summary>
      private void InitializeComponentPart6()
        {
            this.lblClrCurveTangentColorXZ.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            this.label91.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label91.Location = new System.Drawing.Point(7, 173);
            this.label91.Name = "label91";
            this.label91.Size = new System.Drawing.Size(96, 18);
            this.label91.TabIndex = 83;
            this.label91.Text = "Tangent Flow2";
            this.label91.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label92.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label92.Location = new System.Drawing.Point(7, 96);
            this.label92.Name = "label92";
            this.label92.Size = new System.Drawing.Size(113, 18);
            this.label92.TabIndex = 81;
            this.label92.Text = "Point Acive";
            this.label92.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblClrCurvePointColorActive.AllowDrop = true;
            this.lblClrCurvePointColorActive.BackColor = System.Drawing.Color.Green;
            this.lblClrCurvePointColorActive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrCurvePointColorActive.Location = new System.Drawing.Point(126, 96);
            this.lblClrCurvePointColorActive.Name = "lblClrCurvePointColorActive";
            this.lblClrCurvePointColorActive.Size = new System.Drawing.Size(38, 18);
            this.lblClrCurvePointColorActive.TabIndex = 82;
            this.lblClrCurvePointColorActive.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            this.lblClrCurveLineHighLightColor.AllowDrop = true;
            this.lblClrCurveLineHighLightColor.BackColor = System.Drawing.Color.Green;
            this.lblClrCurveLineHighLightColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrCurveLineHighLightColor.Location = new System.Drawing.Point(126, 37);
            this.lblClrCurveLineHighLightColor.Name = "lblClrCurveLineHighLightColor";
            this.lblClrCurveLineHighLightColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrCurveLineHighLightColor.TabIndex = 80;
            this.lblClrCurveLineHighLightColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            this.label95.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label95.Location = new System.Drawing.Point(7, 37);
            this.label95.Name = "label95";
            this.label95.Size = new System.Drawing.Size(96, 19);
            this.label95.TabIndex = 79;
            this.label95.Text = "Highlight";
            this.label95.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label96.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label96.Location = new System.Drawing.Point(7, 19);
            this.label96.Name = "label96";
            this.label96.Size = new System.Drawing.Size(113, 18);
            this.label96.TabIndex = 77;
            this.label96.Text = "Normal";
            this.label96.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblClrCurveLineColor.AllowDrop = true;
            this.lblClrCurveLineColor.BackColor = System.Drawing.Color.Green;
            this.lblClrCurveLineColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrCurveLineColor.Location = new System.Drawing.Point(126, 19);
            this.lblClrCurveLineColor.Name = "lblClrCurveLineColor";
            this.lblClrCurveLineColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrCurveLineColor.TabIndex = 78;
            this.lblClrCurveLineColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            this.groupBox15.Controls.Add(this.lblObjectModeEdgeColorInactive);
            this.groupBox15.Controls.Add(this.label202);
            this.groupBox15.Controls.Add(this.lblObjectModeEdgeColor);
            this.groupBox15.Controls.Add(this.label192);
            this.groupBox15.Controls.Add(this.label118);
            this.groupBox15.Controls.Add(this.lblClrEdgeColorFreeze);
            this.groupBox15.Controls.Add(this.lblClrHardEdgeColorInactive);
            this.groupBox15.Controls.Add(this.label115);
            this.groupBox15.Controls.Add(this.lblClrHardEdgeColor2);
            this.groupBox15.Controls.Add(this.label107);
            this.groupBox15.Controls.Add(this.lblClrCreationEdgeColor);
            this.groupBox15.Controls.Add(this.label99);
            this.groupBox15.Controls.Add(this.lblClrHardEdgeColor);
            this.groupBox15.Controls.Add(this.label65);
            this.groupBox15.Controls.Add(this.lblClrGuidLine);
            this.groupBox15.Controls.Add(this.label41);
            this.groupBox15.Controls.Add(this.label35);
            this.groupBox15.Controls.Add(this.lblClrEdgeNormalColorInactiveInstance);
            this.groupBox15.Controls.Add(this.lblClrEdgeNormalColor2Instance);
            this.groupBox15.Controls.Add(this.label46);
            this.groupBox15.Controls.Add(this.label47);
            this.groupBox15.Controls.Add(this.lblClrEdgeNormalColor1Instance);
            this.groupBox15.Controls.Add(this.label49);
            this.groupBox15.Controls.Add(this.lblClrEdgeUVSeamColor);
            this.groupBox15.Controls.Add(this.lblClrOpenEdgeColor);
            this.groupBox15.Controls.Add(this.label44);
            this.groupBox15.Controls.Add(this.label45);
            this.groupBox15.Controls.Add(this.lblClrEdgeNormalColorInactive);
            this.groupBox15.Controls.Add(this.lblClrEdgeNormalColor2);
            this.groupBox15.Controls.Add(this.label37);
            this.groupBox15.Controls.Add(this.label39);
            this.groupBox15.Controls.Add(this.lblClrEdgeNormalColor1);
            this.groupBox15.Controls.Add(this.lblClrCreaseEdgeThickColor);
            this.groupBox15.Controls.Add(this.label42);
            this.groupBox15.Controls.Add(this.label43);
            this.groupBox15.Controls.Add(this.lblClrCreaseEdgeThinColor);
            this.groupBox15.Location = new System.Drawing.Point(401, 217);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(173, 379);
            this.groupBox15.TabIndex = 10;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Edge Colors";
            this.lblObjectModeEdgeColorInactive.AllowDrop = true;
            this.lblObjectModeEdgeColorInactive.BackColor = System.Drawing.Color.Green;
            this.lblObjectModeEdgeColorInactive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblObjectModeEdgeColorInactive.Location = new System.Drawing.Point(126, 353);
            this.lblObjectModeEdgeColorInactive.Name = "lblObjectModeEdgeColorInactive";
            this.lblObjectModeEdgeColorInactive.Size = new System.Drawing.Size(38, 18);
            this.lblObjectModeEdgeColorInactive.TabIndex = 108;
            this.lblObjectModeEdgeColorInactive.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label202
            // 
            this.label202.AutoSize = true;
            this.label202.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label202.Location = new System.Drawing.Point(7, 353);
            this.label202.Name = "label202";
            this.label202.Size = new System.Drawing.Size(112, 13);
            this.label202.TabIndex = 107;
            this.label202.Text = "Object Mode(Inactive)";
            this.label202.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblObjectModeEdgeColor
            // 
            this.lblObjectModeEdgeColor.AllowDrop = true;
            this.lblObjectModeEdgeColor.BackColor = System.Drawing.Color.Green;
            this.lblObjectModeEdgeColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblObjectModeEdgeColor.Location = new System.Drawing.Point(126, 334);
            this.lblObjectModeEdgeColor.Name = "lblObjectModeEdgeColor";
            this.lblObjectModeEdgeColor.Size = new System.Drawing.Size(38, 18);
            this.lblObjectModeEdgeColor.TabIndex = 106;
            this.lblObjectModeEdgeColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label192
            // 
            this.label192.AutoSize = true;
            this.label192.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label192.Location = new System.Drawing.Point(7, 334);
            this.label192.Name = "label192";
            this.label192.Size = new System.Drawing.Size(68, 13);
            this.label192.TabIndex = 105;
            this.label192.Text = "Object Mode";
            this.label192.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label118
            // 
            this.label118.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label118.Location = new System.Drawing.Point(7, 138);
            this.label118.Name = "label118";
            this.label118.Size = new System.Drawing.Size(113, 19);
            this.label118.TabIndex = 103;
            this.label118.Text = "Freeze";
            this.label118.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrEdgeColorFreeze
            // 
            this.lblClrEdgeColorFreeze.AllowDrop = true;
            this.lblClrEdgeColorFreeze.BackColor = System.Drawing.Color.Green;
            this.lblClrEdgeColorFreeze.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrEdgeColorFreeze.Location = new System.Drawing.Point(126, 138);
            this.lblClrEdgeColorFreeze.Name = "lblClrEdgeColorFreeze";
            this.lblClrEdgeColorFreeze.Size = new System.Drawing.Size(38, 18);
            this.lblClrEdgeColorFreeze.TabIndex = 104;
            this.lblClrEdgeColorFreeze.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // lblClrHardEdgeColorInactive
            // 
            this.lblClrHardEdgeColorInactive.AllowDrop = true;
            this.lblClrHardEdgeColorInactive.BackColor = System.Drawing.Color.Green;
            this.lblClrHardEdgeColorInactive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrHardEdgeColorInactive.Location = new System.Drawing.Point(126, 197);
            this.lblClrHardEdgeColorInactive.Name = "lblClrHardEdgeColorInactive";
            this.lblClrHardEdgeColorInactive.Size = new System.Drawing.Size(38, 18);
            this.lblClrHardEdgeColorInactive.TabIndex = 102;
            this.lblClrHardEdgeColorInactive.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label115
            // 
            this.label115.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label115.Location = new System.Drawing.Point(7, 197);
            this.label115.Name = "label115";
            this.label115.Size = new System.Drawing.Size(96, 19);
            this.label115.TabIndex = 101;
            this.label115.Text = "Hard Edge2";
            this.label115.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrHardEdgeColor2
            // 
            this.lblClrHardEdgeColor2.AllowDrop = true;
            this.lblClrHardEdgeColor2.BackColor = System.Drawing.Color.Green;
            this.lblClrHardEdgeColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrHardEdgeColor2.Location = new System.Drawing.Point(126, 216);
            this.lblClrHardEdgeColor2.Name = "lblClrHardEdgeColor2";
            this.lblClrHardEdgeColor2.Size = new System.Drawing.Size(38, 18);
            this.lblClrHardEdgeColor2.TabIndex = 100;
            this.lblClrHardEdgeColor2.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            this.label107.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label107.Location = new System.Drawing.Point(7, 216);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(96, 18);
            this.label107.TabIndex = 99;
            this.label107.Text = "Harden/Soften";
            this.label107.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrCreationEdgeColor
            // 
            this.lblClrCreationEdgeColor.AllowDrop = true;
            this.lblClrCreationEdgeColor.BackColor = System.Drawing.Color.Green;
            this.lblClrCreationEdgeColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrCreationEdgeColor.Location = new System.Drawing.Point(126, 312);
            this.lblClrCreationEdgeColor.Name = "lblClrCreationEdgeColor";
            this.lblClrCreationEdgeColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrCreationEdgeColor.TabIndex = 98;
            this.lblClrCreationEdgeColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            this.label99.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label99.Location = new System.Drawing.Point(7, 312);
            this.label99.Name = "label99";
            this.label99.Size = new System.Drawing.Size(96, 18);
            this.label99.TabIndex = 97;
            this.label99.Text = "Creation";
            this.label99.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrHardEdgeColor
            // 
            this.lblClrHardEdgeColor.AllowDrop = true;
            this.lblClrHardEdgeColor.BackColor = System.Drawing.Color.Green;
            this.lblClrHardEdgeColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrHardEdgeColor.Location = new System.Drawing.Point(126, 179);
            this.lblClrHardEdgeColor.Name = "lblClrHardEdgeColor";
            this.lblClrHardEdgeColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrHardEdgeColor.TabIndex = 96;
            this.lblClrHardEdgeColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label65
            // 
            this.label65.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label65.Location = new System.Drawing.Point(7, 179);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(96, 18);
            this.label65.TabIndex = 95;
            this.label65.Text = "Hard Edge";
            this.label65.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrGuidLine
            // 
            this.lblClrGuidLine.AllowDrop = true;
            this.lblClrGuidLine.BackColor = System.Drawing.Color.Green;
            this.lblClrGuidLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrGuidLine.Location = new System.Drawing.Point(126, 293);
            this.lblClrGuidLine.Name = "lblClrGuidLine";
            this.lblClrGuidLine.Size = new System.Drawing.Size(38, 18);
            this.lblClrGuidLine.TabIndex = 94;
            this.lblClrGuidLine.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label41
            // 
            this.label41.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label41.Location = new System.Drawing.Point(7, 293);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(96, 19);
            this.label41.TabIndex = 93;
            this.label41.Text = "Guid Line";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label35
            // 
            this.label35.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label35.Location = new System.Drawing.Point(7, 117);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(113, 18);
            this.label35.TabIndex = 91;
            this.label35.Text = "Inactive Instance";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrEdgeNormalColorInactiveInstance
            // 
            this.lblClrEdgeNormalColorInactiveInstance.AllowDrop = true;
            this.lblClrEdgeNormalColorInactiveInstance.BackColor = System.Drawing.Color.Green;
            this.lblClrEdgeNormalColorInactiveInstance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrEdgeNormalColorInactiveInstance.Location = new System.Drawing.Point(126, 117);
            this.lblClrEdgeNormalColorInactiveInstance.Name = "lblClrEdgeNormalColorInactiveInstance";
            this.lblClrEdgeNormalColorInactiveInstance.Size = new System.Drawing.Size(38, 18);
            this.lblClrEdgeNormalColorInactiveInstance.TabIndex = 92;
            this.lblClrEdgeNormalColorInactiveInstance.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // lblClrEdgeNormalColor2Instance
            // 
            this.lblClrEdgeNormalColor2Instance.AllowDrop = true;
            this.lblClrEdgeNormalColor2Instance.BackColor = System.Drawing.Color.Green;
            this.lblClrEdgeNormalColor2Instance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrEdgeNormalColor2Instance.Location = new System.Drawing.Point(126, 98);
            this.lblClrEdgeNormalColor2Instance.Name = "lblClrEdgeNormalColor2Instance";
            this.lblClrEdgeNormalColor2Instance.Size = new System.Drawing.Size(38, 18);
            this.lblClrEdgeNormalColor2Instance.TabIndex = 90;
            this.lblClrEdgeNormalColor2Instance.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label46
            // 
            this.label46.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label46.Location = new System.Drawing.Point(7, 98);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(113, 19);
            this.label46.TabIndex = 89;
            this.label46.Text = "Active2 Instance";
            this.label46.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label47
            // 
            this.label47.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label47.Location = new System.Drawing.Point(7, 80);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(113, 18);
            this.label47.TabIndex = 87;
            this.label47.Text = "Active1 Instance";
            this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrEdgeNormalColor1Instance
            // 
            this.lblClrEdgeNormalColor1Instance.AllowDrop = true;
            this.lblClrEdgeNormalColor1Instance.BackColor = System.Drawing.Color.Green;
            this.lblClrEdgeNormalColor1Instance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrEdgeNormalColor1Instance.Location = new System.Drawing.Point(126, 80);
            this.lblClrEdgeNormalColor1Instance.Name = "lblClrEdgeNormalColor1Instance";
            this.lblClrEdgeNormalColor1Instance.Size = new System.Drawing.Size(38, 18);
            this.lblClrEdgeNormalColor1Instance.TabIndex = 88;
            this.lblClrEdgeNormalColor1Instance.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label49
            // 
            this.label49.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label49.Location = new System.Drawing.Point(7, 234);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(113, 19);
            this.label49.TabIndex = 85;
            this.label49.Text = "UV Seam";
            this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrEdgeUVSeamColor
            // 
            this.lblClrEdgeUVSeamColor.AllowDrop = true;
            this.lblClrEdgeUVSeamColor.BackColor = System.Drawing.Color.Green;
            this.lblClrEdgeUVSeamColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrEdgeUVSeamColor.Location = new System.Drawing.Point(126, 234);
            this.lblClrEdgeUVSeamColor.Name = "lblClrEdgeUVSeamColor";
            this.lblClrEdgeUVSeamColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrEdgeUVSeamColor.TabIndex = 86;
            this.lblClrEdgeUVSeamColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // lblClrOpenEdgeColor
            // 
            this.lblClrOpenEdgeColor.AllowDrop = true;
            this.lblClrOpenEdgeColor.BackColor = System.Drawing.Color.Green;
            this.lblClrOpenEdgeColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrOpenEdgeColor.Location = new System.Drawing.Point(126, 160);
            this.lblClrOpenEdgeColor.Name = "lblClrOpenEdgeColor";
            this.lblClrOpenEdgeColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrOpenEdgeColor.TabIndex = 84;
            this.lblClrOpenEdgeColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label44
            // 
            this.label44.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label44.Location = new System.Drawing.Point(7, 160);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(96, 19);
            this.label44.TabIndex = 83;
            this.label44.Text = "Open Edge";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label45
            // 
            this.label45.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label45.Location = new System.Drawing.Point(7, 58);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(113, 18);
            this.label45.TabIndex = 81;
            this.label45.Text = "Inactive";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrEdgeNormalColorInactive
            // 
            this.lblClrEdgeNormalColorInactive.AllowDrop = true;
            this.lblClrEdgeNormalColorInactive.BackColor = System.Drawing.Color.Green;
            this.lblClrEdgeNormalColorInactive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrEdgeNormalColorInactive.Location = new System.Drawing.Point(126, 58);
            this.lblClrEdgeNormalColorInactive.Name = "lblClrEdgeNormalColorInactive";
            this.lblClrEdgeNormalColorInactive.Size = new System.Drawing.Size(38, 18);
            this.lblClrEdgeNormalColorInactive.TabIndex = 82;
            this.lblClrEdgeNormalColorInactive.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // lblClrEdgeNormalColor2
            // 
            this.lblClrEdgeNormalColor2.AllowDrop = true;
            this.lblClrEdgeNormalColor2.BackColor = System.Drawing.Color.Green;
            this.lblClrEdgeNormalColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrEdgeNormalColor2.Location = new System.Drawing.Point(126, 39);
            this.lblClrEdgeNormalColor2.Name = "lblClrEdgeNormalColor2";
            this.lblClrEdgeNormalColor2.Size = new System.Drawing.Size(38, 18);
            this.lblClrEdgeNormalColor2.TabIndex = 80;
            this.lblClrEdgeNormalColor2.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label37
            // 
            this.label37.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label37.Location = new System.Drawing.Point(7, 39);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(96, 19);
            this.label37.TabIndex = 79;
            this.label37.Text = "Active2";
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label39
            // 
            this.label39.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label39.Location = new System.Drawing.Point(7, 21);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(113, 18);
            this.label39.TabIndex = 77;
            this.label39.Text = "Active1";
            this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrEdgeNormalColor1
            // 
            this.lblClrEdgeNormalColor1.AllowDrop = true;
            this.lblClrEdgeNormalColor1.BackColor = System.Drawing.Color.Green;
            this.lblClrEdgeNormalColor1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrEdgeNormalColor1.Location = new System.Drawing.Point(126, 21);
            this.lblClrEdgeNormalColor1.Name = "lblClrEdgeNormalColor1";
            this.lblClrEdgeNormalColor1.Size = new System.Drawing.Size(38, 18);
            this.lblClrEdgeNormalColor1.TabIndex = 78;
            this.lblClrEdgeNormalColor1.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // lblClrCreaseEdgeThickColor
            // 
            this.lblClrCreaseEdgeThickColor.AllowDrop = true;
            this.lblClrCreaseEdgeThickColor.BackColor = System.Drawing.Color.Green;
            this.lblClrCreaseEdgeThickColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrCreaseEdgeThickColor.Location = new System.Drawing.Point(126, 271);
            this.lblClrCreaseEdgeThickColor.Name = "lblClrCreaseEdgeThickColor";
            this.lblClrCreaseEdgeThickColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrCreaseEdgeThickColor.TabIndex = 76;
            this.lblClrCreaseEdgeThickColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // label42
            // 
            this.label42.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label42.Location = new System.Drawing.Point(7, 271);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(96, 19);
            this.label42.TabIndex = 59;
            this.label42.Text = "Crease Thick";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label43
            // 
            this.label43.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label43.Location = new System.Drawing.Point(7, 253);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(113, 18);
            this.label43.TabIndex = 57;
            this.label43.Text = "Crease Thin";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrCreaseEdgeThinColor
            // 
            this.lblClrCreaseEdgeThinColor.AllowDrop = true;
            this.lblClrCreaseEdgeThinColor.BackColor = System.Drawing.Color.Green;
            this.lblClrCreaseEdgeThinColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrCreaseEdgeThinColor.Location = new System.Drawing.Point(126, 253);
            this.lblClrCreaseEdgeThinColor.Name = "lblClrCreaseEdgeThinColor";
            this.lblClrCreaseEdgeThinColor.Size = new System.Drawing.Size(38, 18);
            this.lblClrCreaseEdgeThinColor.TabIndex = 58;
            this.lblClrCreaseEdgeThinColor.Click += new System.EventHandler(this.lblClrCreaseEdgeThickColor_Click);
            // 
            // tpFilter
            // 
            this.tpFilter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(159)))), ((int)(((byte)(164)))), ((int)(((byte)(170)))));
            this.tpFilter.Controls.Add(this.groupBox23);
            this.tpFilter.Controls.Add(this.groupBox14);
            this.tpFilter.Controls.Add(this.groupBox13);
            this.tpFilter.Controls.Add(this.groupBox12);
            this.tpFilter.Controls.Add(this.groupBox11);
            this.tpFilter.Location = new System.Drawing.Point(4, 22);
            this.tpFilter.Name = "tpFilter";
            this.tpFilter.Size = new System.Drawing.Size(600, 809);
            this.tpFilter.TabIndex = 2;
            this.tpFilter.Text = "Filters";
            // 
            // groupBox23
            // 
            this.groupBox23.Controls.Add(this.cbxObjectMode);
            this.groupBox23.Controls.Add(this.cbxMeshMode);
            this.groupBox23.Controls.Add(this.cbxPolygonMode);
            this.groupBox23.Controls.Add(this.cbxEdgeMode);
            this.groupBox23.Controls.Add(this.cbxVertexMode);
            this.groupBox23.Controls.Add(this.cbxBoneMode);
            this.groupBox23.Location = new System.Drawing.Point(6, 295);
            this.groupBox23.Name = "groupBox23";
            this.groupBox23.Size = new System.Drawing.Size(582, 51);
            this.groupBox23.TabIndex = 4;
            this.groupBox23.TabStop = false;
            this.groupBox23.Text = "Selection Mode Cycle Filters";
            // 
            // cbxObjectMode
            // 
            this.cbxObjectMode.Location = new System.Drawing.Point(403, 22);
            this.cbxObjectMode.Name = "cbxObjectMode";
            this.cbxObjectMode.Size = new System.Drawing.Size(57, 17);
            this.cbxObjectMode.TabIndex = 5;
            this.cbxObjectMode.Text = "Object";
            this.cbxObjectMode.UseVisualStyleBackColor = true;
            this.cbxObjectMode.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxMeshMode
            // 
            this.cbxMeshMode.Location = new System.Drawing.Point(328, 22);
            this.cbxMeshMode.Name = "cbxMeshMode";
            this.cbxMeshMode.Size = new System.Drawing.Size(52, 17);
            this.cbxMeshMode.TabIndex = 4;
            this.cbxMeshMode.Text = "Mesh";
            this.cbxMeshMode.UseVisualStyleBackColor = true;
            this.cbxMeshMode.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxPolygonMode
            // 
            this.cbxPolygonMode.Location = new System.Drawing.Point(252, 22);
            this.cbxPolygonMode.Name = "cbxPolygonMode";
            this.cbxPolygonMode.Size = new System.Drawing.Size(64, 17);
            this.cbxPolygonMode.TabIndex = 3;
            this.cbxPolygonMode.Text = "Polygon";
            this.cbxPolygonMode.UseVisualStyleBackColor = true;
            this.cbxPolygonMode.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxEdgeMode
            // 
            this.cbxEdgeMode.Location = new System.Drawing.Point(164, 22);
            this.cbxEdgeMode.Name = "cbxEdgeMode";
            this.cbxEdgeMode.Size = new System.Drawing.Size(51, 17);
            this.cbxEdgeMode.TabIndex = 2;
            this.cbxEdgeMode.Text = "Edge";
            this.cbxEdgeMode.UseVisualStyleBackColor = true;
            this.cbxEdgeMode.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxVertexMode
            // 
            this.cbxVertexMode.Location = new System.Drawing.Point(89, 22);
            this.cbxVertexMode.Name = "cbxVertexMode";
            this.cbxVertexMode.Size = new System.Drawing.Size(56, 17);
            this.cbxVertexMode.TabIndex = 1;
            this.cbxVertexMode.Text = "Vertex";
            this.cbxVertexMode.UseVisualStyleBackColor = true;
            this.cbxVertexMode.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxBoneMode
            // 
            this.cbxBoneMode.Location = new System.Drawing.Point(17, 22);
            this.cbxBoneMode.Name = "cbxBoneMode";
            this.cbxBoneMode.Size = new System.Drawing.Size(51, 17);
            this.cbxBoneMode.TabIndex = 0;
            this.cbxBoneMode.Text = "Bone";
            this.cbxBoneMode.UseVisualStyleBackColor = true;
            this.cbxBoneMode.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.cbxShadingWire);
            this.groupBox14.Controls.Add(this.cbxShadingShaded);
            this.groupBox14.Controls.Add(this.cbxShadingWireShaded);
            this.groupBox14.Location = new System.Drawing.Point(6, 15);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(582, 51);
            this.groupBox14.TabIndex = 3;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Shading Style Cycle Filters";
            // 
            // cbxShadingWire
            // 
            this.cbxShadingWire.Location = new System.Drawing.Point(250, 22);
            this.cbxShadingWire.Name = "cbxShadingWire";
            this.cbxShadingWire.Size = new System.Drawing.Size(48, 17);
            this.cbxShadingWire.TabIndex = 2;
            this.cbxShadingWire.Text = "Wire";
            this.cbxShadingWire.UseVisualStyleBackColor = true;
            this.cbxShadingWire.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxShadingShaded
            // 
            this.cbxShadingShaded.Location = new System.Drawing.Point(152, 22);
            this.cbxShadingShaded.Name = "cbxShadingShaded";
            this.cbxShadingShaded.Size = new System.Drawing.Size(63, 17);
            this.cbxShadingShaded.TabIndex = 1;
            this.cbxShadingShaded.Text = "Shaded";
            this.cbxShadingShaded.UseVisualStyleBackColor = true;
            this.cbxShadingShaded.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxShadingWireShaded
            // 
            this.cbxShadingWireShaded.Location = new System.Drawing.Point(17, 22);
            this.cbxShadingWireShaded.Name = "cbxShadingWireShaded";
            this.cbxShadingWireShaded.Size = new System.Drawing.Size(97, 17);
            this.cbxShadingWireShaded.TabIndex = 0;
            this.cbxShadingWireShaded.Text = "Wire + Shaded";
            this.cbxShadingWireShaded.UseVisualStyleBackColor = true;
            this.cbxShadingWireShaded.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.cbxIndividualMeshShadingWireMesh);
            this.groupBox13.Controls.Add(this.cbxIndividualMeshShadingTransparent);
            this.groupBox13.Controls.Add(this.cbxIndividualMeshShadingSolidGray);
            this.groupBox13.Controls.Add(this.cbxIndividualMeshShadingSolid);
            this.groupBox13.Location = new System.Drawing.Point(6, 84);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(582, 51);
            this.groupBox13.TabIndex = 2;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Individual Object Mesh Shading Style Cycle Filters";
            // 
            // cbxIndividualMeshShadingWireMesh
            // 
            this.cbxIndividualMeshShadingWireMesh.Location = new System.Drawing.Point(296, 22);
            this.cbxIndividualMeshShadingWireMesh.Name = "cbxIndividualMeshShadingWireMesh";
            this.cbxIndividualMeshShadingWireMesh.Size = new System.Drawing.Size(77, 17);
            this.cbxIndividualMeshShadingWireMesh.TabIndex = 3;
            this.cbxIndividualMeshShadingWireMesh.Text = "Wire Mesh";
            this.cbxIndividualMeshShadingWireMesh.UseVisualStyleBackColor = true;
            this.cbxIndividualMeshShadingWireMesh.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxIndividualMeshShadingTransparent
            // 
            this.cbxIndividualMeshShadingTransparent.Location = new System.Drawing.Point(188, 22);
            this.cbxIndividualMeshShadingTransparent.Name = "cbxIndividualMeshShadingTransparent";
            this.cbxIndividualMeshShadingTransparent.Size = new System.Drawing.Size(83, 17);
            this.cbxIndividualMeshShadingTransparent.TabIndex = 2;
            this.cbxIndividualMeshShadingTransparent.Text = "Transparent";
            this.cbxIndividualMeshShadingTransparent.UseVisualStyleBackColor = true;
            this.cbxIndividualMeshShadingTransparent.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxIndividualMeshShadingSolidGray
            // 
            this.cbxIndividualMeshShadingSolidGray.Location = new System.Drawing.Point(89, 22);
            this.cbxIndividualMeshShadingSolidGray.Name = "cbxIndividualMeshShadingSolidGray";
            this.cbxIndividualMeshShadingSolidGray.Size = new System.Drawing.Size(74, 17);
            this.cbxIndividualMeshShadingSolidGray.TabIndex = 1;
            this.cbxIndividualMeshShadingSolidGray.Text = "Solid Gray";
            this.cbxIndividualMeshShadingSolidGray.UseVisualStyleBackColor = true;
            this.cbxIndividualMeshShadingSolidGray.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxIndividualMeshShadingSolid
            // 
            this.cbxIndividualMeshShadingSolid.Location = new System.Drawing.Point(17, 22);
            this.cbxIndividualMeshShadingSolid.Name = "cbxIndividualMeshShadingSolid";
            this.cbxIndividualMeshShadingSolid.Size = new System.Drawing.Size(49, 17);
            this.cbxIndividualMeshShadingSolid.TabIndex = 0;
            this.cbxIndividualMeshShadingSolid.Text = "Solid";
            this.cbxIndividualMeshShadingSolid.UseVisualStyleBackColor = true;
            this.cbxIndividualMeshShadingSolid.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.cbxManipulatorPosManual);
            this.groupBox12.Controls.Add(this.cbxManipulatorPosScreen);
            this.groupBox12.Controls.Add(this.cbxManipulatorPosParent);
            this.groupBox12.Controls.Add(this.cbxManipulatorPosSelection);
            this.groupBox12.Controls.Add(this.cbxManipulatorPosObject);
            this.groupBox12.Controls.Add(this.cbxManipulatorPosWorld);
            this.groupBox12.Location = new System.Drawing.Point(6, 223);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(582, 50);
            this.groupBox12.TabIndex = 1;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Manipulator Position Style Cycle Filters";
            // 
            // cbxManipulatorPosManual
            // 
            this.cbxManipulatorPosManual.Location = new System.Drawing.Point(403, 22);
            this.cbxManipulatorPosManual.Name = "cbxManipulatorPosManual";
            this.cbxManipulatorPosManual.Size = new System.Drawing.Size(61, 17);
            this.cbxManipulatorPosManual.TabIndex = 5;
            this.cbxManipulatorPosManual.Text = "Manual";
            this.cbxManipulatorPosManual.UseVisualStyleBackColor = true;
            this.cbxManipulatorPosManual.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorPosScreen
            // 
            this.cbxManipulatorPosScreen.Location = new System.Drawing.Point(328, 22);
            this.cbxManipulatorPosScreen.Name = "cbxManipulatorPosScreen";
            this.cbxManipulatorPosScreen.Size = new System.Drawing.Size(60, 17);
            this.cbxManipulatorPosScreen.TabIndex = 4;
            this.cbxManipulatorPosScreen.Text = "Screen";
            this.cbxManipulatorPosScreen.UseVisualStyleBackColor = true;
            this.cbxManipulatorPosScreen.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorPosParent
            // 
            this.cbxManipulatorPosParent.Location = new System.Drawing.Point(252, 22);
            this.cbxManipulatorPosParent.Name = "cbxManipulatorPosParent";
            this.cbxManipulatorPosParent.Size = new System.Drawing.Size(57, 17);
            this.cbxManipulatorPosParent.TabIndex = 3;
            this.cbxManipulatorPosParent.Text = "Parent";
            this.cbxManipulatorPosParent.UseVisualStyleBackColor = true;
            this.cbxManipulatorPosParent.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorPosSelection
            // 
            this.cbxManipulatorPosSelection.Location = new System.Drawing.Point(164, 22);
            this.cbxManipulatorPosSelection.Name = "cbxManipulatorPosSelection";
            this.cbxManipulatorPosSelection.Size = new System.Drawing.Size(70, 17);
            this.cbxManipulatorPosSelection.TabIndex = 2;
            this.cbxManipulatorPosSelection.Text = "Selection";
            this.cbxManipulatorPosSelection.UseVisualStyleBackColor = true;
            this.cbxManipulatorPosSelection.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorPosObject
            // 
            this.cbxManipulatorPosObject.Location = new System.Drawing.Point(89, 22);
            this.cbxManipulatorPosObject.Name = "cbxManipulatorPosObject";
            this.cbxManipulatorPosObject.Size = new System.Drawing.Size(57, 17);
            this.cbxManipulatorPosObject.TabIndex = 1;
            this.cbxManipulatorPosObject.Text = "Object";
            this.cbxManipulatorPosObject.UseVisualStyleBackColor = true;
            this.cbxManipulatorPosObject.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorPosWorld
            // 
            this.cbxManipulatorPosWorld.Location = new System.Drawing.Point(17, 22);
            this.cbxManipulatorPosWorld.Name = "cbxManipulatorPosWorld";
            this.cbxManipulatorPosWorld.Size = new System.Drawing.Size(54, 17);
            this.cbxManipulatorPosWorld.TabIndex = 0;
            this.cbxManipulatorPosWorld.Text = "World";
            this.cbxManipulatorPosWorld.UseVisualStyleBackColor = true;
            this.cbxManipulatorPosWorld.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.cbxManipulatorOriManual);
            this.groupBox11.Controls.Add(this.cbxManipulatorOriScreen);
            this.groupBox11.Controls.Add(this.cbxManipulatorOriParent);
            this.groupBox11.Controls.Add(this.cbxManipulatorOriSelection);
            this.groupBox11.Controls.Add(this.cbxManipulatorOriObject);
            this.groupBox11.Controls.Add(this.cbxManipulatorOriWorld);
            this.groupBox11.Location = new System.Drawing.Point(6, 153);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(582, 51);
            this.groupBox11.TabIndex = 0;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Manipulator Orientation Style Cycle Filters";
            // 
            // cbxManipulatorOriManual
            // 
            this.cbxManipulatorOriManual.Location = new System.Drawing.Point(403, 22);
            this.cbxManipulatorOriManual.Name = "cbxManipulatorOriManual";
            this.cbxManipulatorOriManual.Size = new System.Drawing.Size(61, 17);
            this.cbxManipulatorOriManual.TabIndex = 5;
            this.cbxManipulatorOriManual.Text = "Manual";
            this.cbxManipulatorOriManual.UseVisualStyleBackColor = true;
            this.cbxManipulatorOriManual.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorOriScreen
            // 
            this.cbxManipulatorOriScreen.Location = new System.Drawing.Point(328, 22);
            this.cbxManipulatorOriScreen.Name = "cbxManipulatorOriScreen";
            this.cbxManipulatorOriScreen.Size = new System.Drawing.Size(60, 17);
            this.cbxManipulatorOriScreen.TabIndex = 4;
            this.cbxManipulatorOriScreen.Text = "Screen";
            this.cbxManipulatorOriScreen.UseVisualStyleBackColor = true;
            this.cbxManipulatorOriScreen.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorOriParent
            // 
            this.cbxManipulatorOriParent.Location = new System.Drawing.Point(252, 22);
            this.cbxManipulatorOriParent.Name = "cbxManipulatorOriParent";
            this.cbxManipulatorOriParent.Size = new System.Drawing.Size(57, 17);
            this.cbxManipulatorOriParent.TabIndex = 3;
            this.cbxManipulatorOriParent.Text = "Parent";
            this.cbxManipulatorOriParent.UseVisualStyleBackColor = true;
            this.cbxManipulatorOriParent.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorOriSelection
            // 
            this.cbxManipulatorOriSelection.Location = new System.Drawing.Point(164, 22);
            this.cbxManipulatorOriSelection.Name = "cbxManipulatorOriSelection";
            this.cbxManipulatorOriSelection.Size = new System.Drawing.Size(70, 17);
            this.cbxManipulatorOriSelection.TabIndex = 2;
            this.cbxManipulatorOriSelection.Text = "Selection";
            this.cbxManipulatorOriSelection.UseVisualStyleBackColor = true;
            this.cbxManipulatorOriSelection.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorOriObject
            // 
            this.cbxManipulatorOriObject.Location = new System.Drawing.Point(89, 22);
            this.cbxManipulatorOriObject.Name = "cbxManipulatorOriObject";
            this.cbxManipulatorOriObject.Size = new System.Drawing.Size(57, 17);
            this.cbxManipulatorOriObject.TabIndex = 1;
            this.cbxManipulatorOriObject.Text = "Object";
            this.cbxManipulatorOriObject.UseVisualStyleBackColor = true;
            this.cbxManipulatorOriObject.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // cbxManipulatorOriWorld
            // 
            this.cbxManipulatorOriWorld.Location = new System.Drawing.Point(17, 22);
            this.cbxManipulatorOriWorld.Name = "cbxManipulatorOriWorld";
            this.cbxManipulatorOriWorld.Size = new System.Drawing.Size(54, 17);
            this.cbxManipulatorOriWorld.TabIndex = 0;
            this.cbxManipulatorOriWorld.Text = "World";
            this.cbxManipulatorOriWorld.UseVisualStyleBackColor = true;
            this.cbxManipulatorOriWorld.CheckedChanged += new System.EventHandler(this.checkControl_CheckedChanged);
            // 
            // tpGrid
            // 
            this.tpGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(159)))), ((int)(((byte)(164)))), ((int)(((byte)(170)))));
            this.tpGrid.Controls.Add(this.groupBox18);
            this.tpGrid.Controls.Add(this.groupBox17);
            this.tpGrid.Controls.Add(this.groupBox5);
            this.tpGrid.Location = new System.Drawing.Point(4, 22);
            this.tpGrid.Name = "tpGrid";
            this.tpGrid.Size = new System.Drawing.Size(600, 809);
            this.tpGrid.TabIndex = 3;
            this.tpGrid.Text = "Grid";
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.txtIntervalWorkplaneGrid);
            this.groupBox18.Controls.Add(this.panelParentOpacityWorkplaneGrid);
            this.groupBox18.Controls.Add(this.nudOpacityWorkplaneGrid);
            this.groupBox18.Controls.Add(this.label57);
            this.groupBox18.Controls.Add(this.nudWorkplaneGridMinorSegs);
            this.groupBox18.Controls.Add(this.label51);
            this.groupBox18.Controls.Add(this.nudWorkplaneGridMajorSegs);
            this.groupBox18.Controls.Add(this.label52);
            this.groupBox18.Controls.Add(this.label53);
            this.groupBox18.Controls.Add(this.label54);
            this.groupBox18.Controls.Add(this.label55);
            this.groupBox18.Controls.Add(this.lblWorkplaneColor1);
            this.groupBox18.Controls.Add(this.lblWorkplaneColor3);
            this.groupBox18.Controls.Add(this.label58);
            this.groupBox18.Controls.Add(this.lblWorkplaneColor2);
            this.groupBox18.Location = new System.Drawing.Point(210, 16);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(173, 376);
            this.groupBox18.TabIndex = 14;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "Workplane Grid";
            // 
            // txtIntervalWorkplaneGrid
            // 
            this.txtIntervalWorkplaneGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIntervalWorkplaneGrid.Location = new System.Drawing.Point(13, 160);
            this.txtIntervalWorkplaneGrid.Name = "txtIntervalWorkplaneGrid";
            this.txtIntervalWorkplaneGrid.Size = new System.Drawing.Size(150, 20);
            this.txtIntervalWorkplaneGrid.TabIndex = 156;
            // 
            // panelParentOpacityWorkplaneGrid
            // 
            this.panelParentOpacityWorkplaneGrid.BackColor = System.Drawing.Color.Gray;
            this.panelParentOpacityWorkplaneGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParentOpacityWorkplaneGrid.Controls.Add(this.panelChildOpacityWorkplaneGrid);
            this.panelParentOpacityWorkplaneGrid.Location = new System.Drawing.Point(13, 220);
            this.panelParentOpacityWorkplaneGrid.Name = "panelParentOpacityWorkplaneGrid";
            this.panelParentOpacityWorkplaneGrid.Size = new System.Drawing.Size(150, 23);
            this.panelParentOpacityWorkplaneGrid.TabIndex = 154;
            // 
            // panelChildOpacityWorkplaneGrid
            // 
            this.panelChildOpacityWorkplaneGrid.BackColor = System.Drawing.Color.PowderBlue;
            this.panelChildOpacityWorkplaneGrid.Location = new System.Drawing.Point(0, 0);
            this.panelChildOpacityWorkplaneGrid.Name = "panelChildOpacityWorkplaneGrid";
            this.panelChildOpacityWorkplaneGrid.Size = new System.Drawing.Size(29, 23);
            this.panelChildOpacityWorkplaneGrid.TabIndex = 6;
            // 
            // nudOpacityWorkplaneGrid
            // 
            this.nudOpacityWorkplaneGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudOpacityWorkplaneGrid.Location = new System.Drawing.Point(79, 194);
            this.nudOpacityWorkplaneGrid.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudOpacityWorkplaneGrid.Name = "nudOpacityWorkplaneGrid";
            this.nudOpacityWorkplaneGrid.Size = new System.Drawing.Size(84, 20);
            this.nudOpacityWorkplaneGrid.TabIndex = 153;
            this.nudOpacityWorkplaneGrid.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(10, 193);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(43, 13);
            this.label57.TabIndex = 152;
            this.label57.Text = "Opacity";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(10, 114);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(73, 19);
            this.label51.TabIndex = 71;
            this.label51.Text = "Minor Segs";
            this.label51.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(10, 90);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(73, 18);
            this.label52.TabIndex = 69;
            this.label52.Text = "Major Segs";
            this.label52.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label53
            // 
            this.label53.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label53.Location = new System.Drawing.Point(10, 43);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(96, 18);
            this.label53.TabIndex = 65;
            this.label53.Text = "Color2";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label54
            // 
            this.label54.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label54.Location = new System.Drawing.Point(10, 61);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(96, 19);
            this.label54.TabIndex = 67;
            this.label54.Text = "Color3";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(10, 138);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(62, 19);
            this.label55.TabIndex = WM_SETREDRAW;
            this.label55.Text = "Interval";
            this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWorkplaneColor1
            // 
            this.lblWorkplaneColor1.AllowDrop = true;
            this.lblWorkplaneColor1.BackColor = System.Drawing.Color.Green;
            this.lblWorkplaneColor1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblWorkplaneColor1.Location = new System.Drawing.Point(125, 24);
            this.lblWorkplaneColor1.Name = "lblWorkplaneColor1";
            this.lblWorkplaneColor1.Size = new System.Drawing.Size(38, 18);
            this.lblWorkplaneColor1.TabIndex = 64;
            this.lblWorkplaneColor1.Click += new System.EventHandler(this.lblGridColor3_Click);
            // 
            // lblWorkplaneColor3
            // 
            this.lblWorkplaneColor3.AllowDrop = true;
            this.lblWorkplaneColor3.BackColor = System.Drawing.Color.Green;
            this.lblWorkplaneColor3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblWorkplaneColor3.Location = new System.Drawing.Point(125, 61);
            this.lblWorkplaneColor3.Name = "lblWorkplaneColor3";
            this.lblWorkplaneColor3.Size = new System.Drawing.Size(38, 18);
            this.lblWorkplaneColor3.TabIndex = 68;
            this.lblWorkplaneColor3.Click += new System.EventHandler(this.lblGridColor3_Click);
            // 
            // label58
            // 
            this.label58.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label58.Location = new System.Drawing.Point(10, 24);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(96, 19);
            this.label58.TabIndex = 63;
            this.label58.Text = "Color1";
            this.label58.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWorkplaneColor2
            // 
            this.lblWorkplaneColor2.AllowDrop = true;
            this.lblWorkplaneColor2.BackColor = System.Drawing.Color.Green;
            this.lblWorkplaneColor2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblWorkplaneColor2.Location = new System.Drawing.Point(125, 43);
            this.lblWorkplaneColor2.Name = "lblWorkplaneColor2";
            this.lblWorkplaneColor2.Size = new System.Drawing.Size(38, 18);
            this.lblWorkplaneColor2.TabIndex = 66;
            this.lblWorkplaneColor2.Click += new System.EventHandler(this.lblGridColor3_Click);
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.groupBox4);
            this.groupBox17.Controls.Add(this.txtIntervalFloorGrid);
            this.groupBox17.Controls.Add(this.panelParentOpacityFloorGrid);
            this.groupBox17.Controls.Add(this.nudOpacityFloorGrid);
            this.groupBox17.Controls.Add(this.label59);
            this.groupBox17.Controls.Add(this.nudFloorGridMinorSegs);
            this.groupBox17.Controls.Add(this.label48);
            this.groupBox17.Controls.Add(this.nudFloorGridMajorSegs);
            this.groupBox17.Controls.Add(this.label40);
            this.groupBox17.Controls.Add(this.label14);
            this.groupBox17.Controls.Add(this.label12);
            this.groupBox17.Controls.Add(this.label27);
            this.groupBox17.Controls.Add(this.lblFloorColor1);
            this.groupBox17.Controls.Add(this.lblFloorColor3);
            this.groupBox17.Controls.Add(this.label8);
            this.groupBox17.Controls.Add(this.lblFloorColor2);
            this.groupBox17.Location = new System.Drawing.Point(17, 16);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(173, 376);
            this.groupBox17.TabIndex = 13;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "Floor Grid";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label165);
            this.groupBox4.Controls.Add(this.nudGridAxisAlpha);
            this.groupBox4.Controls.Add(this.label132);
            this.groupBox4.Controls.Add(this.label126);
            this.groupBox4.Controls.Add(this.lblClrGridAxisColorZ);
            this.groupBox4.Controls.Add(this.label128);
            this.groupBox4.Controls.Add(this.lblClrGridAxisColorY);
            this.groupBox4.Controls.Add(this.label130);
            this.groupBox4.Controls.Add(this.lblClrGridAxisColorX);
            this.groupBox4.Location = new System.Drawing.Point(7, 252);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(159, 116);
            this.groupBox4.TabIndex = 156;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Grid Axis";
            // 
            // label165
            // 
            this.label165.Location = new System.Drawing.Point(10, 75);
            this.label165.Name = "label165";
            this.label165.Size = new System.Drawing.Size(139, 35);
            this.label165.TabIndex = 174;
            this.label165.Text = "View > Display > Show Grid Axis";
            this.label165.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudGridAxisAlpha
            // 
            this.nudGridAxisAlpha.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudGridAxisAlpha.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudGridAxisAlpha.Location = new System.Drawing.Point(82, 50);
            this.nudGridAxisAlpha.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudGridAxisAlpha.Name = "nudGridAxisAlpha";
            this.nudGridAxisAlpha.Size = new System.Drawing.Size(60, 20);
            this.nudGridAxisAlpha.TabIndex = 173;
            this.nudGridAxisAlpha.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label132
            // 
            this.label132.Location = new System.Drawing.Point(10, 52);
            this.label132.Name = "label132";
            this.label132.Size = new System.Drawing.Size(43, 13);
            this.label132.TabIndex = 172;
            this.label132.Text = "Opacity";
            this.label132.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label126
            // 
            this.label126.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label126.Location = new System.Drawing.Point(112, 23);
            this.label126.Name = "label126";
            this.label126.Size = new System.Drawing.Size(14, 13);
            this.label126.TabIndex = 69;
            this.label126.Text = "Z";
            this.label126.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrGridAxisColorZ
            // 
            this.lblClrGridAxisColorZ.AllowDrop = true;
            this.lblClrGridAxisColorZ.BackColor = System.Drawing.Color.Green;
            this.lblClrGridAxisColorZ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrGridAxisColorZ.Location = new System.Drawing.Point(130, 23);
            this.lblClrGridAxisColorZ.Name = "lblClrGridAxisColorZ";
            this.lblClrGridAxisColorZ.Size = new System.Drawing.Size(19, 19);
            this.lblClrGridAxisColorZ.TabIndex = 70;
            this.lblClrGridAxisColorZ.Click += new System.EventHandler(this.lblGridColor3_Click);
            // 
            // label128
            // 
            this.label128.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label128.Location = new System.Drawing.Point(58, 23);
            this.label128.Name = "label128";
            this.label128.Size = new System.Drawing.Size(14, 13);
            this.label128.TabIndex = 67;
            this.label128.Text = "Y";
            this.label128.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrGridAxisColorY
            // 
            this.lblClrGridAxisColorY.AllowDrop = true;
            this.lblClrGridAxisColorY.BackColor = System.Drawing.Color.Green;
            this.lblClrGridAxisColorY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrGridAxisColorY.Location = new System.Drawing.Point(78, 23);
            this.lblClrGridAxisColorY.Name = "lblClrGridAxisColorY";
            this.lblClrGridAxisColorY.Size = new System.Drawing.Size(19, 19);
            this.lblClrGridAxisColorY.TabIndex = 68;
            this.lblClrGridAxisColorY.Click += new System.EventHandler(this.lblGridColor3_Click);
            // 
            // label130
            // 
            this.label130.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label130.Location = new System.Drawing.Point(10, 23);
            this.label130.Name = "label130";
            this.label130.Size = new System.Drawing.Size(14, 13);
            this.label130.TabIndex = 65;
            this.label130.Text = "X";
            this.label130.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClrGridAxisColorX
            // 
            this.lblClrGridAxisColorX.AllowDrop = true;
            this.lblClrGridAxisColorX.BackColor = System.Drawing.Color.Green;
            this.lblClrGridAxisColorX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblClrGridAxisColorX.Location = new System.Drawing.Point(28, 23);
            this.lblClrGridAxisColorX.Name = "lblClrGridAxisColorX";
            this.lblClrGridAxisColorX.Size = new System.Drawing.Size(19, 19);
            this.lblClrGridAxisColorX.TabIndex = 66;
            this.lblClrGridAxisColorX.Click += new System.EventHandler(this.lblGridColor3_Click);
            // 
            // txtIntervalFloorGrid
            // 
            this.txtIntervalFloorGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIntervalFloorGrid.Location = new System.Drawing.Point(13, 160);
            this.txtIntervalFloorGrid.Name = "txtIntervalFloorGrid";
            this.txtIntervalFloorGrid.Size = new System.Drawing.Size(150, 20);
            this.txtIntervalFloorGrid.TabIndex = 155;
            // 
            // panelParentOpacityFloorGrid
            // 
            this.panelParentOpacityFloorGrid.BackColor = System.Drawing.Color.Gray;
            this.panelParentOpacityFloorGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParentOpacityFloorGrid.Controls.Add(this.panelChildOpacityFloorGrid);
            this.panelParentOpacityFloorGrid.Location = new System.Drawing.Point(13, 220);
            this.panelParentOpacityFloorGrid.Name = "panelParentOpacityFloorGrid";
            this.panelParentOpacityFloorGrid.Size = new System.Drawing.Size(150, 23);
            this.panelParentOpacityFloorGrid.TabIndex = 154;
            // 
            // panelChildOpacityFloorGrid
            // 
            this.panelChildOpacityFloorGrid.BackColor = System.Drawing.Color.PowderBlue;
            this.panelChildOpacityFloorGrid.Location = new System.Drawing.Point(0, 0);
            this.panelChildOpacityFloorGrid.Name = "panelChildOpacityFloorGrid";
            this.panelChildOpacityFloorGrid.Size = new System.Drawing.Size(29, 23);
            this.panelChildOpacityFloorGrid.TabIndex = 6;
            // 
            // nudOpacityFloorGrid
            // 
            this.nudOpacityFloorGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudOpacityFloorGrid.Location = new System.Drawing.Point(79, 194);
            this.nudOpacityFloorGrid.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudOpacityFloorGrid.Name = "nudOpacityFloorGrid";
            this.nudOpacityFloorGrid.Size = new System.Drawing.Size(84, 20);
            this.nudOpacityFloorGrid.TabIndex = 153;
            this.nudOpacityFloorGrid.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(9, 193);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(43, 13);
            this.label59.TabIndex = 152;
            this.label59.Text = "Opacity";
            this.label59.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(10, 114);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(73, 19);
            this.label48.TabIndex = 71;
            this.label48.Text = "Minor Segs";
            this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(10, 90);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(73, 18);
            this.label40.TabIndex = 69;
            this.label40.Text = "Major Segs";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(10, 43);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(96, 18);
        }
    }
}
