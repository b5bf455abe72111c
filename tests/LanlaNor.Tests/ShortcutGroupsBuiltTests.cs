using System.Collections;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The workplane, snapping and manipulator shortcut commands: listed in Edit > Customize, and a key given there runs them.</summary>
    [Collection("GraphicWindow")]
    public class ShortcutGroupsBuiltTests
    {
        /// <summary>Gives the listed command named toolName the key, presses and lets it go.</summary>
        static void PressAs(AnimationDesignForm form, string toolName, Keys key)
        {
            ArrayList lists = new ArrayList();
            ((AnimationDesignGraphicWindow)form.graphicWindow).RetrieveAllTools(lists);
            lists.Cast<ArrayList>().SelectMany(l => l.OfType<ShortCutOperation>()).Single(t => t.toolName == toolName).SetHotKeys(new ArrayList { key });
            StartInputTests.Key(form, "OnKeyDown", key);
            StartInputTests.Key(form, "OnKeyUp", key);
        }

        /// <summary>Align Workplane to World XY's key puts the workplane, aligned to world YZ by the menu, on world XY.</summary>
        [Fact]
        public void WorkplaneAlignKeyAlignsTheWorkplane()
        {
            AnimationDesignForm form = Designer.Start();
            ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
            try
            {
                DesignerFixture.Field<MenuItem>(form, "mnuAlignWorkPlaneToWorldYZ").PerformClick();
                Assert.True(md.sceneMiscInfo.isWorkplaneAlingedToWorldYZ.value);
                PressAs(form, "Align Workplane to World XY", Keys.F9);
                Assert.True(md.sceneMiscInfo.isWorkplaneAlingedToWorldXY.value);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Move By Last Measurement X's key moves the selected box (object mode) by the last measurement's X only.</summary>
        [Fact]
        public void MoveByLastMeasurementKeyMovesTheSelection()
        {
            AnimationDesignForm form = Designer.Start();
            ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
            try
            {
                DesignerFixture.Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                md.SetObjectMode(ModelDesigner.ObjectMode.body);
                md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
                Matrix before = md.CharacterCurrent.CharacterObject.BaseMatrix;
                md.refLastMeasurement = new ReferenceVector3(new Vector3(5, 3, 2));
                PressAs(form, "Move By Last Measurement X", Keys.F9);
                Matrix after = md.CharacterCurrent.CharacterObject.BaseMatrix;
                Assert.Equal(before.M41 + 5, after.M41, 3);
                Assert.Equal(before.M42, after.M42, 3);
                Assert.Equal(before.M43, after.M43, 3);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// Turn On Rotation-Manipulator's key checks the bottom bar's rotate box and the menu's Rotate Manipulator;
        /// Pivot(Object)'s key checks the bar's object pivot and the menu's Object.
        /// </summary>
        [Fact]
        public void ManipulatorAndPivotKeysSetTheBarAndMenus()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModellingControlBottomBar bar = DesignerFixture.Field<ModellingControlBottomBar>(form, "modellingControlBottomBar");
                Assert.False(bar.cbxRotate.Checked);
                Assert.False(bar.rdbLocalPos.Checked);
                PressAs(form, "Turn On Rotation-Manipulator", Keys.F9);
                Assert.True(bar.cbxRotate.Checked);
                Assert.False(bar.cbxMove.Checked);
                Assert.True(DesignerFixture.Field<MenuItem>(form, "mnuRotateManipulator").Checked);
                PressAs(form, "Pivot(Object)", Keys.F10);
                Assert.True(bar.rdbLocalPos.Checked);
                Assert.True(DesignerFixture.Field<MenuItem>(form, "mnuManipulatroPivotPosObject").Checked);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
