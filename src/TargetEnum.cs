/// <summary>
/// Lists the adjustable targets; Height is 0, so an unset field selects Height.
/// </summary>
public enum TargetEnum
{
	Height = 0,
	Distance = 1,
	PanX = 2,
	PanY = 3,
	Pivot = 4,
}
