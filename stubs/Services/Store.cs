// Stand-in for the in-app store that sells the coin packs (500coins, 1500coins, 3000coins). It
// answers unpaid; only a test's own call to AnswerPaidForTest makes it answer paid.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool paid;

        public static void AnswerPaidForTest(bool answerPaid) { paid = answerPaid; }

        /// <summary>Asks for a product; true when the purchase went through.</summary>
        public static bool Purchase(string productId)
        {
            if (!Debug.quiet) Console.WriteLine("[store] purchase " + productId + ": " + (paid ? "paid" : "not paid"));
            return paid;
        }
    }

    /// <summary>A buy button for one product: its click asks the store, and a paid answer raises onPurchaseComplete.</summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent onPurchaseComplete = new UnityEvent();

        void Awake() { GetComponent<Button>().onClick.AddListener(Purchase); }

        public void Purchase()
        {
            if (Store.Purchase(productId)) onPurchaseComplete.Invoke();
        }
    }
}
