using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Hidden persistent singleton that runs Unity IAP and has the server credit each purchase.
/// </summary>
public class purchaseManager : MonoBehaviour, IStoreListener
{
	private static purchaseManager m_Instance;

	private static IStoreController m_StoreController;

	public static purchaseManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				init();
			}

			return m_Instance;
		}
	}

	public static void init()
	{
		if (m_Instance == null)
		{
			GameObject _instance = new GameObject("purchaseManager");
			// HideAndDontSave keeps the object out of the hierarchy and out of saved scenes.
			_instance.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(_instance);
			m_Instance = _instance.AddComponent<purchaseManager>();
		}
	}

	void Start()
	{
		// The controller is static, so initialization runs once per session even if this object is
		// recreated.
		if (m_StoreController == null)
		{
			// Create a builder, first passing in a suite of Unity provided stores.
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			// Add a product to sell / restore by way of its identifier, associating the general identifier
			// with its store-specific identifiers.
			builder.AddProduct("android0", ProductType.Consumable);
			builder.AddProduct("android1", ProductType.Consumable);
			builder.AddProduct("android2", ProductType.Consumable);
			builder.AddProduct("android3", ProductType.Consumable);
			builder.AddProduct("android4", ProductType.Consumable);
			builder.AddProduct("android5", ProductType.Consumable);

			UnityPurchasing.Initialize(this, builder);
		}
	}

	public void buy(int _id)
	{
		if (m_StoreController != null)
		{
			// Product ids are "android" plus the index. Only 0 to 5 are registered.
			Product product = m_StoreController.products.WithID("android" + _id);
			if (product != null
				&& product.availableToPurchase)
			{
				// transaction id -> product id -> amount id, read back by ProcessPurchase and processPurchaseCallback
				PlayerPrefs.SetString(product.transactionID, "android" + _id);
				PlayerPrefs.SetInt("android" + _id, _id);
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.LogError("Fail!");
			}
		}
		else
		{
			errorMessageManager.showError(FindObjectOfType<menuManager>(), errorMessageManager.errorType.iap, "init");
		}
	}

	public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
	{
		m_StoreController = _controller;
	}

	public void OnInitializeFailed(InitializationFailureReason _error)
	{
		errorMessageManager.showError(FindObjectOfType<menuManager>(), errorMessageManager.errorType.iap, "init");
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args)
	{
		// The amount is found through the two PlayerPrefs entries. If either is missing, GetInt
		// returns 0.
		int HCAmount = PlayerPrefs.GetInt(PlayerPrefs.GetString(_args.purchasedProduct.transactionID));
		// The server gets this hash with the same fields to check the request.
		string hash = md5Sum(_args.purchasedProduct.transactionID + "YOUR_PURCHASE_SALT" + HCAmount);
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("hash", hash);
		args.Add("transId", _args.purchasedProduct.transactionID);
		args.Add("id", HCAmount.ToString());
		// completes asynchronously, continues in processPurchaseCallback
		APIWrapper.post("buyHardCurrency", args, processPurchaseCallback);
		// Pending keeps the transaction open until ConfirmPendingPurchase. Unity IAP delivers
		// unconfirmed purchases again on a later initialization.
		return PurchaseProcessingResult.Pending;
	}

	private void processPurchaseCallback(long _code, JSONObject _json)
	{
		if (_code == 200 && _json != null)
		{
			// The transaction id comes from the server response.
			string transId = _json.GetString("transId");
			// Only transactions still recorded locally are confirmed. Their keys are deleted
			// after, so a repeated callback does nothing.
			if (PlayerPrefs.HasKey(transId))
			{
				string id = PlayerPrefs.GetString(transId);
				m_StoreController.ConfirmPendingPurchase(m_StoreController.products.WithID(id));
				// update user stats
				dummyValues.updateUserStats(_json.GetObject("user"));
				PlayerPrefs.DeleteKey(transId);
				PlayerPrefs.DeleteKey(id);
			}
		}
		else
		{
			// A non-200 code or a null response leaves the purchase pending.
			errorMessageManager.showError(FindObjectOfType<menuManager>(), errorMessageManager.errorType.iap, "callback");
		}
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed.
		errorMessageManager.showError(FindObjectOfType<menuManager>(), errorMessageManager.errorType.iap, "buy");
	}

	public string md5Sum(string _strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(_strToEncrypt);
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		// Convert the hashed bytes to a string (base 16) to pad to full length
		string hashString = string.Empty;
		for (int i = 0; i < hashBytes.Length; ++i)
		{
			// Each byte becomes two lowercase hex digits, so 16 bytes give 32 characters.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		return hashString.PadLeft(32, '0');
	}
}
