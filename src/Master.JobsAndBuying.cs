/*
 * Handles hiring, enrolling in majors, buying houses and items, advancing the game clock, and
 * paying out work shifts after a rewarded ad, all as part of the Master component. SetJob and
 * SetMajor gather the player's unmet requirements with the Check helpers and report them through
 * Message. They assign the job or major only once every check passes. BuyItem loops once per unit,
 * checking cash and house space each time, then refreshes the cached appliance and service lists,
 * total space and UI text that other methods read. ShowRewardedAd hands control to
 * HandleShowResult, which runs the shift through AdvanceTime minute by minute before paying the
 * player.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public partial class Master : MonoBehaviour, IStoreListener {

	/// <summary>
	/// When fromLoad is true the job is restored without any checks. Otherwise the requirements are
	/// tested and the outcome shown through Message, and the work button state is finally tied to
	/// whether the current job is "Unemployed".
	/// </summary>
	public void SetJob(int jobID, bool fromLoad){
		if (!fromLoad) {
			// A job with no degree, skills, job experience or items takes the short path; anything
			// else goes to the requirement report below.
			if (jobs [jobID].requiredDegree.Length == 0 && jobs [jobID].requiredSkills.Count == 0 && jobs [jobID].requiredJobExperience.Count == 0 && jobs [jobID].requiredItems.Count == 0){
					// Players with a criminal record may only take jobs whose danger is nonzero.
					if (criminalRecord.Count < 1 || jobs[jobID].danger != 0){
						// Job 0 is open to everyone; every other requirement-free job needs at
						// least 10 experience in job 0.
						if (jobID != 0){
							if (jobs[0].experience >= 10){
								currentJob = jobs [jobID];
								// Displayed pay is salary * (1 + currentLifeMultiplier): a salary
								// of 10 with a multiplier of 0.5 shows as 15 per hour, in
								// two-decimal currency format.
								float modifiedSalary = currentJob.salary + (currentJob.salary * (float)currentLifeMultiplier);
								jobText.text = currentJob.name + " (" + modifiedSalary.ToString("c2") + "/hr, " + currentJob.hours + " hr. shift)";
								goToWorkButton.interactable = true;
							} else {
								Message ("You need to have at least some dishwashing experience.");
							}
						} else {
							currentJob = jobs [jobID];
							float modifiedSalary = currentJob.salary + (currentJob.salary * (float)currentLifeMultiplier);
							jobText.text = currentJob.name + " (" + modifiedSalary.ToString("c2") + "/hr, " + currentJob.hours + " hr. shift)";
							goToWorkButton.interactable = true;
							Message ("You get the job.");
						}
					} else {
						Message ("This job is not for convicted criminals.");
					}
			} else {
				// Collects the names of required items the player lacks, for the report.
				List<string> reqItems = new List<string>();
				for (int i = 0; i < jobs [jobID].requiredItems.Count; i++) {
					if (!HasItem (jobs[jobID].requiredItems [i])) {
						reqItems.Add (jobs [jobID].requiredItems [i]);
					}
				}
				// Lists each required skill the player scores below. A required skill with no
				// entry in skills fails CheckSkills but does not appear here.
				List<SkillScore> reqSkills = new List<SkillScore> ();
				for (int i = 0; i < skills.Count; i++){
					for (int j = 0; j < jobs[jobID].requiredSkills.Count; j++){
						if (jobs[jobID].requiredSkills[j].name == skills[i].name && jobs[jobID].requiredSkills[j].value > skills[i].value){
							reqSkills.Add(jobs[jobID].requiredSkills[j]);
						}
					}
				}
				// Same comparison against the experience stored on each job, matched by job name.
				List<SkillScore> reqJobExp = new List<SkillScore> ();
				for (int i = 0; i < jobs.Count; i++){
					for (int j = 0; j < jobs[jobID].requiredJobExperience.Count; j++){
						if (jobs[jobID].requiredJobExperience[j].name == jobs[i].name && jobs[jobID].requiredJobExperience[j].value > jobs[i].experience){
							reqJobExp.Add(jobs[jobID].requiredJobExperience[j]);
						}
					}
				}
				// Each failing category adds one line ending in a period, with entries separated
				// by commas, such as "Req. Skills: A - 5, B - 3."
				List<string> messages = new List<string>();
				if (!CheckJobExp(jobs[jobID].requiredJobExperience)){
					string jobExpMessage = "Req. Job Experience: ";
					for (int i = 0; i < reqJobExp.Count; i++){
						jobExpMessage = jobExpMessage + reqJobExp[i].name + " - " + reqJobExp[i].value + (i == reqJobExp.Count - 1 ? "." : ", ");
					}
					if (reqJobExp.Count > 0) messages.Add(jobExpMessage);
				}
				if (!CheckSkills(jobs[jobID].requiredSkills)){
					string reqSkillMessage = "Req. Skills: ";
					for (int i = 0; i < reqSkills.Count; i++){
						reqSkillMessage = reqSkillMessage + reqSkills[i].name + " - " + reqSkills[i].value + (i == reqSkills.Count - 1 ? "." : ", ");
					}
					if (reqSkills.Count > 0) messages.Add(reqSkillMessage);
				}
				if (reqItems.Count != 0){
					string itemString = "Req. Items: ";
					for (int i = 0; i < reqItems.Count; i++){
						itemString = itemString + reqItems[i] + (i == reqItems.Count - 1 ? "." : ", ");
					}
					if (reqItems.Count > 0) messages.Add(itemString);
				}
				// The lines are joined with newlines and shown together; a missing degree blocks
				// the hire below but adds no line here.
				string bigMessage = string.Empty;
				for (int i = 0; i < messages.Count; i++) {
					bigMessage = bigMessage + messages [i] + (i == messages.Count - 1 ? string.Empty : "\n");
				}
				Message(bigMessage);
				// The hire happens only when every check passes and the criminal rule allows it,
				// so the requirement report shown above is followed by the success message.
				if (criminalRecord.Count < 1 || jobs[jobID].danger != 0){
					if (CheckSkills(jobs [jobID].requiredSkills) && CheckJobExp (jobs [jobID].requiredJobExperience) && CheckDegreePreReq(jobs[jobID].requiredDegree) && reqItems.Count == 0) {
						currentJob = jobs [jobID];
						float modifiedSalary = currentJob.salary + (currentJob.salary * (float)currentLifeMultiplier);
						jobText.text = currentJob.name + " (" + modifiedSalary.ToString ("c2") + "/hr, " + currentJob.hours + " hr. shift)";
						goToWorkButton.interactable = true;
						Message("You get the job.");
					} 
				} else {
					Message ("This job is not for convicted criminals.");
				}
			}
			// Runs after both paths, so the button reflects whatever currentJob is now, including
			// a job kept from before a failed attempt.
			if (currentJob.name != "Unemployed"){
				goToWorkButton.interactable = true;
			} else {
				goToWorkButton.interactable = false;
			}
		} else {
			// The fromLoad path skips requirements, criminal checks and messages.
			currentJob = jobs [jobID];
			goToWorkButton.interactable = true;
		}
	}

	/// <summary>
	/// With fromLoad the major is marked paid and made current without charging. Otherwise the
	/// requirements, criminal record and fee are checked before enrolling, and the cash text is
	/// refreshed afterwards.
	/// </summary>
	public void SetMajor(int majorID, bool fromLoad){
		if (!fromLoad) {
			// Majors without a prerequisite degree or skills only need a clean record and the fee.
			if (majors [majorID].preReqDegree.Length == 0 && majors [majorID].requiredSkills.Count == 0) { 
				if (criminalRecord.Count < 1) {
					// The fee is initialFee * ((1 + currentLifeMultiplier) / 10) when the
					// multiplier is positive, and the plain initialFee otherwise. The same
					// expression is repeated wherever the fee is checked, charged or shown, so
					// change all of them together. A major already paid for needs no cash.
					if (majors [majorID].paidFor || cash >= majors [majorID].initialFee * (currentLifeMultiplier > 0 ? (1 + currentLifeMultiplier) / 10 : 1)) {
						currentMajor = majors [majorID];

						// The charge happens before paidFor is set, so switching back to this
						// major later costs nothing.
						if (!majors [majorID].paidFor) {
							SubtractCash (majors [majorID].initialFee * (currentLifeMultiplier > 0 ? (1 + currentLifeMultiplier) / 10 : 1));
						}
						goToClassButton.interactable = true;
						majors [majorID].paidFor = true;
						UpdateMajorText ();
					} else {
						Message ("You need " + (majors [majorID].initialFee * (currentLifeMultiplier > 0 ? (1 + currentLifeMultiplier) / 10 : 1)).ToString ("c2") + " to do that.");
					}
				} else {
					Message ("You've been rejected due to your criminal status.");
				}
			} else {
				// Each required skill the player scores below is collected for the report.
				List<SkillScore> reqSkills = new List<SkillScore> ();
				for (int i = 0; i < skills.Count; i++){
					for (int j = 0; j < majors[majorID].requiredSkills.Count; j++){
						if (majors[majorID].requiredSkills[j].name == skills[i].name && majors[majorID].requiredSkills[j].value > skills[i].value){
							reqSkills.Add(majors[majorID].requiredSkills[j]);
						}
					}
				}
				if (criminalRecord.Count < 1) {
					List<string> messages = new List<string> ();
					if (!CheckDegreePreReq (majors [majorID].preReqDegree)) {
						messages.Add ("Req. Degrees: " + majors [majorID].preReqDegree);
					}
					if (!CheckSkills (majors [majorID].requiredSkills)) {
						string reqSkillMessage = "Req. Skills: ";
						for (int i = 0; i < reqSkills.Count; i++) {
							reqSkillMessage = reqSkillMessage + reqSkills [i].name + " - " + reqSkills [i].value + (i == reqSkills.Count - 1 ? "." : ", ");
						}
						if (reqSkills.Count > 0)
							messages.Add (reqSkillMessage);
					}
					// A major already paid for never reports a fee.
					if (!majors [majorID].paidFor && cash < majors [majorID].initialFee * (currentLifeMultiplier > 0 ? (1 + currentLifeMultiplier) / 10 : 1)) {
						messages.Add ("Initial fee: " + (majors [majorID].initialFee * (currentLifeMultiplier > 0 ? (1 + currentLifeMultiplier) / 10 : 1)).ToString ("c2"));
					}
					string bigMessage = string.Empty;
					for (int i = 0; i < messages.Count; i++) {
						bigMessage = bigMessage + messages [i] + (i == messages.Count - 1 ? string.Empty : "\n");
					}
					// An empty report means every requirement is met, so enrollment goes ahead the
					// same way as on the short path.
					if (bigMessage.Length > 0) {
						Message (bigMessage);
					} else {
						currentMajor = majors [majorID];

						if (!majors [majorID].paidFor) {
							SubtractCash (majors [majorID].initialFee * (currentLifeMultiplier > 0 ? (1 + currentLifeMultiplier) / 10 : 1));
						}
						goToClassButton.interactable = true;
						majors [majorID].paidFor = true;
						UpdateMajorText ();
					}
				} else {
					Message ("You've been rejected due to your criminal status.");
				}
			}
			UpdateCashText();
		} else {
			currentMajor = majors [majorID];
			majors [majorID].paidFor = true;
			UpdateMajorText ();
		}
	}

	/// <summary>
	/// Counts each pair of a required skill and a player skill with the same name and at least the
	/// required value. The check passes when that count equals the number of requirements, so an
	/// empty list always passes.
	/// </summary>
	private bool CheckSkills(List<SkillScore> reqSkills){
		int overlaps = 0;
		for  (int i = 0; i < reqSkills.Count; i++){
			for (int j = 0; j < skills.Count; j++) {
				if (skills [j].name == reqSkills [i].name && skills [j].value >= reqSkills [i].value) {
					overlaps++;
				}
			}
		}
		return overlaps == reqSkills.Count;
	}

	/// <summary>
	/// An empty degree string means no prerequisite; otherwise the name must be in degrees.
	/// </summary>
	private bool CheckDegreePreReq(string degree){
		bool reqFulfilled = false;
		if (degree.Length != 0) {
			reqFulfilled = degrees.Contains (degree);
		} else {
			reqFulfilled = true;
		}
		return reqFulfilled;
	}

	/// <summary>
	/// Same counting rule as CheckSkills, matching required names against the names in items.
	/// </summary>
	private bool CheckItemsPreReq(List<string> reqItems){
		int overlaps = 0;
		for  (int i = 0; i < reqItems.Count; i++){
			for (int j = 0; j < items.Count; j++) {
				if (items [j].name == reqItems [i]) {
					overlaps++;
				}
			}
		}
		return overlaps == reqItems.Count;
	}

	/// <summary>
	/// Reads the bed entry in inventory by type to label the sleep button, so the inventory is
	/// expected to hold a bed.
	/// </summary>
	void UpdateHouseText(){
		houseText.text = currentHouse.name + " - Space: " + currentHouse.currentSpace + "/" + currentHouse.maxSpace;
		bedButtonText.text = "Sleep Once\n(" + inventory [FindInvIndexByType (Item.Type.Bed)].name + ")";
	}

	/// <summary>
	/// Switches houses without charging or recomputing occupied space.
	/// </summary>
	public void SetHouse(int houseID){
		currentHouse = houses [houseID];
		UpdateHouseText ();
	}

	/// <summary>
	/// A purchase needs a house with at least the current maxSpace, a different house object, and
	/// enough cash. The occupied space is then recomputed for the new house before the text is
	/// refreshed.
	/// </summary>
	public void BuyHouse(int houseID){
		if (currentHouse.maxSpace <= houses[houseID].maxSpace) {
			if (currentHouse != houses [houseID]) {
				if (cash - houses [houseID].price >= 0) {
					currentHouse = houses [houseID];
					SubtractCash (houses [houseID].price);
					Message ("Bought a " + houses[houseID].name + ".");
					UpdateCashText ();
					CalculateTotalSpace ();
					UpdateHouseText ();
				} else {
					Message ("You need $" + houses [houseID].price + " to do that.");
				}
			} else {
				Message ("You already have one of those!");
			}
		} else {
			Message ("You have a better one!");
		}
	}

	/// <summary>
	/// Runs the purchase once per unit of amount, re-checking cash and space each time; negateCost
	/// skips both checks and the charge. Stackable types (Food, Material, Book, CraftedItem) are
	/// handled inline. The other types set addItem and are added, charged and refreshed at the end
	/// of the iteration.
	/// </summary>
	public void BuyItem(int itemID, int amount, bool negateCost){
		int amtBought = 0;
		// Kept to tell, when cash runs out, whether even the first unit was unaffordable.
		double startingCash = cash;
		for (int i = 0; i < amount; i++) {
			bool addItem = false;
			if (cash - items [itemID].price >= 0 || negateCost) {
				int checkSpace = 0;
				// Items that take no space get -1, so the space check passes even in a full house.
				if (items [itemID].spaceRequired == 0) {
					checkSpace = -1;
				} else {
					if (items[itemID].type != Item.Type.Bed){
						checkSpace = items[itemID].spaceRequired;
					} else {
						// A new bed only needs the extra space over the bed it replaces: a bed of
						// 5 replacing one of 3 needs 2 free.
						checkSpace = items[itemID].spaceRequired - inventory[FindInvIndexByType(Item.Type.Bed)].spaceRequired;
					}
				}
				if (currentHouse.maxSpace - currentHouse.currentSpace >= checkSpace || negateCost) {
					// Stackable items raise the amount of an existing entry with the same name, or
					// are added as a new entry. Only these branches count amtBought.
					if (items [itemID].type == Item.Type.Food) {
						if (FindInvIndexByName (items [itemID].name) != -1) {
							inventory [FindInvIndexByName (items [itemID].name)].amount += 1;
						} else {
							inventory.Add (items [itemID]);
						}
						if (!negateCost) {
							SubtractCash (items [itemID].price);
							amtBought++;
							Message ("Bought " + amount + " " + items[itemID].name + ".");
						}
						UpdateHouseButtons ();
						UpdateCashText ();
						UpdateHouseText ();
					}
					if (items [itemID].type == Item.Type.Material) {
						if (FindInvIndexByName (items [itemID].name) != -1) {
							inventory [FindInvIndexByName (items [itemID].name)].amount += 1;
						} else {
							inventory.Add (items [itemID]);
						}
						if (!negateCost) {
							SubtractCash (items [itemID].price);
							amtBought++;
							Message ("Bought " + amount + " " + items[itemID].name + ".");
						}
						UpdateCashText ();
					}
					// Crafted items are stacked without any charge here.
					if (items [itemID].type == Item.Type.CraftedItem) {
						if (FindInvIndexByName (items [itemID].name) != -1) {
							inventory [FindInvIndexByName (items [itemID].name)].amount += 1;
						} else {
							inventory.Add (items [itemID]);
						}
					}
					if (items [itemID].type == Item.Type.Book) {
						if (FindInvIndexByName (items [itemID].name) != -1) {
							inventory [FindInvIndexByName (items [itemID].name)].amount += 1;
						} else {
							inventory.Add (items [itemID]);
						}
						if (!negateCost) {
							SubtractCash (items [itemID].price);
							amtBought++;
							Message ("Bought " + amount + " " + items[itemID].name + ".");
						}
						UpdateHouseButtons ();
						UpdateCashText ();
						UpdateHouseText ();
					}
					// Gym equipment is unique and is also offered in the third house dropdown.
					if (items [itemID].type == Item.Type.Gym) {
						if (!HasItem (items [itemID].name)) {
							if (!houseDDs [2].options.Contains (new Dropdown.OptionData (items [itemID].name))) {
								houseDDs [2].options.Add (new Dropdown.OptionData (items [itemID].name));
							}
							addItem = true;
						} else {
							Message ("You already have one of those!");
						}
					}
					if (items [itemID].type == Item.Type.Appliance) {
						if (!HasItem (items [itemID].name)) {
							addItem = true;
						} else {
							Message ("You already have one of those!");
						}
					}
					if (items [itemID].type == Item.Type.Tool) {
						if (!HasItem (items[itemID].name)) {
							addItem = true;
						} else {
							Message("You already have one of those!");
						}
					}
					if (items [itemID].type == Item.Type.BlackMarket) {
						if (!HasItem (items [itemID].name)) {
							addItem = true;
						} else {
							Message ("You already have one of those!");
						}
					}
					if (items [itemID].type == Item.Type.MultiMedia) {
						// Usable CDs, DVDs and video games need a television and go to dropdown 3.
						// Anything else, including those three when AbleToUseMultiMedia rejects
						// them, needs a computer and goes to dropdown 4.
						if ((items[itemID].multiMedia.type == MultiMedia.Type.CD && AbleToUseMultiMedia(items[itemID])) || (items[itemID].multiMedia.type == MultiMedia.Type.DVD && AbleToUseMultiMedia(items[itemID])) || (items[itemID].multiMedia.type == MultiMedia.Type.VideoGame && AbleToUseMultiMedia(items[itemID]))) {
							if (HasItemType (Item.Type.Television)) {
								if (!HasItem (items [itemID].name)) {
									if (!houseDDs [3].options.Contains (new Dropdown.OptionData (items [itemID].name))) {
										houseDDs [3].options.Add (new Dropdown.OptionData (items [itemID].name));
									}
									addItem = true;
								} else {
									Message ("You already have one of those!");
								}
							} else {
								Message ("You don't have the proper equipment/service!");
							}
						} else {
							if (HasItemType (Item.Type.Computer)) {
								if (!HasItem (items [itemID].name)) {
									if (!houseDDs [4].options.Contains (new Dropdown.OptionData (items [itemID].name))) {
										houseDDs [4].options.Add (new Dropdown.OptionData (items [itemID].name));
									}
									addItem = true;
								} else {
									Message ("You already have one of those!");
								}
							} else {
								Message ("You don't have the proper equipment!");
							}
						}
					}
					// A bed replaces the current one only when its itemStrength is at least as
					// high. The old bed is removed before the new one is added, so this path keeps
					// a single bed.
					if (items [itemID].type == Item.Type.Bed) {
						if (inventory[FindInvIndexByType(Item.Type.Bed)].itemStrength <= items[itemID].itemStrength) {
							if (!HasItem (items [itemID].name)) {
								if (HasItemType (Item.Type.Bed)) {
									int index = FindInvIndexByType (Item.Type.Bed);
									inventory.RemoveAt (index);
								}
								addItem = true;
							} else {
								Message ("You already have one of those!");
							}
						} else {
							Message ("You have a better one!");
						}
					}
					// Televisions and computers follow the same rule as beds, and also relabel
					// their house button with the new item's name.
					if (items [itemID].type == Item.Type.Television) {
						if (!HasItemType (Item.Type.Television)) {
							tvButtonText.text = "Watch TV\n(" + items [itemID].name + ")";
							addItem = true;
						} else {
							if (inventory [FindInvIndexByType (Item.Type.Television)].itemStrength <= items [itemID].itemStrength) {
								if (!HasItem (items [itemID].name)) {							
									int index = FindInvIndexByType (Item.Type.Television);
									inventory.RemoveAt (index);
									tvButtonText.text = "Watch TV\n(" + items [itemID].name + ")";
									addItem = true;
								} else {
									Message ("You already have one of those!");
								}
							} else {
								Message ("You have a better one!");
							}
						}
					}
					if (items [itemID].type == Item.Type.Computer) {
						if (!HasItemType (Item.Type.Computer)) {
							compButtonText.text = "Computer\n(" + items [itemID].name + ")";
							addItem = true;
						} else {
							if (inventory [FindInvIndexByType (Item.Type.Computer)].itemStrength <= items [itemID].itemStrength) {	
								if (!HasItem (items [itemID].name)) {								
									int index = FindInvIndexByType (Item.Type.Computer);
									inventory.RemoveAt (index);
									compButtonText.text = "Computer\n(" + items [itemID].name + ")";
									addItem = true;
								} else {
									Message ("You already have one of those!");
								}
							} else {
								Message ("You have a better one!");
							}
						}
					}
					// A service needs the matching device and no existing service of the same use,
					// which HasServiceType reads from the cached serviceList. Its rendered items
					// are offered in the television or computer dropdown.
					if (items [itemID].type == Item.Type.Service) {
						if (!HasItem (items [itemID].name)) {
							if (items [itemID].service.use == Service.UsedFor.Television) {
								if (HasItemType (Item.Type.Television)) {
									if (HasServiceType (Service.UsedFor.Television) == false) {
										foreach (RenderedServiceItem renderedItem in items [itemID].service.servicesRendered) {
											if (!houseDDs [3].options.Contains (new Dropdown.OptionData (renderedItem.name))) {
												Dropdown.OptionData dataToAdd = new Dropdown.OptionData (renderedItem.name);
												houseDDs [3].options.Add (dataToAdd);
											}
										}
										addItem = true;
									} else {
										Message ("You must throw away your current TV service first.");
									}
								} else {
									Message ("You have no use for that.");
								}
							}
							if (items [itemID].service.use == Service.UsedFor.Computer) {
								if (HasItemType (Item.Type.Computer)) {
									if (HasServiceType (Service.UsedFor.Computer) == false) {
										foreach (RenderedServiceItem renderedItem in items [itemID].service.servicesRendered) {
											if (!houseDDs [4].options.Contains (new Dropdown.OptionData (renderedItem.name))) {
												Dropdown.OptionData dataToAdd = new Dropdown.OptionData (renderedItem.name);
												houseDDs [4].options.Add (dataToAdd);
											}
										}
										addItem = true;
									} else {
										Message ("You must throw away your current Internet service first.");
									}
								} else {
									Message ("You have no use for that.");
								}
							}
						} else {
							Message ("You already have one of those!");
						}
					}
				} else {
					Message ("There's no space in your house.");
				}
			} else {
				// Unique items report the full price for the requested amount. Stackable ones say
				// how many were bought when at least the first unit was affordable.
				if (items [itemID].type != Item.Type.Food && items [itemID].type != Item.Type.Material && items[itemID].type != Item.Type.Book) {
					Message ("You need $" + (items [itemID].price * amount) + " to do that.");
				} else {
					if (startingCash < items[itemID].price){
						Message ("You need $" + (items [itemID].price * amount) + " to do that.");
					} else {
						Message ("You could only afford " + amtBought + ".");
					}
				}
			}
			// Adds the catalog item and charges unless negateCost, then recomputes space and the
			// cached lists before the buttons are updated. UpdateServiceList has to run after the
			// add so later HasServiceType calls see the new service.
			if (addItem) {
				inventory.Add (items [itemID]);	
				if (!negateCost) {
					SubtractCash (items [itemID].price);
					Message ("Bought a " + items[itemID].name + ".");
				}
				CalculateTotalSpace ();
				UpdateCashText ();
				UpdateHouseText ();
				UpdateApplianceList ();
				UpdateServiceList ();
				UpdateHouseButtons ();
				// The subscription day is stamped on the first inventory entry with this name,
				// after it has been added.
				if (items [itemID].type == Item.Type.Service) {
					inventory [FindInvIndexByName (items[itemID].name)].service.daySubscribed = day;
				}
			}
		}
	}

	/// <summary>
	/// Returns the inventory index of the first item whose service use matches, falling back to 0
	/// when none does.
	/// </summary>
	private int FindServiceIndexByType(Service.UsedFor type){
		int index = 0;
		foreach (Item i in inventory) {
			if (i.service.use == type) {
				index = inventory.IndexOf (i);
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// Reads serviceList, so it is only current after UpdateServiceList has run.
	/// </summary>
	private bool HasServiceType(Service.UsedFor type){
		bool hasIt = false;
		foreach (Service i in serviceList) {
			if (i.use == type) {
				hasIt = true;
				break;
			}
		}
		return hasIt;
	}

	private void UpdateApplianceList(){
		applianceList.Clear ();
		foreach (Item i in inventory) {
			if (i.type == Item.Type.Appliance) {
				applianceList.Add (i.name);
			}
		}
	}

	/// <summary>
	/// Rebuilds serviceList from inventory and sums the costs of its services into serviceCosts.
	/// </summary>
	private void UpdateServiceList(){
		serviceList.Clear ();
		foreach (Item i in inventory) {
			if (i.type == Item.Type.Service) {
				serviceList.Add (i.service);
			}
		}
		serviceCosts = 0;
		foreach (Service i in serviceList) {
			serviceCosts += i.cost;
		}
	}

	/// <summary>
	/// Sums spaceRequired over inventory entries, each entry counting once whatever its amount, and
	/// stores the total on the current house.
	/// </summary>
	private void CalculateTotalSpace(){
		int spaceTotal = 0;
		foreach (Item i in inventory) {
			spaceTotal += i.spaceRequired;
		}
		currentHouse.currentSpace = spaceTotal;
		UpdateHouseText ();
	}

	private bool HasItemType(Item.Type itemType){
		bool hasIt = false;
		for (int i = 0; i < inventory.Count; i++) {
			if (inventory[i].type == itemType){
				hasIt = true;
				break;
			}
		}
		return hasIt;
	}

	/// <summary>
	/// Same counting rule as CheckSkills, using each job's experience matched by job name.
	/// </summary>
	private bool CheckJobExp(List<SkillScore> jobExp){
		int overlaps = 0;
		for  (int i = 0; i < jobExp.Count; i++){
			for (int j = 0; j < jobs.Count; j++) {
				if (jobs [j].name == jobExp [i].name && jobs [j].experience >= jobExp [i].value) {
					overlaps++;
				}
			}
		}
		return overlaps == jobExp.Count;
	}

	/// <summary>
	/// "hours" advances whole hours and "minutes" single minutes; any other type only refreshes the
	/// time text. Each passing hour drains stat 2 by round(4 * moodMultiplier), for example 6 at a
	/// multiplier of 1.5. Once stat 2 is no higher than that, UpdateStatus(0, -3) is called
	/// instead; negateHunger skips this.
	/// </summary>
	public void AdvanceTime(string type, int amt, bool negateHunger){
		if (type == "hours"){
			for (int i = 0; i < amt; i++) {
				// Jail time counts down only in hour steps.
				if (jailTime > 0) jailTime--;
				// Hour 23 rolls to hour 0 of the next day and runs DoDayStuff instead of
				// DoHourStuff.
				if (hours < 23) {
					hours++;
					DoHourStuff ();
				} else {
					hours = 0;
					day++;
					DoDayStuff ();
				}
				if (!negateHunger){
					if (stats[2].currentValue > Mathf.RoundToInt(4 * moodMultiplier)){
						stats[2].currentValue -= Mathf.RoundToInt(4 * moodMultiplier);
					} else {
						// In hour steps the penalty is skipped while jailed; the minute path below
						// applies it regardless.
						if(jailTime == 0) UpdateStatus(0, -3);
					} 
				}
			}
		}
		if (type == "minutes"){
			for (int i = 0; i < amt; i++) {
				// Minute 59 rolls into the next hour, so an hour boundary runs the hour or day
				// handler and the hunger drain rather than DoMinuteStuff.
				if (mins == 59) {
					mins = 0;
					if (hours >= 23) {
						hours = 0;
						day++;
						DoDayStuff ();
					} else {
						hours++;
						DoHourStuff ();
					}
					if (!negateHunger){
						if (stats[2].currentValue > Mathf.RoundToInt(4 * moodMultiplier)){
							stats[2].currentValue -= Mathf.RoundToInt(4 * moodMultiplier);
						} else {
							UpdateStatus(0, -3);
						} 
					}
				} else {
					mins++;
					DoMinuteStuff ();
				}
			}
		}
		UpdateDayTimeText ();
	}

	/// <summary>
	/// When no ad is ready, the buttons and clock are restored the same way as for a failed ad, and
	/// the ad service is initialized again if needed.
	/// </summary>
	public void ShowRewardedAd(){
		if (Advertisement.IsReady("rewardedVideo")){
			var options = new ShowOptions{ resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		} else {
			UnlockAllButtons ();
			workButton.interactable = true;
			workButtonAds.interactable = true;
			FFButton.GetComponent<Button>().interactable = true;
			if (!pausedFromButton) {
				pause = false;
				// The clock coroutine is only started when none is running, so repeated calls do
				// not stack clocks. When pausedFromButton is set, pause is left as it is.
				if (clock == null){
					clock = StartCoroutine (Clock());
				}
			}
			Message ("Ad failed. Try again. NOTE: Limit of ads is 25 per day.");
			if (!Advertisement.isInitialized){
				if (Application.platform == RuntimePlatform.Android){
					Advertisement.Initialize ("ANDROID_GAME_ID_PLACEHOLDER");
				} else {
					Advertisement.Initialize ("IOS_GAME_ID_PLACEHOLDER");
				}
			}
		}
	}

	/// <summary>
	/// Finished pays double the shift, Skipped pays 1.25 times, and Failed pays nothing; both paid
	/// cases run the shift time first.
	/// </summary>
	private void HandleShowResult(ShowResult result){
		switch (result) {
		case ShowResult.Finished:
			// Steps the clock one minute at a time with hunger negated, and applies the shift's
			// own drain when i is a multiple of 60. An 8-hour shift therefore drains at i = 0, 60,
			// ..., 420, eight times in all.
			for (int i = 0; i < (currentJob.hours * 60); i++) {
				AdvanceTime ("minutes", 1, true);

				if (i % 60 == 0) {
					stats [1].currentValue -= Mathf.RoundToInt (10 * moodMultiplier);

					if (stats [2].currentValue > 6 * moodMultiplier) {
						stats [2].currentValue -= Mathf.RoundToInt (6 * moodMultiplier);
					} else {
						UpdateStatus (0, -3);
					}
				}
			}
			// Pay is salary * (1 + currentLifeMultiplier) per hour for twice the shift length: a
			// 10/hr job at multiplier 0.5 over 8 hours pays 15 * 16 = 240.
			double adjustedSalary = currentJob.salary + (currentJob.salary * currentLifeMultiplier);
			// With direct deposit the pay goes to bankBalance with a sound cue instead of through
			// CashAdder.
			if (!directDeposit) {
				CashAdder (adjustedSalary * (currentJob.hours * 2));
			} else {
				if (!audio.GetComponent<AudioSource> ().isPlaying) {
					audio.PlayClip (1, 1f);
				}
				bankBalance += (adjustedSalary * (currentJob.hours * 2));
			}
			lifeTimeCash += (adjustedSalary * (currentJob.hours * 2));
			currentJob.experience++;
			workButton.interactable = true;
			workButtonAds.interactable = true;
			FFButton.GetComponent<Button>().interactable = true;
			if (!pausedFromButton) {
				pause = false;
				if (clock == null){
					clock = StartCoroutine (Clock());
				}
			}
			// The threat chance grows with danger and shrinks with shift length, and is scaled up
			// by 1.25 on a finished ad.
			if (currentJob.threats.Count > 0 && Random.value <= currentJob.danger / currentJob.hours * 1.25f) {
				ExecuteThreat (currentJob);
			}
			// Stat 3 drops by round(2 * moodMultiplier * hours).
			stats [3].currentValue -= Mathf.RoundToInt (2 * moodMultiplier * currentJob.hours);
			UpdateSkillText ();
			UpdateAllStatusBars ();
			UpdateJobExp ();
			UpdateCashText ();
			UnlockAllButtons ();
			// When experience reaches a multiple of 10 at a job without threats, the stored salary
			// rises by 1% and the job text is rewritten with the new pay.
			if (currentJob.threats.Count == 0 && currentJob.experience % 10 == 0) {
				Message ("You earn " + (adjustedSalary * (currentJob.hours * 2)).ToString ("c2") + " for a hard shift's work!\nYou also get a 1% raise!");
				currentJob.salary = currentJob.salary * 1.01f;
				jobText.text = currentJob.name + " (" + (currentJob.salary + (currentJob.salary * currentLifeMultiplier)).ToString ("c2") + "/hr, " + currentJob.hours + " hr. shift)";
			} else {
				Message ("You earn " + (adjustedSalary * (currentJob.hours * 2)).ToString ("c2") + " for a hard shift's work!");
			}
			break;
		case ShowResult.Skipped:
			for (int i = 0; i < (currentJob.hours * 60); i++) {
				AdvanceTime ("minutes", 1, true);

				if (i % 60 == 0) {
					stats [1].currentValue -= Mathf.RoundToInt (10 * moodMultiplier);

					if (stats [2].currentValue > 6 * moodMultiplier) {
						stats [2].currentValue -= Mathf.RoundToInt (6 * moodMultiplier);
					} else {
						UpdateStatus (0, -3);
					}
				}
			}
			// A skipped ad pays 1.25 times the shift, never to the bank, with the unscaled threat
			// chance and no raise.
			double adjustedSalary2 = currentJob.salary + (currentJob.salary * currentLifeMultiplier);
			CashAdder (adjustedSalary2 * (currentJob.hours * 1.25));
			lifeTimeCash += (adjustedSalary2 * (currentJob.hours * 1.25));
			currentJob.experience++;
			workButton.interactable = true;
			workButtonAds.interactable = true;
			FFButton.GetComponent<Button>().interactable = true;
			if (!pausedFromButton) {
				pause = false;
				if (clock == null){
					clock = StartCoroutine (Clock());
				}
			}
			if (currentJob.threats.Count > 0 && Random.value <= (currentJob.danger / currentJob.hours)) {
				ExecuteThreat (currentJob);
			}
			stats[3].currentValue -= Mathf.RoundToInt(2 * moodMultiplier * currentJob.hours);
			UpdateSkillText();
			UpdateAllStatusBars ();
			UpdateJobExp ();
			UpdateCashText ();
			UnlockAllButtons ();
			Message ("You earn " + (adjustedSalary2 * (currentJob.hours * 1.25)).ToString ("c2") + " for a hard shift's work! Thank you!");
			break;
		// Restores controls and the clock without advancing time or paying, then reinitializes ads
		// if needed.
		case ShowResult.Failed:
			UnlockAllButtons ();
			workButton.interactable = true;
			workButtonAds.interactable = true;
			FFButton.GetComponent<Button>().interactable = true;
			if (!pausedFromButton) {
				pause = false;
				if (clock == null){
					clock = StartCoroutine (Clock());
				}
			}
			Message ("Ad failed. Try again. NOTE: Limit of ads is 25 per day.");
			if (!Advertisement.isInitialized){
				if (Application.platform == RuntimePlatform.Android){
					Advertisement.Initialize ("ANDROID_GAME_ID_PLACEHOLDER");
				} else {
					Advertisement.Initialize ("IOS_GAME_ID_PLACEHOLDER");
				}
			}
			break;
		}
	}
}
