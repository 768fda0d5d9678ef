/*
 * Plays a life through the Play helper and checks the clock, manual saves, autosaves, and items
 * that are used up. Each test drives the game with command lines and direct field writes, then
 * reads labels and Master's fields back. Play.Restart builds a new scene on the same save folder.
 * Whatever is still there after a restart must therefore have been written to disk by a save.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LifeTests
{
    [Fact]
    public void ClockRunsFastPausesAndDrainsHunger()
    {
        using (Play play = new Play())
        {
            play.EndTutorial();
            // A change of speed or a pause takes effect after the minute already under way.
            play.Do("FastForward", "wait 1", "wait 1");
            // At fast speed, two one-second waits move the clock from 0:00 to 0:05.
            Assert.Equal("Day 1 - 0:05", play.Text("dayTimeText"));
            // At normal speed, 1.3 seconds bring 0:05 to 0:07, and one of those two minutes is the
            // fast one already running.
            play.Do("NormalSpeed", "wait 1.3");
            Assert.Equal("Day 1 - 0:07", play.Text("dayTimeText"));
            // While paused, 30 seconds add only the minute that was under way, so the clock goes
            // from 0:07 to 0:08 and stats[2] stays at 101.
            play.Do("PauseGame", "wait 30");
            Assert.Equal("Day 1 - 0:08", play.Text("dayTimeText"));
            Assert.Equal(101, play.master.stats[2].currentValue);
            // After unpausing, 2.01 seconds add two minutes, and stats[2] drops by one over them.
            play.Do("UnpauseGame", "wait 2.01");
            Assert.Equal("Day 1 - 0:10", play.Text("dayTimeText"));
            Assert.Equal(100, play.master.stats[2].currentValue);
        }
    }

    [Fact]
    public void AutosaveAndSaveButtonBringTheLifeBackOnRestart()
    {
        using (Play play = new Play())
        {
            play.EndTutorial();
            play.master.cash = 30000;
            play.Do("PressJobSearchBut", "click entryJobTextBox 0", "StartWork false", "wait 14");
            play.Do("PressSchoolButton", "click certTextBox 0", "click enrollConfirmButton", "BuyHouse 0");
            play.Do("PressStoreButton", "click foodTextBox 3", "click bedsTextBox 0", "click matsTextBox 9");
            // These fields are set by no command in this test, so they are written directly; the
            // checks after the restart then show whether the save carries them.
            play.master.skills[2].value = 7;
            play.master.trades[3].value = 4;
            play.master.degrees.Add("ITCert");
            play.Get<List<string>>("criminalRecord").Add("Pickpocket");
            play.Do("PressBusinessButton", "click busBuyTextBox 0", "ToggleDirectDeposit", "type bankInput 250", "DepositMoney");
            play.master.myBusiness.employees.Add(new Employee { name = "Sam Whitley", charisma = 3, jobExp = 4, salary = 36 });
            play.Get<List<Employee>>("currentAppList").Add(new Employee { name = "Alex Morgan", charisma = 2, jobExp = 5, salary = 30 });
            play.Do("type shareAmount 3", "BuyShares", "getcancer", "wait 10");
            play.Get<List<Customer>>("currentCustomerList").Add(new Customer { salesResistance = 9, freeTime = 40, money = 300 });
            play.master.myBusiness.stock.Add(new Stock("Table", 2));
            play.master.myBusiness.factorySize = 3;
            play.master.myBusiness.factoryTradeID = 2;
            play.master.currentJob.salary = 10.5f;
            play.Do("SaveGame true");
            Assert.Equal("Game Saved!", play.messages[play.messages.Count - 1]);
            // These values arise during the run, so they are copied before the restart and
            // compared afterwards rather than written into the assertions.
            int energy = play.master.stats[1].currentValue;
            string time = play.Text("dayTimeText"), cash = play.Text("cashText"), stock = play.master.currentStockName.text;
            List<double> history = play.Get<List<StockMarketStock>>("stockHolder")[0].lastSevenDays;

            // Every check from here on can only pass if the value came back from the save folder.
            play.Restart();
            Master m = play.master;
            Assert.Equal(time, play.Text("dayTimeText"));
            Assert.Equal(cash, play.Text("cashText"));
            Assert.Equal(250d, play.Get<double>("bankBalance"));
            Assert.True(play.Get<bool>("directDeposit"));
            Assert.Equal("Dishwasher", m.currentJob.name);
            Assert.Equal(1, m.currentJob.experience);
            Assert.Equal("ITCert", m.currentMajor.name);
            Assert.Equal("Apartment", m.currentHouse.name);
            Assert.Equal(7, m.skills[2].value);
            Assert.Equal(4, m.trades[3].value);
            // The store buys at food 3, beds 0 and mats 9 come back in order as Medicine, Mattress
            // and Silver.
            Assert.Equal(new[] { "Medicine", "Mattress", "Silver" }, m.inventory.ConvertAll(i => i.name).ToArray());
            Assert.Equal(new List<string> { "ITCert" }, m.degrees);
            Assert.Equal(new List<string> { "Pickpocket" }, play.Get<List<string>>("criminalRecord"));
            Assert.Equal(1, m.myBusiness.customerCapacity);
            Assert.Equal("Sam Whitley", m.myBusiness.employees[0].name);
            Assert.Equal(2, m.myBusiness.stock[0].amount);
            Assert.Equal(3, m.myBusiness.factorySize);
            Assert.Equal(2, m.myBusiness.factoryTradeID);
            Assert.Equal(10.5f, m.currentJob.salary);
            Assert.Equal("Alex Morgan", play.Get<List<Employee>>("currentAppList")[0].name);
            Assert.Equal(300f, play.Get<List<Customer>>("currentCustomerList")[0].money);
            Assert.Equal(stock, m.currentStockName.text);
            Assert.Equal(history, play.Get<List<StockMarketStock>>("stockHolder")[0].lastSevenDays);
            Assert.Equal(3, play.Get<List<Share>>("stockShares")[0].amount);
            Assert.Equal("Cancer", m.aquiredDiseases[0].name);
            Assert.Equal(energy, m.stats[1].currentValue);
        }
    }

    [Fact]
    public void TheLifeIsAutosavedEveryTenSecondsButNotInTheTutorial()
    {
        using (Play play = new Play())
        {
            // Thirty seconds in the tutorial with cash at 5 are followed by a restart that opens
            // in the tutorial again.
            play.master.cash = 5;
            play.Wait(30);
            play.Restart();
            Assert.True(play.master.masterTutObj.activeSelf);
            play.EndTutorial();
            play.master.cash = 123;
            // After 10.5 seconds outside the tutorial, cash is zeroed in memory only. The 123 seen
            // after the restart must come from a save written during the wait, and the clock it
            // restores reads 0:09.
            play.Wait(10.5);
            play.master.cash = 0;
            play.Restart();
            Assert.Equal(123d, play.master.cash);
            Assert.Equal("Day 1 - 0:09", play.Text("dayTimeText"));
        }
    }

    [Fact]
    public void WhatWasEatenOrThrownAwayBeforeTheSaveStaysGoneAfterRestart()
    {
        using (Play play = new Play())
        {
            play.master.cash = 100;
            // A save follows each step, so the second save is the one read back on restart.
            play.Do("PressStoreButton", "click foodTextBox 0", "SaveGame false", "PressHouseButton 1", "SaveGame false");
            play.Restart();
            // Only Floor is left, so the apple that house button 1 removed is not brought back by
            // the earlier save.
            Assert.Equal(new[] { "Floor" }, play.master.inventory.ConvertAll(i => i.name).ToArray());
            play.master.cash = 100000;
            // The same holds for a bed from the store that is removed through inventory button 0
            // before the last save.
            play.Do("BuyHouse 0", "PressStoreButton", "click bedsTextBox 0", "SaveGame false", "PressInventoryButton", "click invTextBox 0", "SaveGame false");
            play.Restart();
            Assert.Equal(new[] { "Floor" }, play.master.inventory.ConvertAll(i => i.name).ToArray());
        }
    }
}
