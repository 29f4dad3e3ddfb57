/*
 * Stores flags in a byte where All is 255, every bit set; no member is 0, the default.
 */
namespace I2.Loc
{
	public enum TranslationFlag : byte
	{
		AutoTranslated_Normal = 1,
		AutoTranslated_Touch = 2,
		AutoTranslated_All = 255,
	}
}
