using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The Options group of Edit > Customize > StreamLine Tools acts when a StreamLine tool is started and tapped by its key.</summary>
    [Collection("GraphicWindow")]
    public class StreamLineOptionTests
    {
        /// <summary>
        /// A tap of the tool's key ends it unless Allow tapped to stay live; with a visual tool (Retopo) on the tool starts only with
        /// Can be activated when visual tool is on or only when Retopo tool is on, the latter not without the Retopo tool.
        /// </summary>
        [Fact]
        public void TappedToolEndsAndVisualToolGatesIt()
        {
            AnimationDesignForm form = Designer.Start();
            float delay = ModelDesigner.StreamLineDelayEventTiming;
            ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
            ModelDesigner.StreamLineEngine engine = md.streamLineEngine;
            ModelDesigner.StreamLineTool tool = engine.strln_DrawRetopo;
            try
            {
                tool.SetHotKeys(new System.Collections.ArrayList { Keys.L });
                ModelDesigner.StreamLineDelayEventTiming = 100f;
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                StartInputTests.Key(form, "OnKeyUp", Keys.L);
                Assert.True(engine.HasToolActivated);   // Draw Mesh stays live on a tap
                StartInputTests.Key(form, "OnKeyDown", Keys.Escape);
                StartInputTests.Key(form, "OnKeyUp", Keys.Escape);
                tool.allowTappedToStayLive = false;
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                Assert.True(engine.HasToolActivated);
                StartInputTests.Key(form, "OnKeyUp", Keys.L);
                Assert.False(engine.HasToolActivated);

                DesignerFixture.Field<MenuItem>(form, "mnuRetopo").PerformClick();
                Assert.Same(md.polygonCreateOp, md.currentOperation);
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                StartInputTests.Key(form, "OnKeyUp", Keys.L);
                Assert.False(engine.HasToolActivated);
                tool.canOpenOnlyWhenRetopoToolOn = true;
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                Assert.True(engine.HasToolActivated);
                StartInputTests.Key(form, "OnKeyUp", Keys.L);
                StartInputTests.Key(form, "OnKeyDown", Keys.Escape);   // no tool after the tap: Escape closes Retopo
                Assert.Null(md.currentOperation);
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                Assert.False(engine.HasToolActivated);
            }
            finally
            {
                ModelDesigner.StreamLineDelayEventTiming = delay;
                tool.allowTappedToStayLive = true;
                tool.canOpenOnlyWhenRetopoToolOn = false;
                Designer.Close(form);
            }
        }
    }
}
