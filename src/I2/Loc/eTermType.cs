/*
 * Lists the kinds of term content; Text is 0, so an unset term type reads as Text.
 */
namespace I2.Loc
{
	public enum eTermType
	{
		Text = 0,
		Font = 1,
		Texture = 2,
		AudioClip = 3,
		GameObject = 4,
		Sprite = 5,
		Object = 6,
	}
}
