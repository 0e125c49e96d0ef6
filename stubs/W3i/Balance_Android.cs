// Stands in for the W3i offers SDK's Android balance record: an amount of a currency, as text.
public class Balance_Android
{
	public string amount;
	public string currencyId;
}
