using System.Collections;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The Redirect Modifier shortcut (Edit > Customize: a tool whose name ends with '#' runs its redirect with it).</summary>
    [Collection("GraphicWindow")]
    public class RedirectModifierTests
    {
        /// <summary>
        /// Move By Last Measurement's key moves the selected box by the last measurement; pressed while the Redirect
        /// Modifier's key is held, it moves it back the opposite way, and the modifier counts as activated only while held.
        /// </summary>
        [Fact]
        public void CommandKeyWithTheModifierHeldRunsItsRedirect()
        {
            AnimationDesignForm form = Designer.Start();
            AnimationDesignGraphicWindow gw = (AnimationDesignGraphicWindow)form.graphicWindow;
            ModelDesigner md = gw.modelDesigner;
            ShortCutOperation move = null;
            try
            {
                ArrayList lists = new ArrayList();
                gw.RetrieveAllTools(lists);
                move = lists.Cast<ArrayList>().SelectMany(l => l.OfType<ShortCutOperation>()).Single(t => t.toolName == "Move By Last Measurement");
                move.SetHotKeys(new ArrayList { Keys.F9 });
                gw.shortCutRedirectModifierOp.SetHotKeys(new ArrayList { Keys.F8 });   // Caps Lock gives no key events under Mono
                DesignerFixture.Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                md.SetObjectMode(ModelDesigner.ObjectMode.body);
                md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
                Matrix before = md.CharacterCurrent.CharacterObject.BaseMatrix;
                md.refLastMeasurement = new ReferenceVector3(new Vector3(5, 3, 2));

                StartInputTests.Key(form, "OnKeyDown", Keys.F9);
                StartInputTests.Key(form, "OnKeyUp", Keys.F9);
                Assert.Equal(before.M41 + 5, md.CharacterCurrent.CharacterObject.BaseMatrix.M41, 3);

                StartInputTests.Key(form, "OnKeyDown", Keys.F8);
                Assert.True(gw.IsRedirectModifierActivated);
                StartInputTests.Key(form, "OnKeyDown", Keys.F9);
                StartInputTests.Key(form, "OnKeyUp", Keys.F9);
                StartInputTests.Key(form, "OnKeyDown", Keys.F9);
                StartInputTests.Key(form, "OnKeyUp", Keys.F9);
                StartInputTests.Key(form, "OnKeyUp", Keys.F8);
                Assert.False(gw.IsRedirectModifierActivated);
                Matrix after = md.CharacterCurrent.CharacterObject.BaseMatrix;
                Assert.Equal(before.M41 - 5, after.M41, 3);
                Assert.Equal(before.M42 - 3, after.M42, 3);
                Assert.Equal(before.M43 - 2, after.M43, 3);
            }
            finally
            {
                if (move != null) move.ResetHotKeys();
                gw.shortCutRedirectModifierOp.ResetHotKeys();
                Designer.Close(form);
            }
        }
    }
}
