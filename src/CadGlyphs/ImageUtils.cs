/*
 * Holds image MIME type constants, two enums that number the image formats, and an exception type
 * that wraps image load failures.
 */
using System;

namespace CadGlyphs
{
    #region ImageUtils
    public sealed class ImageUtils
    {
        private const string MimeBmp = "image/bmp";
        private const string MimeGif = "image/gif";
        private const string MimeJpeg = "image/jpeg";
        private const string MimePjpeg = "image/pjpeg";
        private const string MimePng = "image/x-png";
        private const string MimeTiff = "image/tiff";

        public ImageUtils()
        {
        }

        /// <summary>
        /// Has six entries, one per MimeKind member, so a MimeKind value cast to int stays inside
        /// its bounds.
        /// </summary>
        public static string[] MimeTypes = new string[] { "", "", "", "", "", "" };

        public sealed class ImageLoadException : System.Exception
        {
            /// <summary>
            /// Passes the message and the underlying failure on to Exception, which keeps the cause
            /// in InnerException.
            /// </summary>
            public ImageLoadException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }
        }

        public enum ImageFormat : int
        {
            Bmp = 0,
            Gif = 1,
            Jpeg = 2,
            Png = 3,
            Tiff = 4
        }

        /// <summary>
        /// Pjpeg gets its own value here, so the numbers differ from ImageFormat: 3 is Png there
        /// and Pjpeg here.
        /// </summary>
        public enum MimeKind : int
        {
            Bmp = 0,
            Gif = 1,
            Jpeg = 2,
            Pjpeg = 3,
            Png = 4,
            Tiff = 5
        }
    }
    #endregion
}
