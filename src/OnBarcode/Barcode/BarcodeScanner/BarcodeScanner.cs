/*
 * Static entry points for finding barcodes in an image given as a file path or a Bitmap. Every
 * method maps the public BarcodeType to a reader constant with ToReaderType. It then calls
 * BarcodeReader.read for text, or readInDetails, whose results ToDetails copies into BarcodeDetail
 * objects. Variants that limit the search build a ScanOptions with CreateOptions, carrying a
 * one-barcode-per-page flag and scan areas made from the given regions.
 */
using ag;
using System.Drawing;
namespace OnBarcode.Barcode.BarcodeScanner
{
	public class BarcodeScanner
	{
		/// <summary>
		/// The private constructor means the class is used only through its static methods.
		/// </summary>
		private BarcodeScanner()
		{
		}

		/// <summary>
		/// Plain scan of a file path; no ScanOptions object is passed.
		/// </summary>
		public static string[] Scan(string imageFile, BarcodeType barcodeType)
		{
			return BarcodeReader.read(imageFile, BarcodeScanner.ToReaderType(barcodeType));
		}

		/// <summary>
		/// Same as the path overload, for an image already in memory.
		/// </summary>
		public static string[] Scan(Bitmap imageFile, BarcodeType barcodeType)
		{
			return BarcodeReader.read(imageFile, BarcodeScanner.ToReaderType(barcodeType));
		}

		/// <summary>
		/// Passes each region as a scan area with the one-barcode flag off.
		/// </summary>
		public static string[] ScanRegions(string imageFile, BarcodeType barcodeType, System.Collections.Generic.List<SRegion> regions)
		{
			return BarcodeReader.read(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(false, regions));
		}

		/// <summary>
		/// Bitmap form of ScanRegions.
		/// </summary>
		public static string[] ScanRegions(Bitmap imageFile, BarcodeType barcodeType, System.Collections.Generic.List<SRegion> regions)
		{
			return BarcodeReader.read(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(false, regions));
		}

		/// <summary>
		/// Sets the one-barcode flag and passes null regions, which CreateOptions turns into an
		/// empty area list.
		/// </summary>
		public static string[] ScanSingleBarcode(string imageFile, BarcodeType barcodeType)
		{
			return BarcodeReader.read(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(true, null));
		}

		/// <summary>
		/// Bitmap form of ScanSingleBarcode.
		/// </summary>
		public static string[] ScanSingleBarcode(Bitmap imageFile, BarcodeType barcodeType)
		{
			return BarcodeReader.read(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(true, null));
		}

		/// <summary>
		/// Combines the one-barcode flag with the given regions.
		/// </summary>
		public static string[] ScanSingleBarcodeRegions(string imageFile, BarcodeType barcodeType, System.Collections.Generic.List<SRegion> regions)
		{
			return BarcodeReader.read(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(true, regions));
		}

		/// <summary>
		/// Bitmap form of ScanSingleBarcodeRegions.
		/// </summary>
		public static string[] ScanSingleBarcodeRegions(Bitmap imageFile, BarcodeType barcodeType, System.Collections.Generic.List<SRegion> regions)
		{
			return BarcodeReader.read(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(true, regions));
		}

		/// <summary>
		/// Returns positions as well as text. The result is null, not an empty array, when the
		/// reader returns null or nothing.
		/// </summary>
		public static BarcodeDetail[] ScanInDetails(string imageFile, BarcodeType barcodeType)
		{
			RawBarcode[] found = BarcodeReader.readInDetails(imageFile, BarcodeScanner.ToReaderType(barcodeType));
			return BarcodeScanner.ToDetails(found);
		}

		/// <summary>
		/// Bitmap form of ScanInDetails, with the same null result when nothing is found.
		/// </summary>
		public static BarcodeDetail[] ScanInDetails(Bitmap imageFile, BarcodeType barcodeType)
		{
			RawBarcode[] found = BarcodeReader.readInDetails(imageFile, BarcodeScanner.ToReaderType(barcodeType));
			return BarcodeScanner.ToDetails(found);
		}

		/// <summary>
		/// Detailed results for the given regions, with the one-barcode flag off.
		/// </summary>
		public static BarcodeDetail[] ScanRegionsInDetails(string imageFile, BarcodeType barcodeType, System.Collections.Generic.List<SRegion> regions)
		{
			RawBarcode[] found = BarcodeReader.readInDetails(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(false, regions));
			return BarcodeScanner.ToDetails(found);
		}

		/// <summary>
		/// Bitmap form of ScanRegionsInDetails.
		/// </summary>
		public static BarcodeDetail[] ScanRegionsInDetails(Bitmap imageFile, BarcodeType barcodeType, System.Collections.Generic.List<SRegion> regions)
		{
			RawBarcode[] found = BarcodeReader.readInDetails(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(false, regions));
			return BarcodeScanner.ToDetails(found);
		}

		/// <summary>
		/// Detailed form of ScanSingleBarcode.
		/// </summary>
		public static BarcodeDetail[] ScanSingleBarcodeInDetails(string imageFile, BarcodeType barcodeType)
		{
			RawBarcode[] found = BarcodeReader.readInDetails(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(true, null));
			return BarcodeScanner.ToDetails(found);
		}

		/// <summary>
		/// Bitmap form of ScanSingleBarcodeInDetails.
		/// </summary>
		public static BarcodeDetail[] ScanSingleBarcodeInDetails(Bitmap imageFile, BarcodeType barcodeType)
		{
			RawBarcode[] found = BarcodeReader.readInDetails(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(true, null));
			return BarcodeScanner.ToDetails(found);
		}

		/// <summary>
		/// Detailed form of ScanSingleBarcodeRegions.
		/// </summary>
		public static BarcodeDetail[] ScanSingleBarcodeRegionsInDetails(string imageFile, BarcodeType barcodeType, System.Collections.Generic.List<SRegion> regions)
		{
			RawBarcode[] found = BarcodeReader.readInDetails(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(true, regions));
			return BarcodeScanner.ToDetails(found);
		}

		/// <summary>
		/// Bitmap form of ScanSingleBarcodeRegionsInDetails.
		/// </summary>
		public static BarcodeDetail[] ScanSingleBarcodeRegionsInDetails(Bitmap imageFile, BarcodeType barcodeType, System.Collections.Generic.List<SRegion> regions)
		{
			RawBarcode[] found = BarcodeReader.readInDetails(imageFile, BarcodeScanner.ToReaderType(barcodeType), BarcodeScanner.CreateOptions(true, regions));
			return BarcodeScanner.ToDetails(found);
		}

		/// <summary>
		/// Several public types share one reader: Identcode, Interleaved2of5, ITF14 and Leitcode
		/// all use INTERLEAVED25, while ISBN and ISSN use EAN13.
		/// </summary>
		private static int ToReaderType(BarcodeType barcodeType)
		{
			if (barcodeType == BarcodeType.AustraliaPost)
			{
				return BarcodeReader.AUPOST;
			}
			if (barcodeType == BarcodeType.Codabar)
			{
				return BarcodeReader.CODABAR;
			}
			if (barcodeType == BarcodeType.Code39)
			{
				return BarcodeReader.CODE39;
			}
			if (barcodeType == BarcodeType.Code39Extension)
			{
				return BarcodeReader.CODE39EX;
			}
			if (barcodeType == BarcodeType.Code93)
			{
				return BarcodeReader.CODE93;
			}
			if (barcodeType == BarcodeType.Code128)
			{
				return BarcodeReader.CODE128;
			}
			if (barcodeType == BarcodeType.DataMatrix)
			{
				return BarcodeReader.DATAMATRIX;
			}
			if (barcodeType == BarcodeType.EAN8)
			{
				return BarcodeReader.EAN8;
			}
			if (barcodeType == BarcodeType.EAN13)
			{
				return BarcodeReader.EAN13;
			}
			if (barcodeType == BarcodeType.Identcode)
			{
				return BarcodeReader.INTERLEAVED25;
			}
			if (barcodeType == BarcodeType.IntelligentMail)
			{
				return BarcodeReader.ONECODE;
			}
			if (barcodeType == BarcodeType.Interleaved2of5)
			{
				return BarcodeReader.INTERLEAVED25;
			}
			if (barcodeType == BarcodeType.ISBN)
			{
				return BarcodeReader.EAN13;
			}
			if (barcodeType == BarcodeType.ISSN)
			{
				return BarcodeReader.EAN13;
			}
			if (barcodeType == BarcodeType.ITF14)
			{
				return BarcodeReader.INTERLEAVED25;
			}
			if (barcodeType == BarcodeType.Leitcode)
			{
				return BarcodeReader.INTERLEAVED25;
			}
			if (barcodeType == BarcodeType.PatchCode)
			{
				return BarcodeReader.PATCH;
			}
			if (barcodeType == BarcodeType.PDF417)
			{
				return BarcodeReader.PDF417;
			}
			if (barcodeType == BarcodeType.Planet)
			{
				return BarcodeReader.PLANET;
			}
			if (barcodeType == BarcodeType.Postnet)
			{
				return BarcodeReader.POSTNET;
			}
			if (barcodeType == BarcodeType.QRCode)
			{
				return BarcodeReader.QRCODE;
			}
			if (barcodeType == BarcodeType.RM4SCC)
			{
				return BarcodeReader.RM4SCC;
			}
			if (barcodeType == BarcodeType.UPCA)
			{
				return BarcodeReader.UPCA;
			}
			if (barcodeType == BarcodeType.UPCE)
			{
				return BarcodeReader.UPCE;
			}
			if (barcodeType == BarcodeType.All)
			{
				return BarcodeReader.ALL;
			}
			// Any value not listed above is scanned as Code 128 rather than rejected.
			return BarcodeReader.CODE128;
		}

		/// <summary>
		/// Builds the options for one call. A null region list gives an empty area list, never a
		/// null one. Each region's LeftTop and RightBottom corners become the two points of a
		/// ScanArea, so a region from (10,20) to (200,80) gives points (10,20) and (200,80).
		/// </summary>
		private static ScanOptions CreateOptions(bool singleBarcode, System.Collections.Generic.List<SRegion> regions)
		{
			ScanOptions options = new ScanOptions();
			options.setMaxOneBarcodePerPage(singleBarcode);
			System.Collections.Generic.List<ScanArea> list = new System.Collections.Generic.List<ScanArea>();
			if (regions != null)
			{
				foreach (SRegion sRegion in regions)
				{
					ScanArea area = new ScanArea(new PointF(sRegion.LeftTopX, sRegion.LeftTopY), new PointF(sRegion.RightBottomX, sRegion.RightBottomY));
					list.Add(area);
				}
			}
			options.setAreas(list);
			return options;
		}

		/// <summary>
		/// Copies the text, rotation and four corner points of each raw result. Null or empty input
		/// gives null, so callers must test for null rather than for zero length.
		/// </summary>
		private static BarcodeDetail[] ToDetails(RawBarcode[] found)
		{
			if (found == null || found.Length == 0)
			{
				return null;
			}
			BarcodeDetail[] details = new BarcodeDetail[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				details[i] = new BarcodeDetail();
				details[i].Data = found[i].Data;
				details[i].Rotation = found[i].Rotation;
				details[i].X1 = found[i].X1;
				details[i].Y1 = found[i].Y1;
				details[i].X2 = found[i].X2;
				details[i].Y2 = found[i].Y2;
				details[i].X3 = found[i].X3;
				details[i].Y3 = found[i].Y3;
				details[i].X4 = found[i].X4;
				details[i].Y4 = found[i].Y4;
			}
			return details;
		}
	}
}
