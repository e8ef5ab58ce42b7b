// Stand-in for Gma.QrCodeNet.Encoding (QrCode.Net, not served on NuGet): only the members that the mobile publishing
// pages call (QrEncoder.TryEncode into a QrCode whose Matrix the renderer draws). The symbol itself is computed by
// QRCoder (served); this file only hands the text on and keeps its module matrix.
using System;
using System.Collections;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    /// <summary>
    /// The error correction level of a symbol (the pages use L: about 7% of the code words can be restored).
    /// </summary>
    public enum ErrorCorrectionLevel
    {
        L
    }

    /// <summary>
    /// Encodes text into a QR code symbol at one error correction level.
    /// </summary>
    public class QrEncoder
    {
        private readonly ErrorCorrectionLevel _level;

        public QrEncoder(ErrorCorrectionLevel level)
        {
            _level = level;
        }

        /// <summary>
        /// Encodes content (UTF-8 where it is not plain ISO-8859-1 text); false, with an empty code, where the text is
        /// empty or does not fit into the largest symbol.
        /// </summary>
        public bool TryEncode(string content, out QrCode qrCode)
        {
            qrCode = new QrCode();
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }
            QRCodeData data;
            try
            {
                using (var generator = new QRCodeGenerator())
                {
                    data = generator.CreateQrCode(content, ToQRCoder(_level));
                }
            }
            catch (QRCoder.Exceptions.DataTooLongException)
            {
                return false;
            }
            // QRCoder's matrix carries a quiet zone of 4 modules on each side; the matrix of a QrCode is the symbol alone
            const int quiet = 4;
            int size = data.ModuleMatrix.Count - 2 * quiet;
            var matrix = new BitMatrix(size);
            for (int y = 0; y < size; y++)
            {
                BitArray row = data.ModuleMatrix[y + quiet];
                for (int x = 0; x < size; x++)
                {
                    matrix[x, y] = row[x + quiet];
                }
            }
            qrCode.Matrix = matrix;
            return true;
        }

        private static QRCodeGenerator.ECCLevel ToQRCoder(ErrorCorrectionLevel level)
        {
            switch (level)
            {
                case ErrorCorrectionLevel.L:
                    return QRCodeGenerator.ECCLevel.L;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level));
            }
        }
    }

    /// <summary>
    /// An encoded symbol; Matrix is null until TryEncode has filled it.
    /// </summary>
    public class QrCode
    {
        public BitMatrix Matrix { get; internal set; }
    }

    /// <summary>
    /// The square module matrix of a symbol: true is a dark module; x is the column, y the row.
    /// </summary>
    public class BitMatrix
    {
        private readonly bool[,] _modules;

        internal BitMatrix(int width)
        {
            _modules = new bool[width, width];
        }

        public int Width
        {
            get { return _modules.GetLength(0); }
        }

        public bool this[int x, int y]
        {
            get { return _modules[x, y]; }
            internal set { _modules[x, y] = value; }
        }
    }
}
