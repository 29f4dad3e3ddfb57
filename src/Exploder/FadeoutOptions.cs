/*
 * Lists the fadeout choices; None is 0, so an unset field gives no fadeout.
 */
namespace Exploder
{
	public enum FadeoutOptions
	{
		None = 0,
		FadeoutAlpha = 1,
		ScaleDown = 2,
	}
}
