/*
 * Checks that removing one of two palettes added to a PaletteGroupBar leaves only the other in its
 * Palettes list, as the same instance.
 */
using Syncfusion.Web.UI.WebControls.Diagram;
using Syncfusion.Windows.Forms.Diagram;
using Xunit;

namespace Diagram.Tests
{
    public class PaletteGroupBarTests
    {
        [Fact]
        public void Removing_a_palette_takes_it_out_of_the_bar_and_keeps_the_others()
        {
            var bar = new PaletteGroupBar();
            var readers = new SymbolPalette("Readers");
            var writers = new SymbolPalette("Writers");
            bar.AddPalette(readers);
            bar.AddPalette(writers);

            // Readers was added first, so the assertions below expect Writers alone, at index 0.
            bar.RemovePalette(readers);

            Assert.Equal(1, bar.Palettes.Count);
            Assert.Same(writers, bar.Palettes[0].Palette);
        }
    }
}
