using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    ///     Represents a user control used for manipulating the position, rotation, scale, and size of an object within an
    ///     animation design.
    ///     The <see cref="ManipulationInputControl" /> class consists of numerous controls for setting and adjusting the
    ///     properties of an object's position, rotation, scale, and size.
    ///     These controls include:
    ///     <list type="bullet">
    ///         <listheader>
    ///             <description>Position Manipulation</description>
    ///         </listheader>
    ///         <item>
    ///             <description><see cref="ntxtXAbsMove"/>: Numeric text box control for manipulating the absolute X position of an object.</description>
    ///         </item>
    ///         <item>
    ///         <description><see cref="ntxtYAbsMove"/>: Numeric text box control for manipulating the absolute Y position of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtZAbsMove"/>: Numeric text box control for manipulating the absolute Z position of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtXOffsetMove"/>: Numeric text box control for manipulating the offset X position of an object.</description>
    ///         </item>
    ///         <item>
    ///         <description><see cref="ntxtYOffsetMove"/>: Numeric text box control for manipulating the offset Y position of an object.</description>
    ///         </item>
    ///         <item>
    ///         <description><see cref="ntxtZOffsetMove"/>: Numeric text box control for manipulating the offset Z position of an object.</description>
    ///         </item>
    ///     
    ///         <listheader>
    ///             <description>Rotation Manipulation</description>
    ///         </listheader>
    ///         <item>
    ///             <description><see cref="ntxtXAbsRotate"/>: Numeric text box control for manipulating the absolute X rotation of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtYAbsRotate"/>: Numeric text box control for manipulating the absolute Y rotation of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtZAbsRotate"/>: Numeric text box control for manipulating the absolute Z rotation of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtXOffsetRotate"/>: Numeric text box control for manipulating the offset X rotation of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtYOffsetRotate"/>: Numeric text box control for manipulating the offset Y rotation of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtZOffsetRotate"/>: Numeric text box control for manipulating the offset Z rotation of an object.</description>
    ///         </item>
    ///         
    ///         <listheader>
    ///             <description>Scale Manipulation</description>
    ///         </listheader>
    ///         <item>
    ///             <description><see cref="ntxtXAbsScale"/>: Numeric text box control for manipulating the absolute X scale of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtYAbsScale"/>: Numeric text box control for manipulating the absolute Y scale of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtZAbsScale"/>: Numeric text box control for manipulating the absolute Z scale of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtXOffsetScale"/>: Numeric text box control for manipulating the offset X scale of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtYOffsetScale"/>: Numeric text box control for manipulating the offset Y scale of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtZOffsetScale"/>: Numeric text box control for manipulating the offset Z scale of an object.</description>
    ///         </item>
    /// 
    ///         <listheader>
    ///             <description>Size Manipulation</description>
    ///         </listheader>
    ///         <item>
    ///             <description><see cref="ntxtSizeX"/>: Numeric text box control for manipulating the X size of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtSizeY"/>: Numeric text box control for manipulating the Y size of an object.</description>
    ///         </item>
    ///         <item>
    ///             <description><see cref="ntxtSizeZ"/>: Numeric text box control for manipulating the Z size of an object.</description>
    ///         </item>
    ///     </list>
    ///     
    /// </summary>
    public partial class ManipulationInputControl : UserControl
    {
        /// <summary>
        /// The owning form. It must be set before graphicWindow is read, because that property
        /// dereferences it without a null check.
        /// </summary>
        public AnimationDesignForm mainForm;
        private Panel gbxMain;

        public Label lblXAbsMove, lblYAbsMove, lblZAbsMove, lblYOffsetMove, lblXOffsetMove, lblZOffsetMove;
        /// <summary>
        /// These are the NumericalTextBox instances named in the class summary for absolute and
        /// offset movement. They are public fields, so the owning form can read and assign them
        /// directly.
        /// </summary>
        public NumericalTextBox ntxtXAbsMove, ntxtYAbsMove, ntxtZAbsMove, ntxtXOffsetMove, ntxtYOffsetMove, ntxtZOffsetMove;

        /// <summary>
        /// Numeric boxes for position, orientation, scale and size. These are separate from the
        /// plain TextBox fields with similar names, such as txtScaleX, which the objectScale
        /// properties read.
        /// </summary>
        public NumericalTextBox ntxtPosX, ntxtPosY, ntxtPosZ, ntxtOriX, ntxtOriY, ntxtOriZ, ntxtScaleX, ntxtScaleY,
                                ntxtScaleZ, ntxtSizeX, ntxtSizeY, ntxtSizeZ;
        
        /// <summary>
        /// These cyclers feed TabControlFocused2. The focus properties only see a cycler once it
        /// has been assigned to one of the fields they check.
        /// </summary>
        private TabControlCycler tabControlCyclerMove, tabControlCyclerRotate, tabControlCyclerScale;
        private TabControlCycler tabControlCyclerSize, tabControlCyclerObjectPoseOffsetScale, tabControlCyclerObjectPoseOffset;
        public NumericalTextBox ntxtXAbsRotate;
        public NumericalTextBox ntxtYAbsRotate;
        public NumericalTextBox ntxtZAbsRotate;
        public NumericalTextBox ntxtXOffsetRotate;
        public NumericalTextBox ntxtYOffsetRotate;
        public NumericalTextBox ntxtZOffsetRotate;
        private TabControlCycler tabControlCycler1Scale;
        private TabControlCycler tabControlCycler2Scale;
        public NumericalTextBox ntxtXAbsScale;
        public NumericalTextBox ntxtYAbsScale;
        public NumericalTextBox ntxtZAbsScale;
        public NumericalTextBox ntxtXOffsetScale;
        public NumericalTextBox ntxtYOffsetScale;
        public NumericalTextBox ntxtZOffsetScale;
        private TabControlCycler tabControlCycler1Rotate;
        private TabControlCycler tabControlCycler2Rotate;
        /// <summary>
        /// These numbered cyclers, together with the Rotate and Scale pairs, feed
        /// TabControlFocused.
        /// </summary>
        private TabControlCycler tabControlCycler1Move;
        private TabControlCycler tabControlCycler2Move;
        private Label label10;
        private Panel panel1;
        private Label label9;
        private TextBox txtObjectPoseOffsetZ;
        private Label label8;
        private TextBox txtObjectPoseOffsetY;
        private Label label6;
        private TextBox txtObjectPoseOffsetX;
        private Label label4;
        /// <summary>
        /// Numeric boxes for the object pose offset in scale, position and rotation. Like the other
        /// NumericalTextBox fields, they are public.
        /// </summary>
        public NumericalTextBox ntxtXObjectPoseOffsetScale;
        public NumericalTextBox ntxtYObjectPoseOffsetScale;
        public NumericalTextBox ntxtZObjectPoseOffsetScale;
        public NumericalTextBox ntxtXObjectPoseOffset;
        public NumericalTextBox ntxtYObjectPoseOffset;
        public NumericalTextBox ntxtZObjectPoseOffset;
        public NumericalTextBox ntxtXObjectPoseOffset_Rotate;
        public NumericalTextBox ntxtYObjectPoseOffset_Rotate;
        public NumericalTextBox ntxtZObjectPoseOffset_Rotate;
        private TextBox txtXAbsMove;
        private TextBox txtZAbsMove;
        private TextBox txtYAbsMove;
        private TextBox txtZOffsetMove;
        private TextBox txtYOffsetMove;
        private TextBox txtXOffsetMove;
        private Label lblAbsolute;
        private Label lblLocationAbs;
        private TextBox txtZOffsetScale;
        public Label lblZOffsetScale;
        private TextBox txtYOffsetScale;
        public Label lblYOffsetScale, lblXOffsetScale;
        private TextBox txtXOffsetScale;
        private Label lblSizeAbs;
        public Label lblYAbsScale;
        private TextBox txtYAbsScale;
        private TextBox txtXAbsScale;
        public Label lblXAbsScale;
        private TextBox txtZAbsScale;
        public Label lblZAbsScale;
        private TextBox txtZOffsetRotate;
        public Label lblZOffsetRotate;
        private TextBox txtYOffsetRotate;
        public Label lblYOffsetRotate, lblXOffsetRotate;
        private TextBox txtXOffsetRotate;
        private Label lblRotationAbs;
        public Label lblYAbsRotate;
        private TextBox txtYAbsRotate;
        private TextBox txtXAbsRotate;
        public Label lblXAbsRotate;
        private TextBox txtZAbsRotate;
        public Label lblZAbsRotate;
        private ToolTip toolTip1;
        private CheckBox cbxLocalMove;
        public Label lblObjectName;
        private TextBox txtSizeZ;
        public Label lblSizeZ;
        private TextBox txtSizeY;
        public Label lblSizeY;
        private TextBox txtSizeX;
        public Label lblSizeX;
        private TextBox txtOriZ;
        public Label lblOriZ;
        private TextBox txtOriY;
        public Label lblOriY;
        private TextBox txtOriX;
        public Label lblOriX;
        private TextBox txtScaleZ;
        public Label lblScaleZ;
        private TextBox txtScaleY;
        public Label lblScaleY;
        private TextBox txtScaleX;
        public Label lblScaleX;
        private TextBox txtPosZ;
        public Label lblPosZ;
        private TextBox txtPosY;
        public Label lblPosY;
        private TextBox txtPosX;
        public Label lblPosX;
        private Label lblIndividualObjects, lblWholeSelection;
        private Label lblScaleOffset, lblRotationOffset, lblLocationOffset, lblOffset;
        public Label lblZOffset, lblYOffset, lblXOffset;
        public Label lblZAbs, lblYAbs, lblXAbs;
        public Label lblZObj, lblYObj, lblXObj;
        private Label lblSize, lblOri, lblScale, lblPos;
        private Panel panel2;
        public Label lblZObj2, lblYObj2, lblXObj2;
        public Label lblZOffset2, lblYOffset2, lblXOffset2;
        public Label lblZAbs2, lblYAbs2, lblXAbs2;
        private TextBox txtZAbsScale2;
        private Label lblSizeAbs2;
        private Label lblRotationAbs2;
        private Label lblLocationAbs2;
        private TextBox txtYAbsScale2;
        public Label lblZAbsScale2;
        public Label lblYAbsScale2;
        private TextBox txtXAbsScale2;
        public Label lblXAbsScale2;
        private TextBox txtZAbsMove2;
        public Label lblZAbsMove2;
        private TextBox txtYAbsMove2;
        public Label lblYAbsMove2;
        private TextBox txtXAbsMove2;
        public Label lblXAbsMove2;
        private TextBox txtZAbsRotate2;
        public Label lblZAbsRotate2;
        private TextBox txtYAbsRotate2;
        public Label lblYAbsRotate2;
        private TextBox txtXAbsRotate2;
        public Label lblXAbsRotate2;
        public Label lblObjectName2;
        private Label lblScale2;
        private TextBox txtScaleZ2;
        public Label lblScaleZ2;
        private TextBox txtScaleY2;
        public Label lblScaleY2;
        private TextBox txtScaleX2;
        public Label lblScaleX2;
        /// <summary>
        /// The numbered suffixes 2 and 3 mark further copies of the same label and text box groups,
        /// each on its own panel.
        /// </summary>
        private Button btnToggle;
        public Label lblZTemp, lblYTemp, lblXTemp;
        public Label lblZTemp2, lblYTemp2, lblXTemp2;
        private GroupBox groupBoxObjectOffsetPoseScale;
        private TextBox txtObjectPoseOffsetScaleZ;
        private TextBox txtObjectPoseOffsetScaleY;
        private TextBox txtObjectPoseOffsetScaleX;
        private Label lblScale_Z2;
        private Label lblScale_Y2;
        private Label lblScale_X2;
        private CheckBox cbxUseXValueForAllObjectPoseOfssetScale;
        private NumericUpDown nudObjectPoseOffsetObjectScaleX;
        private Label label5;
        private Panel panel3;
        private CheckBox cbxUseXValueForAllObjectScale;
        private Label lblScale_Z;
        private Label lblScale_Y;
        private Label lblScale_X;
        private NumericUpDown nudObjectPoseOffsetObjectScaleZ;
        private NumericUpDown nudObjectPoseOffsetObjectScaleY;
        private Panel panel4;
        private Button btnToggle3;
        public Label lblZTemp3, lblYTemp3, lblXTemp3;
        public Label lblZObj3, lblYObj3, lblXObj3;
        public Label lblZOffset3, lblYOffset3, lblXOffset3;
        public Label lblZAbs3, lblYAbs3, lblXAbs3;
        private Label lblScaleOffset3, lblRotationOffset3, lblLocationOffset3, lblOffset3;
        private TextBox txtZOffsetScale3;
        private TextBox txtYOffsetScale3;
        public Label lblZOffsetScale3;
        private TextBox txtZAbsScale3;
        private Label lblSizeAbs3;
        private Label lblRotationAbs3;
        private Label lblAbsolute3;
        private Label lblLocationAbs3;
        public Label lblYOffsetScale3;
        private TextBox txtYAbsScale3;
        public Label lblZAbsScale3;
        public Label lblYAbsScale3;
        private TextBox txtXOffsetScale3;
        public Label lblXOffsetScale3;
        private TextBox txtXAbsScale3;
        private TextBox txtZOffsetMove3;
        public Label lblXAbsScale3;
        private TextBox txtZAbsMove3;
        public Label lblZOffsetMove3;
        private TextBox txtYOffsetMove3;
        public Label lblZAbsMove3;
        private TextBox txtYAbsMove3;
        public Label lblYOffsetMove3;
        public Label lblYAbsMove3;
        private TextBox txtXOffsetMove3;
        public Label lblXOffsetMove3;
        private TextBox txtXAbsMove3;
        private TextBox txtZOffsetRotate3;
        public Label lblXAbsMove3;
        private TextBox txtZAbsRotate3;
        public Label lblZOffsetRotate3;
        private TextBox txtYOffsetRotate3;
        public Label lblZAbsRotate3;
        private TextBox txtYAbsRotate3;
        public Label lblYOffsetRotate3;
        public Label lblYAbsRotate3;
        private TextBox txtXOffsetRotate3;
        public Label lblXOffsetRotate3;
        private TextBox txtXAbsRotate3;
        private Label lblIndividualObjects3;
        public Label lblXAbsRotate3;
        private Label lblWholeSelection3;
        private CheckBox cbxLocalMove3;
        public Label lblObjectName3;
        private Label lblSize3, lblOri3;
        private TextBox txtSizeZ3;
        public Label lblSizeZ3;
        private TextBox txtSizeY3;
        public Label lblSizeY3;
        private TextBox txtSizeX3;
        public Label lblSizeX3;
        private TextBox txtOriZ3;
        public Label lblOriZ3;
        private TextBox txtOriY3;
        public Label lblOriY3;
        private TextBox txtOriX3;
        public Label lblOriX3;
        private Label lblScale3, lblPos3;
        private TextBox txtScaleZ3;
        public Label lblScaleZ3;
        private TextBox txtScaleY3;
        public Label lblScaleY3;
        private TextBox txtScaleX3;
        public Label lblScaleX3;
        private TextBox txtPosZ3;
        public Label lblPosZ3;
        private TextBox txtPosY3;
        public Label lblPosY3;
        private TextBox txtPosX3;
        public Label lblPosX3;
        private Label label17;
        public Label label13;
        public Label label14;
        public Label label15;
        private Label label16;
        private TextBox txtZPoseOffsetRotate;
        private TextBox txtYPoseOffsetRotate;
        private TextBox txtXPoseOffsetRotate;
        private Panel panelOffsetScale;
        private Panel panelScale;
        private IContainer components;
        /// <summary>
        /// Together with heightIni and the Point fields below, this holds layout state for the
        /// control. The flag records whether that state has been captured.
        /// </summary>
        private bool IniInfoRecorded;
        private int heightIni;
        /// <summary>
        /// Each Point stores a location for the control named in the field, such as
        /// lblObjectName_Location for lblObjectName. Point is a value type, so these hold copies,
        /// and moving a control later does not change them.
        /// </summary>
        private Point lblObjectName_Location;
        private Point lblLocationAbs_Location;
        private Point lblRotationAbs_Location;
        private Point lblSizeAbs_Location;
        private Point lblScale_Location;
        private Point lblXAbs_Location;
        private Point lblYAbs_Location;
        private Point lblZAbs_Location;
        private Point lblXOffset_Location;
        private Point lblYOffset_Location;
        private Point lblZOffset_Location;
        private Point lblXObj_Location;
        private Point lblYObj_Location;
        private Point lblZObj_Location;
        private Point lblXAbsMove_Location;
        private Point lblYAbsMove_Location;
        private Point lblZAbsMove_Location;
        private Point txtXAbsMove_Location;
        private Point txtYAbsMove_Location;
        private Point txtZAbsMove_Location;
        private Point lblXAbsRotate_Location;
        private Point lblYAbsRotate_Location;
        private Point lblZAbsRotate_Location;
        private Point txtXAbsRotate_Location;
        private Point txtYAbsRotate_Location;
        private Point txtZAbsRotate_Location;
        private Point lblXAbsScale_Location;
        private Point lblYAbsScale_Location;
        private Point lblZAbsScale_Location;
        private Point txtXAbsScale_Location;
        private Point txtYAbsScale_Location;
        private Point txtZAbsScale_Location;
        private Point lblScaleX_Location;
        private Point lblScaleY_Location;
        private Point lblScaleZ_Location;
        private Point txtScaleX_Location;
        private Point txtScaleY_Location;
        private Point txtScaleZ_Location;
        /// <summary>
        /// Public, so other code can read or set it directly without going through any property
        /// logic in this class.
        /// </summary>
        public bool isSimpleLayout;

        /// <summary>
        /// Returns the raw text of txtScaleX, not a parsed number. Callers get whatever the box
        /// holds, including an empty string or text that does not parse, and must convert and
        /// validate it themselves.
        /// </summary>
        public string objectScaleX {
            get { return txtScaleX.Text; }
        }

        /// <summary>
        /// Same contract as objectScaleX, read from txtScaleY: unparsed text, possibly empty.
        /// </summary>
        public string objectScaleY {
            get { return txtScaleY.Text; }
        }

        /// <summary>
        /// Same contract as objectScaleX, read from txtScaleZ: unparsed text, possibly empty.
        /// </summary>
        public string objectScaleZ {
            get { return txtScaleZ.Text; }
        }

        /// <summary>
        /// True when any of the move, rotate, scale or size input cyclers holds keyboard focus. It
        /// checks the numbered cyclers first, then defers to TabControlFocused2 for the rest, and
        /// returns on the first focused one it finds. Reading it never throws, even before the
        /// cyclers are created.
        /// </summary>
        public bool TabControlFocused {
            get {
                // Each cycler is tested for null before reading ControlFocused. A cycler that has
                // not been created counts as not focused rather than throwing.
                if (tabControlCycler1Move != null && tabControlCycler1Move.ControlFocused)
                    return true;

                if (tabControlCycler2Move != null && tabControlCycler2Move.ControlFocused)
                    return true;

                if (tabControlCycler1Rotate != null && tabControlCycler1Rotate.ControlFocused)
                    return true;

                if (tabControlCycler2Rotate != null && tabControlCycler2Rotate.ControlFocused)
                    return true;

                if (tabControlCycler1Scale != null && tabControlCycler1Scale.ControlFocused)
                    return true;

                if (tabControlCycler2Scale != null && tabControlCycler2Scale.ControlFocused)
                    return true;
                
                // Delegating here keeps the two properties consistent. A cycler added to
                // TabControlFocused2 is also reported by this property without being listed twice.
                return TabControlFocused2;
            }
        }

        /// <summary>
        /// Reads the check box each time it is called, so it reflects the current tick state, not a
        /// cached value. It throws if cbxLocalMove has not been created yet.
        /// </summary>
        protected bool LocalMove {
            get { return cbxLocalMove.Checked; }
        }

        /// <summary>
        /// Covers only the size, move, rotate and scale cyclers. It returns false when none of them
        /// exists or none has focus.
        /// </summary>
        public bool TabControlFocused2 {
            get {

                // The checks are independent, so their order only decides which one answers first.
                // The result is the same in every order.
                if (tabControlCyclerSize != null && tabControlCyclerSize.ControlFocused)
                    return true;

                if (tabControlCyclerMove != null && tabControlCyclerMove.ControlFocused)
                    return true;

                if (tabControlCyclerRotate != null && tabControlCyclerRotate.ControlFocused)
                    return true;

                if (tabControlCyclerScale != null && tabControlCyclerScale.ControlFocused)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Each call goes through mainForm.graphicWindow again, so the value follows whatever the
        /// form currently holds. It throws NullReferenceException if mainForm has not been
        /// assigned. The explicit cast throws InvalidCastException if the form's window is some
        /// other type, and a null window passes through as null.
        /// </summary>
        public AnimationDesignGraphicWindow graphicWindow {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }
    }
}
