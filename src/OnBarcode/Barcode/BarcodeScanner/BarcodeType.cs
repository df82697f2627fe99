/*
 * Lists barcode symbologies as enum members numbered from 0 in declaration order, plus an All
 * member.
 */
namespace OnBarcode.Barcode.BarcodeScanner {
    public enum BarcodeType
    {
        AustraliaPost,
        Codabar,
        Code39,
        Code39Extension,
        Code93,
        Code128,
        DataMatrix,
        EAN8,
        EAN13,
        Identcode,
        IntelligentMail,
        Interleaved2of5,
        ISBN,
        ISSN,
        ITF14,
        Leitcode,
        PatchCode,
        PDF417,
        Planet,
        Postnet,
        QRCode,
        RM4SCC,
        UPCA,
        UPCE,
        /// <summary>
        /// All is pinned to 999, so adding members above it leaves its value unchanged.
        /// </summary>
        All = 999
    }
}
