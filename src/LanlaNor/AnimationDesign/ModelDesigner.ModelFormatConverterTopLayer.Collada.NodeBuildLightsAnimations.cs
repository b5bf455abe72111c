/*
 * Turns one parsed scene node's geometry into an editable component, and reads light and animation
 * elements from a COLLADA-style XML stream. BuildComponent merges the meshes of the node's
 * controller and geometry instances into one point and face list and builds a component from it.
 * It then rebuilds per-vertex smooth groups from normals and attaching groups from texture
 * coordinates, and sets per-polygon materials and polygon groups. It leaves vertexMappings behind
 * for BuildSkinning, so skinning must come after it. SearchNode and the save and restore methods
 * walk the node tree recursively. Each reader class's Read starts on its own start tag, passes
 * known children to child readers, skips the rest and returns on its matching end tag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using SlimDX;
using SlimDX.Direct3D9;
using Device = SlimDX.Direct3D9.Device;
using DXPOOL = SlimDX.Direct3D9.Pool;
using D3DLOCK = SlimDX.Direct3D9.LockFlags;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for ModelDesigner.
	/// </summary>
	public partial class ModelDesigner : IVertexSelector
	{
        public partial class ModelFormatConverterTopLayer
        {
            private partial class Collada
            {
                private partial class Node
                {
                    #region Collada.Node

                    /// <summary>
                    /// Does nothing unless the node has at least one controller or geometry
                    /// instance. The result is added to characterHolder.components and tied to
                    /// frame. symbol_skinMaterial_table maps a face's material symbol to a
                    /// SkinMaterial, and model supplies the polygon groups that faces refer to by
                    /// index.
                    /// </summary>
                    public void BuildComponent( BaseGraphicWindow graphicWindow, Collada.Model model, 
                                                BaseCharacterHolder characterHolder, FrameDerived frame, 
                                                Collada colladaObj, Hashtable symbol_skinMaterial_table )
                    {
                        if ( ar_instance_controller.Count > 0 || ar_instance_geometry.Count > 0 )
                        {
                            // component stays null when no mesh passes the checks below, and then
                            // the dangling-vertex cleanup at the end is skipped as well.
                            Component component = null;
                            // Each accepted instance overwrites name, using the geometry name or
                            // the id when the name is null or empty. The component therefore takes
                            // the name of the last instance seen, even one whose mesh is then
                            // rejected for having no points or faces.
                            string name = null;

                            // Only meshes with at least one point and one face are collected,
                            // controller meshes first and then plain geometry meshes. This order
                            // fixes the point and face offsets that every later loop relies on.
                            ArrayList ar_mesh = new ArrayList();
                            foreach ( Instance_controller ic in ar_instance_controller )
                            {
                                // A controller counts only through its skin's geometry mesh; an
                                // instance missing any link in that chain is ignored entirely.
                                if ( ic.controller != null && ic.controller.skin != null && ic.controller.skin.geometry != null && ic.controller.skin.geometry.mesh != null )
                                {
                                    name = ic.controller.skin.geometry.name;
                                    name = ic.controller.skin.geometry.name;
                                    if ( name == null || name == String.Empty )
                                        name = ic.controller.skin.geometry.id;
                                    if ( ic.controller.skin.geometry.mesh.vPoints != null && ic.controller.skin.geometry.mesh.vPoints.Length > 0 && ic.controller.skin.geometry.mesh.arFaceIndices != null && ic.controller.skin.geometry.mesh.arFaceIndices.Count > 0 )
                                        ar_mesh.Add( ic.controller.skin.geometry.mesh );
                                }
                            }
                            foreach ( Instance_geometry ig in ar_instance_geometry )
                            {
                                if ( ig.geometry != null && ig.geometry.mesh != null )
                                {
                                    name = ig.geometry.name;
                                    if ( name == null || name == String.Empty )
                                        name = ig.geometry.id;
                                    if ( ig.geometry.mesh.vPoints != null && ig.geometry.mesh.vPoints.Length > 0 && ig.geometry.mesh.arFaceIndices != null && ig.geometry.mesh.arFaceIndices.Count > 0 )
                                        ar_mesh.Add( ig.geometry.mesh );
                                }
                            }

                            // With no usable mesh nothing is built: no mesh container is created,
                            // no component is added, and frame is left as it was.
                            if ( ar_mesh.Count > 0 )
                            {
                                // All meshes are concatenated. Each mesh's face indices are
                                // shifted by polyBias, the number of points in the meshes before
                                // it. Example: if the first mesh has 4 points, a face [0,1,2] of
                                // the second mesh becomes [4,5,6]. New index arrays are built, so
                                // the meshes' own face indices are not changed.
                                ArrayList ar_vertexPoints = new ArrayList();
                                ArrayList ar_componentPolygons = new ArrayList();
                                int polyBias = 0;
                                foreach ( Mesh mesh in ar_mesh )
                                {
                                    foreach ( Vector3 v in mesh.vPoints )
                                        ar_vertexPoints.Add( v );
                                    foreach ( int[] ori in mesh.arFaceIndices )
                                    {
                                        int[] cpi = new int[ori.Length];
                                        for ( int i = 0; i < ori.Length; i++ )
                                            cpi[i] = ori[i] + polyBias;
                                        ar_componentPolygons.Add( cpi );
                                    }
                                    polyBias += mesh.vPoints.Length;
                                }

                                // The merged points are copied into a typed array for the
                                // construction call, and the temporary list is cleared.
                                Vector3[] componentVertexPoints = new Vector3[ar_vertexPoints.Count];
                                for ( int i = 0; i < componentVertexPoints.Length; i++ )
                                    componentVertexPoints[i] = (Vector3)(ar_vertexPoints[i]);
                                ar_vertexPoints.Clear();

                                // The frame gets a fresh non-skinned mesh container, and the
                                // component is registered and linked to the frame before its
                                // geometry is built. characterHolder must be a CharacterHolder at
                                // run time, or the cast throws.
                                frame.MeshContainer = BaseCharacterHolder.CreateNewMeshContainer( false, graphicWindow );//not Skinned
                                component = new Component();
                                characterHolder.components.Add( component );
                                component.characterHolder = (CharacterHolder)characterHolder;
                                component.frame = frame;//(!)
                                component.Name = name;

                                // Every merged point is scaled by the converter-wide worldScale.
                                float scale = 1.0f * ModelFormatConverterTopLayer.worldScale;
                                // Builds the component's vertices and polygons from the merged
                                // data. Its two outputs drive everything below. vertexMappings[k]
                                // lists the component vertex indices made from merged point k, and
                                // only the first entry is used here. ar_polyIndices[f] gives the
                                // component polygon for merged face f, and a negative value means
                                // no polygon was made for that face.
                                ModelFormatConverterTopLayer.ConstructComponentGeometryContent_OBJ( component, scale, componentVertexPoints, null, null, ar_componentPolygons, false, out vertexMappings, out int[] ar_polyIndices );
                                
                                // bNormalsModified becomes true when any smooth group is seeded by
                                // a corner that has a normal. normalsNotChecked becomes true when
                                // any group is seeded by a corner without one. Custom normals are
                                // flagged at the end only if the first happens and the second
                                // never does.
                                bool bNormalsModified = false;
                                bool normalsNotChecked = false;
                                // This is the cosine of 0.01 degrees, so a normal joins a group by
                                // direction only when it is almost exactly parallel to the seed
                                // normal.
                                float cosThreshold45Deg = (float)Math.Cos( LanlaNor.Geometry.DegreeToRadian( 0.01f ) );

                                // These are running offsets into vertexMappings and
                                // ar_polyIndices. They advance per mesh in the same order used for
                                // merging, so vCount + i and fCount + j address this mesh's point
                                // i and face j.
                                int vCount = 0;//bias
                                int fCount = 0;//bias
                                foreach ( Mesh mesh in ar_mesh )
                                {
                                    if ( mesh.vPoints != null && mesh.arFaceIndices != null )
                                    {
                                        //transfer and convert vertex geometry info
                                        for ( int i = 0; i < mesh.vPoints.Length; i++ )
                                        {
                                            // A point with no mapped component vertex is skipped.
                                            // Otherwise only the first mapped vertex receives
                                            // groups and color.
                                            ArrayList ar = vertexMappings[vCount + i];
                                            if ( ar != null && ar.Count > 0 )
                                            {
                                                int componentVertexIndex = (int)ar[0];
                                                // vertexIndexInArray on this vertex selects its slot
                                                // in component.ar_VertexGeometryInfos.
                                                Vertex vertex = (Vertex)(component.ar_Vertexs[componentVertexIndex]);

                                                // vertexPoint_polyPoints[i] lists the face corners
                                                // that use point i. Each entry carries its face
                                                // index within the mesh and its normal,
                                                // texture-coordinate and color references.
                                                ArrayList ar_PolyPointInfo = mesh.vertexPoint_polyPoints[i];
                                                ArrayList ar_componentPolys = new ArrayList();
                                                // This table maps each component polygon back to its
                                                // corner, so that grouping can compare normal and
                                                // texture indices. Hashtable.Add throws if the same
                                                // polygon arrives twice for one point.
                                                Hashtable ht_componentPoly_colladaPoly = new Hashtable();

                                                foreach ( PolyPoint pp in ar_PolyPointInfo )
                                                {
                                                    // pp.polyIndex is the face index within this mesh,
                                                    // so fCount shifts it into the merged face
                                                    // numbering. When the result is negative the corner
                                                    // is left out of grouping, but its color is still
                                                    // applied.
                                                    int componentPolyIndex = ar_polyIndices[fCount + pp.polyIndex];
                                                    if ( componentPolyIndex > -1 )
                                                    {
                                                        ar_componentPolys.Add( component.ar_Polys[componentPolyIndex] );
                                                        ht_componentPoly_colladaPoly.Add( component.ar_Polys[componentPolyIndex], pp );
                                                    }

                                                    // Only the red, green and blue parts are passed on.
                                                    // The ref local writes into the array element
                                                    // itself. When several corners of the point carry
                                                    // colors, the last one wins.
                                                    if ( pp.vColor != null )
                                                    {
                                                        ref VertexGeometryInfo gi = ref component.ar_VertexGeometryInfos[vertex.vertexIndexInArray];
                                                        gi.vertexColor = ConvertFloatParamsToColor( new float[] { pp.vColor.v.X, pp.vColor.v.Y, pp.vColor.v.Z } ).ToArgb();
                                                    }
                                                }
                                                // Grouping happens only when at least one corner
                                                // maps to a component polygon. Otherwise the vertex
                                                // keeps its existing smooth and attaching groups
                                                // untouched.
                                                if ( ar_componentPolys.Count > 0 )
                                                {
                                                    // Two working copies are made: the first is drained
                                                    // by smooth grouping and the second by attaching
                                                    // grouping.
                                                    ArrayList ar_tempCpolys = new ArrayList();
                                                    ArrayList ar_tempCpolys2 = new ArrayList();
                                                    foreach ( object o in ar_componentPolys )
                                                    {
                                                        ar_tempCpolys.Add( o );
                                                        ar_tempCpolys2.Add( o );
                                                    }
                                                    // The vertex's previous smooth groups are cleared,
                                                    // so only the groups rebuilt here remain.
                                                    BaseVertex.ClearSmoothGroups( vertex );

                                                    #region smooth groups

                                                    // Each pass seeds a group with the first remaining
                                                    // polygon. It adds each other remaining polygon
                                                    // whose corner uses the same normal source and
                                                    // index. When the seed has a normal, it also adds
                                                    // polygons whose normal is identical to the seed's
                                                    // or passes the dot threshold. Example: corners A
                                                    // and B share normal index 3, C uses index 7 with
                                                    // the same vector, and D points elsewhere; the
                                                    // passes give {A, B, C} and then {D}.
                                                    ArrayList ar_smoothGroups = new ArrayList();
                                                    while ( ar_tempCpolys.Count > 0 )
                                                    {
                                                        Polygon p = (Polygon)ar_tempCpolys[0];
                                                        PolyPoint pp = (PolyPoint)ht_componentPoly_colladaPoly[p];

                                                        VertexSmoothGroup sg = new VertexSmoothGroup();
                                                        Vector3 n1 = Vector3.Zero;
                                                        // sg.normal keeps the raw normal and n1 its
                                                        // normalized form. A seed without a normal leaves n1
                                                        // zero, so only a matching normal source and index
                                                        // can join its group.
                                                        if ( pp.vNormal != null )
                                                        {
                                                            sg.normal = pp.vNormal.v;
                                                            n1 = My3DUtil.NormalizeVector3( pp.vNormal.v );
                                                            bNormalsModified = true;
                                                        }
                                                        else
                                                            normalsNotChecked = true;

                                                        VertexSmoothGroup.AddPoly( ref sg, p );
                                                        ar_tempCpolys.Remove( p );

                                                        ArrayList arTemp = new ArrayList();
                                                        foreach ( Polygon p2 in ar_tempCpolys )
                                                        {
                                                            PolyPoint pp2 = (PolyPoint)( ht_componentPoly_colladaPoly[p2] );
                                                            if ( pp2.normalSource == pp.normalSource && pp2.normalIndex == pp.normalIndex )
                                                                arTemp.Add( p2 );
                                                            else if ( n1 != Vector3.Zero && pp2.vNormal != null &&
                                                                (   pp2.vNormal.v == sg.normal
                                                                    || Vector3.Dot( n1, My3DUtil.NormalizeVector3( pp2.vNormal.v ) ) > cosThreshold45Deg
                                                                    ) )
                                                                arTemp.Add( p2 );
                                                        }
                                                        VertexSmoothGroup.AddPolys( ref sg, arTemp );
                                                        ar_smoothGroups.Add( sg );

                                                        // Everything now in the group is removed using the
                                                        // group's own polygon list. The loop ends once each
                                                        // polygon at the vertex belongs to one group.
                                                        foreach ( object o in VertexSmoothGroup.GetPolyArray( component, ref sg ) )
                                                            ar_tempCpolys.Remove( o );
                                                    }
                                                    // The rebuilt groups are attached to the vertex in
                                                    // place of the cleared ones.
                                                    BaseVertex.AddSmoothGroups( vertex, ar_smoothGroups );

                                                    #endregion smooth groups

                                                    #region UV

                                                    // Attaching groups are also rebuilt from scratch.
                                                    // This happens after the smooth groups exist,
                                                    // because sharedUV depends on how many smooth groups
                                                    // were made.
                                                    BaseVertex.ClearAttachingGroups( vertex );

                                                    // A single attaching group is enough only when there
                                                    // is exactly one smooth group and all polygons at
                                                    // this vertex share the same texture coordinate
                                                    // source and index. The nested loop clears sharedUV at the
                                                    // first differing pair.
                                                    bool sharedUV = ar_smoothGroups.Count == 1;
                                                    if ( sharedUV )
                                                    {
                                                        for ( int j = 0; j < ar_tempCpolys2.Count; j++ )
                                                        {
                                                            BasePolygon p = (BasePolygon)( ar_tempCpolys2[j] );
                                                            PolyPoint pp = (PolyPoint)( ht_componentPoly_colladaPoly[p] );
                                                            for ( int k = j + 1; k < ar_tempCpolys2.Count; k++ )
                                                            {
                                                                BasePolygon p2 = (BasePolygon)( ar_tempCpolys2[k] );
                                                                PolyPoint pp2 = (PolyPoint)( ht_componentPoly_colladaPoly[p2] );
                                                                if ( pp.txCoordSource != pp2.txCoordSource || pp.txCoordIndex != pp2.txCoordIndex )
                                                                {
                                                                    sharedUV = false;
                                                                    break;
                                                                }
                                                            }
                                                            if ( !sharedUV )
                                                                break;
                                                        }
                                                    }

                                                    ArrayList ar_attachingGroups = new ArrayList();
                                                    // When sharedUV is true, one group takes its UV from the
                                                    // first polygon and the loop breaks without removing
                                                    // anything. Otherwise, polygons are grouped by
                                                    // texture coordinate source and index, and each pass
                                                    // removes its members.
                                                    while ( ar_tempCpolys2.Count > 0 )
                                                    {
                                                        Polygon p = (Polygon)( ar_tempCpolys2[0] );
                                                        PolyPoint pp = (PolyPoint)( ht_componentPoly_colladaPoly[p] );

                                                        VertexAttachingGroup ag = new VertexAttachingGroup();
                                                        // u and v come from the seed polygon's corner, and
                                                        // the other members share that corner's texture
                                                        // source and index.
                                                        ag.u = pp.vTxCoord.X;
                                                        ag.v = pp.vTxCoord.Y;
                                                        if ( !sharedUV )
                                                        {
                                                            VertexAttachingGroup.AddPoly( ref ag, p );
                                                            ar_tempCpolys2.Remove( p );

                                                            ArrayList arTemp = new ArrayList();

                                                            foreach ( Polygon p2 in ar_tempCpolys2 )
                                                            {
                                                                PolyPoint pp2 = (PolyPoint)( ht_componentPoly_colladaPoly[p2] );
                                                                if ( pp.txCoordSource == pp2.txCoordSource && pp.txCoordIndex == pp2.txCoordIndex )
                                                                    arTemp.Add( p2 );
                                                            }
                                                            VertexAttachingGroup.AddPolys( ref ag, arTemp );

                                                            foreach ( object o in arTemp )
                                                                ar_tempCpolys2.Remove( o );
                                                        }
                                                        ar_attachingGroups.Add( ag );

                                                        if ( sharedUV )
                                                            break;
                                                    }

                                                    // AssignAttachingSmoothGroup runs once both group
                                                    // lists are on the vertex.
                                                    BaseVertex.AddAttachingGroups( vertex, ar_attachingGroups );
                                                    BaseVertex.AssignAttachingSmoothGroup( vertex );

                                                    #endregion UV
                                                }
                                            }
                                        }

                                        //transfer polygon info
                                        for ( int i = 0; i < mesh.arFaceIndices.Count; i++ )
                                        {
                                            // Each face that became a component polygon gets a
                                            // material from its symbol and polygon groups from its
                                            // '^'-separated list of numeric symbols.
                                            int cI = ar_polyIndices[fCount + i];
                                            if ( cI > -1 )
                                            {
                                                Polygon polygon = (Polygon)( component.ar_Polys[cI] );
                                                // If the symbol is missing from
                                                // symbol_skinMaterial_table, the Hashtable indexer
                                                // returns null and the polygon's material is
                                                // cleared. A null symbol leaves the material as the
                                                // build set it.
                                                string subgroup = (string)mesh.arFaceMaterials[i];
                                                if ( subgroup != null )
                                                    polygon.skinMaterial = (SkinMaterial)( symbol_skinMaterial_table[subgroup] );

                                                string polyGroups = (string)mesh.arFaceGroupSymbols[i];
                                                if ( polyGroups != null )
                                                {
                                                    try
                                                    {
                                                        // Characters other than '^' accumulate in str, and a
                                                        // '^' parses the collected digits with int.Parse. A
                                                        // parse failure throws into the empty catch, which
                                                        // stops this face's group list but keeps any groups
                                                        // already added.
                                                        ArrayList ar_polyGroupSymbols = new ArrayList();
                                                        string str = string.Empty;
                                                        for ( int index = 0; index < polyGroups.Length; index++ )
                                                        {
                                                            if ( polyGroups[index] == '^' || index == polyGroups.Length - 1 )
                                                            {
                                                                if ( str != string.Empty )
                                                                {
                                                                    ar_polyGroupSymbols.Add( int.Parse( str ) );
                                                                    str = string.Empty;
                                                                }
                                                            }
                                                            else
                                                                str += polyGroups[index];
                                                        }
                                                        if ( ar_polyGroupSymbols.Count > 0 )
                                                        {
                                                            for ( int j = 0; j < ar_polyGroupSymbols.Count - 1; j++ )
                                                            {
                                                                int polyGroupSymbol = (int)( ar_polyGroupSymbols[j] );
                                                                // Each symbol is looked up in the mesh's
                                                                // polyGroupIndexTable and must map to a valid index
                                                                // into model.polyGroups. Unknown symbols and
                                                                // out-of-range indices are ignored. The group holder
                                                                // is created on the first group added.
                                                                if ( mesh.polyGroupIndexTable[polyGroupSymbol] != null )
                                                                {
                                                                    int polyGroupIndex = (int)( mesh.polyGroupIndexTable[polyGroupSymbol] );
                                                                    if ( polyGroupIndex > -1 && polyGroupIndex < model.polyGroups.Count )
                                                                    {
                                                                        if ( polygon.polygonGroupHolder == null )
                                                                            polygon.polygonGroupHolder = new GeneralGroupHolder();
                                                                        polygon.polygonGroupHolder.groups.Add( model.polyGroups[polyGroupIndex] );
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                        }

                                        // The offsets advance by this mesh's point and face
                                        // counts, matching the merge order.
                                        vCount += mesh.vPoints.Length;
                                        fCount += mesh.arFaceIndices.Count;
                                    }
                                }

                                // Custom normals are synchronized only when normals were read and
                                // no smooth group was seeded without one. With mixed input,
                                // normalsModified stays unset.
                                if ( bNormalsModified && !normalsNotChecked )
                                {
                                    component.normalsModified = true;
                                    BaseComponent.SynclonizeCustomNormalInfo( component );
                                }
                            }

                            if ( component != null )
                            {
                                // Vertices with no edges are collected first and removed
                                // afterwards, because removing from component.ar_Vertexs while
                                // enumerating it would throw. TidyUpSubobjectArrays then runs
                                // after all removals.
                                ArrayList arDanglingVertices = new ArrayList();
                                foreach ( Vertex v in component.ar_Vertexs )
                                {
                                    if ( BaseVertex.NumVertexEdges( v ) == 0 )
                                        arDanglingVertices.Add( v );
                                }
                                foreach ( Vertex v in arDanglingVertices )
                                    component.RemoveVertexFromArray( v );
                                component.TidyUpSubobjectArrays();
                            }
                        }
                    }

                    /// <summary>
                    /// Uses the vertexMappings left by BuildComponent for this node, so it must run
                    /// after that call. It does nothing without controller instances or without a
                    /// component that has vertices. Each controller instance with a skin builds its
                    /// skinning onto the same component.
                    /// </summary>
                    public void BuildSkinning( BaseComponent component, Hashtable node_frame_Table, ArrayList skinedFrames )
                    {
                        if ( ar_instance_controller.Count > 0 && component != null && component.totalNumVertexs > 0 )
                        {
                            foreach ( Instance_controller ic in ar_instance_controller )
                            {
                                if ( ic.controller != null && ic.controller.skin != null )
                                    ic.controller.skin.BuildSkinning( this, component, node_frame_Table, skinedFrames, vertexMappings );
                            }
                        }
                    }

                    /// <summary>
                    /// Searches depth-first from this node for the node whose id equals nodeID.
                    /// Callers pass node as null. Once any call sets node, each later call returns
                    /// at once, so the first match in document order wins. On a match, transformObj
                    /// gets the first transform object whose sid equals transformObjectID, and it
                    /// is left unchanged when none matches.
                    /// </summary>
                    public void SearchNode( string nodeID, string transformObjectID, ref Node node, ref TransformObject transformObj )
                    {
                        if ( node == null )
                        {
                            if ( id == nodeID )
                            {
                                node = this;
                                foreach ( TransformObject to in ar_TransformObjects )
                                {
                                    if ( to.sid == transformObjectID )
                                    {
                                        transformObj = to;
                                        break;
                                    }
                                }
                                return;
                            }
                            // Child nodes are searched only while nothing has been found.
                            foreach ( object o in ar_node )
                                ( (Node)o ).SearchNode( nodeID, transformObjectID, ref node, ref transformObj );
                        }
                    }


                    /// <summary>
                    /// Saves each transform object of this node and then recurses into the child
                    /// nodes, so the whole subtree is covered.
                    /// </summary>
                    public void SaveTransformObjectValues()
                    {
                        foreach ( object o in ar_TransformObjects )
                            ( (TransformObject)o ).SaveValues();
                        foreach ( object o in ar_node )
                            ( (Node)o ).SaveTransformObjectValues();
                    }

                    /// <summary>
                    /// Mirrors SaveTransformObjectValues over the same subtree and in the same
                    /// order.
                    /// </summary>
                    public void RestoreTransformObjectValues()
                    {
                        foreach ( object o in ar_TransformObjects )
                            ( (TransformObject)o ).RestoreValues();
                        foreach ( object o in ar_node )
                            ( (Node)o ).RestoreTransformObjectValues();
                    }

                    #endregion Collada.Node
                }

                /// <summary>
                /// Collects the light elements of a lights library in document order.
                /// </summary>
                private class Library_lights
                {
                    #region Collada.Library_lights

                    public ArrayList ar_light = new ArrayList();

                    /// <summary>
                    /// Entered with the reader on this element's start tag. The name and
                    /// IsEmptyElement are read before MoveToNextAttribute, because afterwards the
                    /// reader is on an attribute node, whose Name is the attribute's and whose
                    /// IsEmptyElement is false. An empty element returns at once with no lights.
                    /// </summary>
                    public void Read( XmlTextReader reader )
                    {
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                        }
                        if ( isEmptyElement )
                            return;
                        // Each light child is parsed by Light.Read, which returns after its own
                        // end tag, and other children go to DummyRead. The next end tag seen here
                        // is therefore expected to be this element's own. Any other name throws,
                        // and reaching the end of input before it also throws.
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<light   '
                                    if ( reader.Name == "light" )
                                    {
                                        Light light = new Light();
                                        ar_light.Add( light );
                                        light.Read( reader );
                                    }
                                    else
                                        ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</light   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }

                    #endregion Collada.Library_lights
                }

                /// <summary>
                /// Holds one light's type, name, id and colors. A color that is never read keeps
                /// its default value, which equals Color.Empty.
                /// </summary>
                private class Light
                {
                    #region Collada.Light

                    public string lightType;
                    public string name;
                    public string id;
                    public Color color_common;
                    public Color ambientColor;
                    public Color specularColor;

                    /// <summary>
                    /// Reads the name and id attributes, then passes the common and
                    /// profile-specific technique children to their readers; other children are
                    /// skipped.
                    /// </summary>
                    public void Read( XmlTextReader reader )
                    {
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                            if ( reader.Name == "name" )
                                name = reader.Value;
                            else if ( reader.Name == "id" )
                                id = reader.Value;
                        }
                        if ( isEmptyElement )
                            return;
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<light   '
                                    switch ( reader.Name )
                                    {
                                        case "technique_common":
                                            ReadTechnique_common( reader );
                                            break;

                                        case "technique":
                                            ReadTechnique( reader );
                                            break;

                                        default:
                                            ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                            break;
                                    }
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</light   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }

                    /// <summary>
                    /// In the common technique only directional and ambient children are read.
                    /// Other light kinds are skipped, which leaves lightType null if no supported
                    /// kind appears.
                    /// </summary>
                    private void ReadTechnique_common( XmlTextReader reader )
                    {
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                        }
                        if ( isEmptyElement )
                            return;
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<light   '
                                    switch ( reader.Name )
                                    {
                                        case "directional":
                                            ReadDirectionalLight( reader );
                                            break;
                                        case "ambient":
                                            ReadAmbientLight( reader );
                                            break;
                                        default:
                                            ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                            break;
                                    }
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</light   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }

                    /// <summary>
                    /// Reads the ambient and specular colors inside a profile-specific technique.
                    /// Each one stays at its default when absent.
                    /// </summary>
                    private void ReadTechnique( XmlTextReader reader )
                    {
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                        }
                        if ( isEmptyElement )
                            return;
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<light   '
                                    switch ( reader.Name )
                                    {
                                        case "light_ambient_color":
                                            ambientColor = ReadColor( reader );
                                            break;
                                        case "light_specular_color":
                                            specularColor = ReadColor( reader );
                                            break;
                                        default:
                                            ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                            break;
                                    }
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</light   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }

                    /// <summary>
                    /// lightType is taken from the element name before the attributes are visited,
                    /// so it holds the name this reader was given. The color child is stored in
                    /// color_common.
                    /// </summary>
                    private void ReadDirectionalLight( XmlTextReader reader )
                    {
                        lightType = reader.Name;
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                        }
                        if ( isEmptyElement )
                            return;
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<light   '
                                    if ( reader.Name == "color" )
                                        color_common = ReadColor( reader );
                                    else
                                        ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</light   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }
                    /// <summary>
                    /// Shares lightType and color_common with the directional reader, so if both
                    /// kinds appear, the later element's type and color remain.
                    /// </summary>
                    private void ReadAmbientLight( XmlTextReader reader )
                    {
                        lightType = reader.Name;
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                        }
                        if ( isEmptyElement )
                            return;
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<light   '
                                    if ( reader.Name == "color" )
                                        color_common = ReadColor( reader );
                                    else
                                        ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</light   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }

                    /// <summary>
                    /// Returns the color parsed from the element's text by ReadColorFromString.
                    /// Nested elements are skipped, and with several text nodes the last one wins.
                    /// An empty element or one without text returns Color.Empty.
                    /// </summary>
                    private Color ReadColor( XmlTextReader reader )
                    {
                        Color color = Color.Empty;
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                        }
                        if ( isEmptyElement )
                            return color;
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<light   '
                                    string elementName = reader.Name;
                                    ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                    break;

                                case XmlNodeType.Text: //'刟ext string
                                    color = ModelFormatConverterTopLayer.Collada.ReadColorFromString( reader.Value );
                                    break;

                                case XmlNodeType.EndElement: //'</light   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return color;
                            }
                        }
                        throw ( new Exception() );
                    }

                    #endregion Collada.Light
                }

                /// <summary>
                /// Reads an animation library's name, id and top-level animation elements. Each of
                /// these animations gets a null parent, which marks it as a root.
                /// </summary>
                private class Library_animations
                {
                    #region Collada.Library_animations

                    public string name;
                    public string id;
                    public ArrayList ar_animation = new ArrayList();

                    public void Read( XmlTextReader reader )
                    {
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                            if ( reader.Name == "name" )
                                name = reader.Value;
                            else if ( reader.Name == "id" )
                                id = reader.Value;
                        }
                        if ( isEmptyElement )
                            return;
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<animation   '
                                    if ( reader.Name == "animation" )
                                    {
                                        Animation animation = new Animation( null );
                                        ar_animation.Add( animation );
                                        animation.Read( reader );
                                    }
                                    else
                                        ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</animation   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }

                    #endregion Collada.Library_animations
                }

                /// <summary>
                /// One animation element with its sources, samplers, channels and nested
                /// animations. parent links a nested animation to the animation that contains it.
                /// </summary>
                private class Animation
                {
                    #region Collada.Animation

                    public Animation parent;
                    public string name;
                    public string id;
                    public ArrayList ar_source = new ArrayList();
                    public ArrayList ar_sampler = new ArrayList();
                    public ArrayList ar_channel = new ArrayList();
                    public ArrayList ar_animation = new ArrayList();

                    public Animation( Animation parent )
                    {
                        this.parent = parent;
                    }

                    /// <summary>
                    /// Each source, sampler, channel and nested animation child is created, added
                    /// to its list before being read, and then parsed by its own Read. A nested
                    /// animation gets this as its parent, so nesting of any depth is handled by
                    /// recursion.
                    /// </summary>
                    public void Read( XmlTextReader reader )
                    {
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                            if ( reader.Name == "name" )
                                name = reader.Value;
                            else if ( reader.Name == "id" )
                                id = reader.Value;
                        }
                        if ( isEmptyElement )
                            return;
                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<source   '
                                    switch ( reader.Name )
                                    {
                                        case "source":
                                            Source source = new Source();
                                            ar_source.Add( source );
                                            source.Read( reader );
                                            break;

                                        case "sampler":
                                            Sampler sampler = new Sampler();
                                            ar_sampler.Add( sampler );
                                            sampler.Read( reader );
                                            break;

                                        case "channel":
                                            Channel channel = new Channel();
                                            ar_channel.Add( channel );
                                            channel.Read( reader );
                                            break;

                                        case "animation":
                                            Animation animation = new Animation( this );
                                            ar_animation.Add( animation );
                                            animation.Read( reader );
                                            break;

                                        default:
                                            ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                            break;
                                    }
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</source   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }

                    #endregion Collada.Animation
                }

                /// <summary>
                /// Keeps a sampler's id and its input children in document order.
                /// </summary>
                private class Sampler
                {
                    #region Collada.Sampler

                    public string id;
                    public ArrayList ar_input = new ArrayList();

                    /// <summary>
                    /// Each input child is read by InputLocal.Read, and anything else is skipped.
                    /// </summary>
                    public void Read( XmlTextReader reader )
                    {
                        string thisElement = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while ( reader.MoveToNextAttribute() )
                        {
                            if ( reader.Name == "id" )
                                id = reader.Value;
                        }
                        if ( isEmptyElement )
                            return;

                        while ( reader.Read() )
                        {
                            switch ( reader.NodeType )
                            {
                                case XmlNodeType.Element: //'<channel   '
                                    if ( reader.Name == "input" )
                                    {
                                        InputLocal inputLocal = new InputLocal();
                                        ar_input.Add( inputLocal );
                                        inputLocal.Read( reader );
                                    }
                                    else
                                        ModelFormatConverterTopLayer.Collada.DummyRead( reader );
                                    break;

                                case XmlNodeType.Text: //'刟ext string

                                    break;

                                case XmlNodeType.EndElement: //'</channel   '
                                    if ( reader.Name != thisElement )
                                        throw ( new Exception() );
                                    return;
                            }
                        }
                        throw ( new Exception() );
                    }

                    #endregion Collada.Sampler
                }

                private partial class Channel
                {
                    #region Collada.Channel

                    public string source;
                    public string target;

                    /// <summary>
                    /// These have the same types that SearchNode returns through its ref
                    /// parameters, so a found node and transform object can be stored here.
                    /// </summary>
                    public Node node;
                    public TransformObject transformObject;
                    public string outputTarget;
                    public ArrayList outputTargetIndices;
                    public float[] floatInput;
                    public string[] interpolations;
                    public Vector2[][] ar_inTangents;
                    public Vector2[][] ar_outTangents;
                    
                    public float[] floatOutput;
                    public Vector3[] vector3Output;
                    public Vector4[] vector4Output;
                    public float animationLength;

                    #endregion Collada.Channel
                }
            }
        }
    }
}
