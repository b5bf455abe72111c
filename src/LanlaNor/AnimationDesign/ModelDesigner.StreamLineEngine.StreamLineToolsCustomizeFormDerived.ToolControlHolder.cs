using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class StreamLineEngine
        {
            private partial class StreamLineToolsCustomizeFormDerived
            {
                private partial class ModelingStreamLineBasicToolFormDerived
                {
                    /// <summary>
                    /// A left double click on a tool tile (two presses on the same tile within 0.3 of
                    /// the DirectX timer) confirms the dialog, as the tree's double click does.
                    /// </summary>
                    private void lblOperationName_MouseDown(object sender, MouseEventArgs e)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            if (sender == this.prevClickCtrl && Math.Abs(this.prevClickTime - DXUtil.Timer(DirectXTimer.GetAbsoluteTime)) < 0.3f)
                            {
                                if (this.SelectedToolControlHolder != null && this.SelectedToolControlHolder.tool != null)
                                {
                                    this.DialogResult = DialogResult.OK;
                                }
                            }
                            else
                            {
                                this.prevClickCtrl = (Control)sender;
                                this.prevClickTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                            }
                        }
                    }

                    /// <summary>
                    /// One tile of the tool list: a group title (tool null) or a basic tool, with its
                    /// group index and the tile's original vertical position for scrolling.
                    /// </summary>
                    private class ToolControlHolder
                    {
                        private ModelingStreamLineBasicToolFormDerived form;
                        public int groupIndex;
                        public BasicStreamLineToolControl tcc;
                        public int originalYPos;
                        private StreamLineBasicTool toolInternal;

                        public ToolControlHolder(ModelingStreamLineBasicToolFormDerived form)
                        {
                            this.form = form;
                        }

                        /// <summary>
                        /// Setting the tool shows its name on the tile, marked "(nmb)" when it can be
                        /// put on the no-mouse-button action, as in the tree.
                        /// </summary>
                        public StreamLineBasicTool tool
                        {
                            get
                            {
                                return this.toolInternal;
                            }
                            set
                            {
                                this.toolInternal = value;
                                if (value != null && this.tcc != null)
                                {
                                    this.tcc.lblOperationName.Text = value.OptionName + "    " + (value.canMapToNMB ? "(nmb)" : "");
                                }
                            }
                        }

                        /// <summary>
                        /// A press anywhere on a tool tile selects it. Title tiles are not selectable.
                        /// </summary>
                        public void SetSelectionEvent()
                        {
                            if (this.tool != null)
                            {
                                foreach (Control ctrl in tcc.Controls)
                                {
                                    ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                                }
                                this.tcc.MouseDown += new MouseEventHandler(ctrl_MouseDown);
                            }
                        }

                        private void ctrl_MouseDown(object sender, MouseEventArgs e)
                        {
                            this.form.SelectedToolControlHolder = this;
                        }
                    }
                }
            }
        }
    }
}
