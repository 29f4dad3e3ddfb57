/*
 * Lists the deactivation choices; Never is 0, so an unset field means never deactivate.
 */
namespace Exploder
{
	public enum DeactivateOptions
	{
		Never = 0,
		OutsideOfCamera = 1,
		Timeout = 2,
	}
}
