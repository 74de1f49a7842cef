using UnityEngine;

public class TenjinManager : MonoBehaviour {
	private string tenjinApiKey = "YOUR_TENJIN_API_KEY";

    public void EnableTenjin () {
		// The consent call must come before Connect, so opt-in is recorded before the session
		// starts.
		BaseTenjin instance = Tenjin.getInstance (tenjinApiKey);
        // add this as soon as user opts in for GDPR compliance
		instance.OptIn();
		// connect
		instance.Connect();
	}

	public void DisableTenjin () {
		BaseTenjin instance = Tenjin.getInstance (tenjinApiKey);
        // add this if user opts out
        instance.OptOut();
	}

	/// <summary>
	/// pauseStatus is false when the app returns to the foreground, which reconnects the session on
	/// every resume.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus) {
			BaseTenjin instance = Tenjin.getInstance (tenjinApiKey);
			instance.Connect();
		}
	}

	public void CompletedPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice) {
		BaseTenjin instance = Tenjin.getInstance (tenjinApiKey);
		instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, null, null);
	}
}
