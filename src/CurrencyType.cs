/// <summary>
/// Three kinds of currency; their values are 0, 1 and 2 in declaration order.
/// </summary>
public enum CurrencyType
{
	ZENIE,
	DIAMOND,
	ADS
}
