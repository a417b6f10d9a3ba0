// indexes of menuManager.message in the hub
public enum messageOrder
{
	noMatchFound,
	challengeDenied,
	withdrawChallenge
}
