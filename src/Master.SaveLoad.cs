/*
 * Saves the Master game state to Unity PlayerPrefs and restores it. SaveGame writes each scalar
 * under its own key and stores doubles as round-trip strings. It stores each list as numbered keys
 * plus a count key, and calls Save at the end. LoadGame reads the keys back in a fixed order,
 * appending to lists and restoring some objects through SetJob, BuyItem, StockItem and ApplySale.
 * It takes stock price histories and share data from JSON files in persistentDataPath, but only
 * when the text holds no "NaN"; otherwise it builds flat histories from each stock's current
 * price. It finishes by starting the clock and autosave coroutines if they are not already
 * running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;

public partial class Master : MonoBehaviour, IStoreListener {

	//Save/Load/Clear Methods
	public void SaveGame(bool fromButton) {
		// When the flag is missing or 0, 1 or 2, the save first wipes every PlayerPrefs key,
		// including ones this method never writes, such as CDFinal. It then sets the flag to 3, so
		// later saves skip the wipe; any other stored value also skips it.
		if (PlayerPrefs.GetInt ("DELETE_ALL_TRIGGERED", 0) == 0 || PlayerPrefs.GetInt ("DELETE_ALL_TRIGGERED", 0) == 1 || PlayerPrefs.GetInt ("DELETE_ALL_TRIGGERED", 0) == 2) {
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.SetInt ("DELETE_ALL_TRIGGERED", 3);
		}

		PlayerPrefs.SetInt ("CDTimeLeft", timeLeftOnCD);

		// SFXToggle is 1 when sound is silenced. LoadGame calls ToggleSFX once when it reads 1.
		PlayerPrefs.SetInt ("SFXToggle", audio.silence ? 1 : 0);
		// Music is stored the other way round: 1 means the music object is inactive. On load a 1
		// leads to one ToggleMusic call.
		PlayerPrefs.SetInt ("MusicToggle", music.activeSelf ? 0 : 1);

		PlayerPrefs.SetInt ("DDToggle", directDeposit ? 1 : 0);

		PlayerPrefs.SetInt ("SHORT_UPDATE_INSTALLED", 1);

		PlayerPrefs.SetInt ("hours", hours);
		PlayerPrefs.SetInt ("mins", mins);
		PlayerPrefs.SetInt ("day", day);
		// The "r" round-trip format lets Double.Parse in LoadGame rebuild the exact double. A
		// float key would lose precision.
		PlayerPrefs.SetString ("cash", cash.ToString("r"));

		PlayerPrefs.SetString ("bank", bankBalance.ToString ("r"));

		// The job is saved only when its name is found in jobs; otherwise currentJobID is
		// written as -1 and LoadGame creates a fresh Job.
		if (FindJobByName (currentJob.name) != -1) {
			// FindJobByName runs a second time here to get the same index the condition tested.
			PlayerPrefs.SetInt ("currentJobID", FindJobByName (currentJob.name));
			PlayerPrefs.SetFloat ("currentJobSalary", currentJob.salary);
			PlayerPrefs.SetInt ("currentJobExp", currentJob.experience);
		} else {
			PlayerPrefs.SetInt ("currentJobID", -1);
		}

		// A major with an initialFee of 0 is treated as no major, so currentMajorID is
		// deleted and LoadGame leaves currentMajor untouched.
		if (currentMajor.initialFee > 0) {
			// currentMajorHours is stored apart from the major's entry in the majorHrs keys.
			// LoadGame writes it back after the per-major loop, so this value wins.
			PlayerPrefs.SetInt ("currentMajorID", FindMajorByName (currentMajor.name));
			PlayerPrefs.SetInt ("currentMajorHours", currentMajor.creditHours);
		} else {
			PlayerPrefs.DeleteKey ("currentMajorID");
		}

		// Homeless writes no house index, and a currentHouseID left by an earlier save is
		// deleted, so it is not restored on load.
		if (currentHouse.name != "Homeless") {
			// The house is saved by its position in houses. LoadGame uses that position directly
			// as an index into houses.
			PlayerPrefs.SetInt ("currentHouseID", houses.IndexOf(currentHouse));
		} else {
			PlayerPrefs.DeleteKey ("currentHouseID");
		}

		// Stats, trades and skills are saved by fixed position, so each of these lists must keep
		// the order that LoadGame reads back.
		PlayerPrefs.SetInt ("hp", stats [0].currentValue);
		PlayerPrefs.SetInt ("energy", stats [1].currentValue);
		PlayerPrefs.SetInt ("hunger", stats [2].currentValue);
		PlayerPrefs.SetInt ("mood", stats [3].currentValue);
		PlayerPrefs.SetInt ("carpentry", trades[0].value);
		PlayerPrefs.SetInt ("metalworking", trades[1].value);
		PlayerPrefs.SetInt ("cooking", trades[2].value);
		PlayerPrefs.SetInt ("textiles", trades[3].value);
		PlayerPrefs.SetInt ("jewelry", trades[4].value);
		PlayerPrefs.SetInt ("art", trades[5].value);

		PlayerPrefs.SetInt ("int", skills [0].value);
		PlayerPrefs.SetInt ("str", skills [1].value);
		PlayerPrefs.SetInt ("cha", skills [2].value);
		PlayerPrefs.SetInt ("wis", skills [3].value);
		PlayerPrefs.SetInt ("dex", skills [4].value);
		PlayerPrefs.SetInt ("con", skills [5].value);

		for (int i = 0; i < inventory.Count; i++) {
			// Floor entries are saved with no amount, so whatever their "inv i" key held before
			// is not bought back. "inv count" still counts them, and LoadGame reads every slot up
			// to that count.
			if (inventory [i].name != "Floor") {
				PlayerPrefs.SetInt ("inv " + i, items.IndexOf (inventory [i]));
				PlayerPrefs.SetInt ("invamt " + i, inventory [i].amount);
			} else {
				PlayerPrefs.SetInt ("invamt " + i, 0);
			}
		}

		for (int i = 0; i < degrees.Count; i++) {
			PlayerPrefs.SetString ("degree " + i, degrees [i]);
		}

		PlayerPrefs.SetInt ("degree count", degrees.Count);

		// "inv count" is written even when only the Floor is left, so what was eaten or thrown
		// away since the last save does not come back on load.
		PlayerPrefs.SetInt ("inv count", inventory.Count);
		PlayerPrefs.SetInt ("business cusc", myBusiness.customerCapacity);
		PlayerPrefs.SetInt ("business stockc", myBusiness.stockCapacity);
		PlayerPrefs.SetInt ("business fame", myBusiness.fame);
		PlayerPrefs.SetString ("business sales", myBusiness.sales.ToString("r"));
		PlayerPrefs.SetString ("business admoney", myBusiness.adMoneySpent.ToString("r"));

		PlayerPrefs.SetInt ("factory size", myBusiness.factorySize);
		PlayerPrefs.SetInt ("factory tradeid", myBusiness.factoryTradeID);
		PlayerPrefs.SetInt ("factory eff", myBusiness.factoryEfficiency);
		PlayerPrefs.SetInt ("factory on", myBusiness.factoryOn ? 1 : 0);

		PlayerPrefs.SetInt ("stock count", myBusiness.stock.Count);
		PlayerPrefs.SetInt ("employee count", myBusiness.employees.Count);

		for (int i = 0; i < myBusiness.stock.Count; i++) {
			// The stock item is looked up by name in items, and its index in items is what gets
			// saved. LoadGame passes that index to StockItem.
			PlayerPrefs.SetInt ("stock " + i, items.IndexOf (FindItemByName (myBusiness.stock [i].name)));
			PlayerPrefs.SetInt ("stockamt " + i, myBusiness.stock [i].amount);
		}
		for (int i = 0; i < myBusiness.employees.Count; i++) {
			PlayerPrefs.SetInt ("empCha " + i, myBusiness.employees[i].charisma);
			PlayerPrefs.SetInt ("empExp " + i, myBusiness.employees[i].jobExp);
			PlayerPrefs.SetInt ("empSal " + i, myBusiness.employees[i].salary);
			PlayerPrefs.SetString ("empName " + i, myBusiness.employees[i].name);
		}
		// WriteJsonStock and WriteJsonShare are called here. LoadGame restores price histories and
		// share holdings from StockInfo.json and ShareInfo.json, and only each stock's scalar
		// fields go into PlayerPrefs below.
		WriteJsonStock ();
		WriteJsonShare ();
		for (int i = 0; i < stockHolder.Count; i++) {
			PlayerPrefs.SetInt ("stckIndex " + i, stockHolder [i].index);
			PlayerPrefs.SetString ("stckName " + i, stockHolder [i].name);
			PlayerPrefs.SetString ("stckCP " + i, stockHolder [i].currentPrice.ToString("r"));
			PlayerPrefs.SetString ("stckOP " + i, stockHolder [i].open.ToString("r"));
			PlayerPrefs.SetString ("stckCL " + i, stockHolder [i].close.ToString("r"));
			PlayerPrefs.SetString ("stckVola " + i, stockHolder [i].volatility.ToString("r"));
			PlayerPrefs.SetInt ("stckVol " + i, stockHolder [i].volume);
		} 
		PlayerPrefs.SetInt ("stmk count", stockHolder.Count);

		// Only the share count goes to PlayerPrefs. LoadGame needs it to be above zero before it
		// reads ShareInfo.json.
		PlayerPrefs.SetInt ("shares count", stockShares.Count);

		PlayerPrefs.SetFloat ("sale", currentSale);
		PlayerPrefs.SetInt ("saleTime", hoursOfSale);

		PlayerPrefs.SetInt ("criminal count", criminalRecord.Count);
		for (int i = 0; i < criminalRecord.Count; i++) {
			PlayerPrefs.SetString ("rec " + i, criminalRecord [i]);
		}

		PlayerPrefs.SetInt ("applicant count", currentAppList.Count);
		for (int i = 0; i < currentAppList.Count; i++) {
			PlayerPrefs.SetInt ("appCha " + i, currentAppList [i].charisma);
			PlayerPrefs.SetInt ("appExp " + i, currentAppList [i].jobExp);
			PlayerPrefs.SetInt ("appSal " + i, currentAppList [i].salary);
			PlayerPrefs.SetString ("appName " + i, currentAppList [i].name);
		}

		PlayerPrefs.SetInt ("customer count", currentCustomerList.Count);
		for (int i = 0; i < currentCustomerList.Count; i++) {
			PlayerPrefs.SetInt ("cusSR " + i, currentCustomerList [i].salesResistance);
			PlayerPrefs.SetInt ("cusFT " + i, currentCustomerList [i].freeTime);
			PlayerPrefs.SetFloat ("cusMoney " + i, currentCustomerList [i].money);
		}

		for (int i = 0; i < jobs.Count; i++) {
			PlayerPrefs.SetInt ("jobExps " + i, jobs [i].experience);
		}

		for (int i = 0; i < majors.Count; i++) {
			PlayerPrefs.SetInt ("majorHrs " + i, majors [i].creditHours);
			PlayerPrefs.SetInt ("majorPF " + i, majors [i].paidFor ? 1 : 0);
		}

		//Stores how many Customers were in and bought something each day
		PlayerPrefs.SetInt("dc count", dailyCustomerCount.Count);
		for (int i = 0; i < dailyCustomerCount.Count; i++) {
			PlayerPrefs.SetInt("dcc " + i, dailyCustomerCount[i]);
		}
		PlayerPrefs.SetInt("dc", dailyCustomers);

		PlayerPrefs.SetInt ("ds count", dailyBusinessSalesCount.Count);
		for (int i = 0; i < dailyBusinessSalesCount.Count; i++) {
			PlayerPrefs.SetInt ("dsc " + i, dailyBusinessSalesCount [i]);
		}
		PlayerPrefs.SetInt ("ds", dailyBusinessSales);

		PlayerPrefs.SetInt ("timesDead", timesDead);

		PlayerPrefs.SetString ("lifeMultiplier", currentLifeMultiplier.ToString("r"));
		PlayerPrefs.SetString ("lifeTimeCash", lifeTimeCash.ToString("r"));

		PlayerPrefs.SetInt ("diseasesCount", aquiredDiseases.Count);

		// This marker tells LoadGame that currentCureAmt keys exist, so it only reads cure amounts
		// when the marker is present.
		PlayerPrefs.SetInt ("curePackageInstalled", 1);
		if (aquiredDiseases.Count > 0) {
			for (int i = 0; i < aquiredDiseases.Count; i++) {
				PlayerPrefs.SetInt ("disease" + i, diseases.IndexOf (aquiredDiseases [i]));
				PlayerPrefs.SetInt ("currentCureAmt" + i, aquiredDiseases [i].currentCureAmount);
			}
		} 

		PlayerPrefs.SetInt ("Plug", 1);
		// Save writes the preferences to disk now rather than leaving them for Unity to flush on
		// quit.
		PlayerPrefs.Save ();
		if (fromButton) {
			Message ("Game Saved!");
		}
	}

	public void LoadGame() {
		// The audio toggles are applied only when SFXToggle exists, which is the case only after a
		// save has run.
		if (PlayerPrefs.HasKey ("SFXToggle")) {
			if (PlayerPrefs.GetInt ("SFXToggle", 0) == 1) {
				ToggleSFX ();
			}

			if (PlayerPrefs.GetInt ("MusicToggle", 0) == 1) {
				ToggleMusic ();
			}
		}

		if (PlayerPrefs.HasKey ("DDToggle") && PlayerPrefs.GetInt ("DDToggle", 0) == 1) {
			ToggleDirectDeposit ();
		}

		hours = PlayerPrefs.GetInt ("hours");
		mins = PlayerPrefs.GetInt ("mins");
		day = PlayerPrefs.GetInt ("day");

		// A certificate of deposit is restored only when some days remain. Example: timeLeftOnCD 5
		// on day 12 shows the amount in currency format followed by "on day 17", and the deposit
		// button stays disabled.
		if (PlayerPrefs.HasKey("CDTimeLeft") && PlayerPrefs.GetInt("CDTimeLeft", 0) > 0) {
			timeLeftOnCD = PlayerPrefs.GetInt ("CDTimeLeft");
			currentCDAmount = Double.Parse(PlayerPrefs.GetString ("CDFinal", "0"));
			codDepBut.interactable = false;
			endCODMoneyDisplay.text = currentCDAmount.ToString ("c2") + " on day " + ((timeLeftOnCD + day).ToString ());
		}
			
		// Cash may be stored as a round-trip string or as a float. A key stored as a float reads
		// back as the "DNE" default through GetString, which sends this code down the GetFloat
		// branch.
		if (PlayerPrefs.GetString ("cash", "DNE") != "DNE") {
			cash = System.Double.Parse(PlayerPrefs.GetString ("cash"));
			bankBalance = System.Double.Parse (PlayerPrefs.GetString ("bank"));
		} else {
			cash = PlayerPrefs.GetFloat("cash");
			bankBalance = PlayerPrefs.GetFloat ("bank");
		}
		UpdateInterestRate ();

		// Lifetime values are tried in order: string keys, then "_fixed" string keys, then float
		// keys (-1 is the not-found sentinel), and finally zero.
		if (PlayerPrefs.GetString ("lifeTimeCash", "DNE") != "DNE") {
			lifeTimeCash = System.Double.Parse (PlayerPrefs.GetString ("lifeTimeCash"));
			currentLifeMultiplier = System.Double.Parse (PlayerPrefs.GetString ("lifeMultiplier"));
		} else if (PlayerPrefs.GetString ("lifeTimeCash_fixed", "DNE") != "DNE") {
			lifeTimeCash = System.Double.Parse (PlayerPrefs.GetString ("lifeTimeCash_fixed"));
			currentLifeMultiplier = System.Double.Parse (PlayerPrefs.GetString ("lifeMultiplier_fixed"));
		} else if (PlayerPrefs.GetFloat ("lifeTimeCash", -1) != -1) {
			lifeTimeCash = PlayerPrefs.GetFloat ("lifeTimeCash");
			currentLifeMultiplier = PlayerPrefs.GetFloat ("lifeMultiplier");
		} else {
			lifeTimeCash = 0;
			currentLifeMultiplier = 0;
		}

		// A missing key reads as 0, so jobs and majors without saved data start with no
		// experience, no credit hours and paidFor false.
		for (int i = 0; i < jobs.Count; i++) {
			jobs [i].experience = PlayerPrefs.GetInt ("jobExps " + i);
		}

		for (int i = 0; i < majors.Count; i++) {
			majors [i].creditHours = PlayerPrefs.GetInt ("majorHrs " + i);
			majors [i].paidFor = PlayerPrefs.GetInt ("majorPF " + i) == 1;
		}

		// The saved salary and experience must be assigned after SetJob, because they overwrite
		// whatever SetJob gave currentJob.
		if (PlayerPrefs.HasKey ("currentJobID") && PlayerPrefs.GetInt ("currentJobID") != -1) {
			SetJob (PlayerPrefs.GetInt ("currentJobID"), true);
			currentJob.salary = PlayerPrefs.GetFloat ("currentJobSalary");
			currentJob.experience = PlayerPrefs.GetInt ("currentJobExp");
		} else {
			currentJob = new Job ();
		}

		if (PlayerPrefs.HasKey ("currentMajorID")) {
			// The saved index goes straight into majors, so the majors list must keep the order it
			// had when the game was saved.
			currentMajor = majors [PlayerPrefs.GetInt ("currentMajorID")];
			currentMajor.creditHours = PlayerPrefs.GetInt ("currentMajorHours");
			goToClassButton.interactable = true;
			UpdateMajorText ();
		}

		if (PlayerPrefs.HasKey ("currentHouseID")) {
			currentHouse = houses [PlayerPrefs.GetInt ("currentHouseID")];
		}

		// stockShares is replaced from ShareInfo.json only when shares count is above zero and
		// ValidateSharesJson passes; otherwise the current list stays.
		if (PlayerPrefs.HasKey ("shares count") && System.IO.File.Exists (Application.persistentDataPath + "/ShareInfo.json")) {
			for (int i = 0; i < PlayerPrefs.GetInt ("shares count"); i++) {
				if (ValidateSharesJson ()) {
					stockShares = LoadShareInfoFromJson ();
				}
			}
		}

		if (PlayerPrefs.HasKey ("stmk count")) {
			// Stocks are appended, so stockHolder must be empty before loading for index i to line
			// up with the saved keys. stckIndex defaults to i when missing.
			for (int i = 0; i < PlayerPrefs.GetInt ("stmk count", 0); i++) {
				stockHolder.Add (new StockMarketStock ());
				stockHolder [i].index = PlayerPrefs.GetInt ("stckIndex " + i, i);
				stockHolder [i].name = PlayerPrefs.GetString ("stckName " + i);
				stockHolder [i].currentPrice = double.Parse(PlayerPrefs.GetString ("stckCP " + i));
				stockHolder [i].open = double.Parse (PlayerPrefs.GetString ("stckOP " + i));
				stockHolder [i].close = double.Parse (PlayerPrefs.GetString ("stckCL " + i));
				stockHolder [i].volatility = double.Parse (PlayerPrefs.GetString ("stckVola " + i));
				stockHolder [i].volume = PlayerPrefs.GetInt ("stckVol " + i);
				// -90 is used as a not-found default, so JSON histories are used only when
				// stckIndex was saved for this stock and the stock file holds no NaN. Otherwise
				// the three histories are flat lists of 100, 140 and 1 copies of the current
				// price.
				if (ValidateStockJson () && PlayerPrefs.GetInt("stckIndex " + i, -90) != -90) {
					stockHolder [i].lastThirtyDays = LoadStockInfoFromJson (i, 30);
					stockHolder [i].lastSevenDays = LoadStockInfoFromJson (i, 7);
					stockHolder [i].today = LoadStockInfoFromJson (i, 1);
				} else {
					stockHolder [i].lastThirtyDays = MakeListOfAllSameValue(stockHolder[i].currentPrice, 100);
					stockHolder [i].lastSevenDays = MakeListOfAllSameValue(stockHolder[i].currentPrice, 140);
					stockHolder [i].today = MakeListOfAllSameValue(stockHolder[i].currentPrice, 1);
				}
			}

			// Only the first stock's thirty-day history is checked. If it holds more than 1000
			// points, the thirty-day and seven-day histories of every stock are reset to flat
			// lists.
			if (stockHolder.Count > 0 && stockHolder [0].lastThirtyDays.Count > 1000) {
				for (int i = 0; i < stockHolder.Count; i++) {
					stockHolder [i].lastThirtyDays.Clear();
					stockHolder [i].lastThirtyDays = MakeListOfAllSameValue (stockHolder [i].currentPrice, 100);
					stockHolder [i].lastSevenDays.Clear();
					stockHolder [i].lastSevenDays = MakeListOfAllSameValue (stockHolder [i].currentPrice, 140);
				}
			}

			for (int i = 0; i < stockHolder.Count; i++) {
				UpdateStock (stockHolder [i]);
			}
			if (stockHolder.Count > 0) {
				// The graph always shows stock 0, while the name label uses currentStockIndex.
				PlotLineGraph (stockHolder [0], "days");
				currentStockName.text = stockHolder [currentStockIndex].name;
			}
		} else {
			// No saved market means a first run, so ten stocks with random three-letter names are
			// created. Random.Range with ints excludes its upper bound, so every letter can be
			// picked.
			for (int i = 0; i < 10; i++) {
				stockHolder.Add(GenerateStock (alphabet[UnityEngine.Random.Range(0, alphabet.Length)].ToString() + 
					alphabet[UnityEngine.Random.Range(0, alphabet.Length)] + 
					alphabet[UnityEngine.Random.Range(0, alphabet.Length)]));
			}
			for (int i = 0; i < stockHolder.Count; i++) {
				UpdateStock (stockHolder [i]);
			}
			// Ten stocks were just added, so index 0 exists when stockHolder started empty.
			PlotLineGraph (stockHolder [0], "days");
			currentStockName.text = stockHolder [currentStockIndex].name;
		}

		// Missing keys read as 0, so a first run starts every stat, trade and skill at 0.
		stats [0].currentValue = PlayerPrefs.GetInt ("hp");
		stats [1].currentValue = PlayerPrefs.GetInt ("energy");
		stats [2].currentValue = PlayerPrefs.GetInt ("hunger");
		stats [3].currentValue = PlayerPrefs.GetInt ("mood");
		trades [0].value = PlayerPrefs.GetInt ("carpentry");
		trades [1].value = PlayerPrefs.GetInt ("metalworking");
		trades [2].value = PlayerPrefs.GetInt ("cooking");
		trades [3].value = PlayerPrefs.GetInt ("textiles");
		trades [4].value = PlayerPrefs.GetInt ("jewelry");
		trades [5].value = PlayerPrefs.GetInt ("art");


		skills [0].value = PlayerPrefs.GetInt ("int");
		skills [1].value = PlayerPrefs.GetInt ("str");
		skills [2].value = PlayerPrefs.GetInt ("cha");
		skills [3].value = PlayerPrefs.GetInt ("wis");
		skills [4].value = PlayerPrefs.GetInt ("dex");
		skills [5].value = PlayerPrefs.GetInt ("con");

		// BuyItem is called with true, which presumably marks a load, so restoring items does not
		// charge cash again.
		// Devices come back first, so the services and media bought before a device was
		// replaced at the end of the inventory are not refused.
		for (int pass = 0; pass < 2; pass++) {
			// In pass 0 the equality picks items whose type is neither Service nor MultiMedia; in
			// pass 1 it picks the ones that are. Each slot is therefore bought exactly once across
			// the two passes.
			for (int i = 0; i < PlayerPrefs.GetInt ("inv count"); i++) {
				Item.Type type = items [PlayerPrefs.GetInt ("inv " + i)].type;
				if ((type == Item.Type.Service || type == Item.Type.MultiMedia) == (pass == 1)) {
					BuyItem (PlayerPrefs.GetInt ("inv " + i), PlayerPrefs.GetInt ("invamt " + i), true);
				}
			}
		}

		// Degrees, employees, applicants, customers, criminal records and daily counts are all
		// appended. LoadGame therefore expects these lists to be empty, or the entries are
		// doubled.
		for (int i = 0; i < PlayerPrefs.GetInt ("degree count"); i++) {
			degrees.Add (PlayerPrefs.GetString ("degree " + i));
		}

		myBusiness.customerCapacity = PlayerPrefs.GetInt ("business cusc");
		myBusiness.stockCapacity = PlayerPrefs.GetInt ("business stockc");
		myBusiness.fame = PlayerPrefs.GetInt ("business fame");
		
		// Business sales and ad spending use the same fallback chain as lifetime cash: string,
		// then "_fixed" string, then float, then zero.
		if (PlayerPrefs.GetString ("business sales", "DNE") != "DNE") {
			myBusiness.sales = Double.Parse(PlayerPrefs.GetString ("business sales"));
			myBusiness.adMoneySpent = Double.Parse(PlayerPrefs.GetString ("business admoney"));
		} else if (PlayerPrefs.GetString ("business sales_fixed", "DNE") != "DNE") {
			myBusiness.sales = System.Double.Parse (PlayerPrefs.GetString ("business sales_fixed"));
			myBusiness.adMoneySpent = System.Double.Parse (PlayerPrefs.GetString ("business admoney_fixed"));
		} else if (PlayerPrefs.GetFloat ("business sales", -1) != -1) {
			myBusiness.sales = PlayerPrefs.GetFloat ("business sales");
			myBusiness.adMoneySpent = PlayerPrefs.GetFloat ("business admoney");
		} else {
			myBusiness.sales = 0;
			myBusiness.adMoneySpent = 0;
		}

		myBusiness.factorySize = PlayerPrefs.GetInt ("factory size");
		myBusiness.factoryTradeID = PlayerPrefs.GetInt ("factory tradeid");
		myBusiness.factoryEfficiency = PlayerPrefs.GetInt ("factory eff");
		myBusiness.factoryOn = PlayerPrefs.GetInt ("factory on") == 1;

		for (int i = 0; i < PlayerPrefs.GetInt ("stock count"); i++) {
			// Business stock is rebuilt through StockItem rather than by adding to
			// myBusiness.stock directly, using the item index that SaveGame found by name.
			StockItem (PlayerPrefs.GetInt ("stock " + i), false, PlayerPrefs.GetInt ("stockamt " + i), false, string.Empty);
		}

		// Employees are created first and filled in by a second loop over the whole list. This
		// lines up with the saved keys only when the list started empty.
		for (int i = 0; i < PlayerPrefs.GetInt ("employee count"); i++) {
			myBusiness.employees.Add (new Employee ());
		}

		for (int i = 0; i < myBusiness.employees.Count; i++) {
			myBusiness.employees [i].charisma = PlayerPrefs.GetInt ("empCha " + i);
			myBusiness.employees [i].jobExp = PlayerPrefs.GetInt ("empExp " + i);
			myBusiness.employees [i].salary = PlayerPrefs.GetInt ("empSal " + i);
			myBusiness.employees [i].name = PlayerPrefs.GetString ("empName " + i);
		}

		currentSale = PlayerPrefs.GetFloat ("sale", 0);
		hoursOfSale = PlayerPrefs.GetInt ("saleTime", 0);

		// ApplySale runs only while sale hours remain. With zero hours, currentSale is kept but
		// nothing is applied.
		if (hoursOfSale > 0) {
			ApplySale (currentSale, hoursOfSale);
		}

		for (int i = 0; i < PlayerPrefs.GetInt ("criminal count"); i++) {
			criminalRecord.Add (PlayerPrefs.GetString ("rec " + i));
		}

		for (int i = 0; i < PlayerPrefs.GetInt ("applicant count"); i++) {
			currentAppList.Add (new Employee ());
			currentAppList [i].charisma = PlayerPrefs.GetInt ("appCha " + i);
			currentAppList [i].jobExp = PlayerPrefs.GetInt ("appExp " + i);
			currentAppList [i].salary = PlayerPrefs.GetInt ("appSal " + i);
			currentAppList [i].name = PlayerPrefs.GetString ("appName " + i);
		}

		for (int i = 0; i < PlayerPrefs.GetInt ("customer count"); i++) {
			currentCustomerList.Add (new Customer ());
			currentCustomerList [i].salesResistance = PlayerPrefs.GetInt ("cusSR " + i);
			currentCustomerList [i].freeTime = PlayerPrefs.GetInt ("cusFT " + i);
			currentCustomerList [i].money = PlayerPrefs.GetFloat ("cusMoney " + i);
		}

		for (int i = 0; i < PlayerPrefs.GetInt ("dc count"); i++) {
			dailyCustomerCount.Add (PlayerPrefs.GetInt ("dcc " + i));
		}
		dailyCustomers = PlayerPrefs.GetInt ("dc");

		// The daily sales list is guarded by HasKey, unlike the daily customer list above. When ds
		// count is missing, dailyBusinessSales keeps its current value instead of becoming 0.
		if (PlayerPrefs.HasKey ("ds count")) {
			for (int i = 0; i < PlayerPrefs.GetInt ("ds count"); i++) {
				dailyBusinessSalesCount.Add (PlayerPrefs.GetInt ("dsc " + i));
			}
			dailyBusinessSales = PlayerPrefs.GetInt ("ds");
		}

		timesDead = PlayerPrefs.GetInt ("timesDead", 0);

		for (int i = 0; i < PlayerPrefs.GetInt ("diseasesCount"); i++) {
			// Each saved index picks a disease from diseases. Cure progress is read only when
			// curePackageInstalled was written, and otherwise it keeps the disease's current
			// value.
			aquiredDiseases.Add (diseases [PlayerPrefs.GetInt ("disease" + i)]);
			if (PlayerPrefs.HasKey ("curePackageInstalled")) {
				aquiredDiseases [i].currentCureAmount = PlayerPrefs.GetInt ("currentCureAmt" + i);
			}
		}

		// Each coroutine handle is checked first, so a repeat call does not start a second clock
		// or autosave loop.
		if (clock == null) {
			clock = StartCoroutine (Clock ());
		}
		if (saveClock == null) {
			saveClock = StartCoroutine (AutoSaveClock ());
		}
	}

	/// <summary>
	/// Builds a list holding amt copies of value. For example, (12.5, 3) gives [12.5, 12.5, 12.5],
	/// and an amt of 0 or less gives an empty list.
	/// </summary>
	private List<double> MakeListOfAllSameValue(double value, int amt) {
		List<double> toReturn = new List<double> ();
		for (int i = 0; i < amt; i++) {
			toReturn.Add (value);
		}

		return toReturn;
	}

	/// <summary>
	/// Returns true only when ShareInfo.json exists and its whole text has no "NaN" substring. A
	/// missing file returns false.
	/// </summary>
	private bool ValidateSharesJson() {
		bool toReturn = false;

		if (System.IO.File.Exists (Application.persistentDataPath + "/ShareInfo.json")) {
			if (!System.IO.File.ReadAllText (Application.persistentDataPath + "/ShareInfo.json").Contains ("NaN")) {
				toReturn = true;
			}
		}

		return toReturn;
	}

	/// <summary>
	/// Works like ValidateSharesJson but checks StockInfo.json. LoadGame calls it once for each
	/// stock, so the file is read again every time.
	/// </summary>
	private bool ValidateStockJson() {
		bool toReturn = false;

		if (System.IO.File.Exists (Application.persistentDataPath + "/StockInfo.json")) {
			if (!System.IO.File.ReadAllText (Application.persistentDataPath + "/StockInfo.json").Contains ("NaN")) {
				toReturn = true;
			}
		}

		return toReturn;
	}
}
