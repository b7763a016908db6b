/*
 * Shop screen where each item is either bought with coins or, once owned, equipped. Item index i
 * ties together the price label, the info label and the saved OwnShopItemArray entry, so these
 * arrays must line up. InteractItem changes the saved data and saves it, then UpdateDisplay
 * rewrites the labels from that data. Equipping also asks the world to refresh its neon sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

[DisallowMultipleComponent]
public class UIShop : MonoBehaviour
{
	#region Technical
	#endregion

	UIController _uiController;
	UIInfo _uiInfo;
	UIViewCoin _uiViewCoin;
	UIAnimator _uiAnimator;

	WorldController _worldController;

	#region Items
	/// <summary>
	/// Parallel arrays indexed by item. The price label's text is also the item's price, parsed
	/// when buying.
	/// </summary>
	[SerializeField] TextMeshProUGUI[] _itemPriceTextArray;
	[SerializeField] TextMeshProUGUI[] _itemInfoTextArray;
	#endregion

	#region Monobehaviour Callbacks
	void Awake ()
	{
		_uiController = FindObjectOfType<UIController> ();
		_uiInfo = FindObjectOfType<UIInfo> ();
		_uiViewCoin = FindObjectOfType<UIViewCoin> ();
		_uiAnimator = GetComponent<UIAnimator> ();
	}

	void Start ()
	{
		_worldController = FindObjectOfType<WorldController> ();
	}
	#endregion

	#region Functions
	public void Display (bool displayUIBackground)
	{
		if (displayUIBackground) {
			_uiAnimator.DisplayBackgroundAnimation ();
		}
		_uiAnimator.DisplayAnimation ();
		_uiController.PushUI (UIController.UIType.Shop);
		UnityAnalyticsController.Instance.TriggerEvent ("UIShop");

		UpdateDisplay ();
	}

	public void Hide (bool hideUIBackground)
	{
		if (hideUIBackground) {
			_uiAnimator.HideBackgroundAnimation ();
		} else {
			_uiController.SetUIBackgroundToPreviousUI ();
		}
		_uiAnimator.HideAnimation ();
		_uiController.PopUI ();
	}

	public void InteractItem (int index)
	{
		// Tapping the already equipped item does nothing, and tapping any other owned item equips
		// it.
		if (SaveGameController.Instance.SaveGameData.OwnShopItemArray [index]) {
			if (index == SaveGameController.Instance.SaveGameData.CurrentEquippedShopItem) {
				return;
			}

			SaveGameController.Instance.SaveGameData.CurrentEquippedShopItem = index;
			SaveGameController.Instance.SaveGame ();

			UpdateDisplay ();

			_worldController.UpdateNeonSprites ();
		} else {
			// The price comes from the label text, so it must hold a plain integer for int.Parse.
			// Example: 120 coins and a price of 100 leave 20.
			int price = int.Parse (_itemPriceTextArray [index].text);

			if (SaveGameController.Instance.SaveGameData.Coin >= price) {
				SaveGameController.Instance.SaveGameData.OwnShopItemArray [index] = true;
				SaveGameController.Instance.SaveGameData.Coin -= price;
				// A duration of zero makes the coin counter jump straight to the new total.
				_uiViewCoin.UpdateCoinText (0.0f);
				SaveGameController.Instance.SaveGame ();

				UpdateDisplay ();
			} else {
				_uiInfo.FailedCoinPurchase ();
			}
		}
	}

	void UpdateDisplay ()
	{
		for (int i = 0; i < _itemPriceTextArray.Length; i++) {
			if (SaveGameController.Instance.SaveGameData.OwnShopItemArray [i]) {
				// Owned items hide the price label's parent, so no price shows for them.
				_itemPriceTextArray [i].transform.parent.gameObject.SetActive (false);

				if (i == SaveGameController.Instance.SaveGameData.CurrentEquippedShopItem) {
					_itemInfoTextArray [i].text = "EQUIPPED";
				} else {
					_itemInfoTextArray [i].text = "TAP TO EQUIP";
				}
			} else {
				_itemPriceTextArray [i].transform.parent.gameObject.SetActive (true);
				_itemInfoTextArray [i].text = "TAP TO PURCHASE";
			}
		}
	}
	#endregion
}
