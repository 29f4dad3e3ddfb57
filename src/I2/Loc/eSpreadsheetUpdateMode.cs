/*
 * Lists the spreadsheet update modes; None is 0, the value an unset field holds.
 */
namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
	{
		None = 0,
		Replace = 1,
		Merge = 2,
		AddNewTerms = 3,
	}
}
