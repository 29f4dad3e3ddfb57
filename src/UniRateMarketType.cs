/// <summary>
/// Lists the store choices; GooglePlay is 0, so an unset field selects GooglePlay.
/// </summary>
public enum UniRateMarketType
{
	GooglePlay = 0,
	AmazonAppstore = 1,
}
