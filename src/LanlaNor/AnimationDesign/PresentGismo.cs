/*
 * A translation manipulator that lets the user drag an object along one local axis or across one
 * of three axis planes, from a 2D cursor delta. Update projects the gizmo's local axis points
 * through world, view and projection into screen-pixel offsets and per-axis screen directions.
 * FindSelectedAxes hit-tests the cursor against those stored points and sets the selected axis
 * indices. OnGismoMove turns a cursor delta into a world translation along the selected axes,
 * applies it to the matrix and calls Update again. Render draws a shared box mesh as each axis
 * head plus one line per axis, so InitializeDeviceObjects must have filled the static mesh arrays
 * first.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Axis index 0, 1 and 2 mean x, y and z throughout; -1 in selectedAxisIndex1 or
	/// selectedAxisIndex2 means nothing is selected in that slot.
	/// </summary>
	public class PresentGismo : SubBaseMotionGismo
	{
        #region Static Variables
        /// <summary>
        /// Shared by every instance and built once in InitializeDeviceObjects; holds only position
        /// and normal per vertex of the box used as each axis head.
        /// </summary>
        private static CustomVertex.PositionNormal[] meshVerts = null;
        /// <summary>
        /// 16-bit triangle-list indices into meshVerts, three per triangle, also shared by all
        /// instances.
        /// </summary>
        private static short[] meshIndices = null;
        #endregion

        public PresentGismo( BaseGraphicWindow graphicWindow )
            : base( graphicWindow )
        {
        }

        /// <summary>
        /// The null check on the static array means only the first call builds the mesh data; later
        /// instances and device resets reuse it.
        /// </summary>
        public override void InitializeDeviceObjects( Device device )
        {
            base.InitializeDeviceObjects( device );

            if ( meshVerts == null )
            {
                try
                {
                    // Create the box, and extract the vertices from the mesh
                    float scaleFactor = 0.30f;
                    // The box is 0.9 long in X and 0.3 in Y and Z, so it points along X;
                    // RenderAxisHead rotates it for the y and z heads.
                    Mesh meshArrow = Mesh.CreateBox( device, 3.0f * scaleFactor, 1.0f * scaleFactor, 1.0f * scaleFactor );
                    // The vertex buffer is locked only long enough to copy its contents out, then
                    // unlocked before the index buffer is read.
                    DataStream dataStream = meshArrow.LockVertexBuffer( LockFlags.None );
                    dataStream.Seek( 0, System.IO.SeekOrigin.Begin );
                    var verts = dataStream.ReadRange<CustomVertex.PositionNormal>( meshArrow.VertexCount );
                    meshArrow.UnlockVertexBuffer();

                    // Copies the two fields into a fresh array so the data outlives the mesh,
                    // which is disposed below.
                    meshVerts = new CustomVertex.PositionNormal[verts.Length];

                    for ( int i = 0; i < verts.Length; i++ )
                    {
                        meshVerts[i].Position = verts[i].Position;
                        meshVerts[i].Normal = verts[i].Normal;
                    }

                    dataStream = meshArrow.LockIndexBuffer( LockFlags.None );
                    dataStream.Seek( 0, System.IO.SeekOrigin.Begin );
                    // Each face is a triangle, so FaceCount * 3 indices are read as 16-bit values;
                    // a 12-face box gives 36 indices.
                    short[] tmpIndice = dataStream.ReadRange<short>(meshArrow.FaceCount * 3);
                    meshArrow.UnlockIndexBuffer();


                    meshIndices = new short[tmpIndice.Length];
                    for ( int i = 0; i < tmpIndice.Length; i++ )
                    {
                        meshIndices[i] = tmpIndice[i];
                    }

                    // The device mesh is no longer needed once its vertex and index data live in
                    // the static arrays.
                    meshArrow.Dispose();
                }
                catch
                {
                    // Any failure while building the mesh ends the application, since DrawAxisCone
                    // cannot draw without these arrays.
                    System.Windows.Forms.MessageBox.Show( "Failed to initialize arrow object" );
                    System.Windows.Forms.Application.Exit();
                }
            }
        }

        /// <summary>
        /// Callers pass the new world matrix here after every change so the stored screen points
        /// used for hit-testing stay current.
        /// </summary>
        public override void Update( Matrix mat )
        {
            base.Update( mat );

            // SetPointsInfo reads the matrix field, so it runs after the base update; the product
            // is world * view * projection in row-vector order.
            SetPointsInfo( matrix * graphicWindow.matView * graphicWindow.matProj );
        }

        private CustomVertex.PositionColored[] vertsPane = new CustomVertex.PositionColored[4];
        /// <summary>
        /// Six local-space points per axis; Render draws only elements 0 and 1, from the origin to
        /// three quarters of the axis length.
        /// </summary>
        private Vector3[] xAxisPts = new Vector3[6];
        private Vector3[] yAxisPts = new Vector3[6];
        private Vector3[] zAxisPts = new Vector3[6];
        /// <summary>
        /// Holds three Vector3[10] arrays in x, y, z order, rebuilt by each SetPointsInfo;
        /// FindSelectedAxes skips hit-testing while it is empty.
        /// </summary>
        private ArrayList arXYZDirectionPts = new ArrayList();

        /// <summary>
        /// Unit screen directions of each axis, with Y flipped so they match window coordinates
        /// where Y grows downward.
        /// </summary>
        Vector2 xAxisScreenDir;
        Vector2 yAxisScreenDir;
        Vector2 zAxisScreenDir;

        /// <summary>
        /// Any selectedAxisIndex1 value other than 0 or 1, including -1, falls through to the z
        /// direction.
        /// </summary>
        protected Vector2 SelectedAxisIndex1Dir
        {
            get
            {
                if ( selectedAxisIndex1 == 0 )
                    return xAxisScreenDir;
                else if ( selectedAxisIndex1 == 1 )
                    return yAxisScreenDir;
                else
                    return zAxisScreenDir;
            }
        }

        protected Vector2 SelectedAxisIndex2Dir
        {
            get
            {
                if ( selectedAxisIndex2 == 0 )
                    return xAxisScreenDir;
                else if ( selectedAxisIndex2 == 1 )
                    return yAxisScreenDir;
                else
                    return zAxisScreenDir;
            }
        }

        /// <summary>
        /// Returns the signed world distance that a cursor delta covers along the primary selected
        /// axis, using the same scaling as OnGismoMove.
        /// </summary>
        public float GetMovement( Vector2 cursorMovedVector )
        {
            // A zero delta returns early, which also keeps the divisions by its length below from
            // dividing by zero.
            if ( cursorMovedVector.Length() == 0.0f )
                return 0.0f;

            float eyeToScreenCenterDist = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
            float eyeToWorldPtDist = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance( Vector3.TransformCoordinate( Vector3.Zero, matrix ) );
            float eyeToWorldPtNorm = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector( cursorMovedVector ).Length();

            // World length per pixel of the delta, scaled by the ratio of the gizmo's eye distance
            // to the screen-center distance; e.g. 0.5 world units for a 10-pixel delta, times 20 /
            // 10, gives 0.1 per pixel.
            float expRatio = eyeToWorldPtNorm / ( cursorMovedVector.Length() ) * eyeToWorldPtDist / eyeToScreenCenterDist;
            // An orthographic view has no depth foreshortening, so the eye-distance ratio is
            // dropped.
            if ( graphicWindow.orthographicView )
                expRatio = eyeToWorldPtNorm / ( cursorMovedVector.Length() );

            // Only the part of the delta along the axis's screen direction counts; with ratio 0.1,
            // delta (10, 0) and direction (1, 0) this returns 1.0.
            return expRatio * Vector2.Dot( SelectedAxisIndex1Dir, cursorMovedVector );
        }


        /// <summary>
        /// Converts a cursor delta into a world translation along the selected axis or plane, moves
        /// the gizmo by it and returns the vector so the caller can move the target object by the
        /// same amount.
        /// </summary>
        public Vector3 OnGismoMove( Vector2 cursorMovedVector )
        {
            if ( cursorMovedVector.Length() == 0.0f )
                return Vector3.Zero;

            Vector3 moveVec;

            float eyeToScreenCenterDist = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
            float eyeToWorldPtDist = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance( Vector3.TransformCoordinate( Vector3.Zero, matrix ) );
            float eyeToWorldPtNorm = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector( cursorMovedVector ).Length();

            float expRatio = eyeToWorldPtNorm / ( cursorMovedVector.Length() ) * eyeToWorldPtDist / eyeToScreenCenterDist;
            if ( graphicWindow.orthographicView )
                expRatio = eyeToWorldPtNorm / ( cursorMovedVector.Length() );

            float magIndex1;
            Vector3 dirIndex1;
            // Both indices set means a plane was picked; FindIfTwoAxisSelected only produces the
            // pairs (0,1), (1,2) and (2,0) tested below.
            if ( selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1 )
            {
                magIndex1 = expRatio * Vector2.Dot( SelectedAxisIndex1Dir, cursorMovedVector );
                dirIndex1 = Vector3.Zero;

                float magIndex2 = expRatio * Vector2.Dot( SelectedAxisIndex2Dir, cursorMovedVector );
                Vector3 dirIndex2 = Vector3.Zero;

                // Rows 1 to 3 of moveMatrix are the gizmo's local X, Y and Z axes in world space
                // under the row-vector convention.
                if ( selectedAxisIndex1 == 0 && selectedAxisIndex2 == 1 ) // use x, then y
                {
                    dirIndex1 = new Vector3( moveMatrix.M11, moveMatrix.M12, moveMatrix.M13 );
                    dirIndex2 = new Vector3( moveMatrix.M21, moveMatrix.M22, moveMatrix.M23 );
                }
                else if ( selectedAxisIndex1 == 1 && selectedAxisIndex2 == 2 ) // use y, then z
                {
                    dirIndex1 = new Vector3( moveMatrix.M21, moveMatrix.M22, moveMatrix.M23 );
                    dirIndex2 = new Vector3( moveMatrix.M31, moveMatrix.M32, moveMatrix.M33 );
                }
                else if ( selectedAxisIndex1 == 2 && selectedAxisIndex2 == 0 ) // use z, then x
                {
                    dirIndex1 = new Vector3( moveMatrix.M31, moveMatrix.M32, moveMatrix.M33 );
                    dirIndex2 = new Vector3( moveMatrix.M11, moveMatrix.M12, moveMatrix.M13 );
                }

                // Normalizing removes any scale in moveMatrix, so the distance moved depends only
                // on magIndex1 and magIndex2.
                dirIndex1.Normalize();
                dirIndex2.Normalize();
                moveVec = magIndex1 * dirIndex1 + magIndex2 * dirIndex2;
            }
            else
            {
                // Single-axis drag: the delta is projected onto that axis's screen direction and
                // applied along its world direction.
                magIndex1 = expRatio * Vector2.Dot( SelectedAxisIndex1Dir, cursorMovedVector );
                dirIndex1 = Vector3.Zero;
                if ( selectedAxisIndex1 == 0 )
                    dirIndex1 = new Vector3( moveMatrix.M11, moveMatrix.M12, moveMatrix.M13 );
                else if ( selectedAxisIndex1 == 1 )
                    dirIndex1 = new Vector3( moveMatrix.M21, moveMatrix.M22, moveMatrix.M23 );
                else if ( selectedAxisIndex1 == 2 )
                    dirIndex1 = new Vector3( moveMatrix.M31, moveMatrix.M32, moveMatrix.M33 );

                dirIndex1.Normalize();
                moveVec = magIndex1 * dirIndex1;
            }

            // Post-multiplying applies the translation in world space, after the gizmo's existing
            // rotation and scale.
            matrix = matrix * Matrix.Translation( moveVec );
            // Keeping moveMatrix equal to the moved matrix makes the next drag step take its axis
            // directions from the current pose.
            moveMatrix = matrix;
            // Recomputes the screen points and directions so the next cursor delta is measured
            // against the moved gizmo.
            Update( matrix );

            return moveVec;
        }

        /// <summary>
        /// Same computation as OnGismoMove, except that magnitudes use the selectedAxisIndex1Dir
        /// and selectedAxisIndex2Dir fields captured during hit-testing and moveMatrix is left
        /// unchanged.
        /// </summary>
        public Vector3 OnGismoMove_old( Vector2 cursorMovedVector )
        {
            if ( cursorMovedVector.Length() == 0.0f )
                return Vector3.Zero;

            Vector3 moveVec;

            float eyeToScreenCenterDist = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
            float eyeToWorldPtDist = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance( Vector3.TransformCoordinate( Vector3.Zero, matrix ) );
            float eyeToWorldPtNorm = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector( cursorMovedVector ).Length();

            float expRatio = eyeToWorldPtNorm / ( cursorMovedVector.Length() ) * eyeToWorldPtDist / eyeToScreenCenterDist;
            if ( graphicWindow.orthographicView )
                expRatio = eyeToWorldPtNorm / ( cursorMovedVector.Length() );

            float magIndex1;
            Vector3 dirIndex1;
            if ( selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1 )
            {
                // These directions were fixed when FindSelectedAxes ran, so they do not follow the
                // gizmo's screen orientation as it moves during the drag.
                magIndex1 = expRatio * Vector2.Dot( selectedAxisIndex1Dir, cursorMovedVector );
                dirIndex1 = Vector3.Zero;

                float magIndex2 = expRatio * Vector2.Dot( selectedAxisIndex2Dir, cursorMovedVector );
                Vector3 dirIndex2 = Vector3.Zero;

                if ( selectedAxisIndex1 == 0 && selectedAxisIndex2 == 1 ) // use x, then y
                {
                    dirIndex1 = new Vector3( moveMatrix.M11, moveMatrix.M12, moveMatrix.M13 );
                    dirIndex2 = new Vector3( moveMatrix.M21, moveMatrix.M22, moveMatrix.M23 );
                }
                else if ( selectedAxisIndex1 == 1 && selectedAxisIndex2 == 2 ) // use y, then z
                {
                    dirIndex1 = new Vector3( moveMatrix.M21, moveMatrix.M22, moveMatrix.M23 );
                    dirIndex2 = new Vector3( moveMatrix.M31, moveMatrix.M32, moveMatrix.M33 );
                }
                else if ( selectedAxisIndex1 == 2 && selectedAxisIndex2 == 0 ) // use z, then x
                {
                    dirIndex1 = new Vector3( moveMatrix.M31, moveMatrix.M32, moveMatrix.M33 );
                    dirIndex2 = new Vector3( moveMatrix.M11, moveMatrix.M12, moveMatrix.M13 );
                }

                dirIndex1.Normalize();
                dirIndex2.Normalize();
                moveVec = magIndex1 * dirIndex1 + magIndex2 * dirIndex2;
            }
            else
            {
                magIndex1 = expRatio * Vector2.Dot( selectedAxisIndex1Dir, cursorMovedVector );
                dirIndex1 = Vector3.Zero;
                if ( selectedAxisIndex1 == 0 )
                    dirIndex1 = new Vector3( moveMatrix.M11, moveMatrix.M12, moveMatrix.M13 );
                else if ( selectedAxisIndex1 == 1 )
                    dirIndex1 = new Vector3( moveMatrix.M21, moveMatrix.M22, moveMatrix.M23 );
                else if ( selectedAxisIndex1 == 2 )
                    dirIndex1 = new Vector3( moveMatrix.M31, moveMatrix.M32, moveMatrix.M33 );

                dirIndex1.Normalize();
                moveVec = magIndex1 * dirIndex1;
            }

            matrix = matrix * Matrix.Translation( moveVec );
            Update( matrix );

            return moveVec;
        }

        /// <summary>
        /// Builds, for each axis, ten local points scaled from the gizmo's world half size,
        /// projects them into pixel offsets from the projected origin and derives each axis's unit
        /// screen direction.
        /// </summary>
        private void SetPointsInfo( Matrix matWVP )
        {
            float length3D = GetGismoWroldSpaceHalfSize();

            arXYZDirectionPts.Clear();

            #region Points
            Vector3 origin;

            origin = Vector3.Zero;
            origin = Vector3.TransformCoordinate( origin, matWVP );

            // e.g. a half size of 2 gives newScrLength 1, a head scale of 0.25 and a length field
            // of 1.
            float newScrLength = length3D / 2;
            this.scale = newScrLength / 4.0f;

            length = newScrLength;

            // Point layout per axis: 0 origin, 1 at 3/8 of the length, 2 the tip, 3 to 6 four
            // points at 3/4 offset by 1/16 around the axis, 7 and 8 plane corners at 3/8 shared
            // with a neighboring axis, 9 a point at 1/8.
            for ( int axisIndex = 0; axisIndex < 3; axisIndex++ )
            {
                // A new array is made per axis because arXYZDirectionPts keeps a reference to it.
                Vector3[] newPts = new Vector3[10];
                newPts[0] = Vector3.Zero;
                if ( axisIndex == 0 )
                {
                    newPts[1] = new Vector3( newScrLength * 3 / 8, 0, 0 );
                    newPts[2] = new Vector3( newScrLength, 0, 0 );
                    newPts[3] = new Vector3( newScrLength * 3 / 4, newScrLength / 16, 0 );
                    newPts[4] = new Vector3( newScrLength * 3 / 4, -newScrLength / 16, 0 );
                    newPts[5] = new Vector3( newScrLength * 3 / 4, 0, newScrLength / 16 );
                    newPts[6] = new Vector3( newScrLength * 3 / 4, 0, -newScrLength / 16 );
                    newPts[7] = new Vector3( newScrLength * 3 / 8, newScrLength * 3 / 8, 0 );
                    newPts[8] = new Vector3( newScrLength * 3 / 8, 0, newScrLength * 3 / 8 );
                    newPts[9] = new Vector3( newScrLength / 8, newScrLength / 8, 0 );

                    xAxisPts[0] = Vector3.Zero;
                    xAxisPts[1] = new Vector3( newScrLength * 3 / 4, 0, 0 );
                    xAxisPts[2] = new Vector3( newScrLength * 3 / 8, 0, 0 );
                    xAxisPts[3] = new Vector3( newScrLength * 3 / 8, newScrLength * 3 / 8, 0 );
                    xAxisPts[4] = new Vector3( newScrLength * 3 / 8, 0, 0 );
                    xAxisPts[5] = new Vector3( newScrLength * 3 / 8, 0, newScrLength * 3 / 8 );

                    // Mirrors every point's Z before projection, so the z axis is laid out along
                    // negative local Z, matching the y rotation used for its head in
                    // RenderAxisHead.
                    for ( int j = 0; j < newPts.Length; j++ )
                        newPts[j].Z = -newPts[j].Z;

                    for ( int j = 0; j < zAxisPts.Length; j++ )
                        xAxisPts[j].Z = -xAxisPts[j].Z;
                }
                else if ( axisIndex == 1 )
                {
                    newPts[1] = new Vector3( 0, newScrLength * 3 / 8, 0 );
                    newPts[2] = new Vector3( 0, newScrLength, 0 );
                    newPts[3] = new Vector3( newScrLength / 16, newScrLength * 3 / 4, 0 );
                    newPts[4] = new Vector3( -newScrLength / 16, newScrLength * 3 / 4, 0 );
                    newPts[5] = new Vector3( 0, newScrLength * 3 / 4, newScrLength / 16 );
                    newPts[6] = new Vector3( 0, newScrLength * 3 / 4, -newScrLength / 16 );
                    newPts[7] = new Vector3( 0, newScrLength * 3 / 8, newScrLength * 3 / 8 );
                    newPts[8] = new Vector3( newScrLength * 3 / 8, newScrLength * 3 / 8, 0 );
                    newPts[9] = new Vector3( 0, newScrLength / 8, newScrLength / 8 );

                    yAxisPts[0] = Vector3.Zero;
                    yAxisPts[1] = new Vector3( 0, newScrLength * 3 / 4, 0 );
                    yAxisPts[2] = new Vector3( 0, newScrLength * 3 / 8, 0 );
                    yAxisPts[3] = new Vector3( 0, newScrLength * 3 / 8, newScrLength * 3 / 8 );
                    yAxisPts[4] = new Vector3( 0, newScrLength * 3 / 8, 0 );
                    yAxisPts[5] = new Vector3( newScrLength * 3 / 8, newScrLength * 3 / 8, 0 );

                    for ( int j = 0; j < newPts.Length; j++ )
                        newPts[j].Z = -newPts[j].Z;

                    for ( int j = 0; j < zAxisPts.Length; j++ )
                        yAxisPts[j].Z = -yAxisPts[j].Z;
                }
                else if ( axisIndex == 2 )
                {
                    newPts[1] = new Vector3( 0, 0, newScrLength * 3 / 8 );
                    newPts[2] = new Vector3( 0, 0, newScrLength );
                    newPts[3] = new Vector3( newScrLength / 16, 0, newScrLength * 3 / 4 );
                    newPts[4] = new Vector3( -newScrLength / 16, 0, newScrLength * 3 / 4 );
                    newPts[5] = new Vector3( 0, newScrLength / 16, newScrLength * 3 / 4 );
                    newPts[6] = new Vector3( 0, -newScrLength / 16, newScrLength * 3 / 4 );
                    newPts[7] = new Vector3( newScrLength * 3 / 8, 0, newScrLength * 3 / 8 );
                    newPts[8] = new Vector3( 0, newScrLength * 3 / 8, newScrLength * 3 / 8 );
                    newPts[9] = new Vector3( newScrLength / 8, 0, newScrLength / 8 );

                    zAxisPts[0] = Vector3.Zero;
                    zAxisPts[1] = new Vector3( 0, 0, newScrLength * 3 / 4 );
                    zAxisPts[2] = new Vector3( 0, 0, newScrLength * 3 / 8 );
                    zAxisPts[3] = new Vector3( newScrLength * 3 / 8, 0, newScrLength * 3 / 8 );
                    zAxisPts[4] = new Vector3( 0, 0, newScrLength * 3 / 8 );
                    zAxisPts[5] = new Vector3( 0, newScrLength * 3 / 8, newScrLength * 3 / 8 );

                    for ( int j = 0; j < newPts.Length; j++ )
                        newPts[j].Z = -newPts[j].Z;

                    for ( int j = 0; j < zAxisPts.Length; j++ )
                        zAxisPts[j].Z = -zAxisPts[j].Z;
                }

                // TransformCoordinate divides by w, giving normalized device coordinates in the
                // range -1 to 1.
                for ( int j = 0; j < newPts.Length; j++ )
                {
                    newPts[j] = Vector3.TransformCoordinate( newPts[j], matWVP );
                    // Subtracting the projected origin makes every point an offset from the
                    // gizmo's screen center.
                    newPts[j] = newPts[j] - origin;
                    // Half the back-buffer size turns the NDC offset into pixels; with an 800 by
                    // 600 buffer, an offset of (0.1, 0.05) becomes (40, 15), Y still pointing up.
                    newPts[j] = new Vector3( newPts[j].X * ( BackBufferWidth / 2f ), newPts[j].Y * ( BackBufferHeight / 2f ), newPts[j].Z );
                }

                arXYZDirectionPts.Add( newPts );

                // Point 1 gives the axis direction; negating Y turns the up-positive offset into
                // window orientation, so (40, 15) becomes (40, -15) before normalizing.
                Vector2 diff2 = new Vector2( newPts[1].X, -newPts[1].Y );
                diff2.Normalize();
                if ( axisIndex == 0 )
                    xAxisScreenDir = diff2;
                else if ( axisIndex == 1 )
                    yAxisScreenDir = diff2;
                else if ( axisIndex == 2 )
                    zAxisScreenDir = diff2;
            }
            #endregion
        }

        /// <summary>
        /// Tests the three plane quads, each spanned by the origin, the 3/8 point on one axis,
        /// their shared corner point 7 and the 3/8 point on the next axis, and keeps the pair whose
        /// quad center lies nearest the cursor.
        /// </summary>
        private void FindIfTwoAxisSelected( Vector2 cursorPt, Vector3[] pts0, Vector3[] pts1, Vector3[] pts2 )
        {
            Vector3 vecNormal;
            Vector2 p1, p2, p3, p4;
            Vector2 vec1, vec2;
            // Equals bitmapSize / 16, e.g. 8 for a 128-pixel bitmap; an edge shorter than this, as
            // when an axis faces the viewer, cannot be picked.
            float minDist = bitmapSize * 3f / 16f / 3f;

            float minLength = float.MaxValue;

            vecNormal = pts2[1];
            vecNormal.Normalize();
            vecNormal.Z = 0;

            // The xy quad: origin, x point 1, x corner 7 at (3/8, 3/8, 0) and y point 1.
            p1 = Vector2.Zero;
            p2 = new Vector2( pts0[1].X, pts0[1].Y );
            p3 = new Vector2( pts0[7].X, pts0[7].Y );
            p4 = new Vector2( pts1[1].X, pts1[1].Y );

            vec1 = p2 - p1;
            vec2 = p4 - p1;

            // Rejects the quad when its two edge vectors lie on one screen line, since no area can
            // be picked then; the test uses the 2D cross product of the two edge vectors.
            if ( vec1.X * vec2.Y - vec1.Y * vec2.X != 0 )
            {
                // judge if the "screenPt" is in it
                if ( My3DUtil.IsIregularSquareContainsPoint( cursorPt, p1, p2, p3, p4 ) )
                {
                    if ( vec1.Length() > minDist
                        && vec2.Length() > minDist )
                    {
                        // Distance from the cursor to the quad's vertex average; a later quad
                        // replaces an earlier one only if it is strictly closer.
                        Vector2 project = cursorPt - ( p1 + p2 + p3 + p4 ) * 0.25f;
                        if ( project.Length() < minLength )
                        {
                            selectedAxisIndex1 = 0;
                            selectedAxisIndex2 = 1;

                            vec1.Normalize();
                            vec2.Normalize();
                            // The stored drag directions flip Y back to window orientation, as in
                            // SetPointsInfo.
                            selectedAxisIndex1Dir = new Vector2( vec1.X, -vec1.Y );
                            selectedAxisIndex2Dir = new Vector2( vec2.X, -vec2.Y );

                            minLength = project.Length();
                        }
                    }
                }
            }

            // The yz quad uses the y corner 7 at (0, 3/8, 3/8); the zx quad after it uses the z
            // corner 7 at (3/8, 0, 3/8).
            vecNormal = pts0[1];
            vecNormal.Normalize();
            vecNormal.Z = 0;

            p1 = Vector2.Zero;
            p2 = new Vector2( pts1[1].X, pts1[1].Y );
            p3 = new Vector2( pts1[7].X, pts1[7].Y );
            p4 = new Vector2( pts2[1].X, pts2[1].Y );

            vec1 = p2 - p1;
            vec2 = p4 - p1;

            if ( vec1.X * vec2.Y - vec1.Y * vec2.X != 0 )
            {
                // judge if the "screenPt" is in it
                if ( My3DUtil.IsIregularSquareContainsPoint( cursorPt, p1, p2, p3, p4 ) )
                {
                    if ( vec1.Length() > minDist
                        && vec2.Length() > minDist )
                    {
                        Vector2 project = cursorPt - ( p1 + p2 + p3 + p4 ) * 0.25f;
                        if ( project.Length() < minLength )
                        {
                            selectedAxisIndex1 = 1;
                            selectedAxisIndex2 = 2; 

                            vec1.Normalize();
                            vec2.Normalize();
                            selectedAxisIndex1Dir = new Vector2( vec1.X, -vec1.Y );
                            selectedAxisIndex2Dir = new Vector2( vec2.X, -vec2.Y );

                            minLength = project.Length();
                        }
                    }
                }
            }

            vecNormal = pts1[1];
            vecNormal.Normalize();
            vecNormal.Z = 0;

            p1 = Vector2.Zero;
            p2 = new Vector2( pts2[1].X, pts2[1].Y );
            p3 = new Vector2( pts2[7].X, pts2[7].Y );
            p4 = new Vector2( pts0[1].X, pts0[1].Y );

            vec1 = p2 - p1;
            vec2 = p4 - p1;

            if ( vec1.X * vec2.Y - vec1.Y * vec2.X != 0 )
            {
                // judge if the "screenPt" is in it
                if ( My3DUtil.IsIregularSquareContainsPoint( cursorPt, p1, p2, p3, p4 ) )
                {
                    if ( vec1.Length() > minDist
                        && vec2.Length() > minDist )
                    {
                        Vector2 project = cursorPt - ( p1 + p2 + p3 + p4 ) * 0.25f;
                        if ( project.Length() < minLength )
                        {
                            selectedAxisIndex1 = 2;
                            selectedAxisIndex2 = 0;

                            vec1.Normalize();
                            vec2.Normalize();
                            selectedAxisIndex1Dir = new Vector2( vec1.X, -vec1.Y );
                            selectedAxisIndex2Dir = new Vector2( vec2.X, -vec2.Y );

                            minLength = project.Length();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the first of x, y, z whose arm passes near the cursor and returns at once, so x
        /// wins over y and y over z when arms overlap; axisIndex restricts the test to one axis or
        /// allows all with -1.
        /// </summary>
        private void FindIfSingleAxisSelected( Vector2 cursorPt, Vector3[] pts0, Vector3[] pts1, Vector3[] pts2, int axisIndex )
        {
            // Arms whose 3/8 point lies within bitmapSize / 16 of the center are too foreshortened
            // to pick.
            float minDist = bitmapSize * 3f / 16f / 3f;

            // This local length is the cursor's distance from the gizmo center, not the length
            // field set by SetPointsInfo.
            float length = cursorPt.Length();
            Vector2 diff = new Vector2( pts0[1].X, pts0[1].Y );
            float startLength = diff.Length();
            float endLength = new Vector2( pts0[2].X, pts0[2].Y ).Length();
            diff.Normalize();
            // Projection of the cursor onto the arm's unit screen direction; zero or negative
            // means the cursor is on the opposite side.
            float lengthAlongXAxis = Vector2.Dot( cursorPt, diff );
            // Perpendicular distance from the cursor to the arm's line, by Pythagoras from the
            // radial and projected lengths.
            float vertLength = (float)System.Math.Sqrt( length * length - lengthAlongXAxis * lengthAlongXAxis );


            if ( axisIndex == -1 || axisIndex == 0 )
            {
                if ( lengthAlongXAxis > 0 )
                {
                    // The perpendicular tolerance is the larger of ManipulatorTolerance and one
                    // pixel.
                    if ( vertLength < BaseGismo.ManipulatorTolerance || vertLength < 1.0f )
                    {
                        // The radial distance must fall between the 3/8 point and the tip; e.g.
                        // with start 30, end 80 and cursor (50, 0.5) on arm (1, 0), projection 50,
                        // offset 0.5 and radius just over 50 all pass.
                        if ( length > startLength && length < endLength && startLength > minDist )
                        {
                            selectedAxisIndex1 = 0;
                            selectedAxisIndex1Dir = new Vector2( diff.X, -diff.Y );
                            return;
                        }
                    }
                }
            }

            // When axisIndex is 1 the z axis is not tested, because the inner check below needs -1
            // or 2. When axisIndex is 2 the y axis is skipped and only the z axis is tested.
            if ( axisIndex == -1 || axisIndex == 1 || axisIndex == 2 )
            {
                diff = new Vector2( pts1[1].X, pts1[1].Y );
                startLength = diff.Length();
                endLength = new Vector2( pts1[2].X, pts1[2].Y ).Length(); ;
                diff.Normalize();
                lengthAlongXAxis = Vector2.Dot( cursorPt, diff );
                vertLength = (float)System.Math.Sqrt( length * length - lengthAlongXAxis * lengthAlongXAxis );

                if ( ( axisIndex == -1 || axisIndex == 1 ) && lengthAlongXAxis > 0 )
                {
                    if ( vertLength < BaseGismo.ManipulatorTolerance || vertLength < 1.0f )
                    {
                        if ( length > startLength && length < endLength && startLength > minDist )
                        {
                            selectedAxisIndex1 = 1;
                            selectedAxisIndex1Dir = new Vector2( diff.X, -diff.Y );
                            return;
                        }
                    }
                }

                if ( axisIndex == -1 || axisIndex == 2 )
                {
                    diff = new Vector2( pts2[1].X, pts2[1].Y );
                    startLength = diff.Length();
                    endLength = new Vector2( pts2[2].X, pts2[2].Y ).Length(); ;
                    diff.Normalize();
                    lengthAlongXAxis = Vector2.Dot( cursorPt, diff );
                    vertLength = (float)System.Math.Sqrt( length * length - lengthAlongXAxis * lengthAlongXAxis );

                    if ( lengthAlongXAxis > 0 )
                    {
                        if ( vertLength < BaseGismo.ManipulatorTolerance || vertLength < 1.0f )
                        {
                            if ( length > startLength && length < endLength && startLength > minDist )
                            {
                                selectedAxisIndex1 = 2;
                                selectedAxisIndex1Dir = new Vector2( diff.X, -diff.Y );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hit test with every axis and plane allowed.
        /// </summary>
        public override void FindSelectedAxes( int screenX, int screenY )
        {
            FindSelectedAxes( screenX, screenY, -1 );
        }

        /// <summary>
        /// Clears the selection, then fills it from a hit on a plane or an axis; with axisIndex
        /// other than -1 planes are skipped and only that axis is tested.
        /// </summary>
        public void FindSelectedAxes( int screenX, int screenY, int axisIndex )
        {
            selectedAxisIndex1 = -1;
            selectedAxisIndex2 = -1;

            if ( !displayOnly )
            {
                // A square of side bitmapSize + 20 around the rounded screen center; e.g.
                // bitmapSize 100 at center (200.4, 150.6) gives corner (140, 91) and side 120.
                System.Drawing.Point loc = new System.Drawing.Point( (int)( screenCenterPos.X + 0.5f ) - ( bitmapSize / 2 ) - 10, (int)( screenCenterPos.Y + 0.5f ) - ( bitmapSize / 2 ) - 10 );
                System.Drawing.Size size = new System.Drawing.Size( bitmapSize + 20, bitmapSize + 20 );
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle( loc, size );

                if ( !rect.Contains( screenX, screenY ) )
                    return;

                if ( arXYZDirectionPts.Count > 0 )
                {
                    // Cursor offset from the gizmo's screen center, in window pixels.
                    Vector2 cursorPt = new Vector2( screenX - screenCenterPos.X, screenY - screenCenterPos.Y );

                    // e.g. bitmapSize 128 and gismoScreenSize 64 give a ratio of 2, so a cursor 10
                    // right and 5 down becomes (20, -10).
                    float scrToBitmapRatio = (float)( bitmapSize ) / (float)( gismoScreenSize );

                    cursorPt.X *= scrToBitmapRatio;
                    // Negating Y gives the up-positive orientation in which the stored points are
                    // kept.
                    cursorPt.Y *= -scrToBitmapRatio;

                    Vector3[] pts0 = (Vector3[])arXYZDirectionPts[0];
                    Vector3[] pts1 = (Vector3[])arXYZDirectionPts[1];
                    Vector3[] pts2 = (Vector3[])arXYZDirectionPts[2];

                    // Planes are tested first, so a cursor inside a plane quad selects two axes
                    // even when it also lies near an arm.
                    if ( axisIndex == -1 )
                        FindIfTwoAxisSelected( cursorPt, pts0, pts1, pts2 );

                    // Falls back to single axes only when no plane was chosen.
                    if ( selectedAxisIndex1 == -1 )
                        FindIfSingleAxisSelected( cursorPt, pts0, pts1, pts2, axisIndex );
                }
            }
        }

        /// <summary>
        /// Draws the box mesh three times, each placed along one axis in the gizmo's frame with
        /// that axis's material.
        /// </summary>
        void RenderAxisHead()
        {
            // Clearing depth makes the heads draw over scene geometry already rendered.
            graphicWindow.ClearZBuffer();
            // The current fill mode is kept so it can be restored after the heads are forced
            // solid.
            FillMode nFillMode = (SlimDX.Direct3D9.FillMode)device.GetRenderState( RenderState.FillMode );
            device.SetRenderState( RenderState.FillMode, FillMode.Solid );
            device.SetTexture( 0, null );
            // Vertex format must match the PositionNormal data passed to
            // DrawIndexedUserPrimitives.
            graphicWindow.device.VertexFormat = CustomVertex.PositionNormal.Format;

            // Scale is length / 4 and the box is 0.9 long, so with length 4 the head is centered
            // at 1.3 and spans 0.85 to 1.75, while the axis line reaches 3.
            device.SetTransform( TransformState.World,
                Matrix.Scaling( scale, scale, scale ) * Matrix.Translation( 0.325f * length, 0, 0 )
                * matrix );

            device.Material = xAxisMaterial;
            DrawAxisCone();

            // RotationZ by a quarter turn carries the box's +X direction to +Y.
            device.SetTransform( TransformState.World,
                Matrix.Scaling( scale, scale, scale ) * Matrix.Translation( 0.325f * length, 0, 0 )
                * Matrix.RotationZ( (float)Math.PI / 2 )
                * matrix );
            device.Material = yAxisMaterial;
            DrawAxisCone();

            // RotationY by a quarter turn carries +X to -Z in row-vector form, matching the
            // mirrored Z in SetPointsInfo.
            device.SetTransform( TransformState.World,
                Matrix.Scaling( scale, scale, scale ) * Matrix.Translation( 0.325f * length, 0, 0 )
                * Matrix.RotationY( (float)Math.PI / 2 )
                * matrix );
            device.Material = zAxisMaterial;
            DrawAxisCone();

            device.SetRenderState( RenderState.FillMode, nFillMode );
        }

        /// <summary>
        /// Draws straight from the static arrays, so it needs InitializeDeviceObjects to have
        /// filled them; the triangle count is the index count divided by three.
        /// </summary>
        private void DrawAxisCone()
        {
            graphicWindow.device.DrawIndexedUserPrimitives<short, CustomVertex.PositionNormal>( PrimitiveType.TriangleList, 0, meshVerts.Length, meshIndices.Length / 3,
                meshIndices, Format.Index16, meshVerts, CustomVertex.PositionNormal.Size );
        }

        /// <summary>
        /// Render states are saved before and restored after everything here, so the lighting and
        /// fill changes do not leak to later drawing.
        /// </summary>
        public override void Render()
        {
            graphicWindow.SaveRenderStates();
            // Lighting is turned on because the heads are shaded through their materials and
            // vertex normals.
            device.SetRenderState( RenderState.Lighting, true );

            base.Render();

            RenderAxisHead();

            line.Begin();

            Vector3[] firstLines = xAxisPts;
            Vector3[] secondLines = yAxisPts;
            Vector3[] thirdLines = zAxisPts;

            // Each axis line uses only the origin and the 3/4 point from SetPointsInfo.
            firstLines = new Vector3[2];
            firstLines[0] = xAxisPts[0];
            firstLines[1] = xAxisPts[1];

            secondLines = new Vector3[2];
            secondLines[0] = yAxisPts[0];
            secondLines[1] = yAxisPts[1];

            thirdLines = new Vector3[2];
            thirdLines[0] = zAxisPts[0];
            thirdLines[1] = zAxisPts[1];

            // Same world * view * projection product as in Update, so the lines line up with the
            // projected hit-test points.
            Matrix transformedMatrix = matrix * graphicWindow.matView * graphicWindow.matProj;

            line.DrawTransformed( firstLines, transformedMatrix, new Color4( xAxisColor ) );
            line.DrawTransformed( secondLines, transformedMatrix, new Color4( yAxisColor ) );
            line.DrawTransformed( thirdLines, transformedMatrix, new Color4( zAxisColor ) );
            line.End();

            graphicWindow.RestoreRenderStates();
        }

        public override void Dispose()
        {
        }
    }
}
