/*
 * Full state of one diagram annotation sent as an update: its hash, text content, colour string,
 * integer position and size, and a separate content width and height.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class UpdateAnnotationRequest
    {
        public string AnnotationHash
        {
            get;
            set;
        }

        public string Content
        {
            get;
            set;
        }

        /// <summary>
        /// The offsets are decimal, unlike every other coordinate here, so fractional values are
        /// kept, while X, Y, Height and Width hold whole numbers only.
        /// </summary>
        public decimal OffsetX
        {
            get;
            set;
        }

        public decimal OffsetY
        {
            get;
            set;
        }

        public int ContentHeight
        {
            get;
            set;
        }

        public int ContentWidth
        {
            get;
            set;
        }

        public int X
        {
            get;
            set;
        }

        public int Y
        {
            get;
            set;
        }

        public int Height
        {
            get;
            set;
        }

        public int Width
        {
            get;
            set;
        }

        public string Colour
        {
            get;
            set;
        }
    }
}
