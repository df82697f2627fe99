/*
 * Empty class with only an internal parameterless constructor and no state.
 */
namespace BmpCodec
{
	internal class BmpReaderBase
	{
		internal BmpReaderBase()
		{
		}
	}
}
