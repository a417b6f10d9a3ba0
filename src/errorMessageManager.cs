using UnityEngine;

public static class errorMessageManager
{
	public enum errorType
	{
		acceptChallenge,
		buyItem,
		buyPot,
		dungPlant,
		harvestPlant,
		iap,
		login,
		loginInfo,
		plantPlant,
		waterPlant
	}

	public enum confirmType
	{
		rename,
		setMailPW
	}

	// msg_error_<type>_head / _text, the error's text below
	public static void showError(menuManager _manager, errorType _type, string _error)
	{
		string key = "msg_error_" + _type + "_text";
		show(_manager, "error_" + _type, localization.getLocalizedString(key, key) + System.Environment.NewLine + _error, true);
	}

	// msg_confirm_<type>_head / _text
	public static void showConfirm(menuManager _manager, confirmType _type)
	{
		string key = "msg_confirm_" + _type + "_text";
		show(_manager, "confirm_" + _type, localization.getLocalizedString(key, key), false);
	}

	// msg_error_noConnection_head / _text, on the scene's menuManager
	public static void noConnectionError()
	{
		string key = "msg_error_noConnection_text";
		show(Object.FindObjectOfType<menuManager>(), "error_noConnection", localization.getLocalizedString(key, key), true);
	}

	// an okay message on the menuManager's message screen
	static void show(menuManager _manager, string _name, string _text, bool _isRed)
	{
		Debug.Log(_name + ": " + _text);
		if (_manager == null)
		{
			return;
		}
		message msg = _manager.messageScreen.GetComponent<message>();
		msg.name = _name;
		msg.keyTitle = "msg_" + _name + "_head";
		msg.keyMessage = _text;
		msg.keyDescription = string.Empty;
		msg.category = categoryNames.none;
		msg.itemID = -1;
		msg.isRed = _isRed;
		msg.symbol = symbols.none;
		msg.btnType = message.buttonType.okay;
		msg.mManager = _manager;
		msg.layer = 4;	// the messages' layer: the challenge poll closes blockingMessage (5) while no challenge is there
		msg.callback = null;
		msg.refreshMessage();
		_manager.openMenu(msg.layer, _manager.messageScreen);
	}
}
