/*
 * Rebuilds the store's category panels from the current item data. It first destroys every buy
 * button made by the previous call. Then, for each category, it collects the matching items,
 * writes one text entry per item into that category's text box, sizes the text box's parent to fit
 * the rows, and spawns buy buttons into that parent, one row per item. Each button's click
 * listener calls BuyItem with the item's position in items, except house buttons, which call
 * BuyHouse with the position in houses. Every spawned button is recorded in StoreInstButtons so
 * the next call can remove it, which is why the method can be called again safely.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using System.Collections.Generic;

public partial class Master : MonoBehaviour, IStoreListener {

	/// <summary>
	/// Food and material rows get three buttons (buy 1, 5 and 10) and the other categories get one.
	/// Each category repeats the same sequence: reset its text, gather its items, resize the panel,
	/// then build the rows in list order.
	/// </summary>
	public void SetUpStore () {
		// Removes the buttons left over from the last rebuild; without this, each call would add
		// another set of buttons and listeners on top of the old ones.
		for (int i = 0; i < StoreInstButtons.Count; i++) {
			Destroy (StoreInstButtons [i]);
		}
		// Destroy does not remove entries from the list, so clearing it keeps StoreInstButtons
		// holding only buttons that still exist.
		StoreInstButtons.Clear ();
		// Entries are appended with +=, so each text box is emptied first or old entries would
		// repeat.
		foodTextBox.text = "";
		List<Item> foods = FindItemsByType (Item.Type.Food);
		// Crafted foods are left out of the store. After Remove, later elements shift down by one,
		// so i-- makes the loop check the element that moved into slot i instead of skipping it.
		for (int i = 0; i < foods.Count; i++) {
			if (foods [i].crafted == true) {
				foods.Remove (foods [i]);
				i--;
			}
		}
		// The panel height is one row per item plus one extra row. For example, with
		// buttonDistanceConstant 50 and 3 foods, the height is 50 * 4 = 200, and the x component
		// is set to 0.
		foodTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (foods.Count + 1));
		for (int i = 0; i < foods.Count; i++) {
			// Each entry is name, description and price, followed by textSpaces, which separates
			// it from the next entry.
			foodTextBox.text += foods [i].name + foods [i].description + " - $" + foods [i].price.ToString () + textSpaces;
			// The button is parented to the same object whose height was just set, so its position
			// is measured inside that panel.
			GameObject button = Instantiate (buyButtonPrefab, foodTextBox.transform.parent);
			// The width is narrowed to 80 and the prefab's height is kept. Together with the x
			// offsets of -168, -80 and 8, which are 88 apart, the three buttons sit side by side
			// with an 8-unit gap.
			button.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button.GetComponent<RectTransform> ().sizeDelta.y);
			// Instantiate with a parent keeps world placement by default, which can change the
			// local scale, so the scale is reset to one.
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			// The row's y is half the panel height, minus buttonStartDistance, minus buttonDev for
			// each earlier row. For example, with a height of 200, buttonStartDistance 30 and
			// buttonDev 50, rows 0, 1 and 2 land at 70, 20 and -30.
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-168f, (buttonDistanceConstant * (foods.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			GameObject button5 = Instantiate (buyButtonPrefab, foodTextBox.transform.parent);
			button5.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button5.GetComponent<RectTransform> ().sizeDelta.y);
			button5.GetComponent<RectTransform> ().localScale = Vector3.one;
			// Only the 5 and 10 buttons get a new label; the single-buy button keeps the prefab's
			// text.
			button5.GetComponentInChildren<Text> ().text = "Buy 5";
			button5.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-80f, (buttonDistanceConstant * (foods.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			GameObject button10 = Instantiate (buyButtonPrefab, foodTextBox.transform.parent);
			button10.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button10.GetComponent<RectTransform> ().sizeDelta.y);
			button10.GetComponent<RectTransform> ().localScale = Vector3.one;
			button10.GetComponentInChildren<Text> ().text = "Buy 10";
			button10.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (8f, (buttonDistanceConstant * (foods.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			// The index is copied into a local made fresh on each pass. The lambdas capture this
			// copy rather than i, because a for loop's i is one shared variable and would hold its
			// final value by the time a button is clicked.
			int snagged = items.IndexOf (foods [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			button5.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 5, false));
			button10.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 10, false));
			// All three buttons are recorded so the next rebuild destroys them.
			StoreInstButtons.Add (button);
			StoreInstButtons.Add (button5);
			StoreInstButtons.Add (button10);
		}
		// Books use the same three-button layout as food but skip the crafted filter, so every
		// Book item is listed.
		booksTextBox.text = "";
		List<Item> books = FindItemsByType (Item.Type.Book);
		booksTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (books.Count + 1));
		for (int i = 0; i < books.Count; i++) {
			booksTextBox.text += books [i].name + books [i].description + " - $" + books [i].price.ToString () + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, booksTextBox.transform.parent);
			button.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button.GetComponent<RectTransform> ().sizeDelta.y);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-168f, (buttonDistanceConstant * (books.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			GameObject button5 = Instantiate (buyButtonPrefab, booksTextBox.transform.parent);
			button5.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button5.GetComponent<RectTransform> ().sizeDelta.y);
			button5.GetComponent<RectTransform> ().localScale = Vector3.one;
			button5.GetComponentInChildren<Text> ().text = "Buy 5";
			button5.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-80f, (buttonDistanceConstant * (books.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			GameObject button10 = Instantiate (buyButtonPrefab, booksTextBox.transform.parent);
			button10.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button10.GetComponent<RectTransform> ().sizeDelta.y);
			button10.GetComponent<RectTransform> ().localScale = Vector3.one;
			button10.GetComponentInChildren<Text> ().text = "Buy 10";
			button10.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (8f, (buttonDistanceConstant * (books.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (books [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			button5.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 5, false));
			button10.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 10, false));
			StoreInstButtons.Add (button);
			StoreInstButtons.Add (button5);
			StoreInstButtons.Add (button10);
		}

		// Gym entries also show spaceRequired, and each gets a single button at x -128.
		workoutTextBox.text = "";
		List<Item> gym = FindItemsByType (Item.Type.Gym);
		workoutTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (gym.Count + 1));
		for (int i = 0; i < gym.Count; i++) {
			workoutTextBox.text += gym [i].name + gym [i].description + " - $" + gym [i].price.ToString () + " - Req. " + gym [i].spaceRequired.ToString () +" space." + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, workoutTextBox.transform.parent);
			// Single buttons keep the prefab's size; only the three-button rows are narrowed to
			// 80.
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (gym.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (gym [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			StoreInstButtons.Add (button);
		}
		// Multimedia entries follow the single-button layout.
		multiMediaTextBox.text = "";
		List<Item> multimedia = FindItemsByType (Item.Type.MultiMedia);
		multiMediaTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (multimedia.Count + 1));
		for (int i = 0; i < multimedia.Count; i++) {
			multiMediaTextBox.text += multimedia [i].name + multimedia [i].description + " - $" + multimedia [i].price.ToString () + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, multiMediaTextBox.transform.parent);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (multimedia.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (multimedia [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			StoreInstButtons.Add (button);
		}
		// Electronics combines two item types in one panel. Computers come first and televisions
		// are appended after them, so rows follow that order and the panel height counts both.
		electronicsTextBox.text = "";
		List<Item> electronics = FindItemsByType (Item.Type.Computer);
		electronics.AddRange (FindItemsByType (Item.Type.Television));
		electronicsTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (electronics.Count + 1));
		for (int i = 0; i < electronics.Count; i++) {
			// As with gym items, the entry includes the space the item requires.
			electronicsTextBox.text += electronics [i].name + electronics [i].description + " - $" + electronics [i].price.ToString () + " - Req. " + electronics [i].spaceRequired.ToString () +" space." + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, electronicsTextBox.transform.parent);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (electronics.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (electronics [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			StoreInstButtons.Add (button);
		}
		// Services use the single-button layout without a space figure.
		servicesTextBox.text = "";
		List<Item> services = FindItemsByType (Item.Type.Service);
		servicesTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (services.Count + 1));
		for (int i = 0; i < services.Count; i++) {
			servicesTextBox.text += services [i].name + services [i].description + " - $" + services [i].price.ToString () + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, servicesTextBox.transform.parent);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (services.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (services [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			StoreInstButtons.Add (button);
		}
		// Bed entries show required space and get a single button.
		bedsTextBox.text = "";
		List<Item> beds = FindItemsByType (Item.Type.Bed);
		bedsTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (beds.Count + 1));
		for (int i = 0; i < beds.Count; i++) {
			bedsTextBox.text += beds [i].name + beds [i].description + " - $" + beds [i].price.ToString () + " - Req. " + beds [i].spaceRequired.ToString () +" space." + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, bedsTextBox.transform.parent);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (beds.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (beds [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			StoreInstButtons.Add (button);
		}
		// Appliances follow the same single-button layout as beds.
		applianceTextBox.text = "";
		List<Item> appliances = FindItemsByType (Item.Type.Appliance);
		applianceTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (appliances.Count + 1));
		for (int i = 0; i < appliances.Count; i++) {
			applianceTextBox.text += appliances [i].name + appliances [i].description + " - $" + appliances [i].price.ToString () + " - Req. " + appliances [i].spaceRequired.ToString () +" space." + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, applianceTextBox.transform.parent);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (appliances.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (appliances [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			StoreInstButtons.Add (button);
		}
		// Houses are read straight from the houses list rather than gathered through
		// FindItemsByType, and they are not looked up in items.
		housesTextBox.text = "";
		housesTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (houses.Count + 1));
		for (int i = 0; i < houses.Count; i++) {
			housesTextBox.text += houses [i].name + houses [i].description + " - $" + houses [i].price.ToString () + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, housesTextBox.transform.parent);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (houses.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			// The captured value is the row's position in houses, and BuyHouse receives that
			// position. Rows therefore stay in step with the houses list only while its order is
			// unchanged between this rebuild and a click.
			int snagged = i;
			button.GetComponent<Button> ().onClick.AddListener (() => BuyHouse (snagged));
			StoreInstButtons.Add (button);
		}
		// Black-market items get single buy buttons that go through BuyItem like the other
		// catalogue items.
		BMTextBox.text = "";
		List<Item> blackmarket = FindItemsByType (Item.Type.BlackMarket);
		BMTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (blackmarket.Count + 1));
		for (int i = 0; i < blackmarket.Count; i++) {
			BMTextBox.text += blackmarket [i].name + blackmarket [i].description + " - $" + blackmarket [i].price.ToString () + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, BMTextBox.transform.parent);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (blackmarket.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (blackmarket [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			StoreInstButtons.Add (button);
		}
		// Materials get the same three-button rows as food, with quantities 1, 5 and 10.
		matsTextBox.text = "";
		List<Item> mats = FindItemsByType (Item.Type.Material);
		matsTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (mats.Count + 1));
		for (int i = 0; i < mats.Count; i++) {
			matsTextBox.text += mats [i].name + mats [i].description + " - $" + mats [i].price.ToString () + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, matsTextBox.transform.parent);
			button.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button.GetComponent<RectTransform> ().sizeDelta.y);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-168f, (buttonDistanceConstant * (mats.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			GameObject button5 = Instantiate (buyButtonPrefab, matsTextBox.transform.parent);
			button5.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button5.GetComponent<RectTransform> ().sizeDelta.y);
			button5.GetComponent<RectTransform> ().localScale = Vector3.one;
			button5.GetComponentInChildren<Text> ().text = "Buy 5";
			button5.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-80f, (buttonDistanceConstant * (mats.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			GameObject button10 = Instantiate (buyButtonPrefab, matsTextBox.transform.parent);
			button10.GetComponent<RectTransform> ().sizeDelta = new Vector2 (80, button10.GetComponent<RectTransform> ().sizeDelta.y);
			button10.GetComponent<RectTransform> ().localScale = Vector3.one;
			button10.GetComponentInChildren<Text> ().text = "Buy 10";
			button10.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (8f, (buttonDistanceConstant * (mats.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (mats [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			button5.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 5, false));
			button10.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 10, false));
			StoreInstButtons.Add (button);
			StoreInstButtons.Add (button5);
			StoreInstButtons.Add (button10);
		}
		// Tools are the last panel and use the single-button layout; their buttons are recorded
		// like the rest.
		toolsTextBox.text = "";
		List<Item> tools = FindItemsByType (Item.Type.Tool);
		toolsTextBox.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, buttonDistanceConstant * (tools.Count + 1));
		for (int i = 0; i < tools.Count; i++) {
			toolsTextBox.text += tools [i].name + tools [i].description + " - $" + tools [i].price.ToString () + textSpaces;
			GameObject button = Instantiate (buyButtonPrefab, toolsTextBox.transform.parent);
			button.GetComponent<RectTransform> ().localScale = Vector3.one;
			button.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-128f, (buttonDistanceConstant * (tools.Count + 1) / 2f) - buttonStartDistance - buttonDev * i, 0f);
			int snagged = items.IndexOf (tools [i]);
			button.GetComponent<Button> ().onClick.AddListener (() => BuyItem (snagged, 1, false));
			StoreInstButtons.Add (button);
		}
	}
}
