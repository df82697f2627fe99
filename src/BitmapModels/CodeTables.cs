/*
 * Holds a byte array and four integer tables, all null until assigned.
 */
namespace BitmapModels
{
	internal class CodeTables
	{
		internal byte[] Data;

		internal int[] Table1;

		internal int[] Table2;

		internal int[] Table3;

		internal int[] Table4;

		internal CodeTables()
		{
		}
	}
}
