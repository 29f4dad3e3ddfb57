/// <summary>
/// Lists the mouse input sources; None is 0, the value of an unset field.
/// </summary>
public enum MouseCodeEnum
{
	None = 0,
	ScrollWheel = 1,
	X = 2,
	Y = 3,
}
