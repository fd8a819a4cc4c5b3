/*
 * Checks that a DiagramState disposed without its clipboard ever being touched still reports a
 * null Clipboard.
 */
using Syncfusion.Web.UI.WebControls.Diagram;
using Xunit;

namespace Diagram.Tests
{
    public class DiagramStateTests
    {
        [Fact]
        public void A_state_whose_clipboard_was_never_used_can_be_disposed()
        {
            var state = new DiagramState();

            state.Dispose();

            Assert.Null(state.Clipboard);
        }
    }
}
