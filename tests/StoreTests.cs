/*
 * Checks the store: its boards of goods, buying into the home, the refusals, and the timed sale
 * ad. Purchases go through board buttons chosen by index with the click command. Results are read
 * from the inventory, the house dropdowns, the labels, cash and the last game message.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void TheStoreSellsOneOfEachKindIntoTheHome()
    {
        using (Play play = new Play())
        {
            play.master.cash = 100000;
            play.Do("PressStoreButton");
            // The food board lists two goods, Apple and Medicine, each followed by six line
            // breaks, yet it carries six buttons.
            Assert.Equal("Apple (+20 hunger) - $5\n\n\n\n\n\nMedicine (treats diseases) - $50\n\n\n\n\n\n", play.Text("foodTextBox"));
            foreach (string board in new[] { "booksTextBox", "workoutTextBox", "electronicsTextBox", "servicesTextBox", "bedsTextBox", "housesTextBox", "multiMediaTextBox", "applianceTextBox", "BMTextBox", "matsTextBox", "toolsTextBox" })
                Assert.NotEqual("", play.Text(board));
            Assert.Equal(6, play.commands.Buttons("foodTextBox").Count);

            // Food button 0 buys one apple and button 1 buys five, making 6 in all.
            play.Do("click housesTextBox 1", "click foodTextBox 0", "click foodTextBox 1");
            Assert.Equal("Bought 5 Apple.", play.Last);
            play.Do("click booksTextBox 2");
            play.Do("click workoutTextBox 0", "click electronicsTextBox 1", "click electronicsTextBox 2", "click electronicsTextBox 0");
            play.Do("click bedsTextBox 0", "click bedsTextBox 1", "click applianceTextBox 0", "click toolsTextBox 0", "click BMTextBox 0");
            play.Do("click multiMediaTextBox 0", "click multiMediaTextBox 1", "click servicesTextBox 0", "click servicesTextBox 1");
            // The inventory lists thirteen entries, with the apples as one stack of 6 and the
            // study guides as 10, and the house reports 11 of 15 space used.
            Assert.Equal(new List<string> { "Apple x 6", "Study Guide x 10", "Dumbbells x 1", "Big TV x 1", "Laptop x 1", "King Bed x 1", "DVD Player x 1",
                "Hammer x 1", "Lockpick Set x 1", "Movie DVD x 1", "Code Tutorial x 1", "Cable x 1", "Internet x 1" }, play.Inventory());
            Assert.Equal("House - Space: 11/15", play.Text("houseText"));
            Assert.Equal(new List<string> { "Dumbbells" }, Play.Options(play.master.houseDDs[2]));
            Assert.Equal(new List<string> { "Movie DVD", "News Channel", "Comedy Channel" }, Play.Options(play.master.houseDDs[3]));
            Assert.Equal(new List<string> { "Code Tutorial", "Online Course" }, Play.Options(play.master.houseDDs[4]));
            Assert.Equal("Sleep Once\n(King Bed)", play.Text("bedButtonText"));
            Assert.Equal("Watch TV\n(Big TV)", play.Text("tvButtonText"));
            // The amounts subtracted, starting with 20,000 and 6 apples at 5, total 22,890,
            // leaving 77,110.
            Assert.Equal(100000d - 20000 - 5 * 6 - 200 - 100 - 150 - 600 - 400 - 100 - 900 - 60 - 25 - 200 - 20 - 35 - 30 - 40, play.master.cash, 3);
        }
    }

    [Fact]
    public void BuyingIsRefusedForMoneySpaceDevicesAndBetterOnesOwned()
    {
        using (Play play = new Play())
        {
            // With 12 in hand, food button 2 reports that only 2 are affordable, since 12 / 5
            // rounds down to 2; the 400 electronics item is refused outright.
            play.master.cash = 12;
            play.Do("PressStoreButton", "click foodTextBox 2");
            Assert.Equal("You could only afford 2.", play.Last);
            play.Do("click electronicsTextBox 0");
            Assert.Equal("You need $400 to do that.", play.Last);
            play.master.cash = 5000;
            // The next three are refused for lack of house space, of a device to use the service,
            // and of equipment for the media.
            play.Do("click workoutTextBox 0");
            Assert.Equal("There's no space in your house.", play.Last);
            play.Do("click servicesTextBox 0");
            Assert.Equal("You have no use for that.", play.Last);
            play.Do("click multiMediaTextBox 0");
            Assert.Equal("You don't have the proper equipment!", play.Last);
            play.master.cash = 30000;
            // Each of these is refused: buying the same house twice, a worse house after a better
            // one, and the same cases for beds, electronics and services. House 1 stays.
            play.Do("BuyHouse 0", "BuyHouse 0");
            Assert.Equal("You already have one of those!", play.Last);
            play.Do("BuyHouse 1", "BuyHouse 0");
            Assert.Equal("You have a better one!", play.Last);
            play.Do("click bedsTextBox 1", "click bedsTextBox 0");
            Assert.Equal("You have a better one!", play.Last);
            play.Do("click electronicsTextBox 2", "click electronicsTextBox 1");
            Assert.Equal("You have a better one!", play.Last);
            play.Do("click electronicsTextBox 2");
            Assert.Equal("You already have one of those!", play.Last);
            play.Do("click servicesTextBox 0", "click servicesTextBox 0");
            Assert.Equal("You already have one of those!", play.Last);
            Assert.Equal("House", play.master.currentHouse.name);
        }
    }

    [Fact]
    public void ASaleAdTakesAQuarterOffUntilItEndsAndASecondSaleDoesTheSame()
    {
        using (Play play = new Play())
        {
            // The sale takes 25% off, so the 5 apple shows 3.75. The label counts real minutes:
            // 600 seconds take it from 29m to 19m.
            play.Do("PressStoreButton", "SaleAd");
            Assert.StartsWith("Apple (+20 hunger) - $3.75", play.Text("foodTextBox"));
            Assert.Equal("25% off! 29m", play.Text("saleText"));
            play.Wait(600);
            Assert.Equal("25% off! 19m", play.Text("saleText"));
            // A second ad during the first sale does not keep it running, since 1800 more seconds
            // later the price is back at 5.
            play.Do("SaleAd", "wait 1800");
            Assert.Equal("", play.Text("saleText"));
            Assert.Equal(5f, play.master.items[0].price);
            // A new sale still holds after 1000 seconds and is over after 1800. Reopening the
            // store then shows full prices, with item 16 back at 20 and no markdown.
            play.Do("SaleAd", "wait 1000");
            Assert.Equal(3.75f, play.master.items[0].price);
            play.Do("wait 800", "PressStoreButton");
            Assert.Equal(5f, play.master.items[0].price);
            Assert.StartsWith("Apple (+20 hunger) - $5", play.Text("foodTextBox"));
            Assert.Equal(20f, play.master.items[16].price);
            Assert.Equal(0f, play.master.items[16].markDown);
        }
    }
}
