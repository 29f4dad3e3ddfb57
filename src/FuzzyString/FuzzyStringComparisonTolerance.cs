/*
 * Lists the tolerance levels; Strong is 0, so an unset field means Strong.
 */
namespace FuzzyString
{
	public enum FuzzyStringComparisonTolerance
	{
		Strong = 0,
		Normal = 1,
		Weak = 2,
		Manual = 3,
	}
}
