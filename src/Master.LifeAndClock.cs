/*
 * Runs one life of the simulation: it resets state on death or full reset, drives game time, and
 * handles the bank, the business, diseases, ad-driven sales and the summary panel. Clock is a
 * coroutine that waits one game minute and then starts a fresh copy of itself, storing the handle
 * in clock. Each minute, hour and day it calls DoMinuteStuff, DoHourStuff or DoDayStuff, which
 * change shared fields such as cash, stats, skills, customers and stocks. Money gains go through
 * CashAdder, which counts cash up over many small steps toward the target kept in cashConfirm.
 * AutoSaveClock schedules itself the same way through saveClock, and SaveGame persists the result
 * after most player actions.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using LitJson;
using UnityEngine.Purchasing;

public partial class Master : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Puts every per-life field back to its starting value. With fromDeath true, the death count
    /// and life multiplier are reloaded from PlayerPrefs and the clocks are restarted. With
    /// fromDeath false, both are zeroed and "GAME RESET" is shown. Either way the method ends by
    /// saving, so the fresh state replaces the old save.
    /// </summary>
    private void ResetValues(bool fromDeath)
    {

        // The cash-count animation is stopped before its pending amount is zeroed, so no money
        // from the old life is counted into cash after the reset.
        CancelInvoke("SubtractAdder");
        cashCurrentlyBeingAdded = 0;
        cashConfirm = 0;
        cashAdder.GetComponent<CanvasGroup>().alpha = 0;
        // The saved CD countdown keys and the in-memory countdown are cleared together, so the
        // deposit button can be used again and no payout arrives later.
        PlayerPrefs.DeleteKey("CDTimeLeft");
        PlayerPrefs.DeleteKey("CDFinal");
        currentCDAmount = 0;
        timeLeftOnCD = 0;
        codDepBut.interactable = true;
        endCODMoneyDisplay.text = "$" + 0;

        // Only a full reset zeroes timesDead and the multiplier. On death they are read back from
        // PlayerPrefs further down, after the rest of the reset.
        if (!fromDeath)
        {
            timesDead = 0;
            currentLifeMultiplier = 0;
            Message("GAME RESET");
        }

        hours = 0;
        mins = 0;
        day = 1;

        tvButtonText.text = string.Empty;
        compButtonText.text = string.Empty;

        if (aquiredDiseases.Count > 0)
        {
            aquiredDiseases.Clear();
        }
        cash = 0;
        bankBalance = 0;
        // Fresh default Job, Major and House objects replace the current ones, instead of the old
        // objects being reset in place.
        currentJob = new Job();
        currentMajor = new Major();
        currentHouse = new House();

        //reset your job exp
        for (int i = 0; i < jobs.Count; i++)
        {
            jobs[i].experience = 0;
        }

        //reset your school stuff
        for (int i = 0; i < majors.Count; i++)
        {
            majors[i].creditHours = 0;
            majors[i].paidFor = false;
        }

        //reset your skills
        foreach (SkillScore s in skills)
        {
            s.value = 0;
        }

        //reset your stats
        stats[0].maxValue = (int)(skills[1].value + 1.5f + 100);
        stats[1].maxValue = (int)(skills[4].value + 1.5f + 100);
        stats[2].maxValue = (int)(skills[5].value + 1.5f + 100);
        stats[3].maxValue = (int)(skills[3].value + 1.5f + 100);

        // Every stat starts the new life full, at its maximum.
        stats[0].currentValue = stats[0].maxValue;
        stats[1].currentValue = stats[1].maxValue;
        stats[2].currentValue = stats[2].maxValue;
        stats[3].currentValue = stats[3].maxValue;

        //reset your trades
        foreach (SkillScore t in trades)
        {
            t.value = 0;
        }

        //reset inventory and items
        inventory.Clear();
        // The inventory restarts with one default Item, and every item in the catalog gets its
        // amount set back to 1.
        inventory.Add(new Item());
        foreach (Item i in items)
        {
            i.amount = 1;
        }

        //reset degree listv
        degrees.Clear();

        //reset business stuff
        myBusiness = new Business();
        // The factory's buttons belong to the old business.
        foreach (GameObject g in permBusinessButts)
        {
            // Each button GameObject is destroyed before the list is cleared, so the list never
            // holds references to destroyed objects.
            Destroy(g);
        }
        permBusinessButts.Clear();
        // RevokeSale has to run while a sale is active so that marked-down prices are raised back.
        // Zeroing currentSale alone would leave the catalog discounted.
        if (currentSale > 0)
        {
            RevokeSale();

        }
        currentSale = 0;
        hoursOfSale = 0;

        // Both the house dropdowns and the service list are emptied. RemoveService treats indices
        // 3 and 4 of houseDDs as the television and computer lists.
        foreach (Dropdown d in houseDDs)
        {
            d.ClearOptions();
        }

        serviceList.Clear();

        serviceCosts = 0;

        criminalRecord.Clear();

        currentAppList.Clear();

        currentCustomerList.Clear();

        dailyCustomerCount.Clear();
        dailyCustomers = 0;

        lifeTimeCash = 0;

        //reset stock market
        if (File.Exists(Application.persistentDataPath + "/StockInfo.json"))
        {
            // The saved stock and share files are deleted and both lists cleared, so no old market
            // data is reloaded and a new market is built below.
            File.Delete(Application.persistentDataPath + "/StockInfo.json");
        }
        stockHolder.Clear();
        if (File.Exists(Application.persistentDataPath + "/ShareInfo.json"))
        {
            File.Delete(Application.persistentDataPath + "/ShareInfo.json");
        }
        stockShares.Clear();

        //make new stockholder
        for (int i = 0; i < 10; i++)
        {
            // Range(int,int) excludes its upper bound, so letters come from index 0 to
            // alphabet.Length - 1.
            stockHolder.Add(GenerateStock(alphabet[UnityEngine.Random.Range(0, alphabet.Length)].ToString()
                + alphabet[UnityEngine.Random.Range(0, alphabet.Length)].ToString()
                + alphabet[UnityEngine.Random.Range(0, alphabet.Length)].ToString()));
        }
        // Each stock's index is set to its position in the list, and UpdateStock advances it once
        // before the graph is drawn.
        for (int i = 0; i < stockHolder.Count; i++)
        {
            stockHolder[i].index = i;
            UpdateStock(stockHolder[i]);
        }
        // The graph always shows the first stock over "days". The name label reads
        // currentStockIndex, which this method leaves unchanged, so that index must stay below the
        // ten stocks just made.
        PlotLineGraph(stockHolder[0], "days");
        currentStockName.text = stockHolder[currentStockIndex].name;

        // The new market is written to disk right away, so it replaces the deleted StockInfo file.
        WriteJsonStock();



        if (fromDeath)
        {
            timesDead = PlayerPrefs.GetInt("timesDead");
            if (PlayerPrefs.HasKey("lifeMultiplier_fixed"))
            {
                // The string key is parsed as a double and takes precedence. The float key is read
                // only when the string key is absent.
                currentLifeMultiplier = Double.Parse(PlayerPrefs.GetString("lifeMultiplier_fixed"));
            }
            else
            {
                currentLifeMultiplier = PlayerPrefs.GetFloat("lifeMultiplier");
            }
            // A clock or autosave coroutine is started only when its handle is null, so a second
            // copy is not launched next to one that is still running.
            if (clock == null)
            {
                clock = StartCoroutine(Clock());
            }
            if (saveClock == null)
            {
                saveClock = StartCoroutine(AutoSaveClock());
            }
            // An open work window is swapped for the house window, and all four progress fills are
            // emptied, so no action from the old life looks half done.
            if (workWindow.activeSelf == true)
            {
                workWindow.SetActive(false);
                houseWindow.SetActive(true);
            }
            houseProgFill.fillAmount = 0;
            workProgFill.fillAmount = 0;
            classProgFill.fillAmount = 0;
            craftProgFill.fillAmount = 0;
        }

        // Every panel is refreshed from the reset values. PurchaseMultiplier runs the same
        // sequence after the multiplier changes.
        UpdateJobExp();
        UpdateMajorText();
        UpdateHouseButtons();
        UpdateHouseText();
        UpdateSkillText();
        UpdateServiceList();
        UpdateTradeText(-1);
        UpdateAllStatusBars();
        UpdateApplianceList();
        UpdateBusinessText();
        UpdateCashText();
        UpdateDayTimeText();
        SetUpBusiness();
        SetUpInventory();
        SetUpJobs();
        SetUpSchool();
        SetUpWorkshop();
        PressSummaryButton();

        //reset apps
            goToWorkButton.interactable = false;
            goToClassButton.interactable = false;
            FYDButton.interactable = false;

            foreach (GameObject bg in allPanels)
            {
                bg.SetActive(false);
            }
            housePanel.SetActive(true);

            directDeposit = false;
            ddText.text = "Direct Deposit: \nOFF";

        // Saving here makes the wiped state the stored one, so a restart does not bring back the
        // old life.
        SaveGame(false);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key first, so ResetValues(false) works from an empty store. Plug
    /// is set to 1 both before and after Start(), so the key is 1 while Start runs and is still 1
    /// afterward.
    /// </summary>
    public void ResetGame()
    {
        PlayerPrefs.DeleteAll();
        ResetValues(false);
        PlayerPrefs.SetInt("Plug", 1);
        Start();
        PlayerPrefs.SetInt("Plug", 1);
    }

    /// <summary>
    /// Scans the whole list with no early exit. If several jobs share the name, the last match
    /// wins; if none matches, the result is -1. IndexOf gives the position of that job object in
    /// the list.
    /// </summary>
    private int FindJobByName(string name)
    {
        int index = -1;
        foreach (Job j in jobs)
        {
            if (j.name == name)
            {
                index = jobs.IndexOf(j);
            }
        }
        return index;
    }

    public void OpenFinePayBox()
    {
        // The fine is the sum of salaries for the jobs named in the record, times 1000, rounded to
        // a whole number. For example, one entry for a job with salary 12.5 gives 12500, shown in
        // the current culture's currency format with two decimals.
        double fine = System.Math.Round(TotalFineCosts() * 1000);
        criminalRecordResetText.text = "It will cost you:\n" + fine.ToString("c2") + "\nto clear your record.\n\nProceed?";
    }

    public void ClearRecord()
    {
        // The fine is computed the same way as in OpenFinePayBox, so the amount charged matches
        // the amount shown. The record is cleared only when cash covers the whole fine.
        double fine = System.Math.Round(TotalFineCosts() * 1000);
        if (cash >= fine)
        {
            SubtractCash(fine);
            criminalRecord.Clear();
            SaveGame(false);
            Message("Your criminal record has been cleared!");
            PressSummaryButton();
        }
        else
        {
            Message("You don't have enough money to do that.");
        }
    }

    private double TotalFineCosts()
    {
        double val = 0;
        for (int i = 0; i < criminalRecord.Count; i++)
        {
            // Every record entry must be the name of a job in jobs, because the index from
            // FindJobByName is used directly.
            val += jobs[FindJobByName(criminalRecord[i])].salary;
        }
        return val;
    }

    /// <summary>
    /// Works like FindJobByName but over majors: the last match wins, and -1 means no major has
    /// that name.
    /// </summary>
    private int FindMajorByName(string name)
    {
        int index = -1;
        foreach (Major m in majors)
        {
            if (m.name == name)
            {
                index = majors.IndexOf(m);
            }
        }
        return index;
    }

    /// <summary>
    /// Waits 10 real seconds, saves, and then starts a new copy of itself, whose handle replaces
    /// saveClock. During the tutorial it ends at once without saving or rescheduling.
    /// </summary>
    IEnumerator AutoSaveClock()
    {
        if (!inTutorial)
        {
            yield return new WaitForSeconds(10);
            SaveGame(false);
            saveClock = StartCoroutine(AutoSaveClock());
        }
        yield break;
    }

    /// <summary>
    /// Each run waits timeScale seconds (a quarter of that in fast-forward), advances the clock by
    /// one game minute and then starts a fresh copy of itself. While paused or in the tutorial it
    /// ends without rescheduling. For example, at 23:59 on day 4 the minutes wrap to 0, hours
    /// become 0, day becomes 5 and DoDayStuff runs.
    /// </summary>
    IEnumerator Clock()
    {
        if (!inTutorial && !pause)
        {
            if (!fastForward)
            {
                yield return new WaitForSeconds(timeScale);
            }
            else
            {
                yield return new WaitForSeconds(timeScale / 4);
            }
            // A minute-59 tick only rolls over to the next hour or day. It does not run
            // DoMinuteStuff or the random-event check.
            if (mins == 59) //1 hr
            {
                mins = 0;
                // At midnight, DoDayStuff runs in place of the hourly stat drain and DoHourStuff,
                // so DoHourStuff only ever sees hours 1 to 23.
                if (hours >= 23) //1 day
                {
                    hours = 0;
                    day++;
                    DoDayStuff();
                }
                else
                {
                    hours++;
                    // Stat 2 loses moodMultiplier rounded to an int each hour. Once stat 2 is
                    // empty, stat 0 loses 1 instead. RoundToInt rounds halves to even, so 1.5
                    // gives 2 and 2.5 also gives 2.
                    if (stats[2].currentValue > 0)
                    {
                        stats[2].currentValue -= Mathf.RoundToInt(1 * moodMultiplier);
                        UpdateStatusBars(2);
                    }
                    else
                    {
                        UpdateStatus(0, -1);
                        UpdateStatusBars(0);
                    }
                    DoHourStuff();
                }
            }
            else
            {
                mins++;
                // The chance of an event is about 1 in 1500 per game minute.
                if (DecideIfRandomEventHappens())
                {
                    ThrowRandomEvent();
                }
                // The same drain runs at minutes 10, 20, 30, 40 and 50. With the hourly tick, stat
                // 2 is drained six times per game hour, and five times in the hour that ends at
                // midnight.
                if (mins % 10 == 0)
                {
                    //tick something every X mins here
                    if (stats[2].currentValue > 0)
                    {
                        stats[2].currentValue -= Mathf.RoundToInt(1 * moodMultiplier);
                        UpdateStatusBars(2);
                    }
                    else
                    {
                        UpdateStatus(0, -1);
                        UpdateStatusBars(0);
                    }
                }
                //do minute tick
                DoMinuteStuff();
            }
            UpdateDayTimeText();
            // The new coroutine handle replaces clock. UnpauseGame and ResetValues check this
            // field before they start a clock.
            clock = StartCoroutine(Clock());
        }
        yield break;
    }

    /// <summary>
    /// Daily upkeep, skipped while dying. In order, it counts down the CD, rolls for a disease,
    /// adds interest, records the business's daily totals, bills services, draws job applicants and
    /// updates every stock.
    /// </summary>
    private void DoDayStuff()
    {
        if (!dying)
        {
            if (timeLeftOnCD > 0)
            {
                timeLeftOnCD--;
                // When the countdown reaches zero, the deposit is paid out through CashAdder, the
                // deposit button is enabled again and the shown amount is reset to $0.
                if (timeLeftOnCD <= 0)
                {
                    Message("Your CD has been collected! Enjoy!");
                    CashAdder(currentCDAmount);
                    codDepBut.interactable = true;
                    endCODMoneyDisplay.text = "$" + 0;
                }
            }

            // Diseases can only strike from day 100 on. This also keeps the day divisor in
            // DecideIfDisease away from zero.
            if (day >= 100 && DecideIfDisease())
            {
                ThrowDisease();
            }
            if (interestRate != 0)
            {
                // interestRate is treated as yearly and applied once a day, so it compounds daily.
                // For example, a balance of 1000 at rate 0.365 gains 1 per day, which also counts
                // toward lifetime cash.
                double interest = bankBalance * (interestRate / 365);
                bankBalance += interest;
                lifeTimeCash += interest;
            }

            // Only a business with customer capacity records daily totals. Each list gets the
            // day's value appended, and once it already holds 10 the oldest is dropped, so it
            // keeps the last 10 days. The day's counters are then zeroed.
            if (myBusiness.customerCapacity != 0)
            {
                if (dailyCustomerCount.Count < 10)
                {
                    dailyCustomerCount.Add(dailyCustomers);
                }
                else
                {
                    dailyCustomerCount.Add(dailyCustomers);
                    dailyCustomerCount.RemoveAt(0);
                }
                dailyCustomers = 0;
                if (dailyBusinessSalesCount.Count < 10)
                {
                    dailyBusinessSalesCount.Add(dailyBusinessSales);
                }
                else
                {
                    dailyBusinessSalesCount.Add(dailyBusinessSales);
                    dailyBusinessSalesCount.RemoveAt(0);
                }
                dailyBusinessSales = 0;
            }

            // Services are billed only when the inventory holds at least one service item.
            if (HasItemType(Item.Type.Service))
            {
                PayForServices();
            }

            // A new applicant list is drawn every day, and the business panel is rebuilt only when
            // it has someone in it.
            currentAppList = MakeApplicantList();
            if (currentAppList.Count > 0)
            {
                SetUpBusiness();
            }

            for (int i = 0; i < stockHolder.Count; i++)
            {
                UpdateStock(stockHolder[i]);
            }
        }
    }

    /// <summary>
    /// Adds diseases[0] with severity 1 and skips the duplicate check that ThrowDisease makes. The
    /// list holds the catalog object itself, so the severity set on it also changes diseases[0].
    /// </summary>
    public void getcancer()
    {
        aquiredDiseases.Add(diseases[0]);
        aquiredDiseases[aquiredDiseases.Count - 1].severity = 1;
    }

    /// <summary>
    /// Applies each held disease at every hour that is a multiple of its timeScale, then updates
    /// every stock. It does nothing while dying.
    /// </summary>
    private void DoHourStuff()
    {
        if (!dying)
        {
            if (aquiredDiseases.Count > 0)
            {
                foreach (Disease d in aquiredDiseases)
                {
                    if (hours % d.timeScale == 0)
                    {
                        // A skill disease lowers each named skill by round(severity × 2) + 1, but
                        // only when the skill is higher than that amount, so it never takes a
                        // skill to zero. For example, severity 0.3 gives round(0.6) + 1 = 2.
                        if (d.skillOrStat == true)
                        {
                            foreach (string s in d.skills)
                            {
                                foreach (SkillScore skill in skills)
                                {
                                    if (skill.name == s && skill.value > Mathf.RoundToInt(d.severity * 2) + 1)
                                    {
                                        skill.value -= Mathf.RoundToInt(d.severity * 2) + 1;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A stat disease acts only while awake. It removes round(severity ×
                            // maxValue × timeScale / 20) + 1, or empties the stat when the loss
                            // would reach or exceed the current value. For example, severity 0.5,
                            // max 101 and timeScale 4 give round(10.1) + 1 = 11.
                            if (!sleeping)
                            {
                                foreach (string s in d.skills)
                                {
                                    foreach (Status stat in stats)
                                    {
                                        if (stat.name == s)
                                        {
                                            if (stat.currentValue > Mathf.RoundToInt((d.severity * (stat.maxValue / (20f / d.timeScale)))) + 1)
                                            {
                                                stat.currentValue -= Mathf.RoundToInt((d.severity * (stat.maxValue / (20f / d.timeScale)))) + 1;
                                            }
                                            else
                                            {
                                                stat.currentValue = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // This runs once for every held disease each hour, whether or not that disease
                    // acted this hour.
                    UpdateAllStatusBars();
                }
            }

            // Stocks move every hour here, and also at minutes 12, 24, 36 and 48 and once a day.
            for (int i = 0; i < stockHolder.Count; i++)
            {
                UpdateStock(stockHolder[i]);
            }
        }
    }

    /// <summary>
    /// Per-minute business logic, run while alive and awake: factory output and cost, customer
    /// arrivals and purchases, then stock updates every 12 minutes. The autosave restart check sits
    /// outside the dying check.
    /// </summary>
    private void DoMinuteStuff()
    {
        if (!dying)
        {
            if (!sleeping)
            {
                // The factory works only when it is on, has a size and has stock below capacity.
                // Each minute it makes a random unlocked recipe with chance factorySize / 190, so
                // size 19 gives 10%.
                if (myBusiness.factoryOn && myBusiness.factorySize > 0 && GetCurrentStockAmount() < myBusiness.stockCapacity)
                {
                    if (UnityEngine.Random.value <= myBusiness.factorySize / 190f)
                    {
                        TradeRecipe tradeRecipe = GetRandomTradeRecipe(myBusiness.factoryTradeID);
                        StockItem(0, false, 1, true, tradeRecipe.itemProduced);
                    }

                    // Running the factory costs factorySize / factoryEfficiency cash per minute,
                    // checked after the production roll. For example, size 20 and efficiency 4
                    // cost 5 a minute.
                    if (cash >= 1 * ((double)myBusiness.factorySize / myBusiness.factoryEfficiency))
                    {
                        // SFX is switched off around the charge and switched back on only if it
                        // was on before, so any sound played during the per-minute charge is
                        // muted.
                        bool silent = audio.silence;
                        if (silent == false) { audio.ToggleOnOff(); }
                        SubtractCash(1 * ((double)myBusiness.factorySize / myBusiness.factoryEfficiency));
                        if (silent == false) { audio.ToggleOnOff(); }
                        UpdateCashText();
                    }

                    //shut factory down cuz no cash
                    else
                    {
                        // When cash cannot cover the minute's cost, the factory switches itself
                        // off and the business panel is rebuilt to show that.
                        myBusiness.factoryOn = false;
                        SetUpBusiness();
                    }
                }

                // A customer arrives only below capacity and after two random checks pass. At fame
                // 0 the first check is 0.1 and the second 30/250 = 0.12, about 1.2% per minute.
                if (currentCustomerList.Count < myBusiness.customerCapacity
                    && myBusiness.customerCapacity > 0
                    && UnityEngine.Random.value <= GetCustomerRate() && DecideIfCustomerComes())
                {
                    dailyCustomers++;
                    currentCustomerList.Add(GenerateCustomer());
                    UpdateBusinessText();
                }

                if (currentCustomerList.Count > 0)
                {
                    // With stock on hand, each customer loses one minute of freeTime and may buy.
                    // The first customer whose time runs out is removed, and the loop stops there
                    // for this minute. With no stock, customers are removed from the list.
                    for (int i = 0; i < currentCustomerList.Count; i++)
                    {
                        if (myBusiness.stock.Count > 0)
                        {
                            currentCustomerList[i].freeTime--;
                            DecideIfCustomerBuys(currentCustomerList[i]);
                            if (currentCustomerList[i].freeTime <= 0)
                            {
                                currentCustomerList.RemoveAt(i);
                                UpdateBusinessText();
                                break;
                            }
                        }
                        else
                        {
                            currentCustomerList.RemoveAt(i);
                            UpdateBusinessText();
                        }
                    }
                }
            }
            // Minute 0 never reaches DoMinuteStuff, so this runs at minutes 12, 24, 36 and 48.
            if (mins % 12 == 0)
            {
                for (int i = 0; i < stockHolder.Count; i++)
                {
                    UpdateStock(stockHolder[i]);
                }
            }
        }
        // Every tenth minute, autosave is restarted if its handle is null. This check runs even
        // while dying.
        if (mins % 10 == 0 && saveClock == null)
        {
            saveClock = StartCoroutine(AutoSaveClock());
        }
    }

    public void ClickButton()
    {
        audio.PlayClip(0, 1);
    }

    public void ToggleSFX()
    {
        audio.ToggleOnOff();
        // The label is read after the toggle, so it shows the new state.
        SFXStatusText.text = audio.silence ? "SFX : OFF" : "SFX : ON";
    }

    public void ToggleMusic()
    {
        music.SetActive(!music.activeSelf);
        musicStatusText.text = music.activeSelf ? "Music : ON" : "Music : OFF";
    }

    public void PauseGame()
    {
        // pausedFromButton marks a pause the player chose, so the failed-ad path in
        // ShowRewardedAdSale does not resume the clock. Clock ends at its next run instead of
        // rescheduling.
        pause = true;
        pausedFromButton = true;
    }

    public void FastForward()
    {
        fastForward = true;
    }

    public void UnpauseGame()
    {
        pause = false;
        pausedFromButton = false;
        // The clock is restarted only when its handle is null, so no second clock runs next to one
        // that is still going.
        if (clock == null)
        {
            clock = StartCoroutine(Clock());
        }
    }

    public void NormalSpeed()
    {
        fastForward = false;
    }

    public void PurchaseCash(int amount)
    {
        // Bought cash is scaled by 1 + multiplier, so 1000 at multiplier 0.5 gives 1500. It is
        // animated in through CashAdder, counted toward lifetime cash and saved.
        double money = amount * (1 + currentLifeMultiplier);
        CashAdder(money);
        lifeTimeCash += money;
        SaveGame(false);
    }

    public void PurchaseMultiplier(int amount)
    {
        audio.PlayClip(3, 0.5f);
        // Many displays depend on the multiplier, so after adding to it the full refresh from
        // ResetValues is repeated, followed by a save and a rebuild of the micro store.
        currentLifeMultiplier += amount;
        UpdateJobExp();
        UpdateMajorText();
        UpdateHouseButtons();
        UpdateHouseText();
        UpdateSkillText();
        UpdateServiceList();
        UpdateTradeText(-1);
        UpdateAllStatusBars();
        UpdateApplianceList();
        UpdateBusinessText();
        UpdateCashText();
        UpdateDayTimeText();
        SetUpBusiness();
        SetUpInventory();
        SetUpJobs();
        SetUpSchool();
        SetUpWorkshop();
        PressSummaryButton();
        SaveGame(false);
        SetUpMicroStore();
    }

    public void ExtendLife(int amount)
    {
        // Lowers day by the amount and saves, moving the age used for disease rolls back.
        day -= amount;
        SaveGame(false);
    }

    public void CureDiseases()
    {
        // Removes every held disease, curable or not, and clears its line on the summary.
        aquiredDiseases.Clear();
        diseaseText.text = string.Empty;
        SaveGame(false);
    }

    public void ForgiveAllDeaths()
    {
        timesDead = 0;
        SaveGame(false);
    }

    private List<TradeRecipe> GetUnlockedRecipesOfType(int index)
    {
        List<TradeRecipe> recipeList = new List<TradeRecipe>();
        foreach (TradeRecipe tr in tradeRecipes)
        {
            // A recipe qualifies when its type's enum value equals the trade index and the
            // player's level in that trade has reached its unlock level.
            if (tr.levelUnlocked <= trades[index].value && (int)tr.type == index)
            {
                recipeList.Add(tr);
            }
        }
        return recipeList;
    }

    private TradeRecipe GetRandomTradeRecipe(int index)
    {
        List<TradeRecipe> unlockedRecipes = GetUnlockedRecipesOfType(index);
        // Range(int,int) excludes its upper bound, so any unlocked recipe can be picked. At least
        // one recipe must be unlocked for the index, or the indexing fails.
        return unlockedRecipes[UnityEngine.Random.Range(0, unlockedRecipes.Count)];
    }

    private void ApplySale(float amt, int time)
    {
        // Any current sale is revoked first, so discounts never stack on prices that are already
        // marked down.
        RevokeSale();
        currentSale = amt;
        foreach (Item itm in items)
        {
            if (
                itm.type != Item.Type.Advertisement
                && itm.type != Item.Type.CraftedItem
                && itm.type != Item.Type.Service
                && itm.type != Item.Type.BlackMarket
                )
            {
                // The discount is stored per item so RevokeSale can add it back. For example,
                // price 40 at amt 0.25 gives markDown 10 and a sale price of 30.
                float discount = itm.price * amt;
                itm.markDown = discount;
                itm.price -= discount;
            }
        }
        hoursOfSale = time;
        // Each sale counts down with a fresh counter, which RevokeSale can stop.
        saleCounterInst = SaleCounter();
        StartCoroutine(saleCounterInst);
    }

    private void RevokeSale()
    {
        // RevokeSale adds markDown back and clears it, so a later revoke adds nothing.
        if (saleCounterInst != null)
        {
            // Stopping the running counter keeps an old countdown from ending a newer sale.
            StopCoroutine(saleCounterInst);
        }
        currentSale = 0;
        foreach (Item itm in items)
        {
            // These are the same type exclusions as in ApplySale, so only items that were
            // discounted get their markDown added back. A price of 30 with markDown 10 returns to
            // 40.
            if (
                itm.type != Item.Type.Advertisement
                && itm.type != Item.Type.CraftedItem
                && itm.type != Item.Type.Service
                && itm.type != Item.Type.BlackMarket
                )
            {
                itm.price += itm.markDown;
                itm.markDown = 0;
            }
        }
        hoursOfSale = 0;
        saleText.text = string.Empty;
    }

    private void ThrowRandomEvent()
    {
        // The event is generated and applied before the box that shows it is opened.
        ExecuteRandomEvent(GenerateRE());
        RandomEventBox.SetActive(true);
    }

    private bool DecideIfRandomEventHappens()
    {
        bool shouldHappen = false;
        float chance = UnityEngine.Random.value;
        // An event happens when the second uniform value divided by 750 reaches the first. That
        // has probability 1/1500, about once per 25 game hours of minute ticks.
        if ((UnityEngine.Random.value / 750f) >= chance)
        {
            shouldHappen = true;
        }
        return shouldHappen;
    }

    /// <summary>
    /// Picks a random disease whose ageStart has been reached; at least one must qualify. A disease
    /// already held by name is ignored. Otherwise the catalog object itself is announced and added,
    /// with its cure progress reset and a new severity.
    /// </summary>
    private void ThrowDisease()
    {
        Disease disease = null;

        List<Disease> matchingAgeDiseases = new List<Disease>();
        foreach (Disease d in diseases)
        {
            if (d.ageStart <= day)
            {
                matchingAgeDiseases.Add(d);
            }
        }
        disease = matchingAgeDiseases[UnityEngine.Random.Range(0, matchingAgeDiseases.Count)];



        bool alreadyGotIt = false;
        foreach (Disease d in aquiredDiseases)
        {
            if (d.name == disease.name)
            {
                alreadyGotIt = true;
                break;
            }
        }

        if (!alreadyGotIt)
        {
            REDescription.text = "You get " + disease.name + "!";
            if (disease.cure == true)
            {
                REDescription.text += " It is curable.";
            }
            else
            {
                REDescription.text += " It is incurable.";
            }
            RandomEventBox.SetActive(true);
            // Multiplying two uniform values gives a severity between 0 and 1 that tends to be
            // low, averaging one quarter.
            disease.severity = UnityEngine.Random.value * UnityEngine.Random.value;
            disease.currentCureAmount = 0;
            aquiredDiseases.Add(disease);
        }

    }

    private bool DecideIfDisease()
    {
        bool shouldHappen = false;
        float chance = UnityEngine.Random.value;
        // Integer division: day 100 gives 1000 and day 4000 gives 25, the floor. Chance per day is
        // about 1 / (2 * rarity).
        float rarity = 100000 / day;
        if (rarity < 25)
        {
            rarity = 25;
        }
        // This is the same two-value test as for random events, with rarity in place of 750.
        if ((UnityEngine.Random.value / rarity) >= chance)
        {
            shouldHappen = true;
        }
        return shouldHappen;
    }

    /// <summary>
    /// Returns a value from 0.1 to 1.0 in steps of 0.1, compared against Random.value. Fame 250
    /// gives 3.5, which rounds to the even 4, so 0.4. Fame 900 or above gives 1.0.
    /// </summary>
    private float GetCustomerRate() //in percent
    {
        float rate = 0;
        if (myBusiness.fame <= 900)
        {
            rate = Mathf.RoundToInt((myBusiness.fame / 100f) + 1) / 10f;
        }
        else
        {
            rate = 1f;
        }
        return rate;
    }

    private void CustomerBuy(int i, int item)
    {
        // The player earns the item's price plus price × multiplier / 10, while the customer pays
        // only the base price. For example, price 100 at multiplier 2 earns 120 and costs the
        // customer 100.
        double profit = FindItemByName(myBusiness.stock[item].name).price + (FindItemByName(myBusiness.stock[item].name).price * (currentLifeMultiplier / 10));
        CashAdder(profit);
        lifeTimeCash += profit;
        currentCustomerList[i].money -= FindItemByName(myBusiness.stock[item].name).price;
        myBusiness.sales += profit;
        // The daily sales counter is an int, so each sale is rounded before it is added.
        dailyBusinessSales += (int)(System.Math.Round(profit));
        RemoveStock(item, true);
        UpdateBusinessText();
    }

    private bool DecideIfCustomerComes()
    {
        bool shouldHappen = false;
        float chance = UnityEngine.Random.value;
        // The chance is (fame + 30) / 250, so fame 220 or above always passes.
        if (chance <= (myBusiness.fame + 30f) / 250f)
        {
            shouldHappen = true;
        }
        return shouldHappen;
    }

    private void DecideIfCustomerBuys(Customer cus)
    {
        // One random stock item is considered each minute. The customer's salesResistance scales
        // the roll, which is then compared to the staff's average effectiveness.
        int stockIndex = UnityEngine.Random.Range(0, myBusiness.stock.Count);
        float chance = UnityEngine.Random.value * cus.salesResistance;
        Item item = FindItemByName(myBusiness.stock[stockIndex].name);
        if (!ItemIsJewelry(item))
        {
            if (chance <= AverageEmployeeEffectiveness() && cus.money >= item.price)
            {
                CustomerBuy(currentCustomerList.IndexOf(cus), stockIndex);
            }
        }
        else
        {
            // For jewelry, the customer only needs a tenth of the price in hand. CustomerBuy still
            // takes the full price from the customer's money.
            if (chance <= AverageEmployeeEffectiveness() && cus.money >= item.price / 10f)
            {
                CustomerBuy(currentCustomerList.IndexOf(cus), stockIndex);
            }
        }
    }

    private bool ItemIsJewelry(Item i)
    {
        bool jewelry = false;
        // The match is a case-sensitive substring test on the item name, so any name containing
        // "Ring" counts.
        if (i.name.Contains("Necklace") || i.name.Contains("Bracelet") || i.name.Contains("Ring"))
        {
            jewelry = true;
        }
        return jewelry;
    }

    private float AverageEmployeeEffectiveness()
    {
        float val = 0;
        int total = 0;
        foreach (Employee em in myBusiness.employees)
        {
            total += em.charisma;
            total += em.jobExp;
        }
        total += skills[2].value;
        // Adds each employee's charisma and job experience plus the player's skill 2, then divides
        // by customer capacity and by 2. Two employees at 5 + 3 each plus skill 4 give 20, which
        // at capacity 5 becomes 2.
        val = total / (float)myBusiness.customerCapacity / 2;
        return val;
    }

    private void PayForServices()
    {
        for (int i = 0; i < serviceList.Count; i++)
        {
            // Each service is billed when the days since its subscription are a multiple of 3, and
            // only if cash covers the whole cost.
            if ((day - serviceList[i].daySubscribed) % 3 == 0)
            {
                if (cash - serviceList[i].cost >= 0)
                {
                    SubtractCash(serviceList[i].cost);
                }
                else
                {
                    // An unpaid service is removed from inventory and from the list; the next one has
                    // shifted into this slot, so the scan goes on from the same index.
                    inventory.RemoveAt(FindInvIndexByName(serviceList[i].name));
                    RemoveService(serviceList[i]);
                    i--;
                }
            }
        }
        UpdateCashText();
        UpdateServiceList();
    }

    private void RemoveService(Service s)
    {
        if (s.use == Service.UsedFor.Computer)
        {
            // The service's own entries are removed by name, as media may have left the list since.
            houseDDs[4].options.RemoveAll(o => s.servicesRendered.Exists(r => r.name == o.text));
            // The selection is reset to the first entry so the dropdown does not point at a
            // removed option. Index 4 holds computer services and index 3 television services.
            houseDDs[4].value = 0;
        }
        if (s.use == Service.UsedFor.Television)
        {
            houseDDs[3].options.RemoveAll(o => s.servicesRendered.Exists(r => r.name == o.text));
            houseDDs[3].value = 0;
        }
        serviceList.Remove(s);

        Message("You were unable to pay your " + s.name + " bill!");
    }

    /// <summary>
    /// Does not change cash directly. A positive amount is added to the pending total, cashConfirm
    /// records the final cash, "+amount" is shown, and SubtractAdder restarts every 0.01 s after a
    /// 0.1 s delay. Zero and negative amounts are ignored.
    /// </summary>
    public void CashAdder(double amt)
    {
        if (amt > 0)
        {
            if (!audio.GetComponent<AudioSource>().isPlaying)
            {
                audio.PlayClip(1, 1);
            }
            cashCurrentlyBeingAdded += amt;
            cashConfirm = cash + cashCurrentlyBeingAdded;
            cashAdder.GetComponent<CanvasGroup>().alpha = 1;
            cashAdder.GetComponent<Text>().text = "+" + cashCurrentlyBeingAdded.ToString("n2");
            CancelInvoke("SubtractAdder");
            CancelInvoke("FadeAdder");
            if (cashCurrentlyBeingAdded > 0.005f || amt == 0)
            {
                InvokeRepeating("SubtractAdder", 0.1f, 0.01f);
            }
        }
    }

    /// <summary>
    /// Moves a twentieth of the pending amount into cash while more than 0.5 is pending, then 0.01
    /// per step. At 0.005 or less it sets cash to cashConfirm, so the stepwise adds leave no
    /// rounding drift. For example, 100 pending adds 5 and leaves 95.
    /// </summary>
    private void SubtractAdder()
    {
        if (cashCurrentlyBeingAdded > 0.5)
        {
            cash += cashCurrentlyBeingAdded / 20;
            cashCurrentlyBeingAdded -= cashCurrentlyBeingAdded / 20;
        }
        else
        {
            cash += 0.01f;
            cashCurrentlyBeingAdded -= 0.01f;
        }
        cashAdder.GetComponent<Text>().text = "+" + cashCurrentlyBeingAdded.ToString("n2");
        UpdateCashText();
        if (cashCurrentlyBeingAdded <= 0.005f)
        {
            CancelInvoke("SubtractAdder");
            cash = cashConfirm;
            cashConfirm = 0;
            cashCurrentlyBeingAdded = 0;
            UpdateCashText();
            Invoke("FadeAdder", 0.02f);
        }
    }

    private void FadeAdder()
    {
        // Lowers the label's opacity by 0.02 every 0.02 s, so going from 1 to 0 takes about 50
        // steps, or one second.
        cashAdder.GetComponent<CanvasGroup>().alpha -= 0.02f;
        if (cashAdder.GetComponent<CanvasGroup>().alpha > 0)
        {
            Invoke("FadeAdder", 0.02f);
        }
    }

    public void PressBankButton()
    {
        // The rate is refreshed first, then the balance, the shares held in the selected stock,
        // its graph and the portfolio.
        UpdateInterestRate();
        bankBalanceText.text = bankBalance.ToString("c2");
        shareDisplay.text = "Held: " + GetHeldSharesByName(stockHolder[currentStockIndex].name);
        PlotLineGraph(stockHolder[currentStockIndex], currentStockTimeSetting);
        SetUpPortfolio();
    }

    public void PressStockButton()
    {
        PlotLineGraph(stockHolder[currentStockIndex], currentStockTimeSetting);
    }

    public void PressSummaryButton()
    {
        for (int i = 0; i < skills.Count; i++)
        {
            // skillTexts and tradeTexts need at least as many entries as skills and trades.
            skillTexts[i].text = skills[i].name + ": " + skills[i].value;
        }

        for (int i = 0; i < trades.Count; i++)
        {
            tradeTexts[i].text = trades[i].name + ": " + trades[i].value;
        }

        degreesText.text = "Degrees: ";
        if (degrees.Count > 0)
        {
            for (int i = 0; i < degrees.Count; i++)
            {
                if (i != degrees.Count - 1)
                {
                    // Every stored degree must be the name of a major, because FindMajorByName's
                    // index is used directly.
                    degreesText.text += majors[FindMajorByName(degrees[i])].displayName + ", ";
                }
                else
                {
                    degreesText.text += majors[FindMajorByName(degrees[i])].displayName;
                }
            }
        }
        else
        {
            degreesText.text += "None";
        }

        CRText.text = "Criminal Record: ";
        if (criminalRecord.Count > 0)
        {
            for (int i = 0; i < criminalRecord.Count; i++)
            {
                if (i != criminalRecord.Count - 1)
                {
                    CRText.text += criminalRecord[i] + ", ";
                }
                else
                {
                    CRText.text += criminalRecord[i];
                }
            }
        }
        else
        {
            CRText.text += "None";
        }

        // Unlike degrees and the record, the disease line is left empty rather than showing
        // "None".
        if (aquiredDiseases.Count > 0)
        {
            diseaseText.text = "Diseases: ";
            for (int i = 0; i < aquiredDiseases.Count; i++)
            {
                if (i != aquiredDiseases.Count - 1)
                {
                    diseaseText.text += aquiredDiseases[i].name + ", ";
                }
                else
                {
                    diseaseText.text += aquiredDiseases[i].name;
                }
            }
        }
        else
        {
            diseaseText.text = string.Empty;
        }

        LTCText.text = "Lifetime Cash: " + lifeTimeCash.ToString("c2");
        CLMText.text = "Current Multiplier: " + currentLifeMultiplier.ToString("0.00") + "x";
        TDText.text = "Times Dead: " + timesDead;
        resetForMult.text = "Reset for: " + GetMultiplier().ToString("0.00") + "x more!";
    }

    public void ResetLife()
    {
        Die();
    }

    private void UpdateInterestRate()
    {
        // The yearly rate is the eighth root of the balance divided by 8, and the label shows the
        // daily percentage. A balance of 256 gives 2 / 8 = 0.25, shown as 0.068%.
        interestRate = Mathf.Pow((float)bankBalance, 0.125f) / 8;
        interestRateText.text = (interestRate * 100 / 365).ToString("0.000") + "%";
    }

    public void ToggleDirectDeposit()
    {
        directDeposit = !directDeposit;
        ddText.text = "Direct Deposit: \n" + (directDeposit ? "ON" : "OFF");
    }

    public void WithdrawMoney()
    {
        if (bankInput.text.Length != 0)
        {
            // Negative entries are rejected. The amount must not exceed the balance, and it
            // reaches cash through the CashAdder animation while the balance drops at once.
            if (double.Parse(bankInput.text) >= 0)
            {
                if (double.Parse(bankInput.text) <= bankBalance)
                {
                    CashAdder(double.Parse(bankInput.text));
                    bankBalance -= double.Parse(bankInput.text);
                    bankInput.text = string.Empty;
                    UpdateInterestRate();
                    // The digit count of the balance decides whether it shows in billions.
                    if (Mathf.RoundToInt((float)bankBalance).ToString().Length < 10)
                    {
                        bankBalanceText.text = "$" + bankBalance.ToString("n2");
                    }
                    // Ten or more digits means at least one billion, so 2,500,000,000 shows as
                    // "$2.50B".
                    if (Mathf.RoundToInt((float)bankBalance).ToString().Length >= 10)
                    {
                        bankBalanceText.text = "$" + (bankBalance / 1000000000).ToString("n2") + "B";
                    }
                }
                else
                {
                    Message("You dont have that much in your account.");
                    bankInput.text = string.Empty;
                }
            }
            else
            {
                Message("Please enter a positive value!");
                bankInput.text = string.Empty;
            }
        }
    }

    public void DepositMoney()
    {
        if (bankInput.text.Length != 0)
        {
            if (double.Parse(bankInput.text) >= 0)
            {
                // This mirrors withdrawal, but cash is taken immediately through SubtractCash
                // rather than animated.
                if (cash >= double.Parse(bankInput.text))
                {
                    SubtractCash(double.Parse(bankInput.text));
                    bankBalance += double.Parse(bankInput.text);
                    UpdateCashText();
                    bankInput.text = string.Empty;
                    UpdateInterestRate();
                    if (Mathf.RoundToInt((float)bankBalance).ToString().Length < 10)
                    {
                        bankBalanceText.text = "$" + bankBalance.ToString("n2");
                    }
                    if (Mathf.RoundToInt((float)bankBalance).ToString().Length >= 10)
                    {
                        bankBalanceText.text = "$" + (bankBalance / 1000000000).ToString("n2") + "B";
                    }
                }
                else
                {
                    Message("You don't have that much money.");
                    bankInput.text = string.Empty;
                }
            }
            else
            {
                Message("Please enter a positive value!");
                bankInput.text = string.Empty;
            }
        }
    }

    private void LockAllButtons()
    {
        foreach (Button b in AllButtons)
        {
            b.interactable = false;
        }
    }

    private void UnlockAllButtons()
    {
        foreach (Button b in AllButtons)
        {
            b.interactable = true;
        }
        // After everything is unlocked, the work button is locked again while the job is
        // "Unemployed".
        if (currentJob.name == "Unemployed")
        {
            goToWorkButton.interactable = false;
        }
    }

    public void SaleAd()
    {
        ShowRewardedAdSale();
    }

    public void ShowRewardedAdSale()
    {
        // If the rewarded placement is ready, the ad is shown and HandleShowResultSale gets the
        // result. Otherwise the buttons are unlocked, the clock resumes unless the player paused
        // it, an error is shown, and Ads is initialized if needed.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResultSale };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            UnlockAllButtons();
            workButton.interactable = true;
            workButtonAds.interactable = true;
            FFButton.GetComponent<Button>().interactable = true;
            if (!pausedFromButton)
            {
                pause = false;
                if (clock == null)
                {
                    clock = StartCoroutine(Clock());
                }
            }
            Message("Ad failed. Try again. NOTE: Limit of ads is 25 per day.");
            if (!Advertisement.isInitialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // Android gets one game ID string and every other platform gets the other.
                    Advertisement.Initialize("ANDROID_GAME_ID");
                }
                else
                {
                    Advertisement.Initialize("IOS_GAME_ID");
                }
            }
        }
    }

    private void HandleShowResultSale(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Only a finished ad grants the sale: 25% off with hoursOfSale set to 30 × 60. The
                // store is then rebuilt to show the new prices. Skipped and failed ads only show a
                // message.
                ApplySale(.25f, 30 * 60);
                SetUpStore();
                break;
            case ShowResult.Skipped:
                Message("Ad was skipped. Please try again.");
                break;
            case ShowResult.Failed:
                Message("Ad failed. Try again. NOTE: Limit of ads is 25 per day.");
                break;
        }
    }
}
