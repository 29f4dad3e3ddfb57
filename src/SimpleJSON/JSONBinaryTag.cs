// Tag bytes that Serialize writes before each node.
namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3
	}
}
