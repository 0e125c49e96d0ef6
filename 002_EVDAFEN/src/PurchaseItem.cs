/// <summary>
/// Packs its five fields into one string joined by '|' in fixed order and splits it back, e.g.
/// "gems|5|Gems|Pack|0.99". A '|' inside a field shifts the parts, and fewer than five parts or a
/// non-integer quantity make Unpack throw.
/// </summary>
public class PurchaseItem
{
    public string productId;
    public int quantity;
    public string title;
    public string description;
    public string price = string.Empty;

    private char _delim = '|';

	public PurchaseItem() {}

    public override string ToString()
    {
        return new System.Text.StringBuilder()
            .Append(productId).Append(_delim)
            .Append(quantity).Append(_delim)
            .Append(title).Append(_delim)
            .Append(description).Append(_delim)
            .Append(price)
            .ToString();
    }

    public void Unpack(string packedString)
    {
        string[] parts = packedString.Split(_delim);
        productId = parts[0];
        quantity = int.Parse(parts[1]);
        title = parts[2];
        description = parts[3];
        price = parts[4];
    }
}
