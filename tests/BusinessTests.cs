/*
 * Drives the crafting workshop, the business space and the factory through a Play session's text
 * commands, then checks the messages, text boxes, cash and inventory they leave behind. Each test
 * sets cash on master before acting, so every cash assertion is an amount spent from that known
 * start. Assertions are read after each command batch, so the order of the Do arguments is the
 * order in which the player presses the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BusinessTests
{
    [Fact]
    public void CraftingUsesMaterialsTakesTimeAndRaisesTheTrade()
    {
        using (Play play = new Play())
        {
            play.master.cash = 1000;
            play.Do("PressWSButton");
            // The red bracket shows how much of the needed material is owned; it is zero here
            // because nothing has been bought yet.
            Assert.Equal("Table - Wood x 3<color=red> (0) </color>\n\n\n\n\n\n", play.Text("carpentryTextBox"));
            Assert.StartsWith("Fish Stew", play.Text("cookingTextBox"));
            // Buys materials and a tool in the store, returns to the workshop and starts the Table
            // craft from its first button.
            play.Do("PressStoreButton", "click matsTextBox 1", "click toolsTextBox 0", "PressWSButton", "click carpentryTextBox 0");
            // The craft blocks the board while it runs, and the buttons come back only once the
            // wait has finished it.
            Assert.False(play.master.AllButtons[0].interactable);
            play.Wait(2);
            Assert.Equal("You craft Table and get a bit better at Carpentry.", play.Last);
            // Three wood go into the table, so two wood left over means the materials purchase
            // gave five.
            Assert.Equal(new List<string> { "Floor x 1", "Wood x 2", "Hammer x 1", "Table x 1" }, play.Inventory());
            // One craft raises Carpentry, trades[0], from 0 to 1, and the level text below follows
            // it.
            Assert.Equal(1, play.master.trades[0].value);
            Assert.Equal("Day 1 - 1:00", play.Text("dayTimeText"));
            Assert.Equal("Carpentry Level : 1", play.Text("tradeLevelText"));
            Assert.True(play.master.AllButtons[0].interactable);
        }
    }

    /// <summary>
    /// The refusal messages come in a fixed order as each earlier lack is filled: the tool, then
    /// the skill, then the materials, then the energy.
    /// </summary>
    [Fact]
    public void CraftingNamesWhatIsMissingAndARefusalLeavesTheBusinessBoardLive()
    {
        using (Play play = new Play())
        {
            play.master.cash = 3000;
            play.Do("PressWSButton", "click carpentryTextBox 0");
            Assert.Equal("You're missing items: Hammer.", play.Last);
            play.Do("click jewelryTextBox 0");
            Assert.Equal("You need: Dexterity- 5.", play.Last);
            // Setting skills[4] to 5 meets the Dexterity need that the previous message named.
            play.master.skills[4].value = 5;
            play.Do("click jewelryTextBox 0");
            Assert.Equal("You lack the required materials.", play.Last);
            play.Do("PressStoreButton", "click matsTextBox 9");
            // An energy stat of 10 is below what the jewelry craft needs, so tiredness is the last
            // check to fail.
            play.master.stats[1].currentValue = 10;
            play.Do("click jewelryTextBox 0");
            Assert.Equal("You're too tired to do that right now.", play.Last);

            // After the refused crafts the business board must still respond: stocking items[13],
            // a shirt by the asserted text, gives exactly one stock button.
            play.master.inventory.Add(play.master.items[13]);
            play.Do("PressBusinessButton", "click busBuyTextBox 0", "click stockTextBox 0");
            Assert.StartsWith("Shirt x 1", play.Text("currentStockTextBox"));
            Assert.Single(play.commands.Buttons("currentStockTextBox"));
        }
    }

    [Fact]
    public void ABusinessStocksHiresAdvertisesAndSellsToCustomers()
    {
        using (Play play = new Play())
        {
            play.master.cash = 1000;
            // The space costs more than 1000. With 5000, the purchase and two $100 upgrades leave
            // 3300, so the space itself costs 1500.
            play.Do("PressBusinessButton", "click busBuyTextBox 0");
            Assert.Equal("You don't have enough money.", play.Last);
            play.master.cash = 5000;
            play.Do("click busBuyTextBox 0");
            Assert.Equal("You buy a business space.", play.Last);
            Assert.Equal("Upgrade Stock Capacity - $100\n\n\n\n\n\nUpgrade Customer Capacity - $100", play.Text("busBuyTextBox"));
            play.Do("click busBuyTextBox 0", "click busBuyTextBox 1");
            // One stock capacity upgrade gives room for two items.
            Assert.Equal("Stock Capacity: \n0/2", play.Text("busCapText"));
            Assert.Equal(3300d, play.master.cash, 3);

            play.master.inventory.Add(play.master.items[11]);
            play.master.items[11].amount = 3;
            // items[11] is set to three tables, and the third stocking click is refused because
            // the capacity is two.
            play.Do("PressBusinessButton", "click stockTextBox 0", "click stockTextBox 0", "click stockTextBox 0");
            Assert.Equal("You don't have room for that.", play.Last);
            Assert.StartsWith("Table x 2 - Selling Price : $80", play.Text("currentStockTextBox"));
            // Taking one table back out leaves two in inventory, the one never stocked plus the
            // one returned; the next line stocks it again to fill both slots.
            play.Do("click currentStockTextBox 0");
            Assert.Equal("Table x 2", play.Inventory()[1]);
            play.Do("PressBusinessButton", "click stockTextBox 0");

            // The advert costs $100 and adds 5 fame, which is why later cash checks start from
            // 3200.
            play.Do("click adTextBox 0");
            Assert.Equal(5, play.master.myBusiness.fame);
            play.EndTutorial();
            play.NextDay();
            // A new day brings applicants, with two buttons each, four here.
            Assert.Equal(2 * 2, play.commands.Buttons("appTextBox").Count);
            int salary = play.Get<List<Employee>>("currentAppList")[0].salary;
            // Hiring through the first button charges one salary at once.
            play.Do("click appTextBox 0");
            Assert.Equal(3200d - salary, play.master.cash, 3);
            Assert.Single(play.master.myBusiness.employees);
            // After the hire, the second button empties the remaining applicant list at no cost.
            play.Do("click appTextBox 1");
            Assert.Empty(play.Get<List<Employee>>("currentAppList"));
            Assert.Equal(3200d - salary, play.master.cash, 3);
            Assert.Contains(play.master.myBusiness.employees[0].name, play.Text("empTextBox"));
            // Firing costs half a salary; salary is an int, so salary / 2 truncates, e.g. a salary
            // of 75 costs 37.
            play.Do("click empTextBox 0");
            Assert.Equal(3200d - salary - salary / 2, play.master.cash, 3);
            Assert.Empty(play.master.myBusiness.employees);

            // A high skills[2] and a life multiplier of 5 are set so that both stocked tables sell
            // within six hours, at 120 each for 240 in sales.
            play.master.skills[2].value = 100;
            play.Set("currentLifeMultiplier", 5d);
            play.Wait(6 * 60);
            Assert.Empty(play.master.myBusiness.stock);
            Assert.Equal(2 * 120d, play.master.myBusiness.sales, 3);
            Assert.Contains("Sales: $240.00", play.Text("checkInfoBTextBox"));
        }
    }

    [Fact]
    public void AFactoryMakesProductsWhileOnAndStopsWhenCashRunsOut()
    {
        using (Play play = new Play())
        {
            // 60000 covers the space and ten space upgrades before the factory is bought.
            play.master.cash = 60000;
            play.Do("PressBusinessButton", "click busBuyTextBox 0");
            for (int i = 0; i < 10; i++) play.Click("busBuyTextBox", "Upgrade");
            play.Do("click factoryTextBox 0");
            Assert.Equal("You buy a factory.", play.Last);
            Assert.Contains("Change Production (Carpentry)", play.Text("factoryTextBox"));
            play.Click("factoryTextBox", "Metalworking");
            Assert.Contains("Change Production (Metalworking)", play.Text("factoryTextBox"));
            play.Click("factoryTextBox", "Carpentry");
            play.Click("factoryTextBox", "Factory Help");
            Assert.True(play.master.factoryHelpPanel.activeSelf);
            // Five factory upgrades bring the factory to level 6, priced 4500; the second Upgrade
            // button adds one efficiency level, making it 2.
            for (int i = 0; i < 5; i++) play.Click("factoryTextBox", "Upgrade");
            play.Click("factoryTextBox", "Upgrade", 1);
            Assert.Contains("Upgrade Factory (6) - $4500", play.Text("factoryTextBox"));
            Assert.Contains("Upgrade Factory Efficiency (2) - $1500", play.Text("factoryTextBox"));
            double cash = play.master.cash;
            play.Click("factoryTextBox", "On");
            Assert.Contains("(Currently On)", play.Text("factoryTextBox"));
            play.EndTutorial();
            // The factory costs 3 for each minute it works.
            play.Wait(300);
            // Five of the 300 minutes roll into the next hour and skip the minute's work.
            Assert.Equal(cash - 295 * 3, play.master.cash, 3);
            Assert.Equal("Table", play.master.myBusiness.stock[0].name);

            // From 10, three minutes at 3 each leave 1; the next charge would overdraw, so the
            // factory switches itself off.
            play.master.cash = 10;
            play.Wait(10);
            Assert.False(play.master.myBusiness.factoryOn);
            Assert.Equal(1d, play.master.cash, 3);
            Assert.Contains("(Currently Off)", play.Text("factoryTextBox"));
        }
    }

    /// <summary>
    /// Buying a factory adds buttons that outlast a life, so a full reset must clear them and leave
    /// only the Start button on the factory board.
    /// </summary>
    [Fact]
    public void ANewLifeStartsWithoutTheOldFactorysButtons()
    {
        using (Play play = new Play())
        {
            play.master.cash = 30000;
            play.Do("PressBusinessButton", "click busBuyTextBox 0", "click factoryTextBox 0", "ResetGame");
            Assert.Empty(play.master.permBusinessButts);
            Assert.Equal(new List<string> { "Start" }, play.commands.Buttons("factoryTextBox").ConvertAll(Commands.Label));
        }
    }
}
