// the currency an item is paid with (indexes the miscCurrency sprites)
public enum currencies
{
	soft,
	hard
}
