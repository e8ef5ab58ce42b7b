// Stand-in for Gma.QrCodeNet.Encoding.Windows.Render (QrCode.Net, not served on NuGet): only the members that the mobile
// publishing pages call. Draws a QrCode's module matrix with System.Drawing: every module a square of a fixed number of
// pixels, a light quiet zone of a number of modules around the symbol, written to a stream in an image format.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    /// <summary>
    /// The width of the light border around a symbol, in modules.
    /// </summary>
    public enum QuietZoneModules
    {
        Two = 2
    }

    /// <summary>
    /// Module size in pixels and the quiet zone of a rendered symbol.
    /// </summary>
    public class FixedModuleSize
    {
        public FixedModuleSize(int moduleSize, QuietZoneModules quietZoneModules)
        {
            if (moduleSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(moduleSize));
            }
            ModuleSize = moduleSize;
            QuietZoneModules = quietZoneModules;
        }

        public int ModuleSize { get; }

        public QuietZoneModules QuietZoneModules { get; }
    }

    /// <summary>
    /// Renders a module matrix: dark modules with darkBrush, the light modules and the quiet zone with lightBrush.
    /// </summary>
    public class GraphicsRenderer
    {
        private readonly FixedModuleSize _size;
        private readonly Brush _darkBrush;
        private readonly Brush _lightBrush;

        public GraphicsRenderer(FixedModuleSize size, Brush darkBrush, Brush lightBrush)
        {
            _size = size ?? throw new ArgumentNullException(nameof(size));
            _darkBrush = darkBrush ?? throw new ArgumentNullException(nameof(darkBrush));
            _lightBrush = lightBrush ?? throw new ArgumentNullException(nameof(lightBrush));
        }

        /// <summary>
        /// Writes the rendered symbol to stream as an image of the given format.
        /// </summary>
        public void WriteToStream(BitMatrix matrix, ImageFormat imageFormat, Stream stream)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(nameof(matrix));
            }
            int module = _size.ModuleSize, quiet = (int)_size.QuietZoneModules;
            int pixels = (matrix.Width + 2 * quiet) * module;
            using (var bitmap = new Bitmap(pixels, pixels))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.FillRectangle(_lightBrush, 0, 0, pixels, pixels);
                    for (int y = 0; y < matrix.Width; y++)
                    {
                        for (int x = 0; x < matrix.Width; x++)
                        {
                            if (matrix[x, y])
                            {
                                g.FillRectangle(_darkBrush, (x + quiet) * module, (y + quiet) * module, module, module);
                            }
                        }
                    }
                }
                bitmap.Save(stream, imageFormat);
            }
        }
    }
}
