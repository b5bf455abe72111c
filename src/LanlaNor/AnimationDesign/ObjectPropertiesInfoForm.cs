#region File description
//==============================================================================
// Content : Info/Object form

//==============================================================================
// Version : 0 
//==============================================================================
#endregion File description

using LanlaNor;
using LanlaNor.AnimationDesign;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// ObjectPropertiesInfoForm
    /// </summary>
    public class ObjectPropertiesInfoForm: FrontOperationForm
    {
        /// <summary>
        /// Shows a read-only snapshot of a character's placement and of one of its frames. The
        /// constructor runs the designer layout first. It then copies the character's base matrix
        /// and the frame's TransformMatrixPrev into read-only text boxes, each as a translation,
        /// Z-Y-X rotation angles in degrees, and the first three columns of all four matrix rows.
        /// The constructor is the only code here that writes these controls, so the values stay as
        /// they were when the form was built. A null character disables every group box; a frame
        /// that is still null after falling back to the character's root disables only the bone
        /// group.
        /// </summary>
        private Label label1;
        private Label lblObjectName;
        private Label label2;
        private Label label3;
        private Label label4;
        private GroupBox gbxCharacter;
        private GroupBox gbxFrame;
        private TextBox txtCharacterZ;
        private TextBox txtCharacterY;
        private TextBox txtCharacterX;
        private Label lblOFrameName;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label17;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label21;
        private Label label22;
        private Label label23;
        private GroupBox gbxObjectMatrix;
        private GroupBox gbxObjectRotation;
        private GroupBox gbxObjectPos;
        private Label label8;
        private TextBox txtFrameX;
        private TextBox txtFrameY;
        private Label label24;
        private Label label25;
        private Label label26;
        private TextBox txtFrameZ;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label27;
        private Label label28;
        private Label label29;
        private Label label30;
        private Label label31;
        private Label label32;
        private Label label33;
        private Label label34;
        private Label label35;
        private GroupBox groupBox3;
        private Label label36;
        private Label label37;
        private Label label38;
        private TextBox txtObjectM41;
        private TextBox txtObjectM42;
        private TextBox txtObjectM43;
        private TextBox txtObjectM11;
        private TextBox txtObjectM12;
        private TextBox txtObjectM13;
        private TextBox txtObjectM31;
        private TextBox txtObjectM32;
        private TextBox txtObjectM33;
        private TextBox txtObjectM21;
        private TextBox txtObjectM22;
        private TextBox txtObjectM23;
        private TextBox txtObjectXAngle;
        private TextBox txtObjectYAngle;
        private TextBox txtObjectZAngle;
        private TextBox txtFrameM41;
        private TextBox txtFrameM42;
        private TextBox txtFrameM43;
        private TextBox txtFrameM11;
        private TextBox txtFrameM12;
        private TextBox txtFrameM13;
        private TextBox txtFrameM31;
        private TextBox txtFrameM32;
        private TextBox txtFrameM33;
        private TextBox txtFrameM21;
        private TextBox txtFrameM22;
        private TextBox txtFrameM23;
        private TextBox txtFrameXAngle;
        private TextBox txtFrameYAngle;
        private TextBox txtFrameZAngle;
        public Label lblTotalFaces;
        public Label lblTotalVertices;
        private Label label41;
        public Label label42;
        public Label lblObjectRadiusScaled;
        private Label label44;
        public Label lblObjectRadius;
        private GroupBox gbxMisc;
        private Label lblNumFaceHead;
        private Label lblNumVerticesHead;
        private Label lblNumFacesFrameHead;
        private Label lblNumVerticesFrameHead;
        public Label lblNumFacesFrame;
        public Label lblNumVerticesFrame;
        /// <summary>
        /// Designer container; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.Container components = null;



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="graphicWindow">the window on which actions will take place</param>
        /// <param name="parentForm">the parent form that contains this form</param>
        /// <param name="character">the character to set</param>
        /// <param name="numVertices">the number of mesh vertices in use by the character</param>
        /// <param name="numFaces">the number of mesh faces in use by the character</param>
        public ObjectPropertiesInfoForm(bool isInModelingMode, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm,
            Character character, int numVertices, int numFaces, FrameDerived frame, int numVerticesFrame,
            int numFacesFrame)
            : base(graphicWindow, parentForm)
        {
            // Must run first: every control used below is created here, so touching any of them
            // earlier would throw a NullReferenceException.
            InitializeComponent();

            //we are supplying either model properties or frame properties, so update the header for the stats area
            if (isInModelingMode == true)
            {
                // Both headers are overwritten at run time, replacing the designer text "Number
                // Polygons" with "Number Faces"; isInModelingMode only picks which branch writes
                // these same strings.
                lblNumFaceHead.Text = "Number Faces";
                lblNumFacesFrameHead.Text = "Number Faces";
            }
            else
            {
                lblNumFaceHead.Text = "Number Faces";
                lblNumFacesFrameHead.Text = "Number Faces";
            }

            // With no character there is nothing to read, so the else branch disables the three
            // group boxes, while the top name label stays enabled and empty.
            if (character != null)
            {
                lblObjectName.Text = character.characterName;

                // SlimDX Matrix is a value type, so framesMatrix is a local copy of baseMatrix
                // taken at this moment.
                Matrix framesMatrix = character.baseMatrix;
                lblObjectRadius.Text = character.objectRadius.ToString();
                // Two radii are shown: the objectRadius field, and the ObjectRadius property in
                // the box captioned as scaled; both use the current culture's default float
                // format.
                lblObjectRadiusScaled.Text = character.ObjectRadius.ToString();

                // Counts use en-US grouping whatever the user's locale, e.g. 1234567 becomes
                // "1,234,567"; the f6 matrix strings below use the current culture instead.
                NumberFormatInfo nfi = new System.Globalization.CultureInfo("en-US",false).NumberFormat;
                lblTotalVertices.Text = numVertices.ToString("N0",nfi);
                lblTotalFaces.Text = numFaces.ToString("N0", nfi);

                // M41..M43 hold the translation in SlimDX's row-vector layout, so they give the
                // character's position; e.g. M41 = 2.5f shows as "2.500000". The same values
                // appear again in the matrix grid's fourth row.
                txtCharacterX.Text = framesMatrix.M41.ToString("f6");
                txtCharacterY.Text = framesMatrix.M42.ToString("f6");
                txtCharacterZ.Text = framesMatrix.M43.ToString("f6");

                //get the X/Y/Z angle representation of the frames final transform matrix
                Single XRot, YRot, ZRot;
                // The angles come back in radians and are converted to degrees below; the group
                // box caption gives the Z, Y, X order.
                My3DUtil.GetMatrixRotationRepresentationXYZ(framesMatrix, 0.0f, 0.0f, 0.0f, true, out XRot, out YRot, out ZRot);

                txtObjectXAngle.Text = Geometry.RadianToDegree(XRot).ToString("f6");
                txtObjectYAngle.Text = Geometry.RadianToDegree(YRot).ToString("f6");
                txtObjectZAngle.Text = Geometry.RadianToDegree(ZRot).ToString("f6");

                // Only the first three columns of each row are shown: M14, M24, M34 and M44 have
                // no text box.
                txtObjectM11.Text = framesMatrix.M11.ToString("f6");
                txtObjectM12.Text = framesMatrix.M12.ToString("f6");
                txtObjectM13.Text = framesMatrix.M13.ToString("f6");


                txtObjectM21.Text = framesMatrix.M21.ToString("f6");
                txtObjectM22.Text = framesMatrix.M22.ToString("f6");
                txtObjectM23.Text = framesMatrix.M23.ToString("f6");

                txtObjectM31.Text = framesMatrix.M31.ToString("f6");
                txtObjectM32.Text = framesMatrix.M32.ToString("f6");
                txtObjectM33.Text = framesMatrix.M33.ToString("f6");

                txtObjectM41.Text = framesMatrix.M41.ToString("f6");
                txtObjectM42.Text = framesMatrix.M42.ToString("f6");
                txtObjectM43.Text = framesMatrix.M43.ToString("f6");

                //if no frame passed in, set it to the character's root
                if (frame == null)
                {
                    // A null frame argument falls back to the root frame so the bone group still
                    // has content; the per-frame counts passed in are shown unchanged either way.
                    frame = character.frameRoot;
                }

                //make sure we have a frame
                if (frame != null)
                {
                    // Reached only when either the argument or the root frame is non-null.
                    lblOFrameName.Text = frame.Name;

                    lblNumVerticesFrame.Text = numVerticesFrame.ToString("N0", nfi);
                    lblNumFacesFrame.Text = numFacesFrame.ToString("N0", nfi);

                    // The position is shown negated, matching the caption "center position
                    // (inverted)": a TransformMatrixPrev.M41 of 3.0 displays here as "-3.000000",
                    // while the grid's M41 box below shows "3.000000".
                    txtFrameX.Text = (-frame.TransformMatrixPrev.M41).ToString("f6");
                    txtFrameY.Text = (-frame.TransformMatrixPrev.M42).ToString("f6");
                    txtFrameZ.Text = (-frame.TransformMatrixPrev.M43).ToString("f6");

                    //get the X/Y/Z angle representation of the frames final transform matrix
                    Single X, Y, Z;

                    // Same angle conversion as for the character, applied to TransformMatrixPrev,
                    // which is the matrix this block reads for every frame value.
                    My3DUtil.GetMatrixRotationRepresentationXYZ(frame.TransformMatrixPrev, 0.0f, 0.0f, 0.0f, true, out X, out Y, out Z);


                    // For example, a returned X of PI/2 radians shows as "90.000000".
                    txtFrameXAngle.Text = Geometry.RadianToDegree(X).ToString("f6");
                    txtFrameYAngle.Text = Geometry.RadianToDegree(Y).ToString("f6");
                    txtFrameZAngle.Text = Geometry.RadianToDegree(Z).ToString("f6");


                    txtFrameM11.Text = frame.TransformMatrixPrev.M11.ToString("f6");
                    txtFrameM12.Text = frame.TransformMatrixPrev.M12.ToString("f6");
                    txtFrameM13.Text = frame.TransformMatrixPrev.M13.ToString("f6");


                    txtFrameM21.Text = frame.TransformMatrixPrev.M21.ToString("f6");
                    txtFrameM22.Text = frame.TransformMatrixPrev.M22.ToString("f6");
                    txtFrameM23.Text = frame.TransformMatrixPrev.M23.ToString("f6");

                    txtFrameM31.Text = frame.TransformMatrixPrev.M31.ToString("f6");
                    txtFrameM32.Text = frame.TransformMatrixPrev.M32.ToString("f6");
                    txtFrameM33.Text = frame.TransformMatrixPrev.M33.ToString("f6");

                    // Unlike the position boxes above, these translation entries are shown without
                    // negation.
                    txtFrameM41.Text = frame.TransformMatrixPrev.M41.ToString("f6");
                    txtFrameM42.Text = frame.TransformMatrixPrev.M42.ToString("f6");
                    txtFrameM43.Text = frame.TransformMatrixPrev.M43.ToString("f6");
                }
                else
                {
                    // With no frame even after the root fallback, the bone group is disabled and
                    // its boxes stay empty.
                    this.gbxFrame.Enabled = false;
                }
            } else {     //disable the controls because no object was supplied
                // These three groups hold every count, radius, angle and matrix field, so
                // disabling them greys out all value displays.
                this.gbxMisc.Enabled = false;
                this.gbxCharacter.Enabled = false;
                this.gbxFrame.Enabled = false;

            }


        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose (disposing true), not
            // during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class dispose runs in both cases, after the container has been released.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lblObjectName = new System.Windows.Forms.Label();
            this.gbxCharacter = new System.Windows.Forms.GroupBox();
            this.gbxObjectMatrix = new System.Windows.Forms.GroupBox();
            this.txtObjectM41 = new System.Windows.Forms.TextBox();
            this.txtObjectM42 = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.txtObjectM43 = new System.Windows.Forms.TextBox();
            this.txtObjectM11 = new System.Windows.Forms.TextBox();
            this.txtObjectM12 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtObjectM13 = new System.Windows.Forms.TextBox();
            this.txtObjectM31 = new System.Windows.Forms.TextBox();
            this.txtObjectM32 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtObjectM33 = new System.Windows.Forms.TextBox();
            this.txtObjectM21 = new System.Windows.Forms.TextBox();
            this.txtObjectM22 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtObjectM23 = new System.Windows.Forms.TextBox();
            this.gbxObjectRotation = new System.Windows.Forms.GroupBox();
            this.txtObjectXAngle = new System.Windows.Forms.TextBox();
            this.txtObjectYAngle = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtObjectZAngle = new System.Windows.Forms.TextBox();
            this.gbxObjectPos = new System.Windows.Forms.GroupBox();
            this.txtCharacterX = new System.Windows.Forms.TextBox();
            this.txtCharacterY = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtCharacterZ = new System.Windows.Forms.TextBox();
            this.gbxFrame = new System.Windows.Forms.GroupBox();
            this.lblNumFacesFrameHead = new System.Windows.Forms.Label();
            this.lblNumFacesFrame = new System.Windows.Forms.Label();
            this.lblNumVerticesFrameHead = new System.Windows.Forms.Label();
            this.lblNumVerticesFrame = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtFrameM41 = new System.Windows.Forms.TextBox();
            this.txtFrameM42 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtFrameM43 = new System.Windows.Forms.TextBox();
            this.txtFrameM11 = new System.Windows.Forms.TextBox();
            this.txtFrameM12 = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.txtFrameM13 = new System.Windows.Forms.TextBox();
            this.txtFrameM31 = new System.Windows.Forms.TextBox();
            this.txtFrameM32 = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.txtFrameM33 = new System.Windows.Forms.TextBox();
            this.txtFrameM21 = new System.Windows.Forms.TextBox();
            this.txtFrameM22 = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.txtFrameM23 = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtFrameXAngle = new System.Windows.Forms.TextBox();
            this.txtFrameYAngle = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.txtFrameZAngle = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtFrameX = new System.Windows.Forms.TextBox();
            this.txtFrameY = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.txtFrameZ = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lblOFrameName = new System.Windows.Forms.Label();
            this.gbxMisc = new System.Windows.Forms.GroupBox();
            this.lblObjectRadiusScaled = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.lblObjectRadius = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.lblNumFaceHead = new System.Windows.Forms.Label();
            this.lblTotalFaces = new System.Windows.Forms.Label();
            this.lblNumVerticesHead = new System.Windows.Forms.Label();
            this.lblTotalVertices = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.gbxCharacter.SuspendLayout();
            this.gbxObjectMatrix.SuspendLayout();
            this.gbxObjectRotation.SuspendLayout();
            this.gbxObjectPos.SuspendLayout();
            this.gbxFrame.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbxMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 29);
            this.label1.TabIndex = 0;
            this.label1.Text = "Object name :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblObjectName
            // 
            this.lblObjectName.Location = new System.Drawing.Point(119, 20);
            this.lblObjectName.Name = "lblObjectName";
            this.lblObjectName.Size = new System.Drawing.Size(402, 29);
            this.lblObjectName.TabIndex = 1;
            this.lblObjectName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbxCharacter
            // 
            this.gbxCharacter.Controls.Add(this.gbxObjectMatrix);
            this.gbxCharacter.Controls.Add(this.gbxObjectRotation);
            this.gbxCharacter.Controls.Add(this.gbxObjectPos);
            this.gbxCharacter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxCharacter.Location = new System.Drawing.Point(9, 162);
            this.gbxCharacter.Name = "gbxCharacter";
            this.gbxCharacter.Size = new System.Drawing.Size(521, 304);
            this.gbxCharacter.TabIndex = 2;
            this.gbxCharacter.TabStop = false;
            this.gbxCharacter.Text = "Object position and orientation";
            // 
            // gbxObjectMatrix
            // 
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM41);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM42);
            this.gbxObjectMatrix.Controls.Add(this.label21);
            this.gbxObjectMatrix.Controls.Add(this.label22);
            this.gbxObjectMatrix.Controls.Add(this.label23);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM43);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM11);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM12);
            this.gbxObjectMatrix.Controls.Add(this.label18);
            this.gbxObjectMatrix.Controls.Add(this.label19);
            this.gbxObjectMatrix.Controls.Add(this.label20);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM13);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM31);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM32);
            this.gbxObjectMatrix.Controls.Add(this.label15);
            this.gbxObjectMatrix.Controls.Add(this.label16);
            this.gbxObjectMatrix.Controls.Add(this.label17);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM33);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM21);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM22);
            this.gbxObjectMatrix.Controls.Add(this.label12);
            this.gbxObjectMatrix.Controls.Add(this.label13);
            this.gbxObjectMatrix.Controls.Add(this.label14);
            this.gbxObjectMatrix.Controls.Add(this.txtObjectM23);
            this.gbxObjectMatrix.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxObjectMatrix.Location = new System.Drawing.Point(9, 142);
            this.gbxObjectMatrix.Name = "gbxObjectMatrix";
            this.gbxObjectMatrix.Size = new System.Drawing.Size(503, 152);
            this.gbxObjectMatrix.TabIndex = 12;
            this.gbxObjectMatrix.TabStop = false;
            this.gbxObjectMatrix.Text = "matrix";
            // 
            // txtObjectM41
            // 
            this.txtObjectM41.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM41.Location = new System.Drawing.Point(46, 111);
            this.txtObjectM41.Name = "txtObjectM41";
            this.txtObjectM41.ReadOnly = true;
            this.txtObjectM41.Size = new System.Drawing.Size(114, 23);
            this.txtObjectM41.TabIndex = 28;
            // 
            // txtObjectM42
            // 
            this.txtObjectM42.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM42.Location = new System.Drawing.Point(210, 111);
            this.txtObjectM42.Name = "txtObjectM42";
            this.txtObjectM42.ReadOnly = true;
            this.txtObjectM42.Size = new System.Drawing.Size(115, 23);
            this.txtObjectM42.TabIndex = 30;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(9, 111);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(34, 30);
            this.label21.TabIndex = 27;
            this.label21.Text = "M41";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(174, 111);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(36, 30);
            this.label22.TabIndex = 29;
            this.label22.Text = "M42";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(338, 111);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(37, 30);
            this.label23.TabIndex = 31;
            this.label23.Text = "M43";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtObjectM43
            // 
            this.txtObjectM43.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM43.Location = new System.Drawing.Point(375, 111);
            this.txtObjectM43.Name = "txtObjectM43";
            this.txtObjectM43.ReadOnly = true;
            this.txtObjectM43.Size = new System.Drawing.Size(114, 23);
            this.txtObjectM43.TabIndex = 32;
            // 
            // txtObjectM11
            // 
            this.txtObjectM11.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM11.Location = new System.Drawing.Point(46, 20);
            this.txtObjectM11.Name = "txtObjectM11";
            this.txtObjectM11.ReadOnly = true;
            this.txtObjectM11.Size = new System.Drawing.Size(114, 23);
            this.txtObjectM11.TabIndex = 22;
            // 
            // txtObjectM12
            // 
            this.txtObjectM12.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM12.Location = new System.Drawing.Point(210, 20);
            this.txtObjectM12.Name = "txtObjectM12";
            this.txtObjectM12.ReadOnly = true;
            this.txtObjectM12.Size = new System.Drawing.Size(115, 23);
            this.txtObjectM12.TabIndex = 24;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(9, 20);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(34, 29);
            this.label18.TabIndex = 21;
            this.label18.Text = "M11";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(174, 20);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(36, 29);
            this.label19.TabIndex = 23;
            this.label19.Text = "M12";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(338, 20);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(37, 29);
            this.label20.TabIndex = 25;
            this.label20.Text = "M13";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtObjectM13
            // 
            this.txtObjectM13.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM13.Location = new System.Drawing.Point(375, 20);
            this.txtObjectM13.Name = "txtObjectM13";
            this.txtObjectM13.ReadOnly = true;
            this.txtObjectM13.Size = new System.Drawing.Size(114, 23);
            this.txtObjectM13.TabIndex = 26;
            // 
            // txtObjectM31
            // 
            this.txtObjectM31.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM31.Location = new System.Drawing.Point(46, 81);
            this.txtObjectM31.Name = "txtObjectM31";
            this.txtObjectM31.ReadOnly = true;
            this.txtObjectM31.Size = new System.Drawing.Size(114, 23);
            this.txtObjectM31.TabIndex = 16;
            // 
            // txtObjectM32
            // 
            this.txtObjectM32.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM32.Location = new System.Drawing.Point(210, 81);
            this.txtObjectM32.Name = "txtObjectM32";
            this.txtObjectM32.ReadOnly = true;
            this.txtObjectM32.Size = new System.Drawing.Size(115, 23);
            this.txtObjectM32.TabIndex = 18;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(9, 81);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(34, 29);
            this.label15.TabIndex = 15;
            this.label15.Text = "M31";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(174, 81);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(36, 29);
            this.label16.TabIndex = 17;
            this.label16.Text = "M32";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(338, 81);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(37, 29);
            this.label17.TabIndex = 19;
            this.label17.Text = "M33";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtObjectM33
            // 
            this.txtObjectM33.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM33.Location = new System.Drawing.Point(375, 81);
            this.txtObjectM33.Name = "txtObjectM33";
            this.txtObjectM33.ReadOnly = true;
            this.txtObjectM33.Size = new System.Drawing.Size(114, 23);
            this.txtObjectM33.TabIndex = 20;
            // 
            // txtObjectM21
            // 
            this.txtObjectM21.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM21.Location = new System.Drawing.Point(46, 51);
            this.txtObjectM21.Name = "txtObjectM21";
            this.txtObjectM21.ReadOnly = true;
            this.txtObjectM21.Size = new System.Drawing.Size(114, 23);
            this.txtObjectM21.TabIndex = 10;
            // 
            // txtObjectM22
            // 
            this.txtObjectM22.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM22.Location = new System.Drawing.Point(210, 51);
            this.txtObjectM22.Name = "txtObjectM22";
            this.txtObjectM22.ReadOnly = true;
            this.txtObjectM22.Size = new System.Drawing.Size(115, 23);
            this.txtObjectM22.TabIndex = 12;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(9, 51);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(34, 29);
            this.label12.TabIndex = 9;
            this.label12.Text = "M21";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(174, 51);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(36, 29);
            this.label13.TabIndex = 11;
            this.label13.Text = "M22";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(338, 51);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(37, 29);
            this.label14.TabIndex = 13;
            this.label14.Text = "M23";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtObjectM23
            // 
            this.txtObjectM23.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectM23.Location = new System.Drawing.Point(375, 51);
            this.txtObjectM23.Name = "txtObjectM23";
            this.txtObjectM23.ReadOnly = true;
            this.txtObjectM23.Size = new System.Drawing.Size(114, 23);
            this.txtObjectM23.TabIndex = 14;
            // 
            // gbxObjectRotation
            // 
            this.gbxObjectRotation.Controls.Add(this.txtObjectXAngle);
            this.gbxObjectRotation.Controls.Add(this.txtObjectYAngle);
            this.gbxObjectRotation.Controls.Add(this.label9);
            this.gbxObjectRotation.Controls.Add(this.label10);
            this.gbxObjectRotation.Controls.Add(this.label11);
            this.gbxObjectRotation.Controls.Add(this.txtObjectZAngle);
            this.gbxObjectRotation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxObjectRotation.Location = new System.Drawing.Point(9, 81);
            this.gbxObjectRotation.Name = "gbxObjectRotation";
            this.gbxObjectRotation.Size = new System.Drawing.Size(503, 51);
            this.gbxObjectRotation.TabIndex = 11;
            this.gbxObjectRotation.TabStop = false;
            this.gbxObjectRotation.Text = "rotation angles (degrees, in Z --> Y --> X order)";
            // 
            // txtObjectXAngle
            // 
            this.txtObjectXAngle.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectXAngle.Location = new System.Drawing.Point(46, 19);
            this.txtObjectXAngle.Name = "txtObjectXAngle";
            this.txtObjectXAngle.ReadOnly = true;
            this.txtObjectXAngle.Size = new System.Drawing.Size(114, 23);
            this.txtObjectXAngle.TabIndex = 4;
            // 
            // txtObjectYAngle
            // 
            this.txtObjectYAngle.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectYAngle.Location = new System.Drawing.Point(210, 19);
            this.txtObjectYAngle.Name = "txtObjectYAngle";
            this.txtObjectYAngle.ReadOnly = true;
            this.txtObjectYAngle.Size = new System.Drawing.Size(115, 23);
            this.txtObjectYAngle.TabIndex = 6;
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.Red;
            this.label9.Location = new System.Drawing.Point(18, 20);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(19, 21);
            this.label9.TabIndex = 3;
            this.label9.Text = "X";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.Green;
            this.label10.Location = new System.Drawing.Point(183, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(18, 21);
            this.label10.TabIndex = 5;
            this.label10.Text = "Y";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.Color.Blue;
            this.label11.Location = new System.Drawing.Point(347, 20);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(19, 21);
            this.label11.TabIndex = 7;
            this.label11.Text = "Z";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtObjectZAngle
            // 
            this.txtObjectZAngle.BackColor = System.Drawing.Color.Gainsboro;
            this.txtObjectZAngle.Location = new System.Drawing.Point(375, 19);
            this.txtObjectZAngle.Name = "txtObjectZAngle";
            this.txtObjectZAngle.ReadOnly = true;
            this.txtObjectZAngle.Size = new System.Drawing.Size(114, 23);
            this.txtObjectZAngle.TabIndex = 8;
            // 
            // gbxObjectPos
            // 
            this.gbxObjectPos.Controls.Add(this.txtCharacterX);
            this.gbxObjectPos.Controls.Add(this.txtCharacterY);
            this.gbxObjectPos.Controls.Add(this.label2);
            this.gbxObjectPos.Controls.Add(this.label3);
            this.gbxObjectPos.Controls.Add(this.label4);
            this.gbxObjectPos.Controls.Add(this.txtCharacterZ);
            this.gbxObjectPos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxObjectPos.Location = new System.Drawing.Point(9, 20);
            this.gbxObjectPos.Name = "gbxObjectPos";
            this.gbxObjectPos.Size = new System.Drawing.Size(503, 51);
            this.gbxObjectPos.TabIndex = 10;
            this.gbxObjectPos.TabStop = false;
            this.gbxObjectPos.Text = "center position";
            // 
            // txtCharacterX
            // 
            this.txtCharacterX.BackColor = System.Drawing.Color.Gainsboro;
            this.txtCharacterX.Location = new System.Drawing.Point(46, 19);
            this.txtCharacterX.Name = "txtCharacterX";
            this.txtCharacterX.ReadOnly = true;
            this.txtCharacterX.Size = new System.Drawing.Size(114, 23);
            this.txtCharacterX.TabIndex = 4;
            // 
            // txtCharacterY
            // 
            this.txtCharacterY.BackColor = System.Drawing.Color.Gainsboro;
            this.txtCharacterY.Location = new System.Drawing.Point(210, 19);
            this.txtCharacterY.Name = "txtCharacterY";
            this.txtCharacterY.ReadOnly = true;
            this.txtCharacterY.Size = new System.Drawing.Size(115, 23);
            this.txtCharacterY.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(18, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(19, 21);
            this.label2.TabIndex = 3;
            this.label2.Text = "X";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Green;
            this.label3.Location = new System.Drawing.Point(183, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(18, 21);
            this.label3.TabIndex = 5;
            this.label3.Text = "Y";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Blue;
            this.label4.Location = new System.Drawing.Point(347, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(19, 21);
            this.label4.TabIndex = 7;
            this.label4.Text = "Z";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCharacterZ
            // 
            this.txtCharacterZ.BackColor = System.Drawing.Color.Gainsboro;
            this.txtCharacterZ.Location = new System.Drawing.Point(375, 19);
            this.txtCharacterZ.Name = "txtCharacterZ";
            this.txtCharacterZ.ReadOnly = true;
            this.txtCharacterZ.Size = new System.Drawing.Size(114, 23);
            this.txtCharacterZ.TabIndex = 8;
            // 
            // gbxFrame
            // 
            this.gbxFrame.Controls.Add(this.lblNumFacesFrameHead);
            this.gbxFrame.Controls.Add(this.lblNumFacesFrame);
            this.gbxFrame.Controls.Add(this.lblNumVerticesFrameHead);
            this.gbxFrame.Controls.Add(this.lblNumVerticesFrame);
            this.gbxFrame.Controls.Add(this.groupBox2);
            this.gbxFrame.Controls.Add(this.groupBox3);
            this.gbxFrame.Controls.Add(this.groupBox1);
            this.gbxFrame.Controls.Add(this.label8);
            this.gbxFrame.Controls.Add(this.lblOFrameName);
            this.gbxFrame.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxFrame.Location = new System.Drawing.Point(10, 476);
            this.gbxFrame.Name = "gbxFrame";
            this.gbxFrame.Size = new System.Drawing.Size(520, 375);
            this.gbxFrame.TabIndex = 3;
            this.gbxFrame.TabStop = false;
            this.gbxFrame.Text = "Bone position and orientation";
            // 
            // lblNumFacesFrameHead
            // 
            this.lblNumFacesFrameHead.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumFacesFrameHead.Location = new System.Drawing.Point(265, 71);
            this.lblNumFacesFrameHead.Name = "lblNumFacesFrameHead";
            this.lblNumFacesFrameHead.Size = new System.Drawing.Size(110, 19);
            this.lblNumFacesFrameHead.TabIndex = 100;
            this.lblNumFacesFrameHead.Text = "Number Polygons";
            this.lblNumFacesFrameHead.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblNumFacesFrame
            // 
            this.lblNumFacesFrame.BackColor = System.Drawing.Color.Silver;
            this.lblNumFacesFrame.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNumFacesFrame.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumFacesFrame.Location = new System.Drawing.Point(384, 71);
            this.lblNumFacesFrame.Name = "lblNumFacesFrame";
            this.lblNumFacesFrame.Size = new System.Drawing.Size(75, 21);
            this.lblNumFacesFrame.TabIndex = 99;
            this.lblNumFacesFrame.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNumVerticesFrameHead
            // 
            this.lblNumVerticesFrameHead.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumVerticesFrameHead.Location = new System.Drawing.Point(64, 71);
            this.lblNumVerticesFrameHead.Name = "lblNumVerticesFrameHead";
            this.lblNumVerticesFrameHead.Size = new System.Drawing.Size(101, 19);
            this.lblNumVerticesFrameHead.TabIndex = 98;
            this.lblNumVerticesFrameHead.Text = "Number vertices";
            // 
            // lblNumVerticesFrame
            // 
            this.lblNumVerticesFrame.BackColor = System.Drawing.Color.Silver;
            this.lblNumVerticesFrame.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNumVerticesFrame.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumVerticesFrame.Location = new System.Drawing.Point(165, 71);
            this.lblNumVerticesFrame.Name = "lblNumVerticesFrame";
            this.lblNumVerticesFrame.Size = new System.Drawing.Size(75, 21);
            this.lblNumVerticesFrame.TabIndex = 97;
            this.lblNumVerticesFrame.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtFrameM41);
            this.groupBox2.Controls.Add(this.txtFrameM42);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.txtFrameM43);
            this.groupBox2.Controls.Add(this.txtFrameM11);
            this.groupBox2.Controls.Add(this.txtFrameM12);
            this.groupBox2.Controls.Add(this.label27);
            this.groupBox2.Controls.Add(this.label28);
            this.groupBox2.Controls.Add(this.label29);
            this.groupBox2.Controls.Add(this.txtFrameM13);
            this.groupBox2.Controls.Add(this.txtFrameM31);
            this.groupBox2.Controls.Add(this.txtFrameM32);
            this.groupBox2.Controls.Add(this.label30);
            this.groupBox2.Controls.Add(this.label31);
            this.groupBox2.Controls.Add(this.label32);
            this.groupBox2.Controls.Add(this.txtFrameM33);
            this.groupBox2.Controls.Add(this.txtFrameM21);
            this.groupBox2.Controls.Add(this.txtFrameM22);
            this.groupBox2.Controls.Add(this.label33);
            this.groupBox2.Controls.Add(this.label34);
            this.groupBox2.Controls.Add(this.label35);
            this.groupBox2.Controls.Add(this.txtFrameM23);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(9, 213);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(503, 152);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "matrix";
            // 
            // txtFrameM41
            // 
            this.txtFrameM41.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM41.Location = new System.Drawing.Point(46, 111);
            this.txtFrameM41.Name = "txtFrameM41";
            this.txtFrameM41.ReadOnly = true;
            this.txtFrameM41.Size = new System.Drawing.Size(114, 23);
            this.txtFrameM41.TabIndex = 28;
            // 
            // txtFrameM42
            // 
            this.txtFrameM42.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM42.Location = new System.Drawing.Point(210, 111);
            this.txtFrameM42.Name = "txtFrameM42";
            this.txtFrameM42.ReadOnly = true;
            this.txtFrameM42.Size = new System.Drawing.Size(115, 23);
            this.txtFrameM42.TabIndex = 30;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(9, 111);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 30);
            this.label5.TabIndex = 27;
            this.label5.Text = "M41";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(174, 111);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 30);
            this.label6.TabIndex = 29;
            this.label6.Text = "M42";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(338, 111);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(37, 30);
            this.label7.TabIndex = 31;
            this.label7.Text = "M43";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFrameM43
            // 
            this.txtFrameM43.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM43.Location = new System.Drawing.Point(375, 111);
            this.txtFrameM43.Name = "txtFrameM43";
            this.txtFrameM43.ReadOnly = true;
            this.txtFrameM43.Size = new System.Drawing.Size(114, 23);
            this.txtFrameM43.TabIndex = 32;
            // 
            // txtFrameM11
            // 
            this.txtFrameM11.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM11.Location = new System.Drawing.Point(46, 20);
            this.txtFrameM11.Name = "txtFrameM11";
            this.txtFrameM11.ReadOnly = true;
            this.txtFrameM11.Size = new System.Drawing.Size(114, 23);
            this.txtFrameM11.TabIndex = 22;
            // 
            // txtFrameM12
            // 
            this.txtFrameM12.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM12.Location = new System.Drawing.Point(210, 20);
            this.txtFrameM12.Name = "txtFrameM12";
            this.txtFrameM12.ReadOnly = true;
            this.txtFrameM12.Size = new System.Drawing.Size(115, 23);
            this.txtFrameM12.TabIndex = 24;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(9, 20);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(34, 29);
            this.label27.TabIndex = 21;
            this.label27.Text = "M11";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(174, 20);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(36, 29);
            this.label28.TabIndex = 23;
            this.label28.Text = "M12";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(338, 20);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(37, 29);
            this.label29.TabIndex = 25;
            this.label29.Text = "M13";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFrameM13
            // 
            this.txtFrameM13.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM13.Location = new System.Drawing.Point(375, 20);
            this.txtFrameM13.Name = "txtFrameM13";
            this.txtFrameM13.ReadOnly = true;
            this.txtFrameM13.Size = new System.Drawing.Size(114, 23);
            this.txtFrameM13.TabIndex = 26;
            // 
            // txtFrameM31
            // 
            this.txtFrameM31.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM31.Location = new System.Drawing.Point(46, 81);
            this.txtFrameM31.Name = "txtFrameM31";
            this.txtFrameM31.ReadOnly = true;
            this.txtFrameM31.Size = new System.Drawing.Size(114, 23);
            this.txtFrameM31.TabIndex = 16;
            // 
            // txtFrameM32
            // 
            this.txtFrameM32.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM32.Location = new System.Drawing.Point(210, 81);
            this.txtFrameM32.Name = "txtFrameM32";
            this.txtFrameM32.ReadOnly = true;
            this.txtFrameM32.Size = new System.Drawing.Size(115, 23);
            this.txtFrameM32.TabIndex = 18;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(9, 81);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(34, 29);
            this.label30.TabIndex = 15;
            this.label30.Text = "M31";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(174, 81);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(36, 29);
            this.label31.TabIndex = 17;
            this.label31.Text = "M32";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(338, 81);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(37, 29);
            this.label32.TabIndex = 19;
            this.label32.Text = "M33";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFrameM33
            // 
            this.txtFrameM33.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM33.Location = new System.Drawing.Point(375, 81);
            this.txtFrameM33.Name = "txtFrameM33";
            this.txtFrameM33.ReadOnly = true;
            this.txtFrameM33.Size = new System.Drawing.Size(114, 23);
            this.txtFrameM33.TabIndex = 20;
            // 
            // txtFrameM21
            // 
            this.txtFrameM21.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM21.Location = new System.Drawing.Point(46, 51);
            this.txtFrameM21.Name = "txtFrameM21";
            this.txtFrameM21.ReadOnly = true;
            this.txtFrameM21.Size = new System.Drawing.Size(114, 23);
            this.txtFrameM21.TabIndex = 10;
            // 
            // txtFrameM22
            // 
            this.txtFrameM22.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM22.Location = new System.Drawing.Point(210, 51);
            this.txtFrameM22.Name = "txtFrameM22";
            this.txtFrameM22.ReadOnly = true;
            this.txtFrameM22.Size = new System.Drawing.Size(115, 23);
            this.txtFrameM22.TabIndex = 12;
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(9, 51);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(34, 29);
            this.label33.TabIndex = 9;
            this.label33.Text = "M21";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(174, 51);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(36, 29);
            this.label34.TabIndex = 11;
            this.label34.Text = "M22";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(338, 51);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(37, 29);
            this.label35.TabIndex = 13;
            this.label35.Text = "M23";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFrameM23
            // 
            this.txtFrameM23.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameM23.Location = new System.Drawing.Point(375, 51);
            this.txtFrameM23.Name = "txtFrameM23";
            this.txtFrameM23.ReadOnly = true;
            this.txtFrameM23.Size = new System.Drawing.Size(114, 23);
            this.txtFrameM23.TabIndex = 14;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtFrameXAngle);
            this.groupBox3.Controls.Add(this.txtFrameYAngle);
            this.groupBox3.Controls.Add(this.label36);
            this.groupBox3.Controls.Add(this.label37);
            this.groupBox3.Controls.Add(this.label38);
            this.groupBox3.Controls.Add(this.txtFrameZAngle);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(9, 162);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(503, 51);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "rotation angles (degrees, in Z --> Y --> X order)";
            // 
            // txtFrameXAngle
            // 
            this.txtFrameXAngle.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameXAngle.Location = new System.Drawing.Point(46, 19);
            this.txtFrameXAngle.Name = "txtFrameXAngle";
            this.txtFrameXAngle.ReadOnly = true;
            this.txtFrameXAngle.Size = new System.Drawing.Size(114, 23);
            this.txtFrameXAngle.TabIndex = 4;
            // 
            // txtFrameYAngle
            // 
            this.txtFrameYAngle.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameYAngle.Location = new System.Drawing.Point(210, 19);
            this.txtFrameYAngle.Name = "txtFrameYAngle";
            this.txtFrameYAngle.ReadOnly = true;
            this.txtFrameYAngle.Size = new System.Drawing.Size(115, 23);
            this.txtFrameYAngle.TabIndex = 6;
            // 
            // label36
            // 
            this.label36.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label36.ForeColor = System.Drawing.Color.Red;
            this.label36.Location = new System.Drawing.Point(18, 20);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(19, 21);
            this.label36.TabIndex = 3;
            this.label36.Text = "X";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label37
            // 
            this.label37.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label37.ForeColor = System.Drawing.Color.Green;
            this.label37.Location = new System.Drawing.Point(183, 20);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(18, 21);
            this.label37.TabIndex = 5;
            this.label37.Text = "Y";
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label38
            // 
            this.label38.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label38.ForeColor = System.Drawing.Color.Blue;
            this.label38.Location = new System.Drawing.Point(347, 20);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(19, 21);
            this.label38.TabIndex = 7;
            this.label38.Text = "Z";
            this.label38.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFrameZAngle
            // 
            this.txtFrameZAngle.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameZAngle.Location = new System.Drawing.Point(375, 19);
            this.txtFrameZAngle.Name = "txtFrameZAngle";
            this.txtFrameZAngle.ReadOnly = true;
            this.txtFrameZAngle.Size = new System.Drawing.Size(114, 23);
            this.txtFrameZAngle.TabIndex = 8;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtFrameX);
            this.groupBox1.Controls.Add(this.txtFrameY);
            this.groupBox1.Controls.Add(this.label24);
            this.groupBox1.Controls.Add(this.label25);
            this.groupBox1.Controls.Add(this.label26);
            this.groupBox1.Controls.Add(this.txtFrameZ);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(9, 101);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(503, 51);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "center position (inverted)";
            // 
            // txtFrameX
            // 
            this.txtFrameX.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFrameX.Location = new System.Drawing.Point(46, 19);
            this.txtFrameX.Name = "txtFrameX";
            this.txtFrameX.ReadOnly = true;
            this.txtFrameX.Size = new System.Drawing.Size(114, 23);
            this.txtFrameX.TabIndex = 4;
            // 
            // txtFrameY
            // 
            this.txtFrameY.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFrameY.Location = new System.Drawing.Point(210, 19);
            this.txtFrameY.Name = "txtFrameY";
            this.txtFrameY.ReadOnly = true;
            this.txtFrameY.Size = new System.Drawing.Size(115, 23);
            this.txtFrameY.TabIndex = 6;
            // 
            // label24
            // 
            this.label24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label24.ForeColor = System.Drawing.Color.Red;
            this.label24.Location = new System.Drawing.Point(18, 20);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(19, 21);
            this.label24.TabIndex = 3;
            this.label24.Text = "X";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label25
            // 
            this.label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label25.ForeColor = System.Drawing.Color.Green;
            this.label25.Location = new System.Drawing.Point(183, 20);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(18, 21);
            this.label25.TabIndex = 5;
            this.label25.Text = "Y";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label26
            // 
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.ForeColor = System.Drawing.Color.Blue;
            this.label26.Location = new System.Drawing.Point(347, 20);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(19, 21);
            this.label26.TabIndex = 7;
            this.label26.Text = "Z";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFrameZ
            // 
            this.txtFrameZ.BackColor = System.Drawing.Color.Gainsboro;
            this.txtFrameZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFrameZ.Location = new System.Drawing.Point(375, 19);
            this.txtFrameZ.Name = "txtFrameZ";
            this.txtFrameZ.ReadOnly = true;
            this.txtFrameZ.Size = new System.Drawing.Size(114, 23);
            this.txtFrameZ.TabIndex = 8;
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(18, 30);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 30);
            this.label8.TabIndex = 9;
            this.label8.Text = "Bone name :";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOFrameName
            // 
            this.lblOFrameName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOFrameName.Location = new System.Drawing.Point(101, 30);
            this.lblOFrameName.Name = "lblOFrameName";
            this.lblOFrameName.Size = new System.Drawing.Size(411, 30);
            this.lblOFrameName.TabIndex = 10;
            this.lblOFrameName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbxMisc
            // 
            this.gbxMisc.Controls.Add(this.lblObjectRadiusScaled);
            this.gbxMisc.Controls.Add(this.label44);
            this.gbxMisc.Controls.Add(this.lblObjectRadius);
            this.gbxMisc.Controls.Add(this.label41);
            this.gbxMisc.Controls.Add(this.lblNumFaceHead);
            this.gbxMisc.Controls.Add(this.lblTotalFaces);
            this.gbxMisc.Controls.Add(this.lblNumVerticesHead);
            this.gbxMisc.Controls.Add(this.lblTotalVertices);
            this.gbxMisc.Location = new System.Drawing.Point(9, 71);
            this.gbxMisc.Name = "gbxMisc";
            this.gbxMisc.Size = new System.Drawing.Size(521, 81);
            this.gbxMisc.TabIndex = 4;
            this.gbxMisc.TabStop = false;
            this.gbxMisc.Text = "General";
            // 
            // lblObjectRadiusScaled
            // 
            this.lblObjectRadiusScaled.BackColor = System.Drawing.Color.Silver;
            this.lblObjectRadiusScaled.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblObjectRadiusScaled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblObjectRadiusScaled.Location = new System.Drawing.Point(146, 51);
            this.lblObjectRadiusScaled.Name = "lblObjectRadiusScaled";
            this.lblObjectRadiusScaled.Size = new System.Drawing.Size(147, 21);
            this.lblObjectRadiusScaled.TabIndex = 101;
            this.lblObjectRadiusScaled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label44
            // 
            this.label44.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label44.Location = new System.Drawing.Point(18, 53);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(128, 19);
            this.label44.TabIndex = 100;
            this.label44.Text = "Object radius scaled";
            // 
            // lblObjectRadius
            // 
            this.lblObjectRadius.BackColor = System.Drawing.Color.Silver;
            this.lblObjectRadius.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblObjectRadius.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblObjectRadius.Location = new System.Drawing.Point(101, 25);
            this.lblObjectRadius.Name = "lblObjectRadius";
            this.lblObjectRadius.Size = new System.Drawing.Size(192, 22);
            this.lblObjectRadius.TabIndex = 99;
            this.lblObjectRadius.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label41
            // 
            this.label41.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label41.Location = new System.Drawing.Point(18, 28);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(83, 19);
            this.label41.TabIndex = 98;
            this.label41.Text = "Object radius";
            // 
            // lblNumFaceHead
            // 
            this.lblNumFaceHead.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumFaceHead.Location = new System.Drawing.Point(322, 53);
            this.lblNumFaceHead.Name = "lblNumFaceHead";
            this.lblNumFaceHead.Size = new System.Drawing.Size(109, 19);
            this.lblNumFaceHead.TabIndex = 96;
            this.lblNumFaceHead.Text = "Number Polygons";
            // 
            // lblTotalFaces
            // 
            this.lblTotalFaces.BackColor = System.Drawing.Color.Silver;
            this.lblTotalFaces.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTotalFaces.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalFaces.Location = new System.Drawing.Point(431, 51);
            this.lblTotalFaces.Name = "lblTotalFaces";
            this.lblTotalFaces.Size = new System.Drawing.Size(75, 21);
            this.lblTotalFaces.TabIndex = 95;
            this.lblTotalFaces.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNumVerticesHead
            // 
            this.lblNumVerticesHead.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumVerticesHead.Location = new System.Drawing.Point(322, 28);
            this.lblNumVerticesHead.Name = "lblNumVerticesHead";
            this.lblNumVerticesHead.Size = new System.Drawing.Size(101, 19);
            this.lblNumVerticesHead.TabIndex = 94;
            this.lblNumVerticesHead.Text = "Number vertices";
            // 
            // lblTotalVertices
            // 
            this.lblTotalVertices.BackColor = System.Drawing.Color.Silver;
            this.lblTotalVertices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTotalVertices.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalVertices.Location = new System.Drawing.Point(431, 25);
            this.lblTotalVertices.Name = "lblTotalVertices";
            this.lblTotalVertices.Size = new System.Drawing.Size(75, 22);
            this.lblTotalVertices.TabIndex = 93;
            this.lblTotalVertices.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(0, 0);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(100, 23);
            this.label42.TabIndex = 0;
            // 
            // ObjectPropertiesInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.ClientSize = new System.Drawing.Size(540, 860);
            this.Controls.Add(this.gbxMisc);
            this.Controls.Add(this.gbxFrame);
            this.Controls.Add(this.gbxCharacter);
            this.Controls.Add(this.lblObjectName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.MaximizeBox = false;
            this.Name = "ObjectPropertiesInfoForm";
            this.Text = "Object Properties";
            this.gbxCharacter.ResumeLayout(false);
            this.gbxObjectMatrix.ResumeLayout(false);
            this.gbxObjectMatrix.PerformLayout();
            this.gbxObjectRotation.ResumeLayout(false);
            this.gbxObjectRotation.PerformLayout();
            this.gbxObjectPos.ResumeLayout(false);
            this.gbxObjectPos.PerformLayout();
            this.gbxFrame.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbxMisc.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


    }
}
