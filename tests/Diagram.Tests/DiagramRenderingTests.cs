/*
 * Renders a two-node diagram with DiagramDocumentRenderer.GetBackgroundBitmap and checks sample
 * pixels, reads back a symbol palette written with BinaryFormatter through PaletteUtils, and
 * checks that constructing the web diagram control throws LicenseException. Each test builds its
 * own objects, so there is no shared state and no required order.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Syncfusion.Web.UI.WebControls.Diagram;
using Syncfusion.Windows.Forms.Diagram;
using Xunit;
using DiagramRectangle = Syncfusion.Windows.Forms.Diagram.Rectangle;

namespace Diagram.Tests
{
    public class DiagramRenderingTests
    {
        // Two filled nodes joined by a red connector between their central ports.
        private static View TwoNodesAndAConnector()
        {
            // The rectangles span 50..150 x 50..110 and 400..500 x 300..360, so their centres are
            // (100, 80) and (450, 330); the pixel checks below are chosen from these bounds.
            var model = new Model();
            var first = new DiagramRectangle(50, 50, 100, 60) { Name = "First" };
            first.FillStyle.Color = Color.Blue;
            var second = new DiagramRectangle(400, 300, 100, 60) { Name = "Second" };
            second.FillStyle.Color = Color.Lime;
            model.AppendChild(first);
            model.AppendChild(second);

            // The drawn connector follows the ports it is attached to below, which is why the
            // pixel check expects red at (275, 205), midway between the centres (100, 80) and
            // (450, 330).
            var link = new LineConnector(new PointF(1, 1), new PointF(2, 2));
            link.LineStyle.LineColor = Color.Red;
            link.LineStyle.LineWidth = 3;
            model.AppendChild(link);
            // CentralPort is used on the next lines, so the central ports are enabled first.
            first.EnableCentralPort = true;
            second.EnableCentralPort = true;
            first.CentralPort.TryConnect(link.TailEndPoint);
            second.CentralPort.TryConnect(link.HeadEndPoint);
            return new View { Model = model };
        }

        /// <summary>
        /// Compares ARGB values because Color equality also compares names, so a named Color.Blue
        /// would not equal the unnamed colour GetPixel returns even when the channels match.
        /// </summary>
        private static bool Same(Color expected, Color actual)
        {
            return expected.ToArgb() == actual.ToArgb();
        }

        [Fact]
        public void Background_image_shows_the_nodes_and_the_connector_between_them()
        {
            View view = TwoNodesAndAConnector();

            // The third argument (true) draws the nodes onto the background; the second test shows
            // that false leaves only the background layer.
            using (Bitmap image = DiagramDocumentRenderer.GetBackgroundBitmap(view, 100f, true, false, false))
            {
                // The width follows the magnification: 801 pixels at 100 and 401 at 50.
                Assert.Equal(801, image.Width);
                // (60, 100) lies inside the first rectangle, 50..150 x 50..110.
                Assert.True(Same(Color.Blue, image.GetPixel(60, 100)), "first node");
                // (490, 305) lies inside the second rectangle, 400..500 x 300..360.
                Assert.True(Same(Color.Lime, image.GetPixel(490, 305)), "second node");
                Assert.True(Same(Color.Red, image.GetPixel(275, 205)), "connector midway between the node centers");
                Assert.True(Same(Color.White, image.GetPixel(700, 50)), "empty document");
            }
        }

        [Fact]
        public void Background_image_follows_the_magnification_and_leaves_nodes_out_unless_flattened()
        {
            View view = TwoNodesAndAConnector();

            using (Bitmap half = DiagramDocumentRenderer.GetBackgroundBitmap(view, 50f, true, false, false))
            using (Bitmap backgroundOnly = DiagramDocumentRenderer.GetBackgroundBitmap(view, 100f, false, false, false))
            {
                Assert.Equal(401, half.Width);
                // (245, 152) is (490, 305) halved and rounded down, so the node is found at half
                // its position.
                Assert.True(Same(Color.Lime, half.GetPixel(245, 152)), "second node at half its position");
                Assert.True(Same(Color.White, backgroundOnly.GetPixel(60, 100)), "no nodes on the background layer");
            }
        }

        [Fact]
        public void A_saved_symbol_palette_is_read_back_with_its_nodes()
        {
            var palette = new SymbolPalette("Readers");
            palette.AppendChild(new BitmapNode(new Bitmap(48, 48)) { Name = "CSV Reader" });
            palette.AppendChild(new Line(new Line(new PointF(0, 0), new PointF(50, 0))) { Name = "Connector" });
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, palette);
            // Rewinds the stream, or the reader would start at its end.
            stream.Position = 0;

            SymbolPalette loaded = PaletteUtils.GetPaletteFromStream(stream);

            Assert.Equal("Readers", loaded.Name);
            // Nodes are looked up by the Name each node was given before serializing.
            Assert.IsType<BitmapNode>(loaded.Nodes["CSV Reader"]);
            Assert.IsType<Line>(loaded.Nodes["Connector"]);
        }

        [Fact]
        public void Creating_the_diagram_control_is_refused_by_the_component_licence_check()
        {
            // Only the constructor is exercised; it throws before any rendering.
            Assert.Throws<LicenseException>(() => new DiagramWebControl());
        }
    }
}
