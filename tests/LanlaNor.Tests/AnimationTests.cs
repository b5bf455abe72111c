/*
 * Checks the animation side of the designer. It loads a character from a text .x mesh, blends a
 * bone between keys over time, passes a parent frame's transform to its child, and places the
 * rigging move handle. It also mixes a pose with a blending character and moves tween and cloth
 * keys to a new time. NewWindow and NewLight build a window and a light character on that window's
 * device, and Key adds a keyframe step to a frame's action. Each test then poses the character
 * with UpdateCharacter or Update and reads the frame matrices back.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Mono's WinForms is not safe to use from parallel threads, so tests that make a graphic
    /// window run alone.
    /// </summary>
    [CollectionDefinition("GraphicWindow", DisableParallelization = true)]
    public class GraphicWindowCollection
    {
    }

    [Collection("GraphicWindow")]
    public class AnimationTests
    {
        /// <summary>A window with a (stand-in) device, as the designer and player make it.</summary>
        internal static BaseGraphicWindow NewWindow()
        {
            BaseGraphicWindow window = new BaseGraphicWindow(new GraphicForm(null), new Control());
            // The sound manager is set here because Update takes window.soundManager as an
            // argument.
            window.soundManager = new BaseSoundManager();
            window.NumLights = 8;
            // The device is set up before any character exists: NewLight passes window.device to
            // InitializeCharacter.
            window.defaultPresentTarget.ChangeDevice();
            return window;
        }

        internal static LightCharacter NewLight(BaseGraphicWindow window)
        {
            // Fresh GUID strings go to both string arguments that take them, so no two lights made
            // here share those values.
            LightCharacter light = new LightCharacter(7, 0, Guid.NewGuid().ToString(), false, "Lamp", "Light", "Lights",
                Guid.NewGuid().ToString(), false, null, null, window, true, false);
            light.InitializeCharacter(window.device);
            return light;
        }

        /// <summary>Adds a key for the frame to the character's action.</summary>
        internal static void Key(Character character, FrameDerived frame, int time, Matrix matrix, Vector3 scale)
        {
            // The frame must already have a FrameAction in the character's table; for a frame
            // without one the cast yields null and the steps access below throws
            // NullReferenceException.
            FrameAction frameAction = (FrameAction)character.boneAction.frameActionsHashtable[frame];
            FrameActionStep step = new FrameActionStep(time);
            step.parent = frameAction;
            step.boneActionSettings.matrix = matrix;
            step.boneActionSettings.vScale = scale;
            frameAction.steps.Add(step);
            // SortTime runs after every add, so a key may be added at a time before or after the
            // keys already there.
            character.boneAction.SortTime();
        }

        /// <summary>
        /// SlimDX matrices act on row vectors, so the fourth row holds the translation: the point
        /// the matrix moves the local origin to.
        /// </summary>
        static Vector3 Origin(Matrix m) { return new Vector3(m.M41, m.M42, m.M43); }

        [Fact]
        public void CharacterIsCreatedFromTextXFile()
        {
            // A folder with a new GUID in its name keeps runs apart; the finally block deletes it
            // with everything in it.
            string root = Path.Combine(Path.GetTempPath(), "lanlanor_x_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            try
            {
                // A DirectX text .x file with a single mesh: three vertices (0,0,0), (2,0,0) and
                // (0,4,0) and one three-sided face over indices 0, 1, 2.
                File.WriteAllText(root + "/tri.x", "xof 0303txt 0032\nMesh {\n 3;\n 0.0;0.0;0.0;,\n 2.0;0.0;0.0;,\n 0.0;4.0;0.0;;\n 1;\n 3;0,1,2;;\n}\n");
                StandardCharacter character;
                string name;
                System.Drawing.Bitmap bitmap;
                Assert.True(AnimationStorer.CreateCharacterFromFile(root + "/tri.x", NewWindow(), false, out character, out name, out bitmap));

                Assert.Equal("tri", name);
                Assert.Equal(128, bitmap.Width);
                Assert.Single(character.allFrames);
                Assert.Equal(3, character.frameRoot.MeshContainer.MeshData.Mesh.VertexCount);
                Assert.Equal(1, character.frameRoot.MeshContainer.MeshData.Mesh.FaceCount);
                // The expected centre (1,2,0) is the middle of the bounding box (x 0 to 2, y 0 to
                // 4), not the vertex average (2/3, 4/3, 0). The radius reaches every vertex, e.g.
                // from (1,2,0) to (0,0,0) is sqrt(1 + 4).
                Assert.Equal(new Vector3(1, 2, 0), character.ObjectCenter);
                Assert.Equal(Math.Sqrt(5), character.ObjectRadius, 4);
                // A freshly loaded character carries one key on its root frame's action.
                Assert.Single(((FrameAction)character.boneAction.frameActionsHashtable[character.frameRoot]).steps);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void TwoKeyActionAtHalfTimePutsBoneHalfway()
        {
            LightCharacter light = NewLight(NewWindow());
            FrameDerived bone = light.GetFrame("Bone_Second");
            // As the time-0 asserts show, the bone's existing key has no translation and unit
            // scale. This adds a key at 40, turned 90 degrees about Z, moved 10 along X and scaled
            // 3 along X.
            Key(light, bone, 40, Matrix.RotationZ((float)Math.PI / 2) * Matrix.Translation(10, 0, 0), new Vector3(3, 1, 1));

            light.UpdateCharacter(20);
            Matrix half = bone.TransformMatrixPrev;
            // At 20, half of 40, the translation is 10 / 2 = 5 and the scale is (1 + 3) / 2 = 2.
            // The turn comes out at 45 degrees, so M11 = cos 45 ≈ 0.7071; averaging the entries of
            // an unturned and a 90-degree matrix would give 0.5 instead.
            Assert.Equal(5f, half.M41, 4);
            Assert.Equal(Math.Cos(Math.PI / 4), half.M11, 4);
            Assert.Equal(Math.Sin(Math.PI / 4), half.M12, 4);
            Assert.Equal(2f, bone.vScale.X, 4);

            // Past the last key the bone holds the last key; before the first it holds the first.
            light.UpdateCharacter(60);
            Assert.Equal(10f, bone.TransformMatrixPrev.M41, 4);
            Assert.Equal(1f, bone.TransformMatrixPrev.M12, 4);
            light.UpdateCharacter(0);
            Assert.Equal(0f, bone.TransformMatrixPrev.M41, 4);
            Assert.Equal(1f, bone.vScale.X, 4);
        }

        [Fact]
        public void ChildFrameWorldMatrixFollowsParent()
        {
            LightCharacter light = NewLight(NewWindow());
            FrameDerived bone = light.GetFrame("Bone_Second");
            Key(light, light.frameRoot, 40, Matrix.RotationY((float)Math.PI / 2) * Matrix.Translation(0, 3, 0), new Vector3(2, 2, 2));
            Key(light, bone, 40, Matrix.Translation(10, 0, 0), new Vector3(1, 1, 1));

            light.UpdateCharacter(40);
            Matrix world = light.ObjectMatrix;
            // The root turns the bone's offset from +X to -Z, lifts it by 3 and stretches it by its scale 2.
            Vector3 expected = Vector3.TransformCoordinate(new Vector3(0, 3, -20), world);
            Vector3 actual = Origin(bone.CombinedTransformationMatrix);
            Assert.Equal(expected.X, actual.X, 3);
            Assert.Equal(expected.Y, actual.Y, 3);
            Assert.Equal(expected.Z, actual.Z, 3);
            // The parent's scale does not scale the child itself.
            Matrix relative = bone.CombinedTransformationMatrix * Matrix.Invert(world);
            // The first row of relative is the bone's X axis with the world matrix divided out.
            // Length 1 means no scale is left, even though the root's scale 2 doubled the offset.
            Assert.Equal(1f, new Vector3(relative.M11, relative.M12, relative.M13).Length(), 4);
        }

        /// <summary>
        /// The rigging move handle lies along the parent bone, its Z axis on the normal of the plane of the
        /// parent and grandparent bones, and sits where the moved bone is.
        /// </summary>
        [Fact]
        public void RiggingMoveHandleTakesItsAxesFromParentAndGrandparentBones()
        {
            BaseGraphicWindow window = NewWindow();
            LightCharacter light = NewLight(window);
            FrameDerived bone = light.GetFrame("Bone_Second");
            FrameDerived tip = new FrameDerived();
            FrameDerived.AppendChild(bone, tip);
            light.frameRoot.CombinedTransformationMatrix = Matrix.Identity;
            bone.CombinedTransformationMatrix = Matrix.RotationZ((float)Math.PI / 2) * Matrix.Translation(10, 0, 0);
            tip.CombinedTransformationMatrix = Matrix.Translation(5, 6, 7);

            MotionGismo gismo = new MotionGismo(window);
            gismo.Update(tip, false, false, true, false, GismoOrientStyle.local);

            Matrix m = gismo.Matrix;
            Vector3[] rows = { new Vector3(m.M11, m.M12, m.M13), new Vector3(m.M21, m.M22, m.M23), new Vector3(m.M31, m.M32, m.M33), Origin(m) };
            // The expected X row is the bone's X axis after its 90-degree turn about Z, (0,1,0). Y
            // matches the direction from the root's origin to the bone's at (10,0,0). Z is X cross
            // Y: (0,1,0) x (1,0,0) = (0,0,-1). The origin is the tip's position.
            Vector3[] expected = { new Vector3(0, 1, 0), new Vector3(1, 0, 0), new Vector3(0, 0, -1), new Vector3(5, 6, 7) };
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(expected[i].X, rows[i].X, 4);
                Assert.Equal(expected[i].Y, rows[i].Y, 4);
                Assert.Equal(expected[i].Z, rows[i].Z, 4);
            }
        }

        /// <summary>A bone right under the root has no grandparent; in rigging its move handle keeps the bone's own axes.</summary>
        [Fact]
        public void RiggingMoveHandleOnAChildOfTheRootKeepsTheBonesAxes()
        {
            BaseGraphicWindow window = NewWindow();
            LightCharacter light = NewLight(window);
            FrameDerived bone = light.GetFrame("Bone_Second");
            bone.CombinedTransformationMatrix = Matrix.RotationZ((float)Math.PI / 2) * Matrix.Translation(5, 6, 7);

            MotionGismo gismo = new MotionGismo(window);
            gismo.Update(bone, false, false, true, false, GismoOrientStyle.local);

            // M12 = sin 90 = 1 only when the handle's X row is the bone's turned X axis (0,1,0).
            Assert.Equal(1f, gismo.Matrix.M12, 4);
            Assert.Equal(new Vector3(5, 6, 7), Origin(gismo.Matrix));
        }

        [Fact]
        public void BlendingMixesPoseWithBlendingCharacter()
        {
            BaseGraphicWindow window = NewWindow();
            LightCharacter light = NewLight(window);
            FrameDerived bone = light.GetFrame("Bone_Second");
            Key(light, bone, 40, Matrix.Translation(10, 0, 0), new Vector3(1, 1, 1));
            light.CreateAnimationBlendingCharacter(false);
            // Posed at time 0, the blending character holds the bone at x = 0, while the light
            // itself is posed at 40, where the key puts it at 10.
            light.animationBlendingCharacter.UpdateCharacter(0);

            light.animationBlendingPos = 0.25f;
            light.Update(40, window.soundManager, Matrix.Identity, false, false, true, false, false, false);
            // 0.25 is the blending character's share: 10 * (1 - 0.25) + 0 * 0.25 = 7.5. At 0 the
            // light's own pose, 10, comes through unchanged.
            Assert.Equal(7.5f, bone.TransformMatrixPrev.M41, 4);

            light.animationBlendingPos = 0;
            light.Update(40, window.soundManager, Matrix.Identity, false, false, true, false, false, false);
            Assert.Equal(10f, bone.TransformMatrixPrev.M41, 4);
        }

        /// <summary>A tween key dragged to another time on the time scaler is moved as Step.Move moves it.</summary>
        [Fact]
        public void MovedTweenKeyKeepsItsTweenPosition()
        {
            BaseTweeningCharacter.TweenAction action = new BaseTweeningCharacter.TweenAction(null);
            BaseTweeningCharacter.TweenActionStep step = new BaseTweeningCharacter.TweenActionStep();
            step.parent = action;
            step.timeScaleReading = 10;
            step.tweeningPos = 0.75f;
            step.smothStart = false;
            action.steps.Add(step);

            // The step gets its new time 30 first, and Move is then given 10, the time it had
            // before. The action must still hold just this one step, with the new time and its
            // tween settings.
            step.timeScaleReading = 30;
            step.Move(10);

            BaseTweeningCharacter.TweenActionStep moved = (BaseTweeningCharacter.TweenActionStep)Assert.Single(action.steps);
            Assert.Equal(30, moved.timeScaleReading);
            Assert.Equal(0.75f, moved.tweeningPos);
            Assert.False(moved.smothStart);
        }

        /// <summary>A flag's wind key dragged to another time keeps its wind settings.</summary>
        [Fact]
        public void MovedClothKeyKeepsItsWind()
        {
            FlagCharacter.ClothAction action = new FlagCharacter.ClothAction(null);
            FlagCharacter.ClothActionStep step = new FlagCharacter.ClothActionStep();
            step.parent = action;
            step.timeScaleReading = 10;
            step.windStrength = 80f;
            step.windDirMatrix = Matrix.RotationY(1f);
            action.steps.Add(step);

            step.timeScaleReading = 30;
            // As with the tween key, the new time is set first and then Move gets the old time 10;
            // wind strength and direction must survive.
            step.Move(10);

            FlagCharacter.ClothActionStep moved = (FlagCharacter.ClothActionStep)Assert.Single(action.steps);
            Assert.Equal(30, moved.timeScaleReading);
            Assert.Equal(80f, moved.windStrength);
            Assert.Equal(Matrix.RotationY(1f), moved.windDirMatrix);
        }
    }
}
