// Stand-in for Syncfusion.Windows.Forms helpers the grid calls: the exception manager that lets a caught
// exception be handed to a handler, and ImageUtil.ConvertToImage for image cell values.
using System;
using System.Drawing;
using System.IO;

namespace Syncfusion.Windows.Forms
{
    public static class ExceptionManager
    {
        [ThreadStatic] private static int suspendCount;

        public static void SuspendCatchExceptions() => suspendCount++;

        public static void ResumeCatchExceptions()
        {
            if (suspendCount > 0)
                suspendCount--;
        }

        /// <summary>Raised for an exception a control caught; a handler that sets Handled keeps it from being rethrown.</summary>
        public static event EventHandler<ExceptionCatchedEventArgs> ExceptionCatched;

        /// <summary>Hands the exception to the handlers; true when one of them handled it.</summary>
        public static bool RaiseExceptionCatched(object sender, Exception e)
        {
            var args = new ExceptionCatchedEventArgs(e);
            ExceptionCatched?.Invoke(sender, args);
            return args.Handled;
        }
    }

    public class ExceptionCatchedEventArgs : EventArgs
    {
        public ExceptionCatchedEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class ImageUtil
    {
        /// <summary>An Image as is, or an image read from a byte array (such as a database image column); otherwise null.</summary>
        public static Image ConvertToImage(object value)
        {
            if (value is Image image)
                return image;
            if (value is byte[] bytes && bytes.Length > 0)
            {
                try
                {
                    return Image.FromStream(new MemoryStream(bytes));
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
            return null;
        }
    }
}
