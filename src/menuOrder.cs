// menu layers of menuManager
public enum menuOrder
{
	mainMenu = 0,
	uImessage = 1,
	waitMatchmaking = 2,
	blockingMessage = 5
}
