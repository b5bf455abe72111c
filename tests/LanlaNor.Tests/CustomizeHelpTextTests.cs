using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Edit > Customize's help box and the line breaks of its notes.</summary>
    [Collection("GraphicWindow")]
    public class CustomizeHelpTextTests
    {
        /// <summary>
        /// With no tool picked, the help box shows its three notes each on its own line; a lone carriage return is no line
        /// break in Mono's text box, and measuring it alone broke libgdiplus' memory.
        /// </summary>
        [Fact]
        public void TheHelpNotesStandOnLinesOfTheirOwn()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                DesignerFixture.Field<MenuItem>(form, "mnuCustomize").PerformClick();
                using (Form customize = ((AnimationDesignGraphicWindow)form.graphicWindow).customizeFormManager.operationCustomizeForm)
                {
                    string[] lines = DesignerFixture.Field<RichTextBox>(customize, "richTxtToolDescription").Lines;
                    Assert.Equal(3, lines.Length);
                    Assert.All(lines, line => Assert.StartsWith("(", line));
                    Assert.DoesNotContain(lines, line => line.Contains('\r'));
                }
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
