/*
 * Shop entry for one skin. ShopTab calls SetupItem with the item's index and price, and SetupItem
 * must run before any click because it is what fetches the GameManager. Buying needs enough coins
 * and records the purchase through GameManager. Equipping refreshes the buttons and closes the
 * shop. Each action also sends a custom analytics event.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    private Text myText;
	private int index;
	private int price;
	private GameManager gameManager;
	private Button buyButton;
	private Button equipButton;

	private void Start ()
	{
	}

    public void SetupItem (int newIndex, int newPrice)
    {
		gameManager = FindObjectOfType<GameManager>();

		index = newIndex;
		price = newPrice;
		// The price label lives under BuyButton/Text, so a price of 150 shows as "150".
		myText = transform.Find("BuyButton/Text").gameObject.GetComponent<Text>();
        myText.text = price + string.Empty;

		// The object is named by its index, for example "3", and the sprite comes from
		// Sprites/Shop/3, which ties each entry to its skin number.
		gameObject.name = index + string.Empty;
		buyButton = transform.Find("BuyButton").GetComponent<Button>();
		equipButton = transform.Find("EquipButton").GetComponent<Button>();
		SetupSprite();
		SetupButtonClick();
		HandleButtons();
    }

	// show Buy or Equip button according to item status
	private void HandleButtons () {
		// A bought and equipped item shows neither button, a bought item that is not equipped
		// shows Equip, and an item not yet bought shows only Buy.
		if (gameManager.ItemIsAlreadyBought(index)) {
			buyButton.gameObject.SetActive(false);
			if (gameManager.playerSavedData.equippedSkin != index) {
				equipButton.gameObject.SetActive(true);
			} else {
				equipButton.gameObject.SetActive(false);
			}
		} else {
			buyButton.gameObject.SetActive(true);
			equipButton.gameObject.SetActive(false);
		}
	}

	private void SetupSprite () {
        string resourceFilename = "Sprites/Shop/" + index;
        Sprite sprite = Resources.Load<Sprite>(resourceFilename);
        transform.Find("Sprite").gameObject.GetComponent<Image>().sprite = sprite;
    }

	// add clicking events
    private void SetupButtonClick ()
    {
        buyButton.onClick.AddListener(BuyItem);
		equipButton.onClick.AddListener(EquipItem);
    }

	/* called when player buys item */
	public void BuyItem () {
		// With 100 coins and a price of 150, nothing changes and no event is sent.
		if (gameManager.playerSavedData.coins >= price) {
			gameManager.SetItemAsBought(index, price);
			HandleButtons();

			AE_ItemBought(index, price);

		}
	}

	// called when player equips item
	public void EquipItem () {
		gameManager.SetItemAsBought(index, price);
		HandleButtons();
		gameManager.HideShopMenu();

		AE_ItemEquipped(index);
	}

	////////////////////////////////////////
	// Analytics Event //
	private void AE_ItemBought(int id, int price) {
		string eventName = "item_bought";
		var myDict = new Dictionary<string, object>();
		myDict.Add("item_id", id);
		myDict.Add("price", price);
		AnalyticsEvent.Custom(eventName, myDict);
	}

	private void AE_ItemEquipped(int id) {
		string eventName = "item_equipped";
		var myDict = new Dictionary<string, object>();
		myDict.Add("item_id", id);
		AnalyticsEvent.Custom(eventName, myDict);
	}
	////////////////////////////////////////
}
