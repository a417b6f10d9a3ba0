// button icons (miscIcons sprite = symbol + 1)
public enum buttonSymbols
{
	confirm,
	buy,
	training
}
