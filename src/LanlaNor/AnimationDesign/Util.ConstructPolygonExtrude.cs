/*
 * Builds extrusion walls for selected polygons of a Component. For each selection group that
 * passes the zero-normal test, it collects the group's boundary vertices, splits the selection
 * with the Util split helpers, joins the original and split edges with four-sided wall polygons,
 * and can cut the bridging edges into segment layers linked by rings of edges. Groups of single
 * polygons build their bridge edges and walls here after Util.SplitPolygon. Larger groups use
 * Util.SplitPolygons and Util.CreatePolygonFromTwoOpenEdges, then chain the new edges through the
 * walls they share. Vertex.generalFlag is shared scratch state for collecting each vertex once, so
 * the method overwrites it on every vertex it touches.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections.Concurrent;
using SlimDX;
using System.Management;

namespace LanlaNor.AnimationDesign
{
  public partial class Util
  {
    /// <summary>
    /// polySelectionGroups must hold Util.PolygonSelectionGroup items, and each edgeBoundarys entry
    /// is an ArrayList of Edge. When createNewPoly is false, no geometry is built: only the
    /// boundary vertices are gathered into extrudedVertices. With segments of 1 or less, the bridge
    /// edges are not subdivided and arLayerVertices stays empty.
    /// </summary>
    public static bool ConstructPolygonExtrude( bool createNewPoly, Component component, ArrayList polySelectionGroups, int segments,
      bool excludeIfAveNormalIsEmpty, bool individualPoly, out ArrayList extrudedVertices, out ArrayList arLayerVertices, out ArrayList arBridgeEdgesOut )
    {
      // All three out lists are created before any work. A caller therefore gets empty, non-null
      // lists when every group is skipped. arLayerVertices and arBridgeEdgesOut are filled only on
      // the createNewPoly paths.
      extrudedVertices = new ArrayList();
      bool changed = false;
      arLayerVertices = new ArrayList();
      arBridgeEdgesOut = new ArrayList();
      // When the caller passes false, the flag is worked out again: it becomes true only if every
      // group holds exactly one polygon, and it is also true for an empty group list. For example,
      // groups of 1, 1 and 2 polygons keep it false. A caller that passes true skips this check
      // entirely.
      if ( individualPoly == false )
      {
        individualPoly = true;
        foreach ( Util.PolygonSelectionGroup psgrp in polySelectionGroups )
        {
          if ( psgrp.polys.Count != 1 ) { individualPoly = false; break; }
        }
      }

      if ( individualPoly )
      {
        if ( createNewPoly )
        {
          int numb_verts = 0;
          int numb_edges = 0;
          int numb_polys = 0;
          // Before anything is built, the group boundaries give a size estimate for
          // AllocateNewGeometryInMemory. Each boundary edge counts segments vertices, twice that
          // in edges, and segments polygons. For example, one 4-edge boundary with segments 3
          // gives 12 vertices, 24 edges and 12 polygons.
          for ( int g = 0; g < polySelectionGroups.Count; g++ )
          {
            Util.PolygonSelectionGroup psgrp = (Util.PolygonSelectionGroup)polySelectionGroups[g];
            // A group is skipped only when excludeIfAveNormalIsEmpty is set and its averaged
            // normal is exactly zero. The build loop repeats the same test, so the groups counted
            // here match the groups built.
            if ( psgrp.normal == Vector3.Zero && excludeIfAveNormalIsEmpty ) { continue; }

            for ( int h = 0; h < psgrp.edgeBoundarys.Count; h++ )
            {
              numb_verts += ( ( (ArrayList)psgrp.edgeBoundarys[h] ).Count ) * segments;
              numb_edges += 2 * ( ( (ArrayList)psgrp.edgeBoundarys[h] ).Count ) * segments;
              numb_polys += ( ( (ArrayList)psgrp.edgeBoundarys[h] ).Count ) * segments;
            }
          }
          component.AllocateNewGeometryInMemory( numb_verts, numb_edges, numb_polys );
        }
        for ( int g = 0; g < polySelectionGroups.Count; g++ )
        {

          Util.PolygonSelectionGroup psgrp = (Util.PolygonSelectionGroup)polySelectionGroups[g];
          if ( psgrp.normal == Vector3.Zero && excludeIfAveNormalIsEmpty ) { continue; }

          // Only the first polygon of the group is split. It also supplies the nonsymmetry flag,
          // and the material when a wall has no neighbouring polygon.
          Polygon firstPoly = (Polygon)psgrp.polys[0];
          // This is the number of entries from earlier groups. The split-copy replacement further
          // down uses it so that it only touches this group's vertices.
          int groupStart = extrudedVertices.Count;
          for ( int h = 0; h < psgrp.edgeBoundarys.Count; h++ )
          {
            ArrayList edgeChain1 = (ArrayList)psgrp.edgeBoundarys[h];
            // Every endpoint is flagged first. The second pass then adds a vertex the first time
            // it is seen and clears its flag, so shared endpoints are not added twice. For
            // example, a closed 4-edge loop has 8 endpoints but adds 4 vertices. The flags are
            // left false afterwards.
            foreach ( Edge ed in edgeChain1 )
            {
              ( (Edge)ed ).GetVertA().generalFlag = true;
              ( (Edge)ed ).GetVertB().generalFlag = true;
            }
            foreach ( Edge ed in edgeChain1 )
            {
              if ( ( (Edge)ed ).GetVertA().generalFlag == true )
              {
                ( (Edge)ed ).GetVertA().generalFlag = false;
                extrudedVertices.Add( ( (Edge)ed ).GetVertA() );
              }
              if ( ( (Edge)ed ).GetVertB().generalFlag == true )
              {
                ( (Edge)ed ).GetVertB().generalFlag = false;
                extrudedVertices.Add( ( (Edge)ed ).GetVertB() );
              }
            }
          }
          // This loop always runs exactly once. As a result, changed becomes true for every group
          // that gets past the normal test, even when createNewPoly is false.
          for ( int d = 0; d < 1; d++ )
          {
            changed = true;
            if ( createNewPoly )
            { component.meshNotUpdated = true; }
            if ( createNewPoly )
            {
              ArrayList edgeChain1StartingVert, edgeChain2StartingVert;
              // Note the argument order: the second out argument fills edgeChain1StartingVert.
              // Both chains are then read in parallel by index, so they must have the same length
              // and matching order once tidied.
              Util.SplitPolygon( component, firstPoly, out edgeChain2StartingVert, out edgeChain1StartingVert );//splits edges on poly into two different edge chains (into two arrays)
              Util.TideUpEdgeChainVertexOrder( edgeChain1StartingVert );
              Util.TideUpEdgeChainVertexOrder( edgeChain2StartingVert );
              // Crease weights are matched pairwise. A nonzero weight on the chain-1 edge is
              // copied to its chain-2 partner; otherwise, a nonzero chain-2 weight is copied back.
              // For example, 0.5 and 0 both become 0.5. When both are nonzero, the chain-1 value
              // wins; when both are zero, nothing changes.
              if ( component.modelDesigner.AutoSubdCreaseEnabled )
              {
                for ( int b = 0; b < edgeChain1StartingVert.Count; b++ )
                {
                  Edge edge1 = (Edge)edgeChain1StartingVert[ b ];
                  Edge edge2 = (Edge)edgeChain2StartingVert[ b ];
                  if ( edge1.component.ar_EdgeSubdCreaseValues[ edge1.edgeIndexInArray ].creaseWeight != 0.0 )
                  {
                    edge2.component.ar_EdgeSubdCreaseValues[ edge2.edgeIndexInArray ].creaseWeight = edge1.component.ar_EdgeSubdCreaseValues[ edge1.edgeIndexInArray ].creaseWeight;
                    edge2.component.ar_EdgeSubdCreaseValues[ edge2.edgeIndexInArray ].autCreaseWeightSet = edge1.component.ar_EdgeSubdCreaseValues[ edge1.edgeIndexInArray ].autCreaseWeightSet;
                  }
                  else if ( edge2.component.ar_EdgeSubdCreaseValues[ edge2.edgeIndexInArray ].creaseWeight != 0.0 )
                  {
                    edge1.component.ar_EdgeSubdCreaseValues[ edge1.edgeIndexInArray ].creaseWeight = edge2.component.ar_EdgeSubdCreaseValues[ edge2.edgeIndexInArray ].creaseWeight;
                    edge1.component.ar_EdgeSubdCreaseValues[ edge1.edgeIndexInArray ].autCreaseWeightSet = edge2.component.ar_EdgeSubdCreaseValues[ edge2.edgeIndexInArray ].autCreaseWeightSet;
                  }
                }
              }
              // This list holds one bridge edge per chain index, in chain order. The wall and ring
              // code below depends on that order.
              ArrayList edgeChain0EdgesThree = new ArrayList();
              if ( createNewPoly )
              {
                ArrayList edgeChain0Vertices = new ArrayList( extrudedVertices.GetRange( 0, groupStart ) );
                // This group's returned vertices are replaced by their split copies; those without a
                // splitVertex are dropped from the result. Entries from earlier groups are kept.
                foreach ( Vertex v in extrudedVertices.GetRange( groupStart, extrudedVertices.Count - groupStart ) )
                {
                  if ( v.splitVertex != null )
                  {
                    edgeChain0Vertices.Add( v.splitVertex );
                  }
                }
                extrudedVertices = edgeChain0Vertices;
              }

              // Each bridge edge joins the start vertex of chain-1 edge d1 to the start vertex of
              // chain-2 edge d1. It is registered on both vertices and left selected.
              for ( int d1 = 0; d1 < edgeChain1StartingVert.Count; d1++ )
              {
                Edge edgeThree = new Edge( component );
                component.AddEdgeIntoArray( edgeThree );
                edgeThree.SetVertA( ( (Edge)edgeChain1StartingVert[ d1 ] ).GetVertA() );
                edgeThree.SetVertB( ( (Edge)edgeChain2StartingVert[ d1 ] ).GetVertA() );

                edgeThree.GetVertA().AddEdge( edgeThree );
                edgeThree.GetVertB().AddEdge( edgeThree );
                edgeThree.selected = true;
                edgeChain0EdgesThree.Add( edgeThree );
              }

              ArrayList arrayChain0Polygons = new ArrayList();

              // Wall i is a quad made of chain-1 edge i, bridge edge i+1, chain-2 edge i and
              // bridge edge i. The index wraps around, so with 4 edges, wall 3 uses bridge edges 0
              // and 3 and the walls close into a ring.
              for ( int i = 0; i < edgeChain1StartingVert.Count; i++ )
              {
                Polygon newPoly = new Polygon( component );
                component.AddPolyIntoArray( newPoly );

                newPoly.isNonsymmetryPolygon = firstPoly.isNonsymmetryPolygon;
                Edge edge1 = (Edge)edgeChain1StartingVert[ i ];
                // The new wall goes into PolyA when that slot is empty; otherwise it replaces
                // PolyB.
                if ( edge1.GetPolyA() == null )
                {
                  edge1.SetPolyA( newPoly );
                }
                else
                {
                  edge1.SetPolyB( newPoly );
                }
                Edge edge2 = (Edge)edgeChain2StartingVert[ i ];
                // The polygon already on the chain-2 edge is read before the wall is stored on
                // that edge. It is taken from whichever slot is filled, and it is null if neither
                // is.
                Polygon otherPoly2 = null;
                if ( edge2.GetPolyA() == null )
                {
                  otherPoly2 = (Polygon)edge2.GetPolyB();
                }
                else
                {
                  otherPoly2 = (Polygon)edge2.GetPolyA();
                }
                if ( edge2.GetPolyA() == null )
                {
                  edge2.SetPolyA( newPoly );
                }
                else
                {
                  edge2.SetPolyB( newPoly );
                }
                // copyPolyV is true when otherPoly2 lists edge2's VertA immediately followed by
                // VertB, wrapping from its last vertex to its first. Either vertex order below
                // then runs over edge2 in the opposite direction to otherPoly2, so the wall winds
                // the same way as its neighbour.
                bool copyPolyV = false;
                if ( otherPoly2 != null )
                {
                  BaseVertex[] polyVertices = otherPoly2.GetVertexArray();
                  for ( int c = 0; c < polyVertices.Length; c++ )
                  {
                    Vertex current = (Vertex)polyVertices[ c ];
                    Vertex next = (Vertex)polyVertices[ ( c + 1 ) % polyVertices.Length ];
                    if ( current == edge2.GetVertA() && next == edge2.GetVertB() )
                      copyPolyV = true;
                  }
                }
                // The wall takes its material and group membership from otherPoly2 when there is
                // one, else its material from firstPoly. The list of groups is copied so the two
                // polygons do not share one holder.
                newPoly.skinMaterial = otherPoly2 != null ? otherPoly2.skinMaterial : firstPoly.skinMaterial;
                if ( otherPoly2 != null && otherPoly2.polygonGroupHolder != null && otherPoly2.polygonGroupHolder.groups.Count > 0 )
                {
                  newPoly.polygonGroupHolder = new GeneralGroupHolder();
                  foreach ( object group in otherPoly2.polygonGroupHolder.groups )
                  {
                    newPoly.polygonGroupHolder.groups.Add( group );
                  }
                }
                ArrayList polyVertexArray = new ArrayList();

                if ( copyPolyV == true )
                {
                  polyVertexArray.Add( ( (Edge)edgeChain1StartingVert[ i ] ).GetVertA() );
                  polyVertexArray.Add( ( (Edge)edgeChain1StartingVert[ i ] ).GetVertB() );
                  polyVertexArray.Add( ( (Edge)edgeChain2StartingVert[ i ] ).GetVertB() );
                  polyVertexArray.Add( ( (Edge)edgeChain2StartingVert[ i ] ).GetVertA() );

                  newPoly.AddEdge( (Edge)edgeChain1StartingVert[ i ] );
                  newPoly.AddEdge( (Edge)edgeChain0EdgesThree[ ( i + 1 ) % edgeChain0EdgesThree.Count ] );
                  newPoly.AddEdge( (Edge)edgeChain2StartingVert[ i ] );
                  newPoly.AddEdge( (Edge)edgeChain0EdgesThree[ i ] );
                }
                else
                {
                  polyVertexArray.Add( ( (Edge)edgeChain2StartingVert[ i ] ).GetVertA() );
                  polyVertexArray.Add( ( (Edge)edgeChain2StartingVert[ i ] ).GetVertB() );
                  polyVertexArray.Add( ( (Edge)edgeChain1StartingVert[ i ] ).GetVertB() );
                  polyVertexArray.Add( ( (Edge)edgeChain1StartingVert[ i ] ).GetVertA() );

                  newPoly.AddEdge( (Edge)edgeChain2StartingVert[ i ] );
                  newPoly.AddEdge( (Edge)edgeChain0EdgesThree[ ( i + 1 ) % edgeChain0EdgesThree.Count ] );
                  newPoly.AddEdge( (Edge)edgeChain1StartingVert[ i ] );
                  newPoly.AddEdge( (Edge)edgeChain0EdgesThree[ i ] );

                }
                newPoly.SetPolygonVertices( BaseVertex.Convert( polyVertexArray ) );

                arrayChain0Polygons.Add( newPoly );
              }
              // Bridge edge i is the last edge of wall i and the second edge of wall i-1. Index 0
              // wraps to the last wall, so for 4 walls, bridge edge 0 is linked to walls 0 and 3.
              for ( int i = 0; i < edgeChain0EdgesThree.Count; i++ )
              {
                Edge ed = (Edge)edgeChain0EdgesThree[ i ];
                ed.SetPolyA( (Polygon)arrayChain0Polygons[ i ] );
                ed.SetPolyB( (Polygon)arrayChain0Polygons[ i - 1 < 0 ? arrayChain0Polygons.Count - 1 : i - 1 ] );
              }
              // The flag use is reversed here: flags are cleared, then set when a vertex is taken.
              // Each distinct vertex of both chains is therefore collected once, whatever the
              // flags were left at earlier.
              ArrayList vertices = new ArrayList();
              foreach ( Edge ed in edgeChain1StartingVert )
              {
                ( (Edge)ed ).GetVertA().generalFlag = false;
                ( (Edge)ed ).GetVertB().generalFlag = false;
              }
              foreach ( Edge ed in edgeChain2StartingVert )
              {
                ( (Edge)ed ).GetVertA().generalFlag = false;
                ( (Edge)ed ).GetVertB().generalFlag = false;
              }
              foreach ( Edge ed in edgeChain1StartingVert )
              {
                if ( ( (Edge)ed ).GetVertA().generalFlag == false )
                {
                  vertices.Add( ( (Edge)ed ).GetVertA() );
                  ( (Edge)ed ).GetVertA().generalFlag = true;
                }
                if ( ( (Edge)ed ).GetVertB().generalFlag == false )
                {
                  vertices.Add( ( (Edge)ed ).GetVertB() );
                  ( (Edge)ed ).GetVertB().generalFlag = true;
                }
              }
              foreach ( Edge ed in edgeChain2StartingVert )
              {
                if ( ( (Edge)ed ).GetVertA().generalFlag == false )
                {
                  vertices.Add( ( (Edge)ed ).GetVertA() );
                  ( (Edge)ed ).GetVertA().generalFlag = true;
                }
                if ( ( (Edge)ed ).GetVertB().generalFlag == false )
                {
                  vertices.Add( ( (Edge)ed ).GetVertB() );
                  ( (Edge)ed ).GetVertB().generalFlag = true;
                }
              }
              // This runs only after every wall and bridge-edge polygon link exists, once per
              // distinct chain vertex.
              foreach ( Vertex vs in vertices )
              {
                Vertex.BuildPolygonGroupingsAfterNewPolysAdded( vs );
              }
              // When the chains are empty, no bridge edges were made, and nothing is reported in
              // the out lists for this group.
              if ( edgeChain0EdgesThree.Count > 0 )
              {
                if ( component.modelDesigner.AutoSubdCreaseEnabled )
                {
                  Util.TransferSubdCreaseOnBridgeEdges( edgeChain0EdgesThree );
                }
                ArrayList sideEdgeLayers = new ArrayList();
                foreach ( Edge sedgit in edgeChain0EdgesThree )
                {
                  // With segments greater than 1, segments-1 vertices are inserted on each bridge
                  // edge, all with fraction 0. The layer array then holds VertA, the inserted
                  // vertices and VertB. For example, segments 3 gives 2 inserted vertices and an
                  // array of 4. Each edge's inserted vertices are also kept in sideEdgeLayers, at
                  // the same index as the edge.
                  if ( segments > 1 )
                  {
                    Vertex[ ] v_layerVertices = new Vertex[ segments + 1 ];
                    v_layerVertices[ 0 ] =
                    ( (Vertex)sedgit.GetVertA() );
                    v_layerVertices[ segments ] =
                     ( (Vertex)sedgit.GetVertB() );
                    ArrayList fractions = new ArrayList();
                    for ( int a = 0; a < segments - 1; a++ )
                    {
                      fractions.Add( (float)0 );
                    }
                    ArrayList lAddedVertices, lAddedVertexSegments;
                    Util.InsertVerticesOnAnEdge( component, sedgit, fractions, false, out lAddedVertices, out lAddedVertexSegments );
                    sideEdgeLayers.Add( lAddedVertices );
                    for ( int a = 0; a < lAddedVertices.Count; a++ )
                    {
                      v_layerVertices[ a + 1 ] = (Vertex)lAddedVertices[ a ];
                    }
                    arLayerVertices.Add( v_layerVertices );
                  }
                }
                // One entry is added per group: the whole ordered list of its bridge edges.
                arBridgeEdgesOut.Add( edgeChain0EdgesThree );
                // Each inserted layer is joined into a ring. Inserted vertex a on bridge edge i is
                // linked to inserted vertex a on bridge edge i+1, wrapping to the first. For
                // example, 4 bridge edges with segments 3 give 2 rings of 4 new edges.
                if ( segments > 1 )
                {
                  for ( int a = 0; a < segments - 1; a++ )
                  {
                    for ( int i = 0; i < edgeChain0EdgesThree.Count; i++ )
                    {
                      ArrayList horizEdgeLayer = (ArrayList)sideEdgeLayers[ i ];
                      ArrayList horizEdgeLayer2 = (ArrayList)sideEdgeLayers[ ( i + 1 ) % edgeChain0EdgesThree.Count ];
                      Vertex v1 = (Vertex)horizEdgeLayer[ a ];
                      Vertex v2 = (Vertex)horizEdgeLayer2[ a ];

                      Edge newEdge;
                      Util.CreateAnEdgeBtwTwoVertices( component, v1, v2, out newEdge );
                    }
                  }
                }
              }
              // The chain list is emptied once this group's walls, links and rings are complete.
              edgeChain1StartingVert.Clear(); ;
            }
          }
        }
      }
      else
      {
        // The size estimate works the same way as in the single-polygon path, boundary by
        // boundary.
        if ( createNewPoly )
        {
          int numb_verts = 0;
          int numb_edges = 0;
          int numb_polys = 0;
          for ( int g = 0; g < polySelectionGroups.Count; g++ )
          {
            Util.PolygonSelectionGroup psgrp = (Util.PolygonSelectionGroup)polySelectionGroups[g];
            if ( psgrp.normal == Vector3.Zero && excludeIfAveNormalIsEmpty ) { continue; }

            for ( int h = 0; h < psgrp.edgeBoundarys.Count; h++ )
            {
              ArrayList arEdges = (ArrayList)psgrp.edgeBoundarys[ h ];
              numb_verts += ( arEdges.Count ) * segments;
              numb_edges += 2 * ( arEdges.Count ) * segments;
              numb_polys += ( arEdges.Count ) * segments;
            }
          }
          component.AllocateNewGeometryInMemory( numb_verts, numb_edges, numb_polys );
        }
        for ( int g = 0; g < polySelectionGroups.Count; g++ )
        {

          Util.PolygonSelectionGroup psgrp = (Util.PolygonSelectionGroup)polySelectionGroups[g];
          if ( psgrp.normal == Vector3.Zero && excludeIfAveNormalIsEmpty ) { continue; }
          for ( int h = 0; h < psgrp.edgeBoundarys.Count; h++ )
          {

            ArrayList edgeChain1 = (ArrayList)psgrp.edgeBoundarys[ h ];
            // The same flag-based deduplication is used as before. On this path, extrudedVertices
            // keeps the original boundary vertices; no split copies are substituted.
            foreach ( Edge ed in edgeChain1 )
            {
              ed.GetVertA().generalFlag = true;
              ed.GetVertB().generalFlag = true;
            }
            foreach ( Edge ed in edgeChain1 )
            {
              if ( ed.GetVertA().generalFlag == true )
              {
                ed.GetVertA().generalFlag = false;
                extrudedVertices.Add( ( (Edge)ed ).GetVertA() );
              }
              if ( ed.GetVertB().generalFlag == true )
              {
                ed.GetVertB().generalFlag = false;
                extrudedVertices.Add( ( (Edge)ed ).GetVertB() );
              }
            }
          }
          for ( int d = 0; d < 1; d++ )
          {
            changed = true;
            if ( createNewPoly )
            { component.meshNotUpdated = true; }
            if ( createNewPoly )
            {
              // Every polygon and its edges are first marked as on the positive side. The group's
              // own polygons and edges are then cleared to false below, so the flags separate this
              // selection from the rest of the mesh before the split.
              foreach ( Polygon poly in component.ar_Polys )
              {
                if ( poly != null )
                {
                  component.ar_PolygonModelingAidInfos[ poly.polyIndexInArray ].OnPositiveSide = true;
                  foreach ( Edge ed in poly.GetEdgeArray() )
                  {
                    component.ar_EdgeModelingAidInfos[ ed.edgeIndexInArray ].onPositiveSide = true;
                  }
                }
              }
              bool polyIsNonsymmetry = false;
              // The walls of this group become nonsymmetry polygons if any polygon in the group is
              // one.
              foreach ( Polygon p in psgrp.polys )
              {
                if ( p.isNonsymmetryPolygon )
                {
                  polyIsNonsymmetry = true;
                }
                component.ar_PolygonModelingAidInfos[ p.polyIndexInArray ].OnPositiveSide = false;
                foreach ( Edge ed in p.GetEdgeArray() )
                {
                  component.ar_EdgeModelingAidInfos[ ed.edgeIndexInArray ].onPositiveSide = false;
                }
              }
              // splitEdge is cleared on the group's edges before splitting, so a link left from an
              // earlier group cannot be read as a result of this split.
              foreach ( Polygon p in psgrp.polys )
              {
                foreach ( Edge ed in p.GetEdgeArray() )
                {
                  component.ar_EdgeModelingAidInfos[ ed.edgeIndexInArray ].splitEdge = null;
                }
              }

              Util.SplitPolygons( component, psgrp.polys, true, true );

              // This is the distinct set of vertices on the group's polygons after the split,
              // collected with the same set-then-clear flag pattern. The edge flipping below tests
              // against this set.
              ArrayList vertArray1 = new ArrayList();
              foreach ( Polygon poly in psgrp.polys )
              {
                foreach ( Vertex v in poly.GetVertexArray() )
                {
                  v.generalFlag = true;
                }
              }
              foreach ( Polygon poly in psgrp.polys )
              {
                foreach ( Vertex v in poly.GetVertexArray() )
                {
                  if ( v.generalFlag )
                  {
                    v.generalFlag = false;
                    vertArray1.Add( v );
                  }
                }
              }
              // Every edge returned from the wall construction is gathered here. Walls are made
              // only for group edges that received a splitEdge.
              ArrayList fourEdges = new ArrayList();
              foreach ( Polygon poly in psgrp.polys )
              {
                foreach ( Edge ed in poly.GetEdgeArray() )
                {
                  if ( component.ar_EdgeModelingAidInfos[ ed.edgeIndexInArray ].splitEdge != null )
                  {
                    // When the static debug switch is on, a message box reports an edge that has a
                    // splitEdge while its VertA has no splitVertex. The wall is still attempted
                    // afterwards.
                    if ( AbstractGraphicWindow.DebugingStatic && ( (Vertex)ed.GetVertA() ).splitVertex == null )
                    {
                      MessageBox.Show( "Error in Util.ConstructPolygonExrude" );
                    }
                    // The crease rule is the same as in the single-polygon path. A nonzero weight
                    // on the original edge is copied to its split edge; otherwise a nonzero weight
                    // on the split edge is copied back.
                    if ( component.modelDesigner.AutoSubdCreaseEnabled )
                    {
                      Edge e1 = ed;
                      Edge e2 = component.ar_EdgeModelingAidInfos[ ed.edgeIndexInArray ].splitEdge;
                      if ( e1.component.ar_EdgeSubdCreaseValues[ e1.edgeIndexInArray ].creaseWeight != 0.0 )
                      {
                        e2.component.ar_EdgeSubdCreaseValues[ e2.edgeIndexInArray ].creaseWeight = e1.component.ar_EdgeSubdCreaseValues[ e1.edgeIndexInArray ].creaseWeight;
                        e2.component.ar_EdgeSubdCreaseValues[ e2.edgeIndexInArray ].autCreaseWeightSet = e1.component.ar_EdgeSubdCreaseValues[ e1.edgeIndexInArray ].autCreaseWeightSet;
                      }
                      else if ( e2.component.ar_EdgeSubdCreaseValues[ e2.edgeIndexInArray ].creaseWeight != 0.0 )
                      {
                        e1.component.ar_EdgeSubdCreaseValues[ e1.edgeIndexInArray ].creaseWeight = e2.component.ar_EdgeSubdCreaseValues[ e2.edgeIndexInArray ].creaseWeight;
                        e1.component.ar_EdgeSubdCreaseValues[ e1.edgeIndexInArray ].autCreaseWeightSet = e2.component.ar_EdgeSubdCreaseValues[ e2.edgeIndexInArray ].autCreaseWeightSet;
                      }
                    }

                    ArrayList lAddedEdges;
                    Polygon testPoly;
                    // The wall is made from the edge and its split edge, anchored on VertA and
                    // that vertex's splitVertex. It takes the material of the polygon being walked
                    // and the group-wide nonsymmetry flag.
                    Util.CreatePolygonFromTwoOpenEdges( ed, component.ar_EdgeModelingAidInfos[ ed.edgeIndexInArray ].splitEdge, (Vertex)ed.GetVertA(), ( (Vertex)ed.GetVertA() ).splitVertex,
                      out lAddedEdges, out testPoly );
                    testPoly.skinMaterial = poly.skinMaterial;
                    testPoly.isNonsymmetryPolygon = polyIsNonsymmetry;

                    foreach ( Edge ed2 in lAddedEdges )
                    {
                      fourEdges.Add( ed2 );
                      // Each added edge is oriented so that its end in vertArray1 is VertB. For
                      // example, (v, s) with v in the set becomes (s, v). Index 0 of a layer array
                      // is then always the non-vertArray1 end, and index segments the vertArray1
                      // end.
                      if ( vertArray1.Contains( ed2.GetVertA() ) )
                      {
                        Vertex temp = ed2.GetVertA();
                        ed2.SetVertA( ed2.GetVertB() );
                        ed2.SetVertB( temp );
                      }
                    }
                  }
                }
              }

              vertArray1.Clear();
              // No walls were built, so nothing was extruded for this group and it is skipped; any
              // groups after this one are still processed. The method returns false only when no
              // group has built walls.
              if ( fourEdges.Count == 0 ) { changed = arBridgeEdgesOut.Count > 0; continue; }
              // The wall edges are grouped into chains. Each chain starts from the first remaining
              // edge and keeps taking an edge that shares either polygon slot with the current
              // one, excluding the previous edge. Every edge taken is removed, so each edge lands
              // in exactly one chain.
              ArrayList chains = new ArrayList();

              ArrayList currChain = new ArrayList();
              Edge prevEdge = null;
              Edge edge = null;
              while ( true )
              {
                if ( edge == null )
                {
                  edge = (Edge)fourEdges[ 0 ];

                  fourEdges.Remove( edge );
                  currChain.Add( edge );
                  // A single leftover edge ends the loop here and is kept as a one-edge chain by
                  // the check after the loop.
                  if ( fourEdges.Count == 0 )
                  {
                    break;
                  }

                }
                Edge nextEdge = null;
                foreach ( Edge ed in fourEdges )
                {
                  if ( ( ( ed.GetPolyA() == edge.GetPolyA() ||
                    ed.GetPolyA() == edge.GetPolyB() ) || ( ed.GetPolyB() == edge.GetPolyA() ||
                    ed.GetPolyB() == edge.GetPolyB() ) ) && ( ed != prevEdge ) )
                  {
                    nextEdge = ed;
                    break;
                  }
                }
                // When no neighbour is found, the current chain is closed and a fresh one is
                // started from the next remaining edge.
                if ( nextEdge == null )
                {
                  if ( currChain.Count > 0 )
                  {
                    chains.Add( currChain );
                    prevEdge = null;
                    edge = null;
                    currChain = new ArrayList();
                  }
                  else
                  {
                    chains.Clear();
                    break;
                  }
                  continue;
                }
                else
                {
                  prevEdge = edge; edge = nextEdge;
                  fourEdges.Remove( edge );
                  currChain.Add( edge );
                  if ( fourEdges.Count == 0 )
                  {
                    break;
                  }
                }
              }
              // The loop exits by break with the last chain still open, so that chain is added
              // here.
              if ( currChain.Count > 0 )
              {
                chains.Add( currChain );
              }
              if ( chains.Count > 0 )
              {
                foreach ( ArrayList chain in chains )
                {
                  if ( component.modelDesigner.AutoSubdCreaseEnabled )
                  {
                    Util.TransferSubdCreaseOnBridgeEdges( chain );
                  }
                  // The layer insertion and ring linking are the same as in the single-polygon
                  // path, with the ring following each chain's discovery order. The last edge of a
                  // chain wraps to its first.
                  ArrayList sideEdgeLayers = new ArrayList();
                  foreach ( Edge sedgit in chain )
                  {
                    if ( segments > 1 )
                    {
                      Vertex[] v_layerVertices = new Vertex[ segments + 1 ];
                      v_layerVertices[ 0 ] =
                        ( (Vertex)sedgit.GetVertA() );
                      v_layerVertices[ segments ] =
                       ( (Vertex)sedgit.GetVertB() );
                      ArrayList fractions = new ArrayList();
                      for ( int a = 0; a < segments - 1; a++ )
                      {
                        fractions.Add( (float)0 );
                      }
                      ArrayList lAddedVertices, lAddedVertexSegments;
                      Util.InsertVerticesOnAnEdge( component, sedgit, fractions, false, out lAddedVertices, out lAddedVertexSegments );
                      sideEdgeLayers.Add( lAddedVertices );
                      for ( int a = 0; a < lAddedVertices.Count; a++ )
                      {
                        v_layerVertices[ a + 1 ] = (Vertex)lAddedVertices[ a ];
                      }
                      arLayerVertices.Add( v_layerVertices );
                    }
                  }
                  // One entry is added per chain, so a group can contribute several bridge-edge
                  // lists.
                  arBridgeEdgesOut.Add( chain );
                  if ( segments > 1 )
                  {
                    for ( int a = 0; a < segments - 1; a++ )
                    {
                      for ( int i = 0; i < chain.Count; i++ )
                      {
                        ArrayList horizEdgeLayer = (ArrayList)sideEdgeLayers[ i ];
                        ArrayList horizEdgeLayer2 = (ArrayList)sideEdgeLayers[ ( i + 1 ) % chain.Count ];
                        Vertex v1 = (Vertex)horizEdgeLayer[ a ];
                        Vertex v2 = (Vertex)horizEdgeLayer2[ a ];

                        Edge newEdge;
                        Util.CreateAnEdgeBtwTwoVertices( component, v1, v2, out newEdge );
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      // The result is true once any group gets past the normal test. On the grouped path with
      // createNewPoly, a group that built no walls resets it to whether any chain has been
      // reported so far; a later group that gets past the test sets it true again.
      return changed;
    }
  }
}
