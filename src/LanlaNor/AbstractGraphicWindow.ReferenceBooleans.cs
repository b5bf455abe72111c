/*
 * Holds nested helpers of the graphic window that are read from or driven by the main rendering
 * and input code. Most of them are small boolean adapters that read a flag from the window or from
 * its currently selected present target each time they are asked, so they follow selection changes
 * without being rebuilt. LightSettings takes a snapshot of the three lights, the per-target light
 * attachment info, the global ambient colour and the head light, and can write them back later.
 * Mouse events are parked in single-slot holders and replayed one per ProcessMouseInfo call. The
 * rest covers character bookkeeping, pushing lights to Direct3D devices, building a screen quad
 * and loading an embedded texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using Vec2 = System.Drawing.PointF;
using Vec3 = SlimDX.Vector3;
using Vec4 = SlimDX.Vector4;
using Mat4 = SlimDX.Matrix;
using Color4 = SlimDX.Color4;
using Color3 = System.Drawing.Color;


namespace LanlaNor
{
    public partial class AbstractGraphicWindow
    {
        /// <summary>
        /// Reports fine transforming as on when either window-level flag (keyboard or mouse) is
        /// set, or when the base boolean is checked. The flags are read without an instance, so
        /// they must be static members of the window.
        /// </summary>
        public class GraphicWindowBoolean_IsFineTransforming : GraphicWindowBoolean
        {
            public GraphicWindowBoolean_IsFineTransforming(AbstractGraphicWindow graphicWindow)
                : base(graphicWindow)
            {

            }

            public override bool IsChecked()
            {
                return IsFineTransformingFlagOn_Key || IsFineTransformingFlagOn_Mouse || base.IsChecked();
            }
        }

        public class GraphicWindowBoolean_IsFineNavigation : GraphicWindowBoolean
        {
            public GraphicWindowBoolean_IsFineNavigation(AbstractGraphicWindow graphicWindow)
                : base(graphicWindow)
            {

            }

            public override bool IsChecked()
            {
                // Same pattern as fine transforming, but only a keyboard flag feeds it, so mouse
                // input alone never turns fine navigation on here.
                return IsFineNavigationFlagOn_Key || base.IsChecked();
            }
        }

        /// <summary>
        /// Setting this to false after it was true releases mouse capture on every present target
        /// and puts its cursor tracking into a "mouse left" state. Any set, including true, also
        /// clears each target's last cursor point.
        /// </summary>
        public bool isUserButtonCaptured
        {
            get{ return isUserButtonCapturedInternal;}
            set 
            {
                // The cleanup runs only on a true-to-false change; setting false while already
                // false skips it.
                if (isUserButtonCapturedInternal == true && value == false)
                {
                    foreach (PresentTarget presentTarget in presentTargets)
                    {
                        if (presentTarget.cursorClerk.userButton != null)
                        {
                            // Capture is released before the button reference is dropped, because
                            // once the reference is null there is nothing left to release it on.
                            presentTarget.cursorClerk.userButton.Capture = false;
                            presentTarget.cursorClerk.userButton = null;
                            // Negative coordinates lie outside any control's client area, so the
                            // stored current position no longer matches a point inside the
                            // viewport.
                            presentTarget.cursorClerk.xCurrent = -100;
                            presentTarget.cursorClerk.yCurrent = -100;
                            presentTarget.cursorClerk.mouseLeftInternal = true;
                            presentTarget.cursorClerk.refLastCursorPt = null;
                        }
                    }
                }

                // Clearing the last cursor point on every set means the next move event on any
                // target has no earlier point to measure a delta from. A jump recorded while
                // capture was changing therefore does not carry over.
                foreach (System.Object presentTarget in presentTargets)
                {
                    ((PresentTarget)presentTarget).cursorClerk.refLastCursorPt = null;
                }

                // The new value is stored only after the cleanup, so code running inside the loops
                // still sees the old capture state.
                isUserButtonCapturedInternal = value;
            }
        }

        /// <summary>
        /// Snapshot of the lighting state. The constructor records it at once, and Apply can
        /// restore it any number of times later. A snapshot can only be restored to the window it
        /// was taken from.
        /// </summary>
        public class LightSettings
        {
            private AbstractGraphicWindow graphicWindow;

            /// <summary>
            /// One entry per present target, in presentTargets order, at the moment of the
            /// snapshot. An entry is null where that target had no attaching info.
            /// </summary>
            private PresentTarget.LightsViewportAttachingInfo[] lightsViewportAttachingInfos = null;
            private bool headLightOn;
            private bool			firstLightEnabled;
            private Color3				firstLightColor;
            private Color3			firstLightColorAmbient;
            private Color3			firstLightColorSpecular;
            private bool			secondLightEnabled;
            private Color3				secondLightColor;
            private Color3			secondLightColorAmbient;
            private Color3			secondLightColorSpecular;
            private bool			thirdLightEnabled;
            private Color3				thirdLightColor;
            private Color3			thirdLightColorAmbient;
            private Color3			thirdLightColorSpecular;
            
            private Vec3				firstLightDir;
            private Vec3				secondLightDir;
            private Vec3				thirdLightDir;
            System.Drawing.Color		globalAmbientColor;



            public LightSettings(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
                // The snapshot is taken at construction, so what Apply restores is the state at
                // the moment the object was created.
                this.Save();
            }

            private void Save()
            {
                LightObject firstLight = graphicWindow.lights[0];
                LightObject secondLight = graphicWindow.lights[1];
                LightObject thirdLight = graphicWindow.lights[2];

                // The array is sized to the target count at save time. Apply later indexes
                // presentTargets by this length, so the window must still have at least this many
                // targets when Apply runs.
                lightsViewportAttachingInfos = new PresentTarget.LightsViewportAttachingInfo[graphicWindow.presentTargets.Count];
                for (int i = 0; i < lightsViewportAttachingInfos.Length; i++)
                {
                    PresentTarget presentTarget = (PresentTarget)graphicWindow.presentTargets[i];
                    if (presentTarget.lightsViewportAttachingInfo != null)
                    {
                        // Each entry is cloned, so later edits to a target's live attaching info
                        // do not change the saved one.
                        lightsViewportAttachingInfos[i] = presentTarget.lightsViewportAttachingInfo.Clone();
                    }
                }


                // The enabled state is read from the enabledk field, not the Enabledk property.
                headLightOn = graphicWindow.headLightOn;
                firstLightEnabled = graphicWindow.lights[0].enabledk;
                firstLightColor		= graphicWindow.lights[0].Diffuse;
                firstLightColorAmbient = graphicWindow.lights[0].Ambient;
                firstLightColorSpecular = graphicWindow.lights[0].Specular;

                secondLightEnabled = graphicWindow.lights[1].enabledk;
                secondLightColor	= graphicWindow.lights[1].Diffuse;
                secondLightColorAmbient = graphicWindow.lights[1].Ambient;
                secondLightColorSpecular	 = graphicWindow.lights[1].Specular;

                thirdLightEnabled = graphicWindow.lights[2].enabledk;
                thirdLightColor		= graphicWindow.lights[2].Diffuse;
                thirdLightColorAmbient = graphicWindow.lights[2].Ambient;
                thirdLightColorSpecular	 = graphicWindow.lights[2].Specular;

                firstLightDir = graphicWindow.lights[0].Direction;
                secondLightDir = graphicWindow.lights[1].Direction;
                thirdLightDir = graphicWindow.lights[2].Direction;

                globalAmbientColor	= graphicWindow.GlobalAmbientColor;
            }

            

            /// <summary>
            /// Restores the snapshot in a fixed order: attachment infos, then colours, then
            /// directions, then global ambient and head light. Each group is written to the
            /// window's fields first and then pushed with its own Apply call.
            /// </summary>
            public void Apply()
            {
                // Walks the saved array, not the current target list, so any target added after
                // the save keeps its present attaching info.
                for (int i = 0; i < lightsViewportAttachingInfos.GetLength(0); i++)
                {
                    PresentTarget presentTarget = (PresentTarget)graphicWindow.presentTargets[i];
                    if (lightsViewportAttachingInfos[i] != null)
                    {
                        // The saved entry is cloned again, so the snapshot stays intact and Apply
                        // can run more than once with the same result.
                        presentTarget.lightsViewportAttachingInfo = lightsViewportAttachingInfos[i].Clone();
                    }
                    else
                    {
                        // A target that had no info at save time has its current info removed
                        // rather than left as it is.
                        presentTarget.lightsViewportAttachingInfo = null;
                    }
                }


                graphicWindow.firstLightEnabled		= firstLightEnabled;
                graphicWindow.firstLightColor		= firstLightColor;
                graphicWindow.firstLightColorAmbient = firstLightColorAmbient;
                graphicWindow.firstLightColorSpecular = firstLightColorSpecular;

                graphicWindow.secondLightEnabled = secondLightEnabled;
                graphicWindow.secondLightColor		= secondLightColor;
                graphicWindow.secondLightColorAmbient = secondLightColorAmbient;
                graphicWindow.secondLightColorSpecular	 = secondLightColorSpecular;

                graphicWindow.thirdLightEnabled = thirdLightEnabled;
                graphicWindow.thirdLightColor		= thirdLightColor;
                graphicWindow.thirdLightColorAmbient = thirdLightColorAmbient;
                graphicWindow.thirdLightColorSpecular	 = thirdLightColorSpecular;

                // Colour fields are plain assignments, so nothing reaches the lights until this
                // call. It must come after all nine colour fields and the three enabled flags are
                // set.
                graphicWindow.ApplyLightColors(false);

                graphicWindow.firstLightDir = firstLightDir;
                graphicWindow.secondLightDir = secondLightDir;
                graphicWindow.thirdLightDir = thirdLightDir;

                // Directions are pushed separately, after their fields are set, for the same
                // reason.
                graphicWindow.ApplyLightDirections(false);

                // These two go through properties rather than fields, so any side effects those
                // setters have run last, after colours and directions are in place.
                graphicWindow.GlobalAmbientColor	= globalAmbientColor;
                graphicWindow.HeadLightOn			= headLightOn;
            }
        }

        /// <summary>
        /// Replays at most one queued mouse event per call, in priority order: down first, then up,
        /// then move. Events that were not chosen stay queued for later calls. For example, with
        /// both a down and a move pending, this call handles the down, and the move waits for the
        /// next call.
        /// </summary>
        protected void ProcessMouseInfo()
        {
            // All three slots are read into locals first, so an event queued while an Apply runs
            // is not picked up in this same call.
            MouseInfo_Down mouseInfo_Down	= this.mouseInfo_Down;
            MouseInfo_Move mouseInfo_Move	= this.mouseInfo_Move;
            MouseInfo_Up mouseInfo_Up		= this.mouseInfo_Up;

            if (mouseInfo_Down != null)
            {
                // The slot is cleared before Apply, so an event of the same kind that Apply itself
                // queues is kept for the next call rather than wiped afterwards.
                this.mouseInfo_Down = null;
                mouseInfo_Down.Apply();
            }
            else if (mouseInfo_Up != null)
            {
                this.mouseInfo_Up = null;
                mouseInfo_Up.Apply();
            }
            else if (mouseInfo_Move != null)
            {
                this.mouseInfo_Move = null;
                mouseInfo_Move.Apply();
            }
        }

        /// <summary>
        /// Reads the pan-zoom setting of whichever present target is selected at the moment of
        /// reading. The value therefore follows selection changes without the object being rebuilt.
        /// </summary>
        public class Is2DPanZoom : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;


            public Is2DPanZoom(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.is2DanZoomSet;
                }
            }
        }

        /// <summary>
        /// The view-type adapters below each compare the selected target's view type with one fixed
        /// value, so at most one of them is true at a time.
        /// </summary>
        public class IsBackView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;


            public IsBackView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }

            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Back;
                }
            }
        }

        public class IsBottomView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;


            public IsBottomView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }

            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Bottom;
                }
            }
        }

        public class IsCameraView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsCameraView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }

            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Camera;
                }
            }
        }

        public class IsFrontView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;



            public IsFrontView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Front;
                }
            }
        }

        public class IsLeftView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;



            public IsLeftView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Left;
                }
            }
        }

        public class IsRightView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsRightView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Right;
                }
            }
        }

        public class IsTopView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsTopView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }

            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Top;
                }
            }
        }

        public class IsCustomView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsCustomView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    // Custom views are split by projection: this one is true only for a
                    // perspective custom view, and IsCustomViewOrthographic covers the
                    // orthographic one. A custom view makes exactly one of the two true.
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Custom && graphicWindow.SelectedPresentTarget.orthographicView == false;
                }
            }
        }

        public class IsCustomViewOrthographic : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsCustomViewOrthographic(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Custom && graphicWindow.SelectedPresentTarget.orthographicView == true;
                }
            }
        }

        /// <summary>
        /// Looks only at the projection, so any view type with a perspective projection, including
        /// the camera view, makes this true.
        /// </summary>
        public class IsPerspectiveView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsPerspectiveView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.orthographicView == false;

                }
            }
        }

        public class IsDirectionOrthographicView : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsDirectionOrthographicView(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            

            public override bool value
            {
                get
                {
                    // True only for an orthographic projection on one of the six axis views.
                    // Camera and Custom are left out, so an orthographic custom view makes this
                    // false.
                    return
                        graphicWindow.SelectedPresentTarget.orthographicView == true &&
                        (
                            graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Front
                            || graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Back
                            || graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Left
                            || graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Right
                            || graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Top
                            || graphicWindow.SelectedPresentTarget.viewType == AbstractGraphicWindow.ViewType.Bottom
                        )
                        ;

                }
            }
        }

        /// <summary>
        /// This adapter and the two zoom adapters after it mirror one per-target setting of the
        /// selected present target each, the same way the view adapters do.
        /// </summary>
        public class IsUseWorldSpaceAsDirectionalViewDefinitionMatrixAllTime : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsUseWorldSpaceAsDirectionalViewDefinitionMatrixAllTime(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                }
            }
        }

        public class MaintainCameraPositionOnOrhtoViewZooming : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public MaintainCameraPositionOnOrhtoViewZooming(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.maintainCameraPositionOnOrhtoViewZooming;

                }
            }
        }

        public class MaintainFocusPositionOnOrhtoViewZooming : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public MaintainFocusPositionOnOrhtoViewZooming(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
            
            public override bool value
            {
                get
                {
                    return graphicWindow.SelectedPresentTarget.maintainBothCameraFocusPositionOnOrhtoViewZooming;

                }
            }
        }

        /// <summary>
        /// The stored field is the window passed in; the value is the grid flag of the currently
        /// selected target.
        /// </summary>
        public class IsGridVisible : ReferenceContextBoolean
        {
            private AbstractGraphicWindow g;

            public IsGridVisible(AbstractGraphicWindow g)
            {
                this.g = g;
            }
            
            public override bool value
            {
                get
                {
                    return g.SelectedPresentTarget.showGrid;
                }
            }
        }


        /// <summary>
        /// One class serves six viewport visibility toggles. The constructor flags choose which
        /// selected-target setting this instance reads and writes.
        /// </summary>
        public class ViewPortSubobjectVisible : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;
            private bool ShowVertex;
            private bool ShowEdge;
            private bool ShowSelectedPolygon;
            private bool ShowBoundingBox;
            private bool ShowMeshOnSelected;
            private bool ShowMeshOnUnSelected;


            /// <summary>
            /// The getter returns the setting of the first flag that is true, in the order vertex,
            /// edge, polygon, bounding box, selected mesh, unselected mesh. For example, an
            /// instance built with only ShowEdge true reads showEdges. If several flags are true,
            /// the earliest one in that order wins.
            /// </summary>
            public override bool value
            {
                get
                {
                    if (ShowVertex) return graphicWindow.selectedPresentTarget.showVertices;
                    if (ShowEdge) return graphicWindow.selectedPresentTarget.showEdges;
                    if (ShowSelectedPolygon) return graphicWindow.selectedPresentTarget.showPolygons;
                    if (ShowBoundingBox) return graphicWindow.selectedPresentTarget.showBoundingBox;
                    if (ShowMeshOnSelected) return graphicWindow.selectedPresentTarget.showMeshSelected;
                    if (ShowMeshOnUnSelected) return graphicWindow.selectedPresentTarget.showMeshUnselected;

                    // When no flag is set, the getter falls back to the base implementation.
                    return base.value;
                }
                set
                {
                    // The setter uses the same order with else-if, so it always writes the same
                    // setting the getter reads. When no flag is set, the value is dropped.
                    if (ShowVertex) graphicWindow.selectedPresentTarget.showVertices = value;
                    else if (ShowEdge) graphicWindow.selectedPresentTarget.showEdges = value;
                    else if (ShowSelectedPolygon) graphicWindow.selectedPresentTarget.showPolygons = value;
                    else if (ShowBoundingBox) graphicWindow.selectedPresentTarget.showBoundingBox = value;
                    else if (ShowMeshOnSelected) graphicWindow.selectedPresentTarget.showMeshSelected = value;
                    else if (ShowMeshOnUnSelected) graphicWindow.selectedPresentTarget.showMeshUnselected = value;
                }
            }

            /// <summary>
            /// Callers are expected to pass exactly one true flag; the get and set rules above
            /// define what happens otherwise.
            /// </summary>
            public ViewPortSubobjectVisible(AbstractGraphicWindow graphicWindow, bool ShowVertex, bool ShowEdge, bool ShowSelectedPolygon, bool ShowBoundingBox, bool ShowMeshOnSelected, bool ShowMeshOnUnSelected)
            {
                this.graphicWindow = graphicWindow;
                this.ShowVertex = ShowVertex;
                this.ShowEdge = ShowEdge;
                this.ShowSelectedPolygon = ShowSelectedPolygon;
                this.ShowBoundingBox = ShowBoundingBox;
                this.ShowMeshOnSelected = ShowMeshOnSelected;
                this.ShowMeshOnUnSelected = ShowMeshOnUnSelected;
            }

        }

        /// <summary>
        /// Owns the window's list of characters. Each method that changes the list returns whether
        /// at least one TerrainCharacter remains, so the caller can refresh terrain-dependent state
        /// from the same call.
        /// </summary>
        private class CharacterManager
        {
            /// <summary>
            /// An untyped list. The foreach loops below cast each element to Character, so any
            /// element of another type throws InvalidCastException; null elements pass the cast.
            /// </summary>
            public System.Collections.ArrayList characters = new System.Collections.ArrayList();

            /// <summary>
            /// Returns a new list holding the same character references. Callers can iterate it
            /// while the manager's own list changes, but the characters themselves are shared.
            /// </summary>
            public System.Collections.ArrayList containedCharacters
            {
                get
                {
                    System.Collections.ArrayList containedCharacters = new System.Collections.ArrayList();
                    foreach (Character character in characters)
                    {
                        containedCharacters.Add(character);
                    }
                    return containedCharacters;
                }
            }

            /// <summary>
            /// Replaces the contents with the given list, element by element. The manager's list
            /// object is kept, so references to it stay valid. Duplicates in the argument are
            /// copied as they are.
            /// </summary>
            public bool ReplaceCharacters(System.Collections.ArrayList characters)
            {
                this.characters.Clear();

                foreach (Character character in characters)
                {
                    this.characters.Add(character);
                }

                // The terrain scan stops at the first TerrainCharacter, so its cost depends on
                // where the first one sits in the list.
                bool terrainCharacterIsPresent = false;
                foreach (System.Object characterAsObj in this.characters)
                {
                    if (characterAsObj is TerrainCharacter)
                    {
                        terrainCharacterIsPresent = true;
                        break;
                    }
                }

                return terrainCharacterIsPresent;
            }

            /// <summary>
            /// Adds a character only if the list does not already contain it, so calling this twice
            /// with the same character leaves one entry. The terrain result is computed either way.
            /// </summary>
            public bool AddCharacter(Character character)
            {
                if (this.characters.Contains(character) == false)
                {
                    this.characters.Add(character);
                }

                bool terrainCharacterIsPresent = false;
                foreach (System.Object characterAsObj in this.characters)
                {
                    if (characterAsObj is TerrainCharacter)
                    {
                        terrainCharacterIsPresent = true;
                        break;
                    }
                }

                return terrainCharacterIsPresent;
            }

            /// <summary>
            /// Removes the first matching entry; removing a character that is not present changes
            /// nothing in the list.
            /// </summary>
            public bool RemoveCharacter(Character character)
            {
                this.characters.Remove(character);

                bool terrainCharacterIsPresent = false;
                foreach (System.Object characterAsObj in this.characters)
                {
                    if (characterAsObj is TerrainCharacter)
                    {
                        terrainCharacterIsPresent = true;
                        break;
                    }
                }

                // The removal callback runs after the terrain scan and for any non-null argument,
                // whether or not it was actually in the list.
                if (character != null)
                {
                    character.OnRemovedFromGraphicWindow();
                }
                
                return terrainCharacterIsPresent;
            }

            public void Clear()
            {
                this.characters.Clear();
            }


            /// <summary>
            /// Returns the first live character in list order with the same characterID and meshID,
            /// skipping the excluded character and any CurveCharacter. Null and disposed entries
            /// are ignored.
            /// </summary>
            public Character FindSameGenericTypeCharacter(int characterID, int meshID, float meshPaletteEntriesModifier, Character excludeCharacter)
            {
                if (this.characters != null)
                {
                    foreach (Character other in this.characters)
                    {
                        if (other != null && other.disposed == false)
                        {
                            if (other.characterID == characterID && other.meshID == meshID)
                            {
                                // For StandardCharacter the palette modifier must also match
                                // exactly, with float equality. For example, a stored 0.5 matches
                                // a query of 0.5 but not 0.25. Other character types match
                                // whatever their modifier.
                                if (other is StandardCharacter && other.meshPaletteEntriesModifier != meshPaletteEntriesModifier)
                                {
                                    //not the same
                                }
                                else if (other != excludeCharacter
                                        && other is CurveCharacter == false
                                    )
                                {
                                    // Returns on the first match, so when several characters
                                    // qualify, the earliest one in the list is chosen.
                                    return other;
                                }
                            }
                        }
                    }
                }

                return null;
            }


            /// <summary>
            /// Builds a new list of the terrain characters in list order; an empty result means
            /// there is no terrain.
            /// </summary>
            public System.Collections.ArrayList GetTerrainCharacters()
            {
                System.Collections.ArrayList terrainCharacters = new System.Collections.ArrayList();
                foreach (Character character in this.characters)
                {
                    if (character is TerrainCharacter)
                    {
                        terrainCharacters.Add(character);
                    }
                }

                return terrainCharacters;
            }

            /// <summary>
            /// True as soon as any character reports using the whole texture container; the scan
            /// stops at the first one. An empty list gives false.
            /// </summary>
            public bool IsTheWholeTextureCharacterUsed(TextureContainerCharacter txCharacter)
            {
                bool isUsed = false;

                foreach (System.Object characterAsObj in this.characters)
                {
                    if (((Character)characterAsObj).UsingWholeTextureContainer(txCharacter))
                    {
                        isUsed = true;
                        break;
                    }
                }

                return isUsed;
            }
            
            /// <summary>
            /// Same early-exit scan, asking about a single texture pack instead of the whole
            /// container.
            /// </summary>
            public bool IsTextureCharacterInUse(TextureContainerCharacter.TexturePack txPack)
            {
                bool isUsed = false;

                foreach (System.Object characterAsObj in this.characters)
                {
                    if (((Character)characterAsObj).UsingTexturePack(txPack))
                    {
                        isUsed = true;
                        break;
                    }
                }

                return isUsed;
            }
        }

        /// <summary>
        /// Unlike the view adapters, this one reads a window-wide flag rather than a setting of the
        /// selected target.
        /// </summary>
        public class IsInMultyWindowDisplay : ReferenceContextBoolean
        {
            private AbstractGraphicWindow graphicWindow;

            public IsInMultyWindowDisplay(AbstractGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }

            public override bool value
            {
                get
                {
                    return graphicWindow.isInMultyWindowDisplayUsed;
                }
            }
        }

        public class BaseChangeFlags
        {
            /// <summary>
            /// A fixed set of four change flags. Clear resets all of them and keeps the array
            /// itself.
            /// </summary>
            public bool[] viewChanged						= new bool[4];

            public void Clear()
            {
                for (int i = 0; i < viewChanged.Length; i++)
                {
                    viewChanged[i] = false;
                }
            }
        }

        /// <summary>
        /// Mirrors one Direct3D light slot. The fields hold the state, and Apply copies that state
        /// to the same slot on every present target's live device.
        /// </summary>
        public class LightObject
        {
            private AbstractGraphicWindow graphicWindow;
            /// <summary>
            /// The device light slot this object writes to; SetLight and EnableLight both use it.
            /// </summary>
            public int index;
            public bool				enabledk = false;
            public bool				Enabledk{get{return true;}set{enabledk = value;}}
            public LightType		Type = LightType.Directional;
            public bool				Deferred = true;
            public Vec3				Direction = Vec3.Zero;
            public Vec3				Position = Vec3.Zero;
            public System.Drawing.Color		Diffuse = System.Drawing.Color.Empty;
            public System.Drawing.Color		Ambient = System.Drawing.Color.Empty;
            public System.Drawing.Color		Specular = System.Drawing.Color.Empty;
            public System.Single	Attenuation0 = 0f;
            public System.Single	Attenuation1 = 0f;
            public System.Single	Attenuation2 = 0f;
            public System.Single	Falloff = 0f;
            public System.Single	InnerConeAngle = 0f;
            public System.Single	OuterConeAngle = 0f;
            public System.Single	Range = 0f;

            /// <summary>
            /// The constructor calls Reset, so creating a LightObject immediately writes a default,
            /// disabled light into its slot on every live device.
            /// </summary>
            public LightObject(AbstractGraphicWindow graphicWindow, int index)
            {
                this.graphicWindow	= graphicWindow;
                this.index	= index;
                this.Reset();
            }

            /// <summary>
            /// Because construction goes through Reset, making a clone also writes the default
            /// light into this slot on the devices. The copied values are set afterwards on the
            /// object only and are not pushed until Apply is called.
            /// </summary>
            public LightObject Clone()
            {
                LightObject result = 
                new LightObject(graphicWindow, index)
                {
                    Enabledk				= this.Enabledk,
                    Type					= this.Type,
                    Direction				= this.Direction,
                    Position				= this.Position,
                    Diffuse					= this.Diffuse,
                    Ambient					= this.Ambient,
                    Specular				= this.Specular,
                    Attenuation0			= this.Attenuation0,
                    Attenuation1			= this.Attenuation1,
                    Attenuation2			= this.Attenuation2,
                    Deferred				= this.Deferred,
                    Falloff					= this.Falloff,
                    InnerConeAngle			= this.InnerConeAngle,
                    OuterConeAngle			= this.OuterConeAngle,
                    Range					= this.Range,
                };

                return result;
            }

            /// <summary>
            /// Puts every field back to its default (a directional light, zero vectors, empty
            /// colours, zero attenuation and cone values) and pushes the result to the devices.
            /// </summary>
            public void Reset()
            {
                this.Enabledk			= false;
                this.Type				= LightType.Directional;
                this.Direction			= Vec3.Zero;
                this.Position			= Vec3.Zero;
                this.Diffuse			= System.Drawing.Color.Empty;
                this.Ambient			= System.Drawing.Color.Empty;
                this.Specular			= System.Drawing.Color.Empty;
                this.Attenuation0		= 0f;
                this.Attenuation1		= 0f;
                this.Attenuation2		= 0f;
                this.Deferred			= true;
                this.Falloff			= 0f;
                this.InnerConeAngle		= 0f;
                this.OuterConeAngle		= 0f;
                this.Range				= 0f;
                this.Apply(true);
            }

            /// <summary>
            /// Copies every field from another light, then pushes the result to the devices, so the
            /// device state matches the source after the call.
            /// </summary>
            public void Apply(LightObject sourceLight)
            {
                this.Enabledk			= sourceLight.Enabledk;
                this.Type				= sourceLight.Type;
                this.Direction			= sourceLight.Direction;
                this.Position			= sourceLight.Position;
                this.Diffuse			= sourceLight.Diffuse;
                this.Ambient			= sourceLight.Ambient;
                this.Specular			= sourceLight.Specular;
                this.Attenuation0		= sourceLight.Attenuation0;
                this.Attenuation1		= sourceLight.Attenuation1;
                this.Attenuation2		= sourceLight.Attenuation2;
                this.Deferred			= sourceLight.Deferred;
                this.Falloff			= sourceLight.Falloff;
                this.InnerConeAngle		= sourceLight.InnerConeAngle;
                this.OuterConeAngle		= sourceLight.OuterConeAngle;
                this.Range				= sourceLight.Range;
                this.Apply(false);
            }

            /// <summary>
            /// Builds a fresh Direct3D light from the fields for each present target. Targets whose
            /// device is missing or disposed are skipped, so only live devices are updated.
            /// </summary>
            public void Apply(bool defered)
            {

                foreach (PresentTarget presentTarget in this.graphicWindow.presentTargets)
                {
                    if (presentTarget.device != null && (presentTarget.device.Disposed == false))
                    {
                        Light light = new Light();
                        light.Type				= this.Type;
                        light.Direction			= this.Direction;
                        light.Position			= this.Position;
                        // System.Drawing colours are converted explicitly to SlimDX Color4 for the
                        // device. The Empty colour has all components zero, so after Reset the
                        // light adds no colour.
                        light.Diffuse			= (Color4)this.Diffuse;
                        light.Ambient			= (Color4)this.Ambient;
                        light.Specular			= (Color4)this.Specular;
                        light.Attenuation0		= this.Attenuation0;
                        light.Attenuation1		= this.Attenuation1;
                        light.Attenuation2		= this.Attenuation2;
                        light.Falloff			= this.Falloff;
                        // Direct3D 9 calls the inner spot cone angle Theta and the outer one Phi,
                        // so the fields map onto them by those names.
                        light.Theta				= this.InnerConeAngle;
                        light.Phi				= this.OuterConeAngle;
                        light.Range				= this.Range;
                        presentTarget.device.SetLight(this.index, light);
                        // The enable state is set after the light data, so the slot has its new
                        // parameters by the time it is switched on.
                        presentTarget.device.EnableLight(this.index, this.Enabledk);
                    }
                }
            }

            /// <summary>
            /// Only turns the light back on for live devices; when the light is disabled nothing is
            /// sent, so this never switches a light off.
            /// </summary>
            public void RefreshEnable()
            {
                foreach (PresentTarget presentTarget in this.graphicWindow.presentTargets)
                {
                    if (presentTarget.device != null && (presentTarget.device.Disposed == false))
                    {
                        if (this.Enabledk)
                        {
                            presentTarget.device.EnableLight(this.index, this.Enabledk);
                        }
                    }
                }
            }
        }

        #region mouse event queue



        /// <summary>
        /// Holds one mouse-down event with the cursor tracker and sender it belongs to, so
        /// ProcessMouseInfo can replay it later. The move and up holders below work the same way.
        /// </summary>
        private class MouseInfo_Down
        {
            private CursorClerk cursorClerk;
            private object sender;
            private MouseEventArgs e;

            public MouseInfo_Down(CursorClerk cursorClerk, object sender, MouseEventArgs e)
            {
                this.cursorClerk = cursorClerk;
                this.sender = sender;
                this.e = e;
            }


            public void Apply()
            {
                this.cursorClerk.OnMouseDown(sender, e);
            }
        }

        private class MouseInfo_Move
        {
            private CursorClerk cursorClerk;
            private object sender;
            private MouseEventArgs e;

            public MouseInfo_Move(CursorClerk cursorClerk, object sender, MouseEventArgs e)
            {
                this.cursorClerk = cursorClerk;
                this.sender = sender;
                this.e = e;
            }


            public void Apply()
            {
                this.cursorClerk.OnMouseMove(sender, e);
            }
        }

        private class MouseInfo_Up
        {
            private CursorClerk cursorClerk;
            private object sender;
            private MouseEventArgs e;

            public MouseInfo_Up(CursorClerk cursorClerk, object sender, MouseEventArgs e)
            {
                this.cursorClerk = cursorClerk;
                this.sender = sender;
                this.e = e;
            }


            public void Apply()
            {
                this.cursorClerk.OnMouseUp(sender, e);
            }
        }
        #endregion

        #region win form mouse event




        /// <summary>
        /// Forwards a mouse-down from the form to the selected present target. It acts only if that
        /// target's render control already has focus and the cursor is inside its client area.
        /// </summary>
        public void OnHalloFormMouseDown(MouseEventArgs e)
        {
            PresentTarget presentTarget = this.selectedPresentTarget;
            Control      renderTarget      = presentTarget.renderTarget;

            // The position is taken from the current screen cursor, converted to the render
            // control's client coordinates, rather than from the event's own X and Y. This keeps
            // the coordinates right when the event came from a different control.
            System.Drawing.Point cursorPt   = renderTarget.PointToClient(Cursor.Position); ;
            if (renderTarget.Focused)
            {
                // The client rectangle starts at zero, so, for example, a control 200 by 100 in
                // size accepts points from (0,0) up to (199,99); Rectangle.Contains leaves out the
                // right and bottom edges.
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, renderTarget.Width, renderTarget.Height);
                if (rect.Contains(cursorPt))
                {
                    renderTarget.Focus();

                    // A new event is built from the original button, click count and wheel delta,
                    // with the converted client coordinates.
                    presentTarget.cursorClerk.OnMouseDownCall(renderTarget, new MouseEventArgs(e.Button, e.Clicks, cursorPt.X, cursorPt.Y, e.Delta));

                    // Capture is taken after the down is forwarded, so later moves and the release
                    // go to the render control even if the cursor leaves it. The
                    // isUserButtonCaptured setter is where capture gets released.
                    renderTarget.Capture = true;
                }
            }
        }

        #endregion
        
        #region for multi scanline rendering
        /// <summary>
        /// Writes a full-screen quad into the given buffer, which must hold at least four SCRVertex
        /// entries. The corners are in clip space, from -1 to 1 on x and y at depth 0.
        /// </summary>
        protected static void BuildSqareVertexBuffer(VertexBuffer vbScreenQuad, int sw, int sh)
        {
            // Offset 0 and size 0 lock the whole buffer, and Discard lets the driver hand out
            // fresh memory instead of waiting on the old contents.
            DataStream pVertices = vbScreenQuad.Lock(0, 0, LockFlags.Discard);
            pVertices.Seek(0, System.IO.SeekOrigin.Begin);

            // The order bottom-left, top-left, bottom-right, top-right forms the quad as a
            // two-triangle strip. Texture v runs opposite to clip y, so clip (-1, 1) maps to
            // texture (0, 0). The normal slot carries the corner index 0 to 3 in its x component
            // instead of a direction.
            SCRVertex[] vertices = new SCRVertex[]{	new SCRVertex { p = new Vec3(-1, -1, 0), n = new Vector3(0, 0, 0), Tu = 0.0f, Tv = 1.0f }, 
                                                    new SCRVertex { p = new Vec3(-1,  1, 0), n = new Vector3(1, 0, 0), Tu = 0.0f, Tv = 0.0f }, 
                                                    new SCRVertex { p = new Vec3( 1, -1, 0), n = new Vector3(2, 0, 0), Tu = 1.0f, Tv = 1.0f }, 
                                                    new SCRVertex { p = new Vec3( 1,  1, 0), n = new Vector3(3, 0, 0), Tu = 1.0f, Tv = 0.0f },};
            pVertices.WriteRange(vertices);
            vbScreenQuad.Unlock();
        }
        #endregion

        /// <summary>
        /// Loads a texture embedded in the running assembly onto the given device and returns it.
        /// The caller owns the returned texture.
        /// </summary>
        protected static Texture GetRandomNormalMap(Device device)
        {
            Texture result = null;
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();

            // The manifest name must match the embedded resource exactly. If no resource has this
            // name, the stream is null and setting Position fails before any texture is created.
            string resourceName = "CharacterClasses.RandomNormalMat_AO.png";

            using (Stream resourceStream = thisExe.GetManifestResourceStream(resourceName))
            {
                resourceStream.Position = 0;
                // Width and height of -1 leave the size to the loader, one mip level is requested,
                // the format is A8R8G8B8 in the managed pool, and a colour key of 0 disables
                // colour keying.
                result = Texture.FromStream(device, resourceStream, -1, -1, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Triangle | Filter.Mirror, Filter.Triangle | Filter.Mirror, 0);
            }

            return result;
        }

        /// <summary>
        /// Does nothing here; derived windows can override it with their own snapping behaviour.
        /// </summary>
        protected virtual void SnapView()
        {

        }
    }
}
