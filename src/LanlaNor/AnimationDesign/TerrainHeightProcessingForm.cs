/*
 * Builds the per-cell height grid of a TerrainCharacter from a mesh on a background thread, while
 * a modal progress dialog with a Cancel button is shown. Loading the form starts the worker, which
 * takes the mesh's triangles and vertices and fills character.landHeights, either by casting a
 * downward ray at each grid point or from the grid mesh vertices. The worker reports progress by
 * posting width changes for the green bar label to the UI thread. When it finishes it posts
 * EndPrograme, which closes the dialog with OK; Cancel aborts a running worker and closes with
 * Cancel.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
    /// Summary description for TerrainHeightProcessingForm.
	/// </summary>
	public partial class TerrainHeightProcessingForm : FrontOperationForm
	{
        /// <summary>
        /// Cached delegate for EndPrograme, so the worker can post it to the UI thread with
        /// BeginInvoke.
        /// </summary>
        MethodInvoker mi;
        private Thread thread;
        private TerrainCharacter terrainCharacter;
        private Mesh mesh;
        private bool bySampling;
        /// <summary>
        /// Full width of the progress bar label, saved before the bar is shrunk, so that a fraction
        /// of the work maps to a number of pixels.
        /// </summary>
        private int progressBarLength;
		
        private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblMessage;
        protected System.Windows.Forms.Label lblProgressBar;
		private System.Windows.Forms.Label lblProgress;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components; 

        public TerrainHeightProcessingForm()
        {
            //
            // Required designer method
            //
            InitializeComponent();
        }

        public TerrainHeightProcessingForm(TerrainCharacter terrainCharacter, Mesh mesh, bool bySampling, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            //
            // Required designer method
            //
            InitializeComponent();
            this.terrainCharacter = terrainCharacter;
            this.mesh = mesh;
            this.bySampling = bySampling;

            //
            // other initialization
            //           
            progressBarLength = lblProgressBar.Width;
            // Keeps the green bar label above the gray, bordered lblProgress, which sits one pixel
            // outside it on each side and acts as the bar's frame.
            lblProgressBar.BringToFront();
            if (this.bySampling)
            {
                // The sampling path grows the bar from zero as it works; otherwise the bar keeps
                // its full designer width.
                lblProgressBar.Width = 0;
            }
        }       

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblProgressBar = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(98, 48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(51, 8);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(152, 24);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.Text = "Processing...  Please wait.";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProgressBar
            // 
            this.lblProgressBar.BackColor = System.Drawing.Color.LimeGreen;
            this.lblProgressBar.Location = new System.Drawing.Point(41, 89);
            this.lblProgressBar.Name = "lblProgressBar";
            this.lblProgressBar.Size = new System.Drawing.Size(174, 14);
            this.lblProgressBar.TabIndex = 6;
            // 
            // lblProgress
            // 
            this.lblProgress.BackColor = System.Drawing.Color.LightGray;
            this.lblProgress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblProgress.Location = new System.Drawing.Point(40, 88);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(176, 16);
            this.lblProgress.TabIndex = 5;
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TerrainHeightProcessingForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(255, 115);
            this.ControlBox = false;
            this.Controls.Add(this.lblProgressBar);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TerrainHeightProcessingForm";
            this.Text = "Generating Terrain Height Information";
            this.Load += new System.EventHandler(this.MessageBoxForm_Load);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// The body is empty and the base is not called, so the base form's key handling does not
        /// run for this dialog.
        /// </summary>
        protected override void FrontOperationForm_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void MessageBoxForm_Load(object sender, System.EventArgs e)
        {
            this.Text = "Generating Terrain Height Information";
            mi = new MethodInvoker(EndPrograme);
            // The work runs off the UI thread, so the dialog stays responsive and its Cancel
            // button can still be clicked.
            thread = new Thread(ProcessingTerrainHeightInfo);
            thread.Priority = ThreadPriority.Highest;
            thread.Start();
        }

        private void ProcessingTerrainHeightInfo()
        {
            System.Threading.Thread.Sleep(100);
            GenerateHeightsData(terrainCharacter, mesh, bySampling, terrainCharacter.numColumns, terrainCharacter.numRows);
            // Uses BeginInvoke rather than a direct call because EndPrograme touches the form and
            // must run on the UI thread that owns it.
            BeginInvoke(mi);
        }

        private void EndPrograme()
        {
            // Setting DialogResult on the modal dialog closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void GenerateHeightsData(TerrainCharacter character, Mesh mesh, bool bySampling, int columnCounts, int rowCounts)
        {
            Mesh oldMesh = null;
            CustomVertex.PositionNormal[] positionVertices;
            // Returns the mesh's triangles and, through out parameters, its position-normal
            // vertices and an intermediate mesh. That mesh is disposed straight away because only
            // the arrays are used afterwards.
            SurfaceTriangle[] TriangleList = My3DUtil.GetPositionNormalMeshTriangleList(mesh, out oldMesh, out positionVertices);
            oldMesh.Dispose();
            //generate heights data

            if (bySampling == false)
            {
                SetupHeightsInfoByGridMesh(character, positionVertices);
                return;
            }
            else
            {
                // The grid size used here is the character's current numColumns and numRows,
                // passed in by ProcessingTerrainHeightInfo.
                SetupHeightsInfoBySampling(character, TriangleList, columnCounts, rowCounts, positionVertices);
            }
        }

        private void SetupHeightsInfoBySampling(TerrainCharacter character, SurfaceTriangle[] TriangleList, int numColumns, int numRows, CustomVertex.PositionNormal[] positionVertices)
        {
            // Stores the grid size back on the character, so later readers of landHeights see
            // matching dimensions.
            character.numRows = numRows;
            character.numColumns = numColumns;
            float minZ = float.MaxValue;
            float maxZ = float.MinValue;
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            float minY = float.MaxValue;
            // One pass over the vertices finds the mesh's bounding box. X and Z set the span of
            // the grid, and Y sets the height where each ray starts.
            for (int i = 0; i < positionVertices.Length; i++)
            {
                if (minZ > positionVertices[i].Position.Z)
                {
                    minZ = positionVertices[i].Position.Z;
                }
                if (maxZ < positionVertices[i].Position.Z)
                {
                    maxZ = positionVertices[i].Position.Z;
                }
                if (minX > positionVertices[i].Position.X)
                {
                    minX = positionVertices[i].Position.X;
                }
                if (maxX < positionVertices[i].Position.X)
                {
                    maxX = positionVertices[i].Position.X;
                }
                if (minY > positionVertices[i].Position.Y)
                {
                    minY = positionVertices[i].Position.Y;
                }
                if (maxY < positionVertices[i].Position.Y)
                {
                    maxY = positionVertices[i].Position.Y;
                }
            }
            character.minX = minX;
            character.maxX = maxX;
            character.minZ = minZ;
            character.maxZ = maxZ;
            // This spacing puts the first and last samples on the box edges. With minX 0, maxX 100
            // and 11 columns the interval is 10, so column 3 samples X = 30.
            float xInterval = (maxX - minX) / (numColumns - 1);
            float zInterval = (maxZ - minZ) / (numRows - 1);
            Vector3 projectionDirection = new Vector3(0, -1, 0);
            // Starting the ray 100 units above the highest vertex and pointing it straight down
            // puts every triangle below the start point.
            maxY += 100.0f;

            //progressbar for loading terrain height data
            float currentPercent = 0;
            int totalNumber = numColumns * numRows;
            int currentNumber = 0;
            float currentValue;
            BeginInvoke((MethodInvoker)delegate { lblProgressBar.Width = 0; });
            character.landHeights = new TerrainCharacter.LandHeight[numColumns, numRows];
            TerrainCharacter.LandHeight[,] effectiveLandHeights = character.landHeights;
            for (int i = 0; i < numColumns; i++)
            {
                for (int j = 0; j < numRows; j++)
                {
                    currentValue = (float)currentNumber/(float)totalNumber;
                    // Posts a bar update only when progress has grown by more than 1 percent,
                    // which limits cross-thread calls. At 50 percent, with the designer width of
                    // 174, the bar becomes (int)(87 + 0.5) = 87 pixels wide.
                    if ((currentValue - currentPercent) > 0.01f)
                    {
                        currentPercent = currentValue;
                        // newWidth is a fresh local on each pass, so each posted delegate captures
                        // its own value and not a shared variable.
                        int newWidth = (int)(progressBarLength * currentValue + 0.5f);
                        BeginInvoke((MethodInvoker)delegate { lblProgressBar.Width = newWidth; });
                    }
                    currentNumber++;
                    
                    effectiveLandHeights[i, j] = new TerrainCharacter.LandHeight();
                    effectiveLandHeights[i, j].heightsTemp = null;
                    effectiveLandHeights[i, j].heights = new float[1];
                    // NaN marks a cell where no surface is found. It stays unless a valid hit
                    // below replaces it.
                    effectiveLandHeights[i, j].heights[0] = float.NaN;
                    Vector3 projectionPoint = new Vector3(minX + i * xInterval, maxY, minZ + j * zInterval);
                    ArrayList lands = new ArrayList();
                    foreach (SurfaceTriangle triangle in TriangleList)
                    {
                        // These four checks skip any triangle whose three corners all lie on one
                        // side of the sample point in X or in Z. The exact projection test then
                        // runs only on triangles whose footprint may contain the point.
                        if ((triangle.vPt0.X > projectionPoint.X) && (triangle.vPt1.X > projectionPoint.X) && (triangle.vPt2.X > projectionPoint.X))
                        {
                            continue;
                        }
                        if ((triangle.vPt0.X < projectionPoint.X) && (triangle.vPt1.X < projectionPoint.X) && (triangle.vPt2.X < projectionPoint.X))
                        {
                            continue;
                        }
                        if ((triangle.vPt0.Z > projectionPoint.Z) && (triangle.vPt1.Z > projectionPoint.Z) && (triangle.vPt2.Z > projectionPoint.Z))
                        {
                            continue;
                        }
                        if ((triangle.vPt0.Z < projectionPoint.Z) && (triangle.vPt1.Z < projectionPoint.Z) && (triangle.vPt2.Z < projectionPoint.Z))
                        {
                            continue;
                        }
                        if (My3DUtil.IsSurfaceTriangleUnderProjection(projectionPoint, projectionDirection, triangle) == true)
                        {
                            Vector3 resultPoint = My3DUtil.GetSurfaceTriangleProjectionPoint(projectionPoint, projectionDirection, triangle);
                            lands.Add(resultPoint.Y);
                        }
                    }
                    // Of all hits under the point, the highest Y is kept, which is the topmost
                    // surface. NaN results are ignored, and if every hit is NaN the cell keeps
                    // NaN.
                    if (lands.Count > 0)
                    {
                        float maxHeight = float.MinValue;
                        bool hasValidValue = false;
                        foreach (float land in lands)
                        {
                            if (float.IsNaN(land))
                            {
                                continue;
                            }
                            if (land > maxHeight)
                            {
                                hasValidValue = true;
                                maxHeight = land;
                            }
                        }
                        if (hasValidValue == true)
                        {
                            effectiveLandHeights[i, j].heights[0] = maxHeight;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the grid from loose vertices instead of by sampling: each vertex is snapped to
        /// its nearest grid cell, and each cell keeps a sorted list of its heights with repeats
        /// removed. With minX 0, maxX 10 and intervalX 2.5 there are (int)(4 + 0.5) + 1 = 5
        /// columns, and a vertex at X 7.4 goes to column (int)(2.96 + 0.5) = 3.
        /// </summary>
        private void FillLandHeightsDateArrayByGridPt(TerrainCharacter character, ArrayList heightsTemp, float minX, float maxX, float intervalX, float minZ, float maxZ, float intervalZ)
        {
            int columns = (int)((maxX - minX) / intervalX + 0.5f) + 1;
            int rows = (int)((maxZ - minZ) / intervalZ + 0.5f) + 1;
            character.numRows = rows;
            character.numColumns = columns;
            character.landHeights = new TerrainCharacter.LandHeight[character.numColumns, character.numRows];
            TerrainCharacter.LandHeight[,] effectiveLandHeights = character.landHeights;
            for (int i = 0; i < columns; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    effectiveLandHeights[i, j] = new TerrainCharacter.LandHeight();
                }
            }
            // Every Y that snaps to a cell is added to that cell's heightsTemp, so one cell can
            // hold several stacked heights.
            foreach (TerrainCharacter.BasicVertex vertex in heightsTemp)
            {
                effectiveLandHeights[(int)((vertex.X - minX) / intervalX + 0.5f), (int)((vertex.Z - minZ) / intervalZ + 0.5f)].heightsTemp.Add(vertex.Y);
            }
            for (int i = 0; i < columns; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    ArrayList tempHeightValues = effectiveLandHeights[i, j].heightsTemp;
                    // remove useless land height records
                    tempHeightValues.Sort(new TerrainCharacter.FloatSortClass());
                    ArrayList verifiedHeightValues = new ArrayList();
                    int count = tempHeightValues.Count;
                    // Only neighbouring values are compared, which removes repeats because the
                    // sort has placed equal values side by side. Sorted heights 1, 1, 2 become 1,
                    // 2.
                    for (int index = 0; index < count; index++)
                    {
                        if (verifiedHeightValues.Count == 0)
                        {
                            verifiedHeightValues.Add(tempHeightValues[index]);
                            continue;
                        }
                        float previousValue = (float)verifiedHeightValues[verifiedHeightValues.Count - 1];
                        float currentValue = (float)tempHeightValues[index];
                        if (previousValue == currentValue)
                        {
                            continue;
                        }
                        verifiedHeightValues.Add(tempHeightValues[index]);
                    }
                    count = verifiedHeightValues.Count;
                    // An empty cell gets a single NaN, the same marker the sampling path uses for
                    // a cell with no surface.
                    if (count == 0)
                    {
                        effectiveLandHeights[i, j].heights = new float[1];
                        effectiveLandHeights[i, j].heights[0] = float.NaN;
                    }
                    else
                    {
                        effectiveLandHeights[i, j].heights = new float[count];
                        for (int index = 0; index < count; index++)
                        {
                            effectiveLandHeights[i, j].heights[index] = (float)verifiedHeightValues[index];
                        }
                    }
                    // heightsTemp is cleared once its values have been copied into heights, so
                    // only the final array remains.
                    effectiveLandHeights[i, j].heightsTemp = null;
                }
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            if (thread != null)
            {
                // IsAlive stops a worker that has already finished from being aborted; the dialog
                // then closes with Cancel either way.
                if (thread.IsAlive == true)
                {
                    thread.Abort();
                }
            }
            this.DialogResult = DialogResult.Cancel;
        }
	}
}
