/*
 * Lists the demo target kinds; default(TargetType) is DestroyableObject, not Default or None.
 */
namespace Exploder.Demo
{
	public enum TargetType
	{
		DestroyableObject = 0,
		UseObject = 1,
		Default = 2,
		None = 3,
	}
}
