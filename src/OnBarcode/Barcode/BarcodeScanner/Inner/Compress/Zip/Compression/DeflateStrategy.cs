/*
 * Names three deflate strategies. Default, value 0, is what an unset field holds.
 */
namespace OnBarcode.Barcode.BarcodeScanner.Inner.Compress.Zip.Compression {
    internal enum DeflateStrategy
    {
        Default,
        Filtered,
        HuffmanOnly
    }
}
