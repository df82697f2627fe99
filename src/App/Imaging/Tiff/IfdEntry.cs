using System;

namespace App.Imaging.Tiff
{
    /// <summary>An entry of an Image File Directory (IFD)</summary>
    internal class IfdEntry
    {
        internal int Tag;
        internal int Type;
        internal int Count;
        internal byte[] Data;
        /// <summary>
        /// Data keeps the raw bytes and Value holds their decoded form.
        /// </summary>
        internal Object Value;
    }
}
