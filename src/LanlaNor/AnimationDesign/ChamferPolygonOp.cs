/*
 * Runs the chamfer-edge operation in polygon mode, using the polygon panel's chamfer controls
 * instead of the edge panel's. The constructor gives the base class the polygon checkbox and
 * chamfer control, hooks the panel's buttons, style and value events and picture-box mouse events
 * to inherited handlers, and sets isPolygonChamfer. Segment counts are read from and written to
 * the panel's numeric controls. Refine, Rounded and Flatten come from the channel style index, the
 * external-call flags or the panel, depending on how the operation was started. Save and load add
 * a settings table to a DataSet before the base class handles its own.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public class ChamferPolygonOp : ChamferEdgeOp
    {
        /// <summary>
        /// Subscribes the panel handlers each time an instance is built. isPolygonChamfer is set
        /// only after the base constructor and all hookups have run.
        /// </summary>
        public ChamferPolygonOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxChamfer, modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl, true)
        {
            helpKeyString = "Topics\\Modeling\\Polygon Section\\Chamfer.htm";
            gbxSettings = this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.gbxMain;
            this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.btnExtrude.Click += new System.EventHandler(this.btnExtrude_Click);
            this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.onExtrudStyleChanged += new ChamferPolygonCtrl.OnExtrudStyleChanged(this.OnExtrudStyleChanged);
            this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.onExtrudValueChanged += new ChamferPolygonCtrl.OnExtrudValueChanged(this.OnExtrudValueChanged);
            this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.ptxExtrude.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ptxExtrude_MouseDown);
            this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.ptxExtrude.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptxExtrude_MouseMove);
            isPolygonChamfer = true;
        }
        /// <summary>
        /// Writes the running total into nudPtxPairExtrude. EmptyExtrusion reads that same control,
        /// so a total of zero marks the extrusion as empty.
        /// </summary>
        public override void OnTotalExtrudeAmountChanged()
        {
            modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudPtxPairExtrude.Value = totalExtrudeAmountPoly;
        }
        /// <summary>
        /// Has an empty body, so this operation builds no composite tool from its settings.
        /// </summary>
        public override void CreateCompositeToolFromSettings()
        {
        }
        protected override int SegmentEdgeChamfer
        {
            // The decimal control value is cast to int, which truncates any fraction toward zero.
            get { return (int)this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudSeg.Value; }
            set { My3DUtil.SetNudControlValue(value, this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudSeg); }
        }
        protected override int OffsetSegment
        {
            get { return (int)this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudOffsetSeg.Value; }
            set { My3DUtil.SetNudControlValue(value, this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudOffsetSeg); }
        }
        protected override void UpdateOptionChecked()
        {
            this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.UpdateOptionCheded();
        }
        /// <summary>
        /// useChopOffStyleAlways overrides everything else and forces false. On an external call,
        /// any nonzero channel style index counts as refined. For example, i = 2 gives Refine true
        /// and Rounded true, and i = 3 gives Refine true and Flatten true. Only when the call is
        /// not external does the panel's checkbox decide.
        /// </summary>
        public override bool Refine
        {
            get
            {
                if (useChopOffStyleAlways)
                {
                    return false;
                }
                else if (ExternalCallAndNotUsingInternalOptions)
                {
                    if (this.channelStyle != null)
                    {
                        return channelStyle.i != 0;
                    }
                    else
                    {
                        return refineExternalCall;
                    }
                }
                else
                {
                    return this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.Refine;
                }
            }
        }
        /// <summary>
        /// Unlike Refine, this ignores useChopOffStyleAlways. Rounded can therefore report true
        /// while Refine reports false.
        /// </summary>
        public override bool Rounded
        {
            get
            {
                if (ExternalCallAndNotUsingInternalOptions)
                {
                    if (this.channelStyle != null)
                    {
                        return channelStyle.i == 2;
                    }
                    else
                    {
                        return roundedExternalCall;
                    }
                }
                else
                {
                    return this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.Rounded;
                }
            }
        }
        public override bool Flatten
        {
            get
            {
                if (ExternalCallAndNotUsingInternalOptions)
                {
                    if (this.channelStyle != null)
                    {
                        return channelStyle.i == 3;
                    }
                    else
                    {
                        return flatExternalCall;
                    }
                }
                else
                {
                    return this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.Flat;
                }
            }
        }
        /// <summary>
        /// Converts the decimal value to float and compares it with exactly zero, so any nonzero
        /// amount, even a tiny one, counts as a real extrusion.
        /// </summary>
        protected override bool EmptyExtrusion
        {
            get
            {
                return (float)modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudPtxPairExtrude.Value == 0;
            }
        }
        /// <summary>
        /// Adds the table to the DataSet before filling it. If the DataSet already has a table with
        /// this name, Add throws and no row is written. The exception only appears when debugging
        /// is on, and base.SavePrimitiveSettings still runs.
        /// </summary>
        public override void SavePrimitiveSettings(DataSet ds)
        {
            try
            {
                DataTable table = new DataTable("PolygonChamferingSettings");
                ds.Tables.Add(table);
                table.Columns.Add(new DataColumn("Segs", typeof(int)));
                table.Columns.Add(new DataColumn("OffsetSegs", typeof(int)));
                DataRow row = table.NewRow();
                table.Rows.Add(row);
                row["Segs"] = (int)this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudSeg.Value;
                row["OffsetSegs"] = (int)this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudOffsetSeg.Value;
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            base.SavePrimitiveSettings(ds);
        }
        /// <summary>
        /// A missing table is skipped without error. Only the first row is read. An empty table or
        /// a missing column throws inside the try block and is swallowed unless debugging is on.
        /// The base settings are loaded in every case.
        /// </summary>
        public override void LoadPrimitiveSettings(DataSet ds)
        {
            try
            {
                DataTable table = ds.Tables["PolygonChamferingSettings"];
                if (table != null)
                {
                    DataRow row = table.Rows[0];
                    My3DUtil.SetNudControlValue((int)row["Segs"], this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudSeg);
                    My3DUtil.SetNudControlValue((int)row["OffsetSegs"], this.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.nudOffsetSeg);
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            base.LoadPrimitiveSettings(ds);
        }
    }
}
