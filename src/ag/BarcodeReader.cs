using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using ZXing;

namespace ag
{
	/// <summary>
	/// Turns each page of an image into grey levels once, scans it turned by 0, 90, 180 and 270
	/// degrees, and reports each symbol of the asked type once, in the image's own pixels.
	/// </summary>
	internal class BarcodeReader
	{
		internal const int AUPOST = 0;

		internal const int CODABAR = 1;

		internal const int CODE39 = 2;

		internal const int CODE39EX = 3;

		internal const int CODE93 = 4;

		internal const int CODE128 = 5;

		internal const int DATAMATRIX = 6;

		internal const int EAN8 = 7;

		internal const int EAN13 = 8;

		internal const int INTERLEAVED25 = 9;

		internal const int ONECODE = 10;

		internal const int PATCH = 11;

		internal const int PDF417 = 12;

		internal const int PLANET = 13;

		internal const int POSTNET = 14;

		internal const int QRCODE = 15;

		internal const int RM4SCC = 16;

		internal const int UPCA = 17;

		internal const int UPCE = 18;

		internal const int ALL = 999;

		/// <summary>
		/// The ZXing.Net format of each type up to UPCE; the project's own types have none.
		/// </summary>
		private static readonly BarcodeFormat[] Formats = new BarcodeFormat[]
		{
			0, BarcodeFormat.CODABAR, BarcodeFormat.CODE_39, BarcodeFormat.CODE_39, BarcodeFormat.CODE_93,
			BarcodeFormat.CODE_128, BarcodeFormat.DATA_MATRIX, BarcodeFormat.EAN_8, BarcodeFormat.EAN_13,
			BarcodeFormat.ITF, BarcodeFormat.IMB, 0, BarcodeFormat.PDF_417, 0, 0, BarcodeFormat.QR_CODE, 0, 0,
			BarcodeFormat.UPC_E
		};

		internal static string[] read(string file, int type)
		{
			return BarcodeReader.read(file, type, new ScanOptions());
		}

		internal static string[] read(Bitmap image, int type)
		{
			return BarcodeReader.read(image, type, new ScanOptions());
		}

		internal static string[] read(string file, int type, ScanOptions options)
		{
			return BarcodeReader.ToTexts(BarcodeReader.readInDetails(file, type, options));
		}

		internal static string[] read(Bitmap image, int type, ScanOptions options)
		{
			return BarcodeReader.ToTexts(BarcodeReader.readInDetails(image, type, options));
		}

		internal static RawBarcode[] readInDetails(string file, int type)
		{
			return BarcodeReader.readInDetails(file, type, new ScanOptions());
		}

		internal static RawBarcode[] readInDetails(Bitmap image, int type)
		{
			return BarcodeReader.readInDetails(image, type, new ScanOptions());
		}

		/// <summary>
		/// A BMP file is read by the project's own BmpDecoder, any other image by System.Drawing.
		/// </summary>
		internal static RawBarcode[] readInDetails(string file, int type, ScanOptions options)
		{
			List<RawBarcode> found = new List<RawBarcode>();
			using (FileStream stream = File.OpenRead(file))
			{
				ai.ByteReader reader = new ai.ByteReader(stream);
				if (reader.ReadSignature() == BmpDecoding.BmpDecoder.BmpSignature)
				{
					BmpCodec.ImageWriter writer = new BmpCodec.ImageWriter();
					if (BmpDecoding.BmpDecoder.Decode(writer, reader) == 0)
					{
						BmpCodec.BmpHeader header = writer.GetHeader();
						BarcodeReader.ScanPage(BarcodeReader.ToGrey(writer), (int)header.Width, (int)header.Height, type, options, found);
					}
					return found.ToArray();
				}
			}
			using (Image image = Image.FromFile(file))
			{
				BarcodeReader.ScanPages(image, type, options, found);
			}
			return found.ToArray();
		}

		internal static RawBarcode[] readInDetails(Bitmap image, int type, ScanOptions options)
		{
			List<RawBarcode> found = new List<RawBarcode>();
			BarcodeReader.ScanPages(image, type, options, found);
			return found.ToArray();
		}

		private static string[] ToTexts(RawBarcode[] found)
		{
			string[] texts = new string[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				texts[i] = found[i].Data;
			}
			return texts;
		}

		/// <summary>
		/// The rows of a decoded BMP as grey: up to 8 bits through the palette, 16 bits through the
		/// 5-bit channel table, 24 and 32 bits from their blue, green and red bytes.
		/// </summary>
		internal static byte[] ToGrey(BmpCodec.ImageWriter writer)
		{
			BmpCodec.BmpHeader header = writer.GetHeader();
			int width = (int)header.Width;
			int bits = header.BitsPerPixel;
			byte[] row = new byte[BmpCodec.BmpMath.GetRowSize(width, bits)];
			byte[] grey = new byte[width * (int)header.Height];
			BmpCodec.ColorEntry[] table = writer.ColorTable;
			for (int y = 0; y < header.Height; y++)
			{
				writer.ReadRow(row, y, row.Length);
				for (int x = 0; x < width; x++)
				{
					int at = x * bits / 8;
					int red, green, blue;
					if (bits <= 8)
					{
						BmpCodec.ColorEntry entry = table[row[at] >> 8 - bits - x * bits % 8 & (1 << bits) - 1];
						red = entry.Red;
						green = entry.Green;
						blue = entry.Blue;
					}
					else if (bits == 16)
					{
						int pixel = row[at] | row[at + 1] << 8;
						red = table[pixel >> 10 & 31].Red;
						green = table[pixel >> 5 & 31].Green;
						blue = table[pixel & 31].Blue;
					}
					else
					{
						blue = row[at];
						green = row[at + 1];
						red = row[at + 2];
					}
					grey[y * width + x] = (byte)BarcodeReader.Luminance(red, green, blue);
				}
			}
			return grey;
		}

		private static int Luminance(int red, int green, int blue)
		{
			return (red * 299 + green * 587 + blue * 114) / 1000;
		}

		/// <summary>
		/// Every page (or frame) of the image, each turned into grey over white.
		/// </summary>
		private static void ScanPages(Image image, int type, ScanOptions options, List<RawBarcode> found)
		{
			FrameDimension dimension = new FrameDimension(image.FrameDimensionsList[0]);
			int pages = image.GetFrameCount(dimension);
			for (int page = 0; page < pages; page++)
			{
				image.SelectActiveFrame(dimension, page);
				using (Bitmap bitmap = new Bitmap(image))
				{
					int width = bitmap.Width;
					int height = bitmap.Height;
					BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					int[] pixels = new int[width * height];
					Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
					bitmap.UnlockBits(data);
					byte[] grey = new byte[pixels.Length];
					for (int i = 0; i < pixels.Length; i++)
					{
						int p = pixels[i];
						int level = BarcodeReader.Luminance(p >> 16 & 255, p >> 8 & 255, p & 255);
						grey[i] = (byte)(255 - (p >> 24 & 255) * (255 - level) / 255);
					}
					BarcodeReader.ScanPage(grey, width, height, type, options, found);
				}
			}
		}

		/// <summary>
		/// Scans each area (the whole page when none is given) turned four ways; corners are turned
		/// back into the page's pixels and the rotation is read off the symbol's top edge.
		/// </summary>
		private static void ScanPage(byte[] grey, int width, int height, int type, ScanOptions options, List<RawBarcode> found)
		{
			List<RawBarcode> page = new List<RawBarcode>();
			List<ScanArea> areas = options.Areas;
			if (areas == null || areas.Count == 0)
			{
				areas = new List<ScanArea> { new ScanArea(new PointF(0f, 0f), new PointF(width, height)) };
			}
			foreach (ScanArea area in areas)
			{
				int left = Math.Max(0, (int)area.LeftTop.X);
				int top = Math.Max(0, (int)area.LeftTop.Y);
				int areaWidth = Math.Min(width, (int)Math.Ceiling(area.RightBottom.X)) - left;
				int areaHeight = Math.Min(height, (int)Math.Ceiling(area.RightBottom.Y)) - top;
				for (int quarter = 0; quarter < 4 && areaWidth > 0 && areaHeight > 0; quarter++)
				{
					int turnedWidth = quarter % 2 == 0 ? areaWidth : areaHeight;
					int turnedHeight = quarter % 2 == 0 ? areaHeight : areaWidth;
					byte[] turned = new byte[areaWidth * areaHeight];
					for (int y = 0; y < turnedHeight; y++)
					{
						for (int x = 0; x < turnedWidth; x++)
						{
							PointF source = BarcodeReader.TurnBack(quarter, areaWidth, areaHeight, x, y);
							turned[y * turnedWidth + x] = grey[(top + (int)source.Y) * width + left + (int)source.X];
						}
					}
					foreach (RawBarcode symbol in BarcodeReader.Decode(turned, turnedWidth, turnedHeight, type))
					{
						PointF[] corners = new PointF[]
						{
							BarcodeReader.TurnBack(quarter, areaWidth, areaHeight, symbol.X1, symbol.Y1),
							BarcodeReader.TurnBack(quarter, areaWidth, areaHeight, symbol.X2, symbol.Y2),
							BarcodeReader.TurnBack(quarter, areaWidth, areaHeight, symbol.X3, symbol.Y3),
							BarcodeReader.TurnBack(quarter, areaWidth, areaHeight, symbol.X4, symbol.Y4)
						};
						for (int i = 0; i < 4; i++)
						{
							corners[i] = new PointF(corners[i].X + left, corners[i].Y + top);
						}
						RawBarcode placed = BarcodeReader.Symbol(symbol.Data, corners);
						if (!BarcodeReader.Seen(page, placed))
						{
							page.Add(placed);
						}
						if (options.MaxOneBarcodePerPage)
						{
							found.Add(placed);
							return;
						}
					}
				}
			}
			found.AddRange(page);
		}

		/// <summary>
		/// Where a point of the area turned clockwise by quarter quarters lies in the unturned area.
		/// </summary>
		private static PointF TurnBack(int quarter, int width, int height, float x, float y)
		{
			switch (quarter)
			{
				case 1:
					return new PointF(y, height - 1 - x);
				case 2:
					return new PointF(width - 1 - x, height - 1 - y);
				case 3:
					return new PointF(width - 1 - y, x);
				default:
					return new PointF(x, y);
			}
		}

		/// <summary>
		/// The upright symbols of the picture: UPC-A by Rss14Reader, the postal types and Patch
		/// Code by PostalReader, the others by ZXing.Net; results ZXing.Net found turned are left
		/// to the turn that shows them upright.
		/// </summary>
		private static List<RawBarcode> Decode(byte[] grey, int width, int height, int type)
		{
			List<RawBarcode> found = new List<RawBarcode>();
			if (type == BarcodeReader.UPCA || type == BarcodeReader.ALL)
			{
				found.AddRange(new Rss14Decoding.Rss14Reader().Read(grey, width, height));
			}
			if (type == BarcodeReader.AUPOST || type == BarcodeReader.PATCH || type == BarcodeReader.PLANET || type == BarcodeReader.POSTNET || type == BarcodeReader.RM4SCC || type == BarcodeReader.ALL)
			{
				found.AddRange(PostalReader.Read(grey, width, height, type));
			}
			List<BarcodeFormat> formats = new List<BarcodeFormat>();
			for (int i = 0; i < BarcodeReader.Formats.Length; i++)
			{
				if ((type == i || type == BarcodeReader.ALL) && BarcodeReader.Formats[i] != 0 && !formats.Contains(BarcodeReader.Formats[i]))
				{
					formats.Add(BarcodeReader.Formats[i]);
				}
			}
			if (formats.Count == 0)
			{
				return found;
			}
			BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
			reader.Options.TryHarder = true;
			reader.Options.PossibleFormats = formats;
			reader.Options.UseCode39ExtendedMode = type == BarcodeReader.CODE39EX || type == BarcodeReader.ALL;
			reader.Options.UseCode39RelaxedExtendedMode = type == BarcodeReader.ALL;
			Result[] results = reader.DecodeMultiple(new RGBLuminanceSource(grey, width, height, RGBLuminanceSource.BitmapFormat.Gray8));
			foreach (Result result in results ?? new Result[0])
			{
				object orientation;
				if (result.ResultMetadata != null && result.ResultMetadata.TryGetValue(ResultMetadataType.ORIENTATION, out orientation) && (int)orientation != 0)
				{
					continue;
				}
				ResultPoint[] p = result.ResultPoints;
				if (result.BarcodeFormat == BarcodeFormat.QR_CODE)
				{
					found.Add(BarcodeReader.Symbol(result.Text, BarcodeReader.ToPoint(p[1]), BarcodeReader.ToPoint(p[2]), new PointF(p[2].X + p[0].X - p[1].X, p[2].Y + p[0].Y - p[1].Y), BarcodeReader.ToPoint(p[0])));
				}
				else if (result.BarcodeFormat == BarcodeFormat.DATA_MATRIX)
				{
					found.Add(BarcodeReader.Symbol(result.Text, BarcodeReader.ToPoint(p[0]), BarcodeReader.ToPoint(p[3]), BarcodeReader.ToPoint(p[2]), BarcodeReader.ToPoint(p[1])));
				}
				else if (result.BarcodeFormat == BarcodeFormat.PDF_417)
				{
					found.Add(BarcodeReader.Symbol(result.Text, BarcodeReader.ToPoint(p[0]), BarcodeReader.ToPoint(p[2]), BarcodeReader.ToPoint(p[3]), BarcodeReader.ToPoint(p[1])));
				}
				else
				{
					int row = (int)p[0].Y;
					int left = (int)p[0].X;
					int right = (int)p[p.Length - 1].X;
					found.Add(BarcodeReader.Box(result.Text, left, BarcodeReader.Reach(grey, width, height, row, left, right, -1), right, BarcodeReader.Reach(grey, width, height, row, left, right, 1)));
				}
			}
			return found;
		}

		private static PointF ToPoint(ResultPoint point)
		{
			return new PointF(point.X, point.Y);
		}

		/// <summary>
		/// How far up (step -1) or down (step 1) from the row the bars between left and right go:
		/// the last row on which fewer than a tenth of the pixels differ from the row's.
		/// </summary>
		private static int Reach(byte[] grey, int width, int height, int row, int left, int right, int step)
		{
			int sum = 0;
			for (int x = left; x < right; x++)
			{
				sum += grey[row * width + x];
			}
			int threshold = sum / Math.Max(1, right - left);
			int reach = row;
			while (reach + step >= 0 && reach + step < height)
			{
				int differ = 0;
				for (int x = left; x < right; x++)
				{
					differ += (grey[row * width + x] < threshold) != (grey[(reach + step) * width + x] < threshold) ? 1 : 0;
				}
				if (differ * 10 >= right - left)
				{
					break;
				}
				reach += step;
			}
			return reach;
		}

		/// <summary>
		/// An upright symbol from its left, top, right and bottom edges.
		/// </summary>
		internal static RawBarcode Box(string data, float left, float top, float right, float bottom)
		{
			return BarcodeReader.Symbol(data, new PointF(left, top), new PointF(right, top), new PointF(right, bottom), new PointF(left, bottom));
		}

		/// <summary>
		/// A symbol from its corners, clockwise from its top left; its rotation is the direction of
		/// its top edge, to the nearest quarter turn.
		/// </summary>
		private static RawBarcode Symbol(string data, params PointF[] corners)
		{
			RawBarcode symbol = new RawBarcode();
			symbol.Data = data;
			symbol.Rotation = ((int)Math.Round(Math.Atan2(corners[1].Y - corners[0].Y, corners[1].X - corners[0].X) * 2.0 / Math.PI) * 90 + 360) % 360;
			symbol.X1 = corners[0].X;
			symbol.Y1 = corners[0].Y;
			symbol.X2 = corners[1].X;
			symbol.Y2 = corners[1].Y;
			symbol.X3 = corners[2].X;
			symbol.Y3 = corners[2].Y;
			symbol.X4 = corners[3].X;
			symbol.Y4 = corners[3].Y;
			return symbol;
		}

		/// <summary>
		/// Whether the symbol's centre lies within the bounds of one already found, which is then
		/// the same symbol read again.
		/// </summary>
		internal static bool Seen(List<RawBarcode> found, RawBarcode symbol)
		{
			float x = (symbol.X1 + symbol.X2 + symbol.X3 + symbol.X4) / 4f;
			float y = (symbol.Y1 + symbol.Y2 + symbol.Y3 + symbol.Y4) / 4f;
			foreach (RawBarcode other in found)
			{
				float[] xs = new float[] { other.X1, other.X2, other.X3, other.X4 };
				float[] ys = new float[] { other.Y1, other.Y2, other.Y3, other.Y4 };
				Array.Sort(xs);
				Array.Sort(ys);
				if (x >= xs[0] && x <= xs[3] && y >= ys[0] && y <= ys[3])
				{
					return true;
				}
			}
			return false;
		}
	}
}
