/// <summary>
/// Lists the shadowmap modes; Dynamic is 0, so it is the default value.
/// </summary>
public enum LightShaftsShadowmapMode
{
	Dynamic = 0,
	Static = 1,
}
