using System;

namespace App.Imaging.Tiff
{
    /// <summary>
    /// The Tiff Header
    /// </summary>
    internal class TiffHeader
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        internal TiffHeader() { }

        /// <summary>
        /// The usual offset in bytes of the first Image File Directory (IFD).
        /// </summary>
        internal const int FirstIfdOffset = 8;
        /// <summary>
        /// Marks the byte order as LittleEndian
        /// </summary>
        internal const Int16 LittleEndianMarker = 0x4949; // "II"
        /// <summary>
        /// Marks the byte order as BigEndian
        /// </summary>
        internal const Int16 BigEndianMarker = 0x4D4D;	// "MM"
        /// <summary>
        /// First two bytes of the header. 
        /// "II" for little-endian or Intel byte alignment
        /// "MM" for big-endian 
        /// </summary>
        internal Int16 ByteOrderMark;
        /// <summary>
        /// Third and fourth bytes of the header. 
        /// An arbitrary but carefully chosen number (42) 
        /// that further identifies the file as a TIFF file. 
        /// 'II\x2A\x00'
        /// </summary>
        internal Int16 Magic;
        /// <summary>
        /// The offset in bytes of the first Image File Directory (IFD).
        /// </summary>
        internal Int32 IfdOffset;
        /// <summary>
        /// To identify whether the byte order is BigEndian or not
        /// </summary>
        /// <returns></returns>
        internal bool IsBigEndian()
        {
            // Any mark other than "MM", including an invalid one, reports false here, so check
            // IsValidByteOrder first to avoid treating garbage as little-endian.
            return ByteOrderMark == BigEndianMarker;
        }

        ///<summary>
        /// Identify whether the byte order mark is a valid one or not
        ///</summary>
        ///<returns></returns>
        internal bool IsValidByteOrder()
        {
            // Each marker is the same byte twice, so the comparison holds whichever byte order the
            // Int16 was read in. This lets the mark be checked before the file's byte order is
            // known.
            if (ByteOrderMark == BigEndianMarker)
            {
                return true;
            }
            if (ByteOrderMark == LittleEndianMarker)
            {
                return true;
            }
            // Only "II" and "MM" are accepted; every other value fails.
            return false;
        }
    }
}
