using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public partial class Master : MonoBehaviour, IStoreListener
{
public void SetUpBusiness () //updates business tab
{
	//remove buttons
	for (int i = 0; i < BusinessInstButtons.Count; i++) {
		Destroy (BusinessInstButtons[i]);
	}
	BusinessInstButtons.Clear ();

	//check if the master has a business
	if (myBusiness.customerCapacity == 0) {
		// Only the first button is checked, on the assumption that all locked buttons share one
		// interactable state and are toggled together.
		if (lockedBisButtons[0].interactable) {
			foreach (Button b in lockedBisButtons) {
				b.interactable = false;
			}
		}
	} else {
		if (!lockedBisButtons[0].interactable) {
			foreach (Button b in lockedBisButtons) {
				b.interactable = true;
			}
		}
	}

	UpdateBusinessText ();

	busBuyTextBox.text = string.Empty; //begin updating the text boxes

	//stock length to fit buttons
	busBuyTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 10f);
	if (myBusiness.customerCapacity == 0) {//if the business isn't started
		busBuyTextBox.text = busBuyTextBox.text + "Start Business - $1500" + textSpaces; //message
		GameObject buttontwo = Instantiate (craftButtonPrefab, busBuyTextBox.transform.parent);
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponentInChildren<Text>().text = "Start";
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, -buttonStartDistance - (buttonDev * 0), 0);
		buttontwo.GetComponent<Button>().onClick.AddListener (() => StartBusiness ());
		BusinessInstButtons.Add (buttontwo);
	} else { //if the business exists
		// Upgrade price grows with the current capacity: 100 * (floor(cap^1.5 / 2) + 1). For
		// example, a capacity of 10 gives 10^1.5 ≈ 31.6, then /2 ≈ 15.8, truncated to 15, so the
		// price is $1600. A capacity of 0 or 1 costs $100.
		busBuyTextBox.text = busBuyTextBox.text + "Upgrade Stock Capacity - $" + (100*((int)(Mathf.Pow(myBusiness.stockCapacity, 1.5f)/2) + 1)).ToString()  + textSpaces 
			+ "Upgrade Customer Capacity - $" + (100*((int)(Mathf.Pow(myBusiness.customerCapacity, 1.5f)/2) + 1)).ToString(); //message

		//create button
		GameObject buttontwo = Instantiate (craftButtonPrefab, busBuyTextBox.transform.parent); 
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponentInChildren<Text>().text = "Upgrade";
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, -buttonStartDistance - (buttonDev * 0), 0);
		GameObject buttonthree = Instantiate (craftButtonPrefab, busBuyTextBox.transform.parent);
		buttonthree.GetComponent<RectTransform>().localScale = Vector3.one;
		buttonthree.GetComponentInChildren<Text>().text = "Upgrade";
		buttonthree.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, -buttonStartDistance - (buttonDev * 1), 0);
		buttontwo.GetComponent<Button>().onClick.AddListener (() => UpgradeBusiness (0));
		buttonthree.GetComponent<Button>().onClick.AddListener (() => UpgradeBusiness (1));
		BusinessInstButtons.Add (buttontwo);
		BusinessInstButtons.Add (buttonthree);
	}

	stockTextBox.text = string.Empty; //continue textbox updates

	//stock current inv

	//find inv items
	List<Item> stockItems = FindInventoryItemsByType (Item.Type.CraftedItem); //find items made locally
	List<Item> craftedFood = GetCraftedFood (); //find food made locally
	if (craftedFood.Count > 0) {
		for (int y = 0; y < craftedFood.Count; y++) { //make the item list
			stockItems.Add (craftedFood[y]);
		}
	}

	//begin setup
	stockTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, buttonDistanceConstant * (stockItems.Count + 1)); //base window on stock line count

	for (int y = 0; y < stockItems.Count; y++) { //operate on list
		// The price is scaled by currentLifeMultiplier/10. A multiplier of 2 adds 20% (a $50 item
		// shows $60) and a negative multiplier lowers the price. The cast to float happens after
		// the division, so if the multiplier is an integer type, the division truncates first
		// (2/10 becomes 0).
		float price = stockItems[y].price + (stockItems[y].price * (float)(currentLifeMultiplier/10)); //test for profit based on good or bad inflation
		stockTextBox.text = stockTextBox.text + stockItems[y].name + " x " + stockItems[y].amount.ToString () + " - Selling Price : $" + price.ToString() + textSpaces; //add to text
		GameObject buttontwo = Instantiate (craftButtonPrefab, stockTextBox.transform.parent); //create buttons
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponentInChildren<Text>().text = "Stock";
		// Rows are laid out from the top of a panel whose height is buttonDistanceConstant *
		// (count + 1). Half that height is added so the first button sits near the panel's top
		// edge, and each row steps down by buttonDev.
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, (buttonDistanceConstant * (stockItems.Count + 1)) / 2 - buttonStartDistance - (buttonDev * y), 0);
		// The index is captured per iteration so each listener keeps its own value instead of the
		// loop variable's final value. It is an inventory index looked up by name at build time,
		// so it goes stale if the inventory changes before the click without a rebuild.
		int snagged = FindInvIndexByName (stockItems[y].name); //I used a variable to prevent an error where it was using the variable before it existed

		//add listener
		buttontwo.GetComponent<Button>().onClick.AddListener (() => StockItem (snagged, true, 1, false, string.Empty));
		BusinessInstButtons.Add (buttontwo); //add button to list (for later destruction)
	}

	appTextBox.text = string.Empty; //update textboxes
	appTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, buttonDistanceConstant * (currentAppList.Count + 1)); //fit to employee list
	for (int i = 0; i < currentAppList.Count; i++) {
		appTextBox.text = appTextBox.text + currentAppList[i].name + " - Cha: " + currentAppList[i].charisma.ToString () + ", Exp: " + currentAppList[i].jobExp.ToString () + ", Cost: " + currentAppList[i].salary.ToString () + textSpaces;
		//create buttons
		GameObject buttontwo = Instantiate (craftButtonPrefab, appTextBox.transform.parent);
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponentInChildren<Text>().text = "Hire";
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, (buttonDistanceConstant * (currentAppList.Count + 1)) / 2 - buttonStartDistance - (buttonDev * i), 0);
		GameObject buttonthree = Instantiate (craftButtonPrefab, appTextBox.transform.parent);
		buttonthree.GetComponent<RectTransform>().localScale = Vector3.one;
		buttonthree.GetComponentInChildren<Text>().text = "Reject";
		buttonthree.GetComponent<RectTransform>().anchoredPosition = new Vector3(40f, (buttonDistanceConstant * (currentAppList.Count + 1)) / 2 - buttonStartDistance - (buttonDev * i), 0);
		// IndexOf returns i here, unless the same applicant object appears twice, in which case
		// both rows map to the first occurrence. The value is fixed at build time, so every action
		// must rebuild the tab or the remaining buttons will point at shifted slots.
		int snagged = currentAppList.IndexOf (currentAppList[i]);

		buttontwo.GetComponent<Button>().onClick.AddListener (() => HireEmployee (snagged));
		BusinessInstButtons.Add (buttontwo);
		buttonthree.GetComponent<Button>().onClick.AddListener (() => RejectApp (snagged));
		BusinessInstButtons.Add (buttonthree);
	}

	empTextBox.text = string.Empty; //empoyee list
	List<Employee> employees = myBusiness.employees;
	//textbox related
	empTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, buttonDistanceConstant * (employees.Count + 1)); //list updating 
	for (int i = 0; i < employees.Count; i++) {
		empTextBox.text = empTextBox.text + employees[i].name + " - Cha: " + employees[i].charisma.ToString () + ", Exp: " + employees[i].jobExp.ToString () +  ", Severance: " + (employees[i].salary / 2).ToString () + textSpaces;
		//buttons
		GameObject buttontwo = Instantiate (craftButtonPrefab, empTextBox.transform.parent);
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponentInChildren<Text>().text = "Fire";
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, (buttonDistanceConstant * (employees.Count + 1)) / 2 - buttonStartDistance - (buttonDev * i), 0);
		// The index is frozen when the buttons are built. FireEmployee removes from the list and
		// then calls SetUpBusiness, which keeps the remaining buttons in step with the shifted
		// list.
		int snagged = myBusiness.employees.IndexOf (employees[i]);
		//listeners
		buttontwo.GetComponent<Button>().onClick.AddListener (() => FireEmployee (snagged));
		BusinessInstButtons.Add (buttontwo);
	}

	adTextBox.text = string.Empty; //ad tab
	List<Item> ads = FindItemsByType (Item.Type.Advertisement);
	adTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, buttonDistanceConstant * (ads.Count + 1)); //ensuring ad tab fits it all
	for (int i = 0; i < ads.Count; i++) {
		adTextBox.text = adTextBox.text + ads[i].name + " - $" + ads[i].price.ToString () + textSpaces;
		GameObject buttontwo = Instantiate (buyButtonPrefab, adTextBox.transform.parent);
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, (buttonDistanceConstant * (ads.Count + 1)) / 2 - buttonStartDistance - (buttonDev * i), 0);
		// BuyAd indexes the full items list, not ads, so the index is taken from items.
		int snagged = items.IndexOf (ads[i]);
		buttontwo.GetComponent<Button>().onClick.AddListener (() => BuyAd (snagged));
		BusinessInstButtons.Add (buttontwo);
	}

	currentStockTextBox.text = string.Empty; //current stock menu
	currentStockTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, buttonDistanceConstant * (myBusiness.stock.Count + 1)); //ensure it fits the content
	//stock only
	for (int i = 0; i < myBusiness.stock.Count; i++) { //generate buttons and add text
		float price = FindItemByName (myBusiness.stock [i].name).price + (FindItemByName (myBusiness.stock [i].name).price * (float)(currentLifeMultiplier / 10)); //profit or profit based on inflation
		currentStockTextBox.text = currentStockTextBox.text + myBusiness.stock[i].name + " x " + myBusiness.stock[i].amount.ToString () + " - Selling Price : $" + price.ToString () + textSpaces;
		GameObject buttontwo = Instantiate (craftButtonPrefab, currentStockTextBox.transform.parent);
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponentInChildren<Text>().text = "Remove";
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, (buttonDistanceConstant * (myBusiness.stock.Count + 1)) / 2 - buttonStartDistance - (buttonDev * i), 0);
		// Stock indices go stale after a removal. RemoveStock rebuilds the tab when not working so
		// the buttons are recreated with current positions.
		int snagged = i;
		buttontwo.GetComponent<Button>().onClick.AddListener (() => RemoveStock (snagged, false));
		BusinessInstButtons.Add (buttontwo);
	}

	factoryTextBox.text = string.Empty; //factory menu
	if (myBusiness.factorySize == 0) { //if there is not a factory height
		factoryTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 10f); //define buffer
		factoryTextBox.text = factoryTextBox.text + "Open Factory - $25000" + textSpaces; //inform player
		GameObject buttontwo = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent);
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponentInChildren<Text>().text = "Start";
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, -buttonStartDistance - (buttonDev * 0), 0);
		buttontwo.GetComponent<Button>().onClick.AddListener (() => StartFactory ()); //make button to start
		BusinessInstButtons.Add (buttontwo);
	} else {
		string toggled = string.Empty;
		if (myBusiness.factoryOn) { //See if the factory is running
			toggled = "On";
		} else {
			toggled = "Off";
		}
		// The expanded factory panel has a fixed height of 6.3 rows. The help, upgrade, toggle and
		// production buttons are placed at multiples of buttonDev inside it.
		factoryTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, buttonDistanceConstant * 6.3f); //set buffer size
		// Each factory upgrade costs 750 times the current level: 1500 * level / 2, with integer
		// division. Level 3 costs $2250.
		factoryTextBox.text = factoryTextBox.text + textSpaces + "Upgrade Factory (" + myBusiness.factorySize.ToString() + ") - $" + ((1500 * myBusiness.factorySize) / 2).ToString () + textSpaces
			+ "Upgrade Factory Efficiency (" + myBusiness.factoryEfficiency.ToString() + ") - $" + ((1500 * myBusiness.factoryEfficiency) / 2).ToString () + textSpaces 
			+ "Toggle Factory Status (Currently " + toggled + ")" + textSpaces
			+ "Change Production (" + trades[myBusiness.factoryTradeID].name + ")"; //inform user

		GameObject buttontwo = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent); //buttons
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		if (myBusiness.factoryOn) {
			buttontwo.GetComponentInChildren<Text>().text = "Off";
		} else {
			buttontwo.GetComponentInChildren<Text>().text = "On";
		}
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, ((buttonDistanceConstant * 6.3f) / 2) - buttonStartDistance - (buttonDev * 3), 0);
		buttontwo.GetComponent<Button>().onClick.AddListener (() => ToggleFactory ()); //listeners
		BusinessInstButtons.Add (buttontwo);

		//production buttons
		if (permBusinessButts.Count == 0) {
			GameObject buttonthree = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent);
			buttonthree.GetComponent<RectTransform>().localScale = Vector3.one;
			buttonthree.GetComponentInChildren<Text>().text = "Factory Help";
			buttonthree.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, ((buttonDistanceConstant * 6.3f) / 2) - buttonStartDistance - (buttonDev * 0), 0);
			GameObject buttonfour = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent);
			buttonfour.GetComponent<RectTransform>().localScale = Vector3.one;
			buttonfour.GetComponentInChildren<Text>().text = "Carpentry";
			buttonfour.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, ((buttonDistanceConstant * 6.3f) / 2) - buttonStartDistance - (buttonDev * 4), 0);
			GameObject buttonfive = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent);
			buttonfive.GetComponent<RectTransform>().localScale = Vector3.one;
			buttonfive.GetComponentInChildren<Text>().text = "Metalworking";
			buttonfive.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, ((buttonDistanceConstant * 6.3f) / 2) - buttonStartDistance - (buttonDev * 4.5f), 0);
			GameObject buttonsix = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent);
			buttonsix.GetComponent<RectTransform>().localScale = Vector3.one;
			buttonsix.GetComponentInChildren<Text>().text = "Cooking";
			buttonsix.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, ((buttonDistanceConstant * 6.3f) / 2) - buttonStartDistance - (buttonDev * 5), 0);
			GameObject buttonseven = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent);
			buttonseven.GetComponent<RectTransform>().localScale = Vector3.one;
			buttonseven.GetComponentInChildren<Text>().text = "Textiles";
			buttonseven.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, ((buttonDistanceConstant * 6.3f) / 2) - buttonStartDistance - (buttonDev * 5.5f), 0);
			GameObject buttoneight = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent);
			buttoneight.GetComponent<RectTransform>().localScale = Vector3.one;
			buttoneight.GetComponentInChildren<Text>().text = "Upgrade";
			buttoneight.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, ((buttonDistanceConstant * 6.3f) / 2) - buttonStartDistance - (buttonDev * 1), 0);
			GameObject buttonnine = Instantiate (craftButtonPrefab, factoryTextBox.transform.parent);
			buttonnine.GetComponent<RectTransform>().localScale = Vector3.one;
			buttonnine.GetComponentInChildren<Text>().text = "Upgrade";
			buttonnine.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, ((buttonDistanceConstant * 6.3f) / 2) - buttonStartDistance - (buttonDev * 2), 0);

			//listeners
			buttonfour.GetComponent<Button>().onClick.AddListener (() => ChangeFactoryProduce (0));
			buttonfive.GetComponent<Button>().onClick.AddListener (() => ChangeFactoryProduce (1));
			buttonsix.GetComponent<Button>().onClick.AddListener (() => ChangeFactoryProduce (2));
			buttonseven.GetComponent<Button>().onClick.AddListener (() => ChangeFactoryProduce (3));
			buttonthree.GetComponent<Button>().onClick.AddListener (() => ShowFactoryHelp ());
			buttoneight.GetComponent<Button>().onClick.AddListener (() => UpgradeFactory ());
			buttonnine.GetComponent<Button>().onClick.AddListener (() => UpgradeFactoryEff ());
			//permantent buttons
			permBusinessButts.Add (buttonfour);
			permBusinessButts.Add (buttonfive);
			permBusinessButts.Add (buttonsix);
			permBusinessButts.Add (buttonseven);
			permBusinessButts.Add (buttonthree);
			permBusinessButts.Add (buttoneight);
			permBusinessButts.Add (buttonnine);
		} else {
			//button guards for when max stats are hit
			if (myBusiness.factorySize > 199) {
				// Count - 2 is buttoneight (size upgrade) and Count - 1 is buttonnine (efficiency
				// upgrade), matching the Add order above.
				permBusinessButts [permBusinessButts.Count - 2].GetComponent<Button>().interactable = false;
			}
			if (myBusiness.factoryEfficiency > 199) {
				permBusinessButts [permBusinessButts.Count - 1].GetComponent<Button>().interactable = false;
			}
		}
	}
	checkInfoBTextBox.text = "Stock Capacity: " + myBusiness.stockCapacity.ToString () + 
		"\nCurrently Stocked: " + GetCurrentStockAmount ().ToString () +
		"\nCustomer Capacity: " + myBusiness.customerCapacity.ToString () + 
		"\nAverage Customers per Day: " + AverageCustomers().ToString ("n2") +
		"\nEmployees: " + myBusiness.employees.Count.ToString () +
		"\nEmployee Effectiveness: " + AverageEmployeeEffectiveness().ToString ("n2") +
		"\nSales: " + myBusiness.sales.ToString ("c2") + //the C puts a dollar sign and turns it a currency, and the 2 turns into x.xx
		"\nAverage Sales per Day: " + AverageSales().ToString ("c2") + 
		"\nAd Money Spent: " + myBusiness.adMoneySpent.ToString ("c2") +
		"\nFactory Cost (/min): " + (1 * ((float)myBusiness.factorySize / myBusiness.factoryEfficiency)).ToString ("n2") + "\n";
	UpdateCashText ();
}
//factory help window
private void ShowFactoryHelp ()
{
	// This only opens the panel. Closing it is left to the panel itself.
	factoryHelpPanel.SetActive (true); //is deactivated by the pannel itself
}

//cooking check
private List<Item> GetCraftedFood ()
{
	List<Item> returns = new List<Item> ();
	for (int i = 0; i < inventory.Count; i++) { //go through inventory
		if (inventory [i].type == Item.Type.Food && inventory [i].crafted) { //finding crafted food
			returns.Add (inventory[i]); //putting crafted food in list
		}
	}
	return returns; //return the list
}

//item text updation
public void SetUpInventory () //same as business tab, inv setup for item modification and selling
{
	//buttons deletion
	for (int i = 0; i < InventoryInstButtons.Count; i++) {
		Destroy (InventoryInstButtons[i]);
	}
	InventoryInstButtons.Clear ();
	invTextBox.text = string.Empty; //updating textbox
	invTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, buttonDistanceConstant * (inventory.Count + 1));
	for (int i = 0; i < inventory.Count; i++) {
		invTextBox.text = invTextBox.text + inventory[i].name + " x " + inventory[i].amount.ToString () + textSpaces;
		//create buttons for remove and scrap
		GameObject buttontwo = Instantiate (craftButtonPrefab, invTextBox.transform.parent);
		buttontwo.GetComponent<RectTransform>().localScale = Vector3.one;
		buttontwo.GetComponentInChildren<Text>().text = "Throw Away";
		buttontwo.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128f, (buttonDistanceConstant * (inventory.Count + 1)) / 2 - buttonStartDistance - (buttonDev * i), 0);

		GameObject buttonthree = Instantiate (craftButtonPrefab, invTextBox.transform.parent);
		buttonthree.GetComponent<RectTransform>().localScale = Vector3.one;
		buttonthree.GetComponentInChildren<Text>().text = "Scrap for Cash";
		buttonthree.GetComponent<RectTransform>().anchoredPosition = new Vector3(40, (buttonDistanceConstant * (inventory.Count + 1)) / 2 - buttonStartDistance - (buttonDev * i), 0);
		int snagged = i;
		buttontwo.GetComponent<Button>().onClick.AddListener (() => RemoveItem (snagged));
		buttonthree.GetComponent<Button>().onClick.AddListener (() => ScrapItem (snagged));
		InventoryInstButtons.Add (buttontwo);
		InventoryInstButtons.Add (buttonthree);
	}
}

//scrap the item
private void ScrapItem (int index)
{
	// The floor is worth nothing when scrapped, but RemoveItem is still called, and RemoveItem is
	// what refuses to remove it.
	if (inventory [index].name != "Floor") {//if it is not the floor
		// Scrapping pays 1/20 of the item price. A $200 item gives $10. Each scrap removes only
		// one unit.
		CashAdder (inventory [index].price/20d); //small payment for that recycling
	}
	RemoveItem (index); //removed
}

//toggle factory
private void ToggleFactory ()
{
	//swtich it and update button text
	myBusiness.factoryOn = !myBusiness.factoryOn;
	SetUpBusiness ();
}

//removing items from inventory in menu
private void RemoveItem (int i)
{
	if (inventory [i].type != Item.Type.Service) { //if it is not a service
		if (inventory [i].name != "Floor") { //if the player is not trying to throw away the floor for some reason
			// Multimedia leaves the TV or computer list with the item.
			if (inventory [i].type == Item.Type.MultiMedia) {
				houseDDs [3].options.RemoveAll (o => o.text == inventory [i].name);
				houseDDs [4].options.RemoveAll (o => o.text == inventory [i].name);
				houseDDs [3].value = 0;
				houseDDs [4].value = 0;
			}
			// A stack loses one unit per click, and the entry is deleted when the last unit goes.
			if (inventory [i].amount <= 1) { //just remove if one, or decrement
				inventory.RemoveAt (i);
			} else {
				inventory [i].amount--;
			}
			// After any removal a default Item is added if no Bed is left, so the inventory always
			// contains a bed.
			if (FindInvIndexByType (Item.Type.Bed) == -1) { //adddss a replacement for the base bed, which defines a home with zero inhabitants
				inventory.Add (new Item ());
			}
		} else {
			Message ("You can't throw that away."); //warn user
		}
	} else {
		// The service's effect is removed before the entry is taken out, while inventory[i] still
		// refers to it.
		RemoveService (inventory [i].service); //if it is a service, remove the service aspect
		if (inventory [i].amount <= 1) { //if it is too be used, subtract from number
			inventory.RemoveAt (i);
		} else {
			inventory [i].amount--;
		}
	}
	// The list indices have shifted, so the buttons must be rebuilt before another click uses an
	// old index.
	SetUpInventory (); //refresh
	CalculateTotalSpace (); //check for new total units
	UpdateHouseButtons (); //refresh
}

//average customers in a business's text box
private float AverageCustomers ()
{
	float average = 0;
	int total = 0;
	foreach (int i in dailyCustomerCount) { //find customers every day and add them for average purpose
		total += i;
	}
	// An empty history gives a sum of 0 and returns 0, which avoids dividing by a zero count. If
	// the negative and positive entries cancel out, the result is also 0.
	if (total > 0) {
		average = (float)total / dailyCustomerCount.Count; //average them, customers per day
	}
	return average;
}

//average sales in a business's text box
private float AverageSales ()
{
	float average = 0;
	int total = 0;
	foreach (int i in dailyBusinessSalesCount) { //same method as customers
		total += i;
	}
	if (total > 0) {
		// The sales entries are summed as ints, so the average only has whole-dollar precision per
		// day.
		average = (float)total / dailyBusinessSalesCount.Count;
	}
	return average;
}

//stock removal
private void RemoveStock (int i, bool bought)
{
	// A manual removal returns one unit to the player's inventory. A sale to a customer just uses
	// it up.
	if (!bought) { //if it was not bought for a customer
		if (HasItem (myBusiness.stock[i].name)) {
			inventory [FindInvIndexByName (myBusiness.stock[i].name)].amount++;
		} else {
			// An entry missing from the inventory is recreated from the item catalog and then set
			// to an amount of 1. If FindItemByName returns a shared catalog object, this write
			// also changes the catalog entry.
			inventory.Add (FindItemByName (myBusiness.stock[i].name)); //add items to player inv
			inventory [FindInvIndexByName (myBusiness.stock[i].name)].amount = 1;
		}
	}
	if (myBusiness.stock[i].amount == 1) {
		myBusiness.stock.RemoveAt (i);
	} else {
		myBusiness.stock[i].amount--;
	}
	// The tab is rebuilt only when not working. Customer sales happen while working and would
	// otherwise rebuild the UI on every unit sold.
	if (!working) { //if it isn't being called from the backend (a customer buying something instead of the pllayer)
		SetUpBusiness (); //refresh tabh
	}
}

//cash subtraction
private void SubtractCash (double amt)
{
	audio.PlayClip (2, 1f); //sound effect
	cash -= amt; //obviously this bit is the money takeout
	// cashConfirm is reduced only while it is positive, and nothing here clamps it. A purchase
	// larger than it can push it below zero.
	if (cashConfirm > 0) {
		cashConfirm -= amt;
	}
	UpdateCashText (); //refreash
}

//aad puschssing
private void BuyAd (int index)
{
	// The price check happens before the deduction, so cash never goes negative through this path.
	if (cash >= items[index].price) { //if you are rich, buy the ad
		SubtractCash (items[index].price); //take money out
		myBusiness.fame += items[index].itemStrength; //add fame
		myBusiness.adMoneySpent += items[index].price; //track ad spending
	} else {
		Message ("You don't have enough money."); //no opulence
	}
	SetUpBusiness (); //refresh
}

//fire employees
private void FireEmployee (int index)
{
	// Severance is half the salary. If salary is an integer type, the halving uses integer
	// division, so a salary of 101 gives 50. The same amount is shown in the employee list.
	if (cash >= myBusiness.employees [index].salary / 2) { //if they have the cash
		SubtractCash (myBusiness.employees [index].salary / 2); //pay the cash
		Message ("You fire " + myBusiness.employees [index].name + "."); //inform user
		// The name is read for the message before RemoveAt, because the index points at a
		// different employee, or is out of range, afterwards.
		myBusiness.employees.RemoveAt (index);
	} else {
		Message ("You don't have enough money."); //try again
	}
	SetUpBusiness (); //refresh tab
}
}
