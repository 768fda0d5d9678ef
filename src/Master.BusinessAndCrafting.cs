/*
 * Runs the player's shop, factory and crafting features, plus the on-screen notice and the sleep
 * and death fades, all working on the shared state of the Master component. Business methods check
 * and deduct cash through SubtractCash, change myBusiness (stock, capacities, employees, factory
 * settings), then call SetUpBusiness to redraw the panel. Crafting begins in StartCraft, which
 * makes sure stats[0] would stay at 1 or more and then launches DoCraft. DoCraft advances the
 * clock one minute per step until the recipe's hours are used, then swaps materials for the
 * product and raises the trade level. The working flag stays set during a craft and stops
 * StockItem from redrawing the business panel mid-craft. The sleep and death effects share one
 * overlay and cancel each other's Invoke chains.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using LitJson;
using UnityEngine.Advertisements;

public partial class Master : MonoBehaviour, IStoreListener
{
    void UpdateBusinessText()
    {
        // Capacity is measured against the summed amount of every stock entry, so ten units of one
        // item use ten slots, not one.
        busCapText.text = "Stock Capacity: \n" + GetCurrentStockAmount() + "/" + myBusiness.stockCapacity;
        busCusText.text = "Customer Capacity: \n" + currentCustomerList.Count + "/" + myBusiness.customerCapacity;
    }

    /// <summary>
    /// Salary is charged once, up front, at hiring; the hired applicant moves from currentAppList
    /// into myBusiness.employees.
    /// </summary>
    private void HireEmployee(int index)
    {
        if (cash >= currentAppList[index].salary)
        {
            SubtractCash(currentAppList[index].salary);
            Message("You hire " + currentAppList[index].name + ".");
            // The applicant is read by index, so it is added before RemoveAt; after removal every
            // later applicant shifts down one index.
            myBusiness.employees.Add(currentAppList[index]);
            currentAppList.RemoveAt(index);
        }
        else
            Message("You don't have enough money.");

        // Runs whether or not the hire went through, so the panel is redrawn after the "not enough
        // money" case too.
        SetUpBusiness();
    }

    private void RejectApp(int index)
    {
        currentAppList.RemoveAt(index);
        SetUpBusiness();
    }

    private List<Employee> MakeApplicantList()
    {
        List<Employee> applicants = new List<Employee>();

        // The loop runs RoundToInt(fame / 5) + 1 times, and the list stops at 10 entries: fame 12
        // gives 2 + 1 = 3 applicants, while fame 60 would give 13 and is cut to 10.
        for (int x = 0; x < Mathf.RoundToInt(myBusiness.fame / 5) + 1; x++)
        {
            if (applicants.Count < 10)
                applicants.Add(GenerateEmployee());
            else
                break;
        }

        return applicants;
    }

    /// <summary>
    /// Sums amount over all stock entries and returns 0 for an empty stock list.
    /// </summary>
    private int GetCurrentStockAmount()
    {
        int amount = 0;

        foreach (Stock S in myBusiness.stock)
            amount += S.amount;

        return amount;
    }

    /// <summary>
    /// Three sources feed stock: with fromFactory false and invOrItemList true, one unit moves out
    /// of inventory[i]; with invOrItemList false, amount units of the catalog item items[i] are
    /// added; with fromFactory true, one unit of the given name is added and i, invOrItemList and
    /// amount are ignored.
    /// </summary>
    private void StockItem(int i, bool invOrItemList, int amount, bool fromFactory, string name)
    {
        if (!fromFactory)
        {
            if (invOrItemList)//inventory
            {
                // Only the inventory path checks capacity; the catalog and factory paths add stock
                // even when the total is already at stockCapacity.
                if (GetCurrentStockAmount() < myBusiness.stockCapacity)
                {
                    if (InStock(inventory[i].name))
                        myBusiness.stock[FindStockIndexByName(inventory[i].name)].amount++;
                    else
                    {
                        // The new entry is found again by name so its amount can be set;
                        // FindStockIndexByName returns the first entry with that name.
                        myBusiness.stock.Add(new Stock(inventory[i].name, 1));
                        myBusiness.stock[FindStockIndexByName(inventory[i].name)].amount = 1;
                    }
                    // An inventory entry with a single unit is removed outright instead of being
                    // left at zero.
                    if (inventory[i].amount == 1)
                        inventory.RemoveAt(i);
                    else
                        inventory[i].amount--;

                    // The redraw is skipped while working is set, which DoCraft holds for the
                    // length of a craft and clears when it ends.
                    if (!working)
                        SetUpBusiness();
                }
                else
                    Message("You don't have room for that.");
            }
            else //standard catalog
            {
                // A name already stocked gets the amount added to its entry.
                if (InStock(items[i].name))
                    myBusiness.stock[FindStockIndexByName(items[i].name)].amount += amount;
                else
                {
                    // The entry is created with 1 and then overwritten with the requested amount,
                    // so stocking 5 of a new item leaves it at 5, not 6.
                    myBusiness.stock.Add(new Stock(items[i].name, 1));
                    myBusiness.stock[FindStockIndexByName(items[i].name)].amount = amount;
                }

                if (!working)
                    SetUpBusiness();
            }
        }
        else
        {
            // The factory path matches by the name argument alone and adds one unit per call.
            if (InStock(name))
                myBusiness.stock[FindStockIndexByName(name)].amount++;
            else
            {
                myBusiness.stock.Add(new Stock(name, 1));
                myBusiness.stock[FindStockIndexByName(name)].amount = 1;
            }
            if (!working)
                SetUpBusiness();
        }
    }

    /// <summary>
    /// Exact, case-sensitive name match; returns false for an empty stock list.
    /// </summary>
    private bool InStock(string name)
    {
        bool stocked = false;

        foreach (Stock S in myBusiness.stock)
        {
            if (S.name == name)
            {
                stocked = true;
                break;
            }
        }

        return stocked;
    }

    /// <summary>
    /// Returns the list index of the first entry named name, or -1 when none matches, so callers
    /// check InStock first before indexing with the result.
    /// </summary>
    private int FindStockIndexByName(string name)
    {
        int index = -1;

        foreach (Stock S in myBusiness.stock)
        {
            if (S.name == name)
            {
                index = myBusiness.stock.IndexOf(S);
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Each level's price grows with the current capacity, so successive upgrades cost more.
    /// </summary>
    private void UpgradeBusiness(int stockOrCustomer)//0 is stock, 1 is customer
    {
        if (stockOrCustomer == 0)
        {
            // Cost is 100 * floor(capacity^1.5 / 2) + 100: capacity 1 gives floor(0.5) = 0, so
            // 100; capacity 4 gives 8 / 2 = 4, so 500; capacity 9 gives floor(27 / 2) = 13, so
            // 1400.
            if (cash >= 100 * Mathf.FloorToInt((Mathf.Pow(myBusiness.stockCapacity, 1.5f)) / 2) + 100)
            {
                SubtractCash(100 * Mathf.FloorToInt((Mathf.Pow(myBusiness.stockCapacity, 1.5f)) / 2) + 100);
                myBusiness.stockCapacity++;
                Message("You upgrade your business.");
            }
            else
                Message("You don't have enough money.");
        }
        else
        {
            // Customer capacity uses the same formula as stock capacity, with customerCapacity in
            // its place.
            if (cash >= 100 * Mathf.FloorToInt((Mathf.Pow(myBusiness.customerCapacity, 1.5f)) / 2) + 100)
            {
                SubtractCash(100 * Mathf.FloorToInt((Mathf.Pow(myBusiness.customerCapacity, 1.5f)) / 2) + 100);
                myBusiness.customerCapacity++;
                Message("You upgrade your business.");
            }
            else
                Message("You don't have enough money.");
        }

        SetUpBusiness();
    }

    /// <summary>
    /// A new Business replaces any existing one, starting both capacities at 1 for a flat 1500.
    /// </summary>
    private void StartBusiness()
    {
        if (cash >= 1500)
        {
            myBusiness = new Business();
            myBusiness.stockCapacity = 1;
            myBusiness.customerCapacity = 1;
            SubtractCash(1500);
            Message("You buy a business space.");
            SetUpBusiness();
        }
        else
            Message("You don't have enough money.");

        SetUpBusiness();
    }

    /// <summary>
    /// Writes into the existing myBusiness, so StartBusiness must have run first; buying again
    /// resets size and efficiency to 1 and selects trade ID 0 with the factory switched off.
    /// </summary>
    private void StartFactory()
    {
        if (cash >= 25000)
        {
            myBusiness.factorySize = 1;
            myBusiness.factoryEfficiency = 1;
            myBusiness.factoryOn = false;
            myBusiness.factoryTradeID = 0;
            SubtractCash(25000);
            Message("You buy a factory.");
            SetUpBusiness();
        }
        else
            Message("You don't have enough money.");

        SetUpBusiness();
    }

    private void UpgradeFactory()
    {
        // Price is 1500 * factorySize / 2: size 1 costs 750, size 3 costs 2250.
        if (cash >= 1500 * myBusiness.factorySize / 2)
        {
            SubtractCash(1500 * myBusiness.factorySize / 2);
            myBusiness.factorySize++;
            Message("You upgrade your factory.");
        }
        else
            Message("You don't have enough money.");

        SetUpBusiness();
    }

    private void UpgradeFactoryEff()
    {
        // Efficiency upgrades use the same price rule as size, keyed on factoryEfficiency.
        if (cash >= 1500 * myBusiness.factoryEfficiency / 2)
        {
            SubtractCash(1500 * myBusiness.factoryEfficiency / 2);
            myBusiness.factoryEfficiency++;
            Message("You upgrade your factory's efficiency.");
        }
        else
            Message("You don't have enough money.");

        SetUpBusiness();
    }

    private void ChangeFactoryProduce(int tradeID)
    {
        // Stores the chosen trade ID as given, with no range check, then redraws.
        myBusiness.factoryTradeID = tradeID;
        SetUpBusiness();
    }

    public void UpdateTradeText(int button)
    {
        // With -1 the loop writes every trade in turn into the same text, so the label ends up
        // showing the last trade's name at level 0.
        if (button == -1)
        {
            foreach (SkillScore ss in trades)
                tradeLevelText.text = ss.name + " Level : 0";
        }
        else
            tradeLevelText.text = trades[button].name + " Level : " + trades[button].value;
    }

    /// <summary>
    /// Builds one line per required material as "name x needed (held)", colouring the held count
    /// red when it is below the need and lime otherwise.
    /// </summary>
    private string ProduceRequirementString(TradeRecipe tr)
    {
        string s = string.Empty;

        foreach (MaterialRequirement m in tr.requiredMaterials)
        {
            int held = HowManyDoIHave(m.name);
            s += m.name + " x " + m.amount + (m.amount > held ? "<color=red>" : "<color=lime>") + " (" + held + ") </color>";
        }

        // The length includes the color tags; strings of 101–119 characters are shrunk to size 12,
        // and 120 or longer to size 9.
        if (s.Length > 100)
        {
            if (s.Length < 120)
                s = "<size=12>" + s + "</size>";
            else
                s = "<size=9>" + s + "</size>";
        }

        return s;
    }

    private int HowManyDoIHave(string itemName)
    {
        // Returns 0 for items not held instead of an index lookup that would fail.
        if (HasItem(itemName))
            return inventory[FindInvIndexByName(itemName)].amount;
        else
            return 0;
    }

    private bool HasCancer()
    {
        bool cancer = false;

        // True when any acquired disease is named exactly "Cancer".
        for (int d = 0; d < aquiredDiseases.Count; d++)
        {
            if (aquiredDiseases[d].name == "Cancer")
            {
                cancer = true;
                break;
            }
        }

        return cancer;
    }

    private int GetDiseaseEffectOnHealth()
    {
        int hurtAmount = 0;

        // Only the first disease whose skills include "Health" counts: severity 2 with
        // stats[0].maxValue 100 gives round(2 * 5) + 1 = 11.
        for (int d = 0; d < aquiredDiseases.Count; d++)
        {
            if (aquiredDiseases[d].skills.Contains("Health"))
            {
                hurtAmount = Mathf.RoundToInt(aquiredDiseases[d].severity * (stats[0].maxValue / 20f)) + 1;
                break;
            }
        }

        return hurtAmount;
    }

    public void Craft(int index)
    {
        StartCraft(tradeRecipes[index]);
    }

    /// <summary>
    /// Entry point for a craft; the health check here decides between starting DoCraft and showing
    /// the death warning box.
    /// </summary>
    public void StartCraft(TradeRecipe crafting)
    {
        // The predicted value must stay at 1 or above: with stats[0] at 50, timeCost 2,
        // moodMultiplier 1 and a disease effect of 11, 50 - 6 - 22 = 22, so the craft starts.
        if (stats[0].currentValue - Mathf.RoundToInt(3 * crafting.timeCost * moodMultiplier) - (GetDiseaseEffectOnHealth() * crafting.timeCost) >= 1)
        {
            craftProgFill.color = new Color(craftProgFill.color.r, craftProgFill.color.g, craftProgFill.color.b, 1);
            working = true;
            // DoCraft starts before the second check below; when a requirement fails, DoCraft
            // itself reports it and clears working.
            StartCoroutine(DoCraft(1, crafting));

            // Buttons are locked only when every DoCraft requirement already holds, so a failed
            // attempt leaves the UI usable.
            if (stats[1].currentValue >= crafting.timeCost * 10 && HasRequiredItemsForRecipe(crafting) && CheckSkills(crafting.requiredSkills) && CheckToolReqs(crafting))
            {
                LockAllButtons();

                foreach (GameObject G in TradeInstButtons)
                    G.GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            warningText.text = "This action will kill you. Would you like to die?";
            warningBox.SetActive(true);
        }
    }

    /// <summary>
    /// Runs one in-game minute per call and restarts itself for the next minute; each call rechecks
    /// tools, skills and materials, so losing one mid-craft ends it with a message.
    /// </summary>
    public IEnumerator DoCraft(int currentMinute, TradeRecipe crafting)
    {
        if (CheckToolReqs(crafting))
        {
            if (CheckSkills(crafting.requiredSkills))
            {
                // && binds tighter than ||, so the stats[1] threshold of timeCost * 10 is checked
                // only on minute 1 and any later minute passes.
                if (stats[1].currentValue >= crafting.timeCost * 10 && currentMinute == 1 || currentMinute > 1)
                {
                    if (HasRequiredItemsForRecipe(crafting))
                    {
                        // On the first minute the clock is taken out of fast-forward and paused,
                        // so time moves only through this coroutine's AdvanceTime calls.
                        if (currentMinute == 1)
                        {
                            audio.PlayClip(4, 0.8F);

                            fastForward = false;
                            NormalSpeedButton.SetActive(false);
                            FFButton.GetComponent<Button>().interactable = false;
                            pause = true;
                        }

                        if (currentMinute <= crafting.timeCost * 60)
                        {
                            yield return new WaitForSeconds(0.028F);
                            // Progress fills linearly: minute 30 of a one-hour recipe gives 30 /
                            // 60 = 0.5.
                            craftProgFill.fillAmount = (float)currentMinute / (crafting.timeCost * 60);
                            AdvanceTime("minutes", 1, true);
                            // Once per in-game hour, stats[1] drops by round(10 * moodMultiplier);
                            // stats[2] drops by round(6 * moodMultiplier) when it is above that,
                            // otherwise UpdateStatus(0, -3) is applied instead.
                            if (currentMinute % 60 == 0)
                            {
                                stats[1].currentValue -= Mathf.RoundToInt(10 * moodMultiplier);
                                if (stats[2].currentValue > 6 * moodMultiplier)
                                    stats[2].currentValue -= Mathf.RoundToInt(6 * moodMultiplier);
                                else
                                    UpdateStatus(0, -3);
                            }
                            currentMinute++;
                            UpdateAllStatusBars();
                            // Each in-game minute of crafting re-enters this coroutine with
                            // currentMinute + 1, so a recipe with timeCost 2 runs 120 steps of about
                            // 0.028 s each, roughly 3.4 s of real time.
                            StartCoroutine(DoCraft(currentMinute, crafting));
                        }
                        else
                        {

                            foreach (GameObject G in TradeInstButtons)
                                G.GetComponent<Button>().interactable = true;


                            // A new product is added as the catalog Item found by name; one
                            // already held gets its amount raised by one.
                            if (FindInvIndexByName(crafting.itemProduced) == -1)
                                inventory.Add(FindItemByName(crafting.itemProduced));
                            else
                                inventory[FindInvIndexByName(crafting.itemProduced)].amount++;

                            // Materials are taken only at completion, after the last minute's
                            // check has confirmed they are still held.
                            RemoveCraftingMats(crafting);
                            // The recipe type's text must match a trade name; that trade's level
                            // rises by one per finished craft.
                            trades[FindTradeIndexByName(crafting.type.ToString())].value++;
                            PressWSButton();
                            UpdateTradeText(FindTradeIndexByName(crafting.type.ToString()));
                            UnlockAllButtons();
                            working = false;
                            Message("You craft " + crafting.itemProduced + " and get a bit better at " + crafting.type.ToString() + ".");
                            audio.PlayClip(3, 0.5F);

                            // stats[3] drops by round(2 * moodMultiplier * timeCost) once per
                            // craft.
                            stats[3].currentValue -= Mathf.RoundToInt(2 * moodMultiplier * crafting.timeCost);

                            UpdateSkillText();
                            UpdateAllStatusBars();
                            UpdateHouseButtons();
                            FFButton.GetComponent<Button>().interactable = true;
                            // The clock resumes only when the player had not paused it by button,
                            // and a new Clock coroutine is started only when none is stored.
                            if(!pausedFromButton)
                            {
                                pause = false;
                                if(clock == null)
                                    clock = StartCoroutine(Clock());
                            }
                            StartCoroutine(ClearBar(craftProgFill));
                        }
                    }
                    else
                    {
                        Message("You lack the required materials.");
                        working = false;
                    }
                }
                else
                {
                    Message("You're too tired to do that right now.");
                    working = false;
                }
            }
            else
            {
                // Collects each required skill whose value exceeds the player's same-named skill,
                // for the "You need" message.
                List<SkillScore> reqMissing = new List<SkillScore>();

                for (int s = 0; s < skills.Count; s++)
                {
                    for (int r = 0; r < crafting.requiredSkills.Count; r++)
                    {
                        if (crafting.requiredSkills[r].name == skills[s].name && crafting.requiredSkills[r].value > skills[s].value)
                            reqMissing.Add(crafting.requiredSkills[r]);
                    }
                }

                string message = string.Empty;

                // Text is built only for one to four missing entries.
                if (reqMissing.Count == 1)
                    message = reqMissing[0].name + "- " + reqMissing[0].value;
                if (reqMissing.Count == 2)
                    message = reqMissing[0].name + "- " + reqMissing[0].value + ", " + reqMissing[1].name + "- " + reqMissing[1].value;
                if (reqMissing.Count == 3)
                    message = reqMissing[0].name + "- " + reqMissing[0].value + ", " + reqMissing[1].name + "- " + reqMissing[1].value + ", " + reqMissing[2].name + "- " + reqMissing[2].value;
                if (reqMissing.Count == 4)
                    message = reqMissing[0].name + "- " + reqMissing[0].value + ", " + reqMissing[1].name + "- " + reqMissing[1].value + ", " + reqMissing[2].name + "- " + reqMissing[2].value + ", " + reqMissing[3].name + "- " + reqMissing[3].value;

                Message("You need: " + message + ".");
                working = false;
            }
        }
        else
        {
            // Lists every required tool not found in inventory, joined with commas and "and".
            List<string> reqMissing = new List<string>();

            for (int t = 0; t < crafting.requiredTools.Count; t++)
            {
                if (!HasItem(crafting.requiredTools[t]))
                    reqMissing.Add(crafting.requiredTools[t]);
            }

            string message = string.Empty;

            if (reqMissing.Count == 1)
                message = reqMissing[0];
            if (reqMissing.Count == 2)
                message = reqMissing[0] + " and " + reqMissing[1];
            if (reqMissing.Count == 3)
                message = reqMissing[0] + ", " + reqMissing[1] + ", and " + reqMissing[2];
            if (reqMissing.Count == 4)
                message = reqMissing[0] + ", " + reqMissing[1] + ", " + reqMissing[2] + ", and " + reqMissing[3];

            Message("You're missing items: " + message + ".");
            working = false;
        }
    }

    /// <summary>
    /// No break, so with duplicate names the last match wins; returns -1 when no trade has that
    /// name.
    /// </summary>
    private int FindTradeIndexByName(string name)
    {
        int index = -1;

        foreach (SkillScore ss in trades)
        {
            if (ss.name == name)
                index = trades.IndexOf(ss);
        }

        return index;
    }

    /// <summary>
    /// Returns the first catalog Item with that name, or null when none matches.
    /// </summary>
    private Item FindItemByName(string name)
    {
        Item item = null;

        foreach (Item i in items)
        {
            if (i.name == name)
            {
                item = i;
                break;
            }
        }

        return item;
    }

    /// <summary>
    /// Relies on HasRequiredItemsForRecipe having passed, so each material is found; an entry whose
    /// amount reaches zero or below is removed from inventory.
    /// </summary>
    private void RemoveCraftingMats(TradeRecipe tr)
    {
        foreach (MaterialRequirement m in tr.requiredMaterials)
        {
            inventory[FindInvIndexByName(m.name)].amount -= m.amount;
            if (inventory[FindInvIndexByName(m.name)].amount <= 0)
            {
                inventory[FindInvIndexByName(m.name)].amount = 1;
                inventory.RemoveAt(FindInvIndexByName(m.name));
            }
        }
    }

    /// <summary>
    /// True only when every material is held in at least the needed amount; the first shortfall
    /// stops the loop, and a recipe with no materials returns false.
    /// </summary>
    private bool HasRequiredItemsForRecipe(TradeRecipe recipe)
    {
        bool has = false;

        for (int m = 0; m < recipe.requiredMaterials.Count; m++)
        {
            if (HasItem(recipe.requiredMaterials[m].name) && inventory[FindInvIndexByName(recipe.requiredMaterials[m].name)].amount >= recipe.requiredMaterials[m].amount)
                has = true;
            else
            {
                has = false;
                break;
            }
        }

        return has;
    }

    /// <summary>
    /// Returns a new list of the matching inventory items, in inventory order.
    /// </summary>
    private List<Item> FindInventoryItemsByType(Item.Type type)
    {
        List<Item> temp = new List<Item>();

        foreach (Item I in inventory)
        {
            if (I.type == type)
                temp.Add(I);
        }

        return temp;
    }

    /// <summary>
    /// Enables each house action only when a matching item type is held; the food, gym and book
    /// dropdowns are rebuilt from inventory each call.
    /// </summary>
    public void UpdateHouseButtons()
    {
        if (HasItemType(Item.Type.Food))
        {
            houseDDs[0].ClearOptions();
            foodDigits.Clear();

            foreach (Item I in FindInventoryItemsByType(Item.Type.Food))
            {
                houseDDs[0].options.Add(new Dropdown.OptionData(I.name + " x " + I.amount));
                // foodDigits gets one entry per option with the digit count of its amount: 7 gives
                // 1, 42 gives 2, 150 gives 3; amounts of 1,000,000 or more add nothing.
                if (I.amount < 10)
                    foodDigits.Add(1);
                if (I.amount >= 10 && I.amount < 100)
                    foodDigits.Add(2);
                if (I.amount >= 100 && I.amount < 1000)
                    foodDigits.Add(3);
                if (I.amount >= 1000 && I.amount < 10000)
                    foodDigits.Add(4);
                if (I.amount >= 10000 && I.amount < 100000)
                    foodDigits.Add(5);
                if (I.amount >= 100000 && I.amount < 1000000)
                    foodDigits.Add(6);
            }

            houseButtons[0].interactable = true;
            houseButtons[6].interactable = true;
            houseDDs[0].interactable = true;
            // With a single option the selection is forced to index 0 before the shown label is
            // refreshed.
            if (houseDDs[0].options.Count == 1)
                houseDDs[0].value = 0;
            houseDDs[0].RefreshShownValue();
        }
        else
        {
            houseButtons[0].interactable = false;
            houseButtons[6].interactable = false;
            houseDDs[0].interactable = false;
            houseDDs[0].ClearOptions();
        }

        // The television and computer dropdowns are enabled or disabled here but their options are
        // not rebuilt.
        if (HasItemType(Item.Type.Television))
        {
            houseButtons[1].interactable = true;
            houseDDs[3].interactable = true;
            if (houseDDs[3].options.Count == 1)
                houseDDs[3].value = 0;
            houseDDs[3].RefreshShownValue();
        }
        else
        {
            houseButtons[1].interactable = false;
            houseDDs[3].interactable = false;
        }

        if (HasItemType(Item.Type.Gym))
        {
            houseDDs[2].options.Clear();

            // Gym options show names only, with no amount or digit list.
            foreach (Item I in FindInventoryItemsByType(Item.Type.Gym))
            {
                houseDDs[2].options.Add(new Dropdown.OptionData(I.name));
            }
            houseButtons[2].interactable = true;
            houseDDs[2].interactable = true;
            if (houseDDs[2].options.Count == 1)
                houseDDs[2].value = 0;
            houseDDs[2].RefreshShownValue();
        }
        else
        {
            houseButtons[2].interactable = false;
            houseDDs[2].interactable = false;
            houseDDs[2].ClearOptions();
        }

        if (HasItemType(Item.Type.Computer))
        {
            houseButtons[3].interactable = true;
            houseDDs[4].interactable = true;
            if (houseDDs[4].options.Count == 1)
                houseDDs[4].value = 0;
            houseDDs[4].RefreshShownValue();
        }
        else
        {
            houseButtons[3].interactable = false;
            houseDDs[4].interactable = false;
        }

        if (HasItemType(Item.Type.Book))
        {
            houseDDs[1].options.Clear();
            bookDigits.Clear();

            // bookDigits follows the same digit rule as foodDigits, one entry per book option.
            foreach (Item I in FindInventoryItemsByType(Item.Type.Book))
            {
                houseDDs[1].options.Add(new Dropdown.OptionData(I.name + " x " + I.amount));
                if (I.amount < 10)
                    bookDigits.Add(1);
                if (I.amount >= 10 && I.amount < 100)
                    bookDigits.Add(2);
                if (I.amount >= 100 && I.amount < 1000)
                    bookDigits.Add(3);
                if (I.amount >= 1000 && I.amount < 10000)
                    bookDigits.Add(4);
                if (I.amount >= 10000 && I.amount < 100000)
                    bookDigits.Add(5);
                if (I.amount >= 100000 && I.amount < 1000000)
                    bookDigits.Add(6);
            }

            houseButtons[4].interactable = true;
            houseDDs[1].interactable = true;
            if (houseDDs[1].options.Count == 1)
                houseDDs[1].value = 0;
            houseDDs[1].RefreshShownValue();
        }
        else
        {
            houseButtons[4].interactable = false;
            houseDDs[1].interactable = false;
            houseDDs[1].ClearOptions();
        }
    }

    private void UpdateDayTimeText()
    {
        // Minutes below 10 get a leading zero while hours do not: day 3, 7 hours, 5 minutes shows
        // "Day 3 - 7:05".
        if (mins < 10)
            dayTimeText.text = "Day " + day + " - " + (hours) + ":0" + mins;
        else
            dayTimeText.text = "Day " + day + " - " + (hours) + ":" + mins;
    }

    private void UpdateCashText()
    {
        // The digit count of the rounded cash picks the format: below ten digits it shows two
        // decimals with separators; at ten or more, 1,234,567,890 becomes "$1.23B".
        if (Mathf.RoundToInt((float)cash).ToString().Length < 10)
            cashText.text = "$" + cash.ToString("n2");
        if (Mathf.RoundToInt((float)cash).ToString().Length >= 10)
            cashText.text = "$" + (cash / 1000000000).ToString("n2") + "B";

        UpdateSkillText();
    }

    private void UpdateMajorText()
    {
        majorText.text = "Current Major: \n" + currentMajor.displayName + "\n\nCurrent Progress: \n" + currentMajor.creditHours + "/" + currentMajor.creditsReq;
    }

    /// <summary>
    /// Shows a notice sized to its text and schedules its fade; each new call cancels the pending
    /// fade and resets full opacity, so the latest message replaces the previous one.
    /// </summary>
    public void Message(string message)
    {
        string[] texts = message.Split('\n');
        int lines = texts.Length;
        int biggestLN = GetLongestString(texts).Length - 1;

        messageText.GetComponent<CanvasGroup>().alpha = 1;

        messageText.text = message;
        // Width is (longest line length - 1) * 10 + 30 and height 23 per line: "Hello" gives 4 *
        // 10 + 30 = 70 by 23; an empty message gives a width of 20.
        messageBG.GetComponent<RectTransform>().sizeDelta = new Vector2(biggestLN*10+30, 23*lines);
        messageBG.GetComponent<CanvasGroup>().alpha = 1;

        CancelInvoke("FadeOutText");
        // The fade starts half a second per line later, so a two-line message stays fully visible
        // for one second.
        Invoke("FadeOutText", texts.Length/2.0F);
    }

    /// <summary>
    /// Lowers both alphas by 0.02 every 0.05 s, so a full fade takes about 50 steps, roughly 2.5 s.
    /// </summary>
    private void FadeOutText()
    {
        messageText.GetComponent<CanvasGroup>().alpha -= 0.02F;
        messageBG.GetComponent<CanvasGroup>().alpha -= 0.02F;
        if (messageText.GetComponent<CanvasGroup>().alpha > 0)
            Invoke("FadeOutText", 0.05F);
    }

    /// <summary>
    /// Strict &gt; keeps the first of equally long strings; returns an empty string when every
    /// entry is empty.
    /// </summary>
    private string GetLongestString(string[] input)
    {
        string output = string.Empty;
        int length = 0;

        for (int i = 0; i < input.Length; i++)
        {
            if (input[i].Length > length)
            {
                length = input[i].Length;
                output = input[i];
            }
        }

        return output;
    }
    #region VisualEffects

    /// <summary>
    /// Locks input and cancels any death fade, since both effects drive the same sleepEffect
    /// overlay and its CanvasGroup alpha.
    /// </summary>
    private void SleepEffect()
    {
        LockAllButtons();
        sleeping = true;
        sleepEffect.gameObject.SetActive(true);
        sleepEffect.GetComponent<CanvasGroup>().alpha = 0;
        CancelInvoke("FadeInDeath");
        CancelInvoke("FadeOutDeath");

        FadeInSleep();
    }

    /// <summary>
    /// Alpha rises 0.05 every 0.05 s, about 20 steps; only at full opacity is the sleep time
    /// applied, so the clock jump is hidden behind the overlay.
    /// </summary>
    private void FadeInSleep()
    {
        sleepEffect.GetComponent<CanvasGroup>().alpha += 0.05F;
        if (sleepEffect.GetComponent<CanvasGroup>().alpha < 1)
            Invoke("FadeInSleep", 0.05F);
        else
        {
            int bedIndex = FindInvIndexByType(Item.Type.Bed);

            // Expects a Bed-type item in inventory; time advances one hour per loop, bed timeCost
            // * currentlySleepingHowMuch times, so timeCost 8 and a factor of 1 pass 8 hours.
            for (int i = 0; i < inventory[bedIndex].timeCost * currentlySleepingHowMuch; i++)
                AdvanceTime("minutes", 60, false);
            UpdateDayTimeText();
            UpdateAllStatusBars();
            Invoke("FadeOutSleep", 0.05F);
        }
    }

    /// <summary>
    /// When fully faded the overlay is hidden, input is unlocked and sleeping is cleared.
    /// </summary>
    private void FadeOutSleep()
    {
        sleepEffect.GetComponent<CanvasGroup>().alpha -= 0.05F;
        if (sleepEffect.GetComponent<CanvasGroup>().alpha > 0)
            Invoke("FadeOutSleep", 0.05F);
        else
        {
            sleepEffect.gameObject.SetActive(false);
            UnlockAllButtons();
            sleeping = false;
        }
    }
        
    /// <summary>
    /// Turns direct deposit off and disables house actions before the slow fade, and cancels sleep
    /// fades that would fight over the same overlay.
    /// </summary>
    private void DeathEffect()
    {
        LockAllButtons();
        audio.PlayClip(7, 0.8F);

        directDeposit = false;
        ddText.text = "Direct Deposit: \nOFF";

        foreach (Button B in houseButtons)
            B.interactable = false;
        if(!sleepEffect.gameObject.activeSelf)
            sleepEffect.gameObject.SetActive(true);
        sleepEffect.GetComponent<CanvasGroup>().alpha = 0;
        FadeInDeath();
        CancelInvoke("FadeInSleep");
        CancelInvoke("FadeOutSleep");
    }

    private void FadeInDeath()
    {
        // Alpha rises 0.01 every 0.1 s, about 100 steps, so the fade to black takes roughly 10 s.
        sleepEffect.GetComponent<CanvasGroup>().alpha += 0.01F;
        if (sleepEffect.GetComponent<CanvasGroup>().alpha < 1)
            Invoke("FadeInDeath", 0.1F);
        else
        {
            // All PlayerPrefs are wiped first, then timesDead and the life multiplier are written
            // back, so these two values outlast the reset.
            PlayerPrefs.DeleteAll();
            timesDead++;
            PlayerPrefs.SetInt("timesDead", timesDead);
            PlayerPrefs.SetString("lifeMultiplier_fixed", currentLifeMultiplier.ToString());
            // ResetValues(true) followed by Start() rebuilds game state behind the black overlay;
            // any open random event or warning box is closed.
            ResetValues(true);
            Start();
            if (RandomEventBox.activeSelf)
                RandomEventBox.SetActive(false);
            if (warningBox.activeSelf)
                warningBox.SetActive(false);
            Invoke("FadeOutDeath", 0.1F);
        }
    }

    /// <summary>
    /// At alpha 0 the death summary appears, dying is cleared, and input and house buttons are
    /// re-enabled.
    /// </summary>
    private void FadeOutDeath()
    {
        sleepEffect.GetComponent<CanvasGroup>().alpha -= 0.01F;
        if (sleepEffect.GetComponent<CanvasGroup>().alpha > 0)
            Invoke("FadeOutDeath", 0.1F);
        else
        {
            deathSummaryText.text = deathString;
            deathSummaryBox.SetActive(true);
            sleepEffect.gameObject.SetActive(false);
            dying = false;
            UnlockAllButtons();
            foreach (Button B in houseButtons)
                B.interactable = true;
        }
    }
    #endregion
}
