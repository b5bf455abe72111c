/*
 * Tests for the animation player and the storer behind its play sets. SwingingLamp builds a lamp
 * whose one bone is keyed over a 40 long Swing action and reads that action back through the
 * storer's data set; the clock tests then either call MasterCharacterInfo.Update directly or set
 * the player window's private time fields by reflection and call AdvanceGraphicFrame. Dialog tests
 * build a two-robot set in memory with RobotsDialog and drive the key picker through its controls
 * or raw window messages. Storer tests write projects and sets and read them back from a freshly
 * loaded base data set. Every test runs inside InTempStore.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using LanlaNor.AnimationDesign;
using LanlaNor.AnimationPlay;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with one another, so these tests
    /// and the other LibraryStore tests share the store one at a time.
    /// </summary>
    [Collection("LibraryStore")]
    public class PlayerTests
    {
        /// <summary>
        /// Hands the body to LibraryStoreTests.InTempStore, so each test works on that helper's
        /// store and not on a shared one.
        /// </summary>
        static void InTempStore(Action body) { LibraryStoreTests.InTempStore(body); }

        /// <summary>The studio list the storer looks studios up in, one row per name and GUID pair.</summary>
        static DataTable Studios(params string[] namesAndGuids)
        {
            // The table and column names are the ones the storer's calls below look studios up by.
            DataTable studios = new DataTable("StudioTable");
            studios.Columns.Add("Name", typeof(string));
            studios.Columns.Add("GUID", typeof(string));
            // The arguments are read in pairs: a name at each even index and its GUID at the index
            // after it, so ("A", "guid-a", "B", "guid-b") gives two rows.
            for (int i = 0; i < namesAndGuids.Length; i += 2) studios.Rows.Add(namesAndGuids[i], namesAndGuids[i + 1]);
            return studios;
        }

        /// <summary>
        /// What the player does for a character and animation of a play set: a lamp on the window
        /// whose bone moves 10 along X over its 40 long "Swing" action, read back from its data set.
        /// </summary>
        static MasterCharacterInfo SwingingLamp(BaseGraphicWindow window, out FrameDerived bone)
        {
            // NewLight supplies a lamp that already has a bone named Bone_Second; that bone is the
            // one keyed and checked.
            LightCharacter light = AnimationTests.NewLight(window);
            bone = light.GetFrame("Bone_Second");
            // The frame table is filled before any key is set. frameID is passed by ref so that
            // each frame written takes the next number, and the root goes in with -1 as its
            // parent.
            DataSet dsCharacter = AnimationStorer.CreateCharacterIndividualDataSet(7);
            int frameID = 0;
            AnimationStorer.FillFrameTable(light.frameRoot, ref frameID, -1, dsCharacter.Tables["FrameTable"], new ArrayList());
            // One key at time 40 that moves 10 along X at unit scale. This key is what makes the
            // action 40 long and gives the 10 that the tests' X values are fractions of.
            AnimationTests.Key(light, bone, 40, Matrix.Translation(10, 0, 0), new Vector3(1, 1, 1));
            light.boneAction.secondsPerTimeScale = 0.05f; // as the designer's time scaler sets it
            string guid = Guid.NewGuid().ToString();
            // Writes the keyed action into dsCharacter under the new GUID as the Standard action
            // "Swing". Its ActionTable then holds this one row, which is why row 0 gives the
            // action's ID.
            AnimationSaveForm.AddAnimationIntoCharacterAnimationCollection(dsCharacter, light, window, BoneAction.Type.Standard,
                0.05f, guid, "Swing", "Moves");
            int actionID = (int)dsCharacter.Tables["ActionTable"].Rows[0]["ID"];
            // The character info starts with an identity matrix and scale 1, so the bone's X in
            // the tests comes from the animation alone.
            MasterCharacterInfo info = new MasterCharacterInfo("Lamp", light.characterGuid, light.meshGUID, Matrix.Identity, 1f);
            info.character = light;
            // Runs before the BoneAction is built from the data set, which is passed this same
            // light.
            light.CreateAnimationBlendingCharacter(false);
            MainAnimationInfo animation = new MainAnimationInfo(info, "Swing", guid, BoneAction.Type.Standard);
            info.animationInfos.Add(animation);
            // The played action is rebuilt from dsCharacter rather than taken from the light's own
            // boneAction, so the tests play what the storer wrote and read back.
            animation.BoneAction = AnimationStorer.CreacteBoneActionFromDataSet(null, dsCharacter, light, actionID, window,
                window.soundManager, null, false, false);
            // Called after the Swing is in animationInfos, so the default it picks can only be
            // that one animation.
            info.SetDefaultAnimationInfo();
            return info;
        }

        /// <summary>
        /// Drives the character info directly, with no player window in between.
        /// </summary>
        [Fact]
        public void PlayerPlaysLibraryAnimationOverTime()
        {
            // The times passed to Update run from 1 to 1.9. The bone's M41 is the X translation of
            // its matrix, which is where the 10 of the key shows up.
            InTempStore(() =>
            {
                BaseGraphicWindow window = AnimationTests.NewWindow();
                FrameDerived bone;
                MasterCharacterInfo info = SwingingLamp(window, out bone);

                // 0.05 s per time scale: one second is time 20 of the 40 long action.
                info.Update(1f, window, false);
                // 20 of 40 is half the way, so X is 10 × 0.5 = 5.
                Assert.Equal(5f, bone.TransformMatrixPrev.M41, 3);
                // Keys ease in and out by default, so three quarters of the time is 87% of the way.
                info.Update(1.5f, window, false);
                Assert.Equal(8.708f, bone.TransformMatrixPrev.M41, 2);
                // A pause holds the pose while the clock runs on.
                info.Pause();
                // 1.9 seconds would be time 38 of 40 if the clock still drove the pose, so getting
                // the 1.5 value again shows the pause held.
                info.Update(1.9f, window, false);
                Assert.Equal(8.708f, bone.TransformMatrixPrev.M41, 2);
            });
        }

        /// <summary>
        /// The declaring type is passed explicitly because Type.GetField with NonPublic does not
        /// return private fields declared on a base class. appTime, for example, has to be looked
        /// up on AbstractGraphicWindow.
        /// </summary>
        static void SetField(object o, Type type, string name, object value)
        {
            type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        /// <summary>
        /// The player started as StartForm starts it draws a first frame with its panels; a
        /// character of its play set follows the player's clock frame by frame.
        /// </summary>
        [Fact]
        public void PlayerWindowStartsAndStepsItsPlaySet()
        {
            InTempStore(() =>
            {
                AnimationPlayForm form = new AnimationPlayForm(null);
                // The graphics setup has to succeed before the form is shown; the form's
                // graphicWindow is read after it.
                Assert.True(form.CreateGraphicsInvironment());
                form.Show();
                // renderReady is set before Render is called, so this Render draws the first frame
                // the summary describes.
                form.renderReady = true;
                form.Render();
                AnimationPlayGraphicWindow window = (AnimationPlayGraphicWindow)form.graphicWindow;
                // Reads the window's private controlPanels list and checks that startup created
                // five panels.
                Assert.Equal(5, ((ArrayList)typeof(AnimationPlayGraphicWindow).GetField("controlPanels", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window)).Count);

                FrameDerived bone;
                MasterCharacterInfo info = SwingingLamp(window, out bone);
                // The play set is private, so the lamp is added to it through reflection, wrapped
                // as a CharacterObject.
                AnimationPlayGraphicWindow.CharacterPlaySet playSet = (AnimationPlayGraphicWindow.CharacterPlaySet)
                    typeof(AnimationPlayGraphicWindow).GetField("playSet", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
                playSet.characters.Add(new AnimationPlayGraphicWindow.CharacterObject(info));
                // localAppTime and appTimeSave are zeroed before appTime is moved, so each
                // AdvanceGraphicFrame measures from a zero start. The result should then match the
                // values that Update gave for the same times.
                SetField(window, typeof(AnimationPlayGraphicWindow), "localAppTime", 0f);
                SetField(window, typeof(AnimationPlayGraphicWindow), "appTimeSave", 0f);
                SetField(window, typeof(AbstractGraphicWindow), "appTime", 1f);
                // At appTime 1 the lamp should be at time 20, half the swing, the same 5 as in the
                // direct Update test.
                window.AdvanceGraphicFrame();
                Assert.Equal(5f, bone.TransformMatrixPrev.M41, 3);
                SetField(window, typeof(AbstractGraphicWindow), "appTime", 1.5f);
                window.AdvanceGraphicFrame();
                Assert.Equal(8.708f, bone.TransformMatrixPrev.M41, 2);
                // Each player test closes its form before the assertions that follow, so a failing
                // assertion does not leave the window open.
                form.Close();
            });
        }

        /// <summary>
        /// A letter key held over the player is read by its grabData timer: the selected character,
        /// paused halfway, takes the animation the key is assigned to in the selected play style
        /// (Once: to the end of the running cycle, then once more, holding the end).
        /// </summary>
        [Fact]
        public void PlayerKeyPlaysItsAnimation()
        {
            InTempStore(() =>
            {
                AnimationPlayForm form = new AnimationPlayForm(null);
                Assert.True(form.CreateGraphicsInvironment());
                form.Show();
                AnimationPlayGraphicWindow window = (AnimationPlayGraphicWindow)form.graphicWindow;
                FrameDerived bone;
                // The Swing gets W as its DirectInput key, the key that the Forms key W pressed
                // later stands for.
                MasterCharacterInfo info = SwingingLamp(window, out bone);
                ((AnimationInfo)info.animationInfos[0]).key = SlimDX.DirectInput.Key.W;
                AnimationPlayGraphicWindow.CharacterObject lamp = new AnimationPlayGraphicWindow.CharacterObject(info);
                DesignerFixture.Field<AnimationPlayGraphicWindow.CharacterPlaySet>(window, "playSet").characters.Add(lamp);
                // The key only acts on the selected character and in the selected play style, so
                // both private fields are set before any key is pressed.
                SetField(window, typeof(AnimationPlayGraphicWindow), "selectedCharacterObject", lamp);
                SetField(window, typeof(AnimationPlayGraphicWindow), "selectedAnimationPlayStyle", AnimationInfo.PlayStyle.Once);
                SetField(window, typeof(AnimationPlayGraphicWindow), "localAppTime", 0f);
                SetField(window, typeof(AnimationPlayGraphicWindow), "appTimeSave", 0f);
                // Sets the window clock to t, advances one frame and returns the bone's X
                // translation. The played values below are all read through this helper.
                Func<float, float> boneXAt = t =>
                {
                    SetField(window, typeof(AbstractGraphicWindow), "appTime", t);
                    window.AdvanceGraphicFrame();
                    return bone.TransformMatrixPrev.M41;
                };
                // The first frame is at time 1, which puts the swing halfway; it is paused right
                // after.
                boneXAt(1f);
                info.Pause();
                System.Windows.Forms.Timer grabData = DesignerFixture.Field<System.Windows.Forms.Timer>(window, "grabData");
                // OnTick is called through reflection, so the test reads the keyboard exactly when
                // it needs to instead of waiting for the 50 ms timer to fire.
                MethodInfo tick = typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.Instance | BindingFlags.NonPublic);
                // The timer ticks once before W is held and once while W is down, and the key is
                // released only after that second tick.
                tick.Invoke(grabData, new object[] { EventArgs.Empty });
                // Still paused at 1.5, the bone stays at the halfway pose of 5.
                float paused = boneXAt(1.5f);
                StartInputTests.Key(form, "OnKeyDown", System.Windows.Forms.Keys.W);
                tick.Invoke(grabData, new object[] { EventArgs.Empty });
                StartInputTests.Key(form, "OnKeyUp", System.Windows.Forms.Keys.W);
                // The readings run from 1.6 to 6.1 seconds after the key. The last two are equal
                // because the Once play style ends by holding the end pose at 10.
                float[] played = { boneXAt(1.6f), boneXAt(2.6f), boneXAt(3.1f), boneXAt(4.1f), boneXAt(5.1f), boneXAt(6.1f) };
                form.Close();
                Assert.Equal(5f, paused, 2);
                // The swing resumes, runs to its cycle's end and is played once more from there, holding the end.
                Assert.Equal(new[] { 5.86f, 0.05f, 0f, 5f, 10f, 10f }, played.Select(v => (float)Math.Round(v, 2)));
            });
        }

        /// <summary>
        /// The player's manipulator: the left button held on its top right (turn) button turns the
        /// selected character as frames pass, by the time held; let go, it turns no further.
        /// </summary>
        [Fact]
        public void ManipulatorTurnButtonTurnsTheSelectedCharacter()
        {
            InTempStore(() =>
            {
                AnimationPlayForm form = new AnimationPlayForm(null);
                Assert.True(form.CreateGraphicsInvironment());
                form.Show();
                AnimationPlayGraphicWindow window = (AnimationPlayGraphicWindow)form.graphicWindow;
                FrameDerived bone;
                MasterCharacterInfo info = SwingingLamp(window, out bone);
                AnimationPlayGraphicWindow.CharacterObject lamp = new AnimationPlayGraphicWindow.CharacterObject(info);
                DesignerFixture.Field<AnimationPlayGraphicWindow.CharacterPlaySet>(window, "playSet").characters.Add(lamp);
                SetField(window, typeof(AnimationPlayGraphicWindow), "selectedCharacterObject", lamp);
                // Returns the bone's yaw after one frame at time t. For a turn about Y, M11 is the
                // cosine and M13 is minus the sine in SlimDX's matrices, so Atan2 gives the angle
                // up to its sign.
                Func<float, float> facingAt = t =>
                {
                    SetField(window, typeof(AbstractGraphicWindow), "appTime", t);
                    window.AdvanceGraphicFrame();
                    Matrix m = bone.CombinedTransformationMatrix;
                    return (float)Math.Atan2(m.M13, m.M11);
                };
                // The lamp is paused so the swing cannot change the bone between readings and only
                // the manipulator turns it.
                info.Pause();
                float before = facingAt(1f);
                // The manipulator's top-left corner is read from the private location field of
                // objectManipulateManager.
                System.Drawing.Point panel = DesignerFixture.Field<System.Drawing.Point>(DesignerFixture.Field<object>(window, "objectManipulateManager"), "location");
                System.Windows.Forms.Control target = window.RenderTarget;
                // The press lands 2 × 25 + 12 = 62 pixels right of and 12 below the manipulator's
                // location; the summary calls this spot the turn button.
                ModelingCommandTests.Mouse(target, "OnMouseDown", System.Windows.Forms.MouseButtons.Left, panel.X + 2 * 25 + 12, panel.Y + 12);
                // From time 1 to 1.25 the button is held for 0.25 seconds of frame time.
                float held = facingAt(1.25f);
                ModelingCommandTests.Mouse(target, "OnMouseUp", System.Windows.Forms.MouseButtons.Left, panel.X + 2 * 25 + 12, panel.Y + 12);
                float after = facingAt(2f);
                form.Close();
                // turning speed 2 per second: 0.25 s held turns 0.5
                Assert.Equal(0.5f, Math.Abs(held - before), 2);
                // After the release, three quarters of a second more of frames must leave the
                // facing where it was.
                Assert.Equal(held, after, 4);
            });
        }

        /// <summary>
        /// Shared startup for the dialog tests: build the graphics, show the form and draw one
        /// frame with renderReady set.
        /// </summary>
        static AnimationPlayForm StartedPlayer()
        {
            AnimationPlayForm form = new AnimationPlayForm(null);
            Assert.True(form.CreateGraphicsInvironment());
            form.Show();
            form.renderReady = true;
            form.Render();
            return form;
        }

        /// <summary>
        /// A fast click on the player's Add Characters button: its release came while the press
        /// handler pumped messages, so it waits in the cursor clerk's queue; the player's loop
        /// replays it and the dialog opens once.
        /// </summary>
        [Fact]
        public void PlayerLoopReplaysAReleaseQueuedDuringItsPress()
        {
            InTempStore(() =>
            {
                AnimationPlayForm form = StartedPlayer();
                AnimationPlayGraphicWindow window = (AnimationPlayGraphicWindow)form.graphicWindow;
                // The Add Characters button belongs to the MiscControlPanelV panel, which is found
                // among the window's control panels by its type name.
                object panel = DesignerFixture.Field<ArrayList>(window, "controlPanels").Cast<object>().First(c => c.GetType().Name == "MiscControlPanelV");
                System.Drawing.Point p = DesignerFixture.Field<System.Drawing.Point>(DesignerFixture.Field<object>(panel, "addCharacterBtn"), "location");
                var opened = new System.Collections.Generic.HashSet<AddCharacterForm>();
                // The timer answers each dialog the click opens. Every 50 ms it presses Cancel on
                // each visible AddCharacterForm it has not seen yet.
                System.Windows.Forms.Timer cancel = new System.Windows.Forms.Timer { Interval = 50 };
                cancel.Tick += delegate
                {
                    // HashSet.Add returns false for a form it already holds, so each dialog is
                    // counted and cancelled once. ToArray makes the list before any Cancel closes
                    // a form and changes OpenForms.
                    foreach (AddCharacterForm f in System.Windows.Forms.Application.OpenForms.OfType<AddCharacterForm>().Where(f => f.Visible && opened.Add(f)).ToArray())
                        DesignerFixture.Field<System.Windows.Forms.Button>(f, "btnCancel").PerformClick();
                };
                cancel.Start();
                // The move puts the cursor over the button before any button message arrives.
                ModelingCommandTests.Mouse(window.RenderTarget, "OnMouseMove", System.Windows.Forms.MouseButtons.None, p.X + 3, p.Y + 3);
                // The release is sent ahead of the press. Render, the player's loop, is then
                // expected to replay the release and leave one dialog opened.
                ModelingCommandTests.Mouse(window.RenderTarget, "OnMouseUp", System.Windows.Forms.MouseButtons.Left, p.X + 3, p.Y + 3);
                ModelingCommandTests.Mouse(window.RenderTarget, "OnMouseDown", System.Windows.Forms.MouseButtons.Left, p.X + 3, p.Y + 3);
                form.Render();
                cancel.Dispose();
                form.Close();
                // One entry in opened means the dialog opened once.
                Assert.Single(opened);
            });
        }

        /// <summary>
        /// The Play Set Characters dialog over the player, with robot_x's and robot_x2's Swing.
        /// </summary>
        static AddCharacterForm RobotsDialog(AnimationPlayForm form)
        {
            // The robots get fresh GUIDs and are never written to the store, so the dialog works
            // only on this in-memory set.
            AnimationPlaySet set = new AnimationPlaySet();
            foreach (string name in new[] { "robot_x", "robot_x2" })
            {
                MasterCharacterInfo robot = new MasterCharacterInfo(name, Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), Matrix.Identity, 1f);
                // Each robot has one Standard Swing, so index 0 of its animationInfos is that
                // Swing in the tests below.
                robot.animationInfos.Add(new MainAnimationInfo(robot, "Swing", Guid.NewGuid().ToString(), BoneAction.Type.Standard));
                set.characterInfos.Add(robot);
            }
            return new AddCharacterForm((AnimationPlayGraphicWindow)form.graphicWindow, set);
        }

        /// <summary>
        /// Names a window active on the root window, as a window manager does (none runs in the
        /// tests); no window names none.
        /// </summary>
        static void ActiveWindow(IntPtr window)
        {
            // XplatUIX11 is Mono's internal X11 back end for Windows Forms. Its members are
            // reached by reflection because they are not public.
            Type x11 = typeof(System.Windows.Forms.Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            // Reads one of the back end's private static fields by name, such as the display
            // handle or an atom.
            Func<string, object> get = n => x11.GetField(n, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Writes _NET_ACTIVE_WINDOW on the root window with property type 33 (X's predefined
            // WINDOW atom), 32-bit format and mode 0, which replaces the old value. For
            // IntPtr.Zero the element count is 0, so the property is left empty.
            x11.GetMethod("XChangeProperty", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(IntPtr), typeof(IntPtr), typeof(IntPtr),
                typeof(int), x11.Assembly.GetType("System.Windows.Forms.PropertyMode"), typeof(IntPtr).MakeByRefType(), typeof(int) }, null)
                .Invoke(null, new object[] { get("DisplayHandle"), get("RootWindow"), get("_NET_ACTIVE_WINDOW"), (IntPtr)33, 32, 0, window, window == IntPtr.Zero ? 0 : 1 });
        }

        /// <summary>
        /// Key... opens the key picker beside the Play Set Characters dialog, the active window;
        /// OK closes the picker with the dialog.
        /// </summary>
        [Fact]
        public void AddCharactersOKClosesTheKeyPicker()
        {
            InTempStore(() =>
            {
                AnimationPlayForm form = StartedPlayer();
                AddCharacterForm dialog = RobotsDialog(form);
                AnimationShortCutKeyForm picker = null;
                // The dialog's steps run in its Shown handler, because ShowDialog blocks until the
                // dialog closes.
                dialog.Shown += delegate
                {
                    DesignerFixture.Field<System.Windows.Forms.Button>(dialog, "btnKey").PerformClick();
                    // The picker is read only after Key... is clicked, which is when the dialog
                    // has created it.
                    picker = dialog.animationShortCutKeyForm;
                    // The dialog is named the active window before OK, as the summary describes.
                    ActiveWindow(dialog.Handle);
                    DesignerFixture.Field<System.Windows.Forms.Button>(dialog, "btnOK").PerformClick();
                };
                // Returns once OK has closed the dialog from within the Shown handler.
                dialog.ShowDialog();
                // Clears the active window again so that later tests see no stale value.
                ActiveWindow(IntPtr.Zero);
                // Visible is read before Dispose; the picker is disposed whatever the result.
                bool open = picker.Visible;
                picker.Dispose();
                form.Close();
                Assert.False(open);
            });
        }

        /// <summary>
        /// W given to robot_x's Swing and E to robot_x2's in the key picker; picking robot_x again
        /// in the dialog's list keeps its W.
        /// </summary>
        [Fact]
        public void PickingACharacterWithTheKeyPickerOpenKeepsItsKey()
        {
            InTempStore(() =>
            {
                AnimationPlayForm form = StartedPlayer();
                AddCharacterForm dialog = RobotsDialog(form);
                dialog.Show();
                System.Windows.Forms.ListBox characters = DesignerFixture.Field<System.Windows.Forms.ListBox>(dialog, "lbxSetCharacters");
                DesignerFixture.Field<System.Windows.Forms.Button>(dialog, "btnKey").PerformClick();
                foreach (string key in new[] { "W", "E" })
                {
                    // Each letter's check box is focused before it is checked. After W is set for
                    // the first robot, the list moves to robot_x2 so that E goes to that robot.
                    System.Windows.Forms.CheckBox box = DesignerFixture.Field<System.Windows.Forms.CheckBox>(dialog.animationShortCutKeyForm, "cbx" + key);
                    box.Focus();
                    box.Checked = true;
                    if (key == "W") characters.SelectedIndex = 1;
                }
                // Going back to robot_x is the step that must not change its key.
                characters.SelectedIndex = 0;
                // The keys are read from the set the dialog holds, taking each robot's first
                // animation, its Swing.
                string[] keys = dialog.playSet.characterInfos.Cast<MasterCharacterInfo>().Select(c => ((AnimationInfo)c.animationInfos[0]).strKey).ToArray();
                dialog.Close();
                form.Close();
                Assert.Equal(new[] { "W", "E" }, keys);
            });
        }

        /// <summary>
        /// O pressed and released in the key picker (the messages Mono dispatches for a click) while
        /// the dialog's list has the focus: robot_x's Swing gets O; a second click on the lit O
        /// clears it.
        /// </summary>
        [Fact]
        public void KeyPickerLetterClickedWhileAnotherWindowHasTheFocusSetsTheKey()
        {
            InTempStore(() =>
            {
                AnimationPlayForm form = StartedPlayer();
                AddCharacterForm dialog = RobotsDialog(form);
                dialog.Show();
                DesignerFixture.Field<System.Windows.Forms.Button>(dialog, "btnKey").PerformClick();
                System.Windows.Forms.CheckBox box = DesignerFixture.Field<System.Windows.Forms.CheckBox>(dialog.animationShortCutKeyForm, "cbxO");
                // Control.WndProc is called through reflection so that the check box gets the raw
                // messages it would receive from a mouse click.
                MethodInfo wndProc = typeof(System.Windows.Forms.Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                // robot_x's Swing, the animation the dialog has selected, is the one whose key is
                // read after each click.
                AnimationInfo swing = (AnimationInfo)((MasterCharacterInfo)dialog.playSet.characterInfos[0]).animationInfos[0];
                var keys = new System.Collections.Generic.List<string>();
                for (int i = 0; i < 2; i++)
                {
                    // The list takes the focus again before each click, so the picker's check box
                    // never holds the focus when it is clicked.
                    DesignerFixture.Field<System.Windows.Forms.ListBox>(dialog, "lbxSetCharacters").Focus();
                    foreach (int msg in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP at (5, 5)
                        wndProc.Invoke(box, new object[] { System.Windows.Forms.Message.Create(box.Handle, msg, (IntPtr)(0x202 - msg), (IntPtr)(5 << 16 | 5)) });
                    keys.Add(swing.strKey);
                }
                dialog.Close();
                form.Close();
                // The first click gives the Swing O, and the second, on the O that is now lit,
                // clears it to an empty string.
                Assert.Equal(new[] { "O", "" }, keys);
            });
        }

        /// <summary>
        /// robot_x's Hop keyed O, its Swing selected with the key picker open: O is taken; Hop
        /// selected in the dialog's list, the picker shows O as its key, free to clear.
        /// </summary>
        [Fact]
        public void KeyPickerFollowsTheSelectedAnimation()
        {
            InTempStore(() =>
            {
                AnimationPlayForm form = StartedPlayer();
                AddCharacterForm dialog = RobotsDialog(form);
                MasterCharacterInfo robot = (MasterCharacterInfo)dialog.playSet.characterInfos[0];
                // The key is set to O through strKey alone, before the dialog is shown.
                robot.animationInfos.Add(new MainAnimationInfo(robot, "Hop", Guid.NewGuid().ToString(), BoneAction.Type.Standard) { strKey = "O" });
                dialog.Show();
                DesignerFixture.Field<System.Windows.Forms.Button>(dialog, "btnKey").PerformClick();
                System.Windows.Forms.CheckBox box = DesignerFixture.Field<System.Windows.Forms.CheckBox>(dialog.animationShortCutKeyForm, "cbxO");
                // With the Swing selected, O already belongs to Hop, so the O check box is
                // expected to be disabled.
                bool takenForSwing = !box.Enabled;
                // Index 1 of the animation list is Hop, the second animation added to robot_x.
                DesignerFixture.Field<System.Windows.Forms.ListBox>(dialog, "lbxAnimations").SelectedIndex = 1;
                // For Hop, O is expected to be both enabled and checked: it is Hop's own key and
                // can be cleared.
                bool[] forHop = { box.Enabled, box.Checked };
                dialog.Close();
                form.Close();
                Assert.True(takenForSwing);
                Assert.Equal(new[] { true, true }, forHop);
            });
        }

        /// <summary>
        /// Saves a set and reads it back by studio, project, group and set name.
        /// </summary>
        [Fact]
        public void StorerReopensPlaySetItSaved()
        {
            InTempStore(() =>
            {
                // The base data set comes from the store, and the project and group entries are
                // made before a set is saved under them.
                DataSet list = CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet();
                DataTable studios = Studios("Studio", Guid.NewGuid().ToString());
                CharacterAnimationPlayStorer.CreateNewProjectEntry(list, studios, "Studio", "Project");
                CharacterAnimationPlayStorer.CreateNewGroupEntry(list, studios, "Studio", "Project", "Group");

                AnimationPlaySet set = new AnimationPlaySet();
                MasterCharacterInfo lamp = new MasterCharacterInfo("Lamp", "lamp-guid", "mesh-guid", Matrix.Translation(1, 2, 3), 1.5f);
                lamp.cameraSetting = new CharacterInfo.CameraSetting(new Vector3(0, 5, -10), new Vector3(0, 1, 0), new Vector3(0, 1, 0));
                MainAnimationInfo walk = new MainAnimationInfo(lamp, "Walk", "walk-guid", BoneAction.Type.Standard);
                // The key is saved only as the string W. The assertions check that reading it back
                // also gives DirectInput's Key.W.
                walk.strKey = "W";
                walk.speed = 2f;
                lamp.animationInfos.Add(walk);
                // Wave is an embedded animation, so the read-back check also covers a second type
                // of animation info.
                lamp.animationInfos.Add(new EmbededAnimationInfo(lamp, "Wave", "wave-guid", BoneAction.Type.Embeded));
                set.characterInfos.Add(lamp);
                // A second character with no animations checks that the order of characters is
                // kept and that an empty list is stored too.
                set.characterInfos.Add(new MasterCharacterInfo("Box", "box-guid", "box-mesh", Matrix.Identity, 1f));
                CharacterAnimationPlayStorer.AddAnimationPlayDataSet(list, studios, false, "Studio", "Project", "Group", "Show", set);

                // A freshly loaded base data set is passed here instead of list, so what is read
                // back has to come from what was written to the store.
                AnimationPlaySet read = CharacterAnimationPlayStorer.GetAnimationSet(CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet(),
                    studios, "Studio", "Project", "Group", "Show");

                Assert.NotNull(read);
                Assert.Equal(2, read.characterInfos.Count);
                MasterCharacterInfo readLamp = (MasterCharacterInfo)read.characterInfos[0];
                Assert.Equal("lamp-guid", readLamp.characterGuid);
                // M43 is the Z translation of Translation(1, 2, 3).
                Assert.Equal(3f, readLamp.startMatrix.M43);
                Assert.Equal(1.5f, readLamp.startScale);
                Assert.Equal(-10f, readLamp.cameraSetting.vEyePoint.Z);
                Assert.Equal(2, readLamp.animationInfos.Count);
                MainAnimationInfo readWalk = Assert.IsType<MainAnimationInfo>(readLamp.animationInfos[0]);
                Assert.Equal("walk-guid", readWalk.aniGuid);
                Assert.Equal("W", readWalk.strKey);
                Assert.Equal(SlimDX.DirectInput.Key.W, readWalk.key);
                Assert.Equal(2f, readWalk.speed);
                Assert.IsType<EmbededAnimationInfo>(readLamp.animationInfos[1]);
                Assert.Equal("box-guid", ((MasterCharacterInfo)read.characterInfos[1]).characterGuid);
            });
        }

        /// <summary>A lamp with Walk and Wave saved as a set: each animation row gets its own ID.</summary>
        [Fact]
        public void StorerNumbersEachAnimationOfACharacter()
        {
            InTempStore(() =>
            {
                DataSet list = CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet();
                DataTable studios = Studios("Studio", Guid.NewGuid().ToString());
                AnimationPlaySet set = new AnimationPlaySet();
                MasterCharacterInfo lamp = new MasterCharacterInfo("Lamp", "lamp-guid", "mesh-guid", Matrix.Identity, 1f);
                lamp.animationInfos.Add(new MainAnimationInfo(lamp, "Walk", "walk-guid", BoneAction.Type.Standard));
                lamp.animationInfos.Add(new MainAnimationInfo(lamp, "Wave", "wave-guid", BoneAction.Type.Standard));
                set.characterInfos.Add(lamp);
                CharacterAnimationPlayStorer.AddAnimationPlayDataSet(list, studios, false, "Studio", "Project", "Group", "Show", set);

                // Reads the set stored under 100. The assertion below expects Walk and Wave to be
                // numbered 100 and 101 in the order they were added.
                DataTable animations = CharacterAnimationPlayStorer.GetAnimationPlayDataSet(100).Tables["AnimationInfoTable"];
                Assert.Equal(new[] { 100, 101 }, animations.Rows.Cast<DataRow>().Select(r => (int)r["AnimationInfoID"]).ToArray());
            });
        }

        /// <summary>Studios A and B each with a project "Project": deleting B's keeps A's.</summary>
        [Fact]
        public void StorerDeletesTheProjectOfTheNamedStudio()
        {
            InTempStore(() =>
            {
                DataSet list = CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet();
                // Two studios are created, each with its own GUID, so the projects can be told
                // apart by StudioGuid.
                DataTable studios = Studios("A", "guid-a", "B", "guid-b");
                CharacterAnimationPlayStorer.CreateNewProjectEntry(list, studios, "A", "Project");
                CharacterAnimationPlayStorer.CreateNewProjectEntry(list, studios, "B", "Project");
                // The project name matches two rows, so the studio name is what picks B's row.
                CharacterAnimationPlayStorer.DeleteProject(list, studios, "B", "Project");

                // The table is read again from a fresh load, so only what the store kept counts.
                DataTable projects = CharacterAnimationPlayStorer.GetAnimationPlayBaseDataSet().Tables["ProjectTable"];
                Assert.Equal(new[] { "guid-a" }, projects.Rows.Cast<DataRow>().Select(r => (string)r["StudioGuid"]).ToArray());
            });
        }

        /// <summary>
        /// A box object of the library added to the player through its Add Characters button and
        /// dialog; Add Characters > OK once more keeps the set at that one shown character.
        /// </summary>
        [Fact]
        public void AddCharactersAgainKeepsEachCharacterOnce()
        {
            InTempStore(() =>
            {
                AnimationDesignForm designForm = Designer.Start();
                AnimationExplorer explorer = new AnimationExplorer((AnimationDesignGraphicWindow)designForm.graphicWindow, null);
                explorer.Show();
                // Each menu item adds to the node it leaves selected: a studio folder, a first
                // group, a second group, then a box object.
                foreach (string item in new[] { "menuItemTVCNewStudioFolder", "menuItemTVCNewFirstGroup", "menuItemTVCNewSecondGroup", "mnuBox" })
                {
                    // EndEdit(false) finishes the label edit of the node just created, keeping the
                    // new label, before the next menu item is clicked.
                    if (explorer.treeViewCharacter.SelectedNode != null) explorer.treeViewCharacter.SelectedNode.EndEdit(false);
                    DesignerFixture.Field<System.Windows.Forms.MenuItem>(explorer, item).PerformClick();
                }
                explorer.Close();
                // The designer is closed before the player starts, so the player finds the box
                // through the library alone.
                Designer.Close(designForm);

                AnimationPlayForm form = new AnimationPlayForm(null);
                Assert.True(form.CreateGraphicsInvironment());
                form.Show();
                form.renderReady = true;
                form.Render();
                AnimationPlayGraphicWindow window = (AnimationPlayGraphicWindow)form.graphicWindow;
                object panel = DesignerFixture.Field<ArrayList>(window, "controlPanels").Cast<object>().First(c => c.GetType().Name == "MiscControlPanelV");
                System.Drawing.Point p = DesignerFixture.Field<System.Drawing.Point>(DesignerFixture.Field<object>(panel, "addCharacterBtn"), "location");
                // The dialog that the first click opens is handled by this timer. It disposes
                // itself the first time it finds a visible AddCharacterForm, so it acts only once.
                System.Windows.Forms.Timer pick = new System.Windows.Forms.Timer { Interval = 50 };
                pick.Tick += delegate
                {
                    AddCharacterForm f = System.Windows.Forms.Application.OpenForms.OfType<AddCharacterForm>().FirstOrDefault(x => x.Visible);
                    if (f == null) return;
                    pick.Dispose();
                    System.Windows.Forms.TreeView tv = DesignerFixture.Field<System.Windows.Forms.TreeView>(f, "treeViewCharacter");
                    // The box sits four levels down, under the studio, the first group and the
                    // second group.
                    tv.SelectedNode = tv.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                    DesignerFixture.Field<System.Windows.Forms.Button>(f, "btnAddCharacter").PerformClick();
                    DesignerFixture.Field<System.Windows.Forms.Button>(f, "btnOK").PerformClick();
                };
                pick.Start();
                // The first click is answered by the timer. For the second, Modal answers OK;
                // using (null) is legal C# and disposes nothing.
                for (int i = 0; i < 2; i++)
                {
                    using (i == 0 ? null : new Modal(System.Windows.Forms.DialogResult.OK))
                    {
                        ModelingCommandTests.Mouse(window.RenderTarget, "OnMouseMove", System.Windows.Forms.MouseButtons.None, p.X + 3, p.Y + 3);
                        ModelingCommandTests.Mouse(window.RenderTarget, "OnMouseDown", System.Windows.Forms.MouseButtons.Left, p.X + 3, p.Y + 3);
                        ModelingCommandTests.Mouse(window.RenderTarget, "OnMouseUp", System.Windows.Forms.MouseButtons.Left, p.X + 3, p.Y + 3);
                    }
                }
                ArrayList characters = DesignerFixture.Field<AnimationPlayGraphicWindow.CharacterPlaySet>(window, "playSet").characters;
                form.Close();
                // The set holds the box once, even after the second Add Characters > OK.
                Assert.Equal(new[] { "Box" }, characters.Cast<AnimationPlayGraphicWindow.CharacterObject>().Select(c => c.characterInfo.characterName));
            });
        }
    }
}
