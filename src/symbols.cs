// symbols of a message (indexes the miscSymbols sprites)
public enum symbols
{
	none,
	credit,
	credit_hard
}
