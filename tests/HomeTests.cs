/*
 * Checks the home screen: sleeping, eating and the uses of bought items, the refusals when food or
 * energy is lacking, and how the inventory, the two media dropdowns and the paid services change
 * as items are thrown away, saved and billed. Most tests start from Furnished, which buys a house
 * and a fixed set of goods and then sets cash to zero, so any later money comes from scrapping or
 * is set by the test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// The caller owns the returned Play and must dispose of it, as each test does with using.
    /// </summary>
    static Play Furnished()
    {
        Play play = new Play();
        play.master.cash = 100000;
        play.Do("PressStoreButton", "BuyHouse 1", "click foodTextBox 1", "click booksTextBox 0", "click workoutTextBox 0", "click electronicsTextBox 1",
            "click electronicsTextBox 0", "click applianceTextBox 0", "click multiMediaTextBox 0", "click multiMediaTextBox 1", "click servicesTextBox 0");
        play.master.cash = 0;
        return play;
    }

    static void ThrowAway(Play play, string name)
    {
        // The inventory board has two buttons per item, throw away first and scrap second, so item
        // n's throw button is 2 * n; the item must be held, because FindIndex gives -1 otherwise.
        play.Do("PressInventoryButton", "click invTextBox " + (2 * play.master.inventory.FindIndex(i => i.name == name)));
    }

    [Fact]
    public void SleepingEatingAndUsingTheHomeGiveTheirGains()
    {
        using (Play play = Furnished())
        {
            Master m = play.master;
            m.stats[1].currentValue = 40;
            // Sleeping from energy 40 gives 75, and sleeping until full from 0 reaches 101 and
            // runs the clock into day 2.
            play.Do("PressHouseButton 0", "wait 3");
            Assert.Equal("Going to sleep...", play.Last);
            Assert.Equal(75, m.stats[1].currentValue);
            Assert.Equal("Day 1 - 10:00", play.Text("dayTimeText"));
            m.stats[1].currentValue = 0;
            play.Do("PressHouseButton 50", "wait 3");
            Assert.Equal(101, m.stats[1].currentValue);
            Assert.Equal("Day 2 - 16:00", play.Text("dayTimeText"));

            m.stats[2].currentValue = 50;
            play.Do("PressHouseButton 1");
            // One apple adds 20 hunger, taking 50 to 70; eating until full from 70 takes two more
            // apples to reach 101, leaving 2 of the 5.
            Assert.Equal("You eat some food.", play.Last);
            Assert.Equal(70, m.stats[2].currentValue);
            play.Do("PressHouseButton 51");
            Assert.Equal("You eat until full.", play.Last);
            Assert.Equal(101, m.stats[2].currentValue);
            Assert.Equal("Apple x 2", play.Inventory()[1]);

            // Workout and study each give 2 advancement, and the study guide is used up.
            play.Do("PressHouseButton 3", "wait 2");
            Assert.Equal("Your hard work grants 2 Strength advancement.", play.Last);
            play.Do("PressHouseButton 5", "wait 4");
            Assert.Equal("Your mental journey grants 2 Intelligence advancement.", play.Last);
            Assert.DoesNotContain("Study Guide x 1", play.Inventory());
            m.stats[3].currentValue = 50;
            // Over the session, mood 50 rises by 6 and falls by 4, ending at 52.
            play.Do("select houseDDs[3] 2", "PressHouseButton 2", "wait 4");
            Assert.Equal("You're in a better mood now.", play.Last);
            Assert.Equal(50 + 6 - 4, m.stats[3].currentValue);
            play.Do("select houseDDs[3] 0", "PressHouseButton 2", "wait 6");
            Assert.Equal("You're in a better mood now.", play.Last);
            m.stats[1].currentValue = 101;
            // Energy is filled so the course is not refused; its 2 Intelligence on top of the
            // study's 2 bring skills[0] to 4.
            play.Do("select houseDDs[4] 0", "PressHouseButton 4", "wait 6");
            Assert.Equal("You gain 2 Intelligence advancement.", play.Last);
            Assert.Equal(4, m.skills[0].value);
        }
    }

    [Fact]
    public void HomeUseIsRefusedWithoutFoodWhenTooTiredOrWhenItWouldKill()
    {
        using (Play play = new Play())
        {
            play.Do("PressHouseButton 1");
            Assert.Equal("You have no food.", play.Last);
            play.master.stats[0].currentValue = 20;
            // Sleeping with health at 20 raises a warning instead of sleeping.
            play.Do("PressHouseButton 0");
            Assert.True(play.master.warningBox.activeSelf);
        }
        using (Play play = Furnished())
        {
            // Energy of 5 is too low for the workout, so skills[1] stays at 0.
            play.master.stats[1].currentValue = 5;
            play.Do("PressHouseButton 3", "wait 2");
            Assert.Equal("You're too tired to do that right now.", play.Last);
            Assert.Equal(0, play.master.skills[1].value);
        }
    }

    [Fact]
    public void InventoryThrowsAwayAndScrapsOneAtATime()
    {
        using (Play play = Furnished())
        {
            play.Do("PressInventoryButton");
            Assert.StartsWith("Floor x 1\n\n\n\n\n\nApple x 5\n\n\n\n\n\nStudy Guide x 1", play.Text("invTextBox"));
            Assert.Equal(2 * play.master.inventory.Count, play.commands.Buttons("invTextBox").Count);
            // Button 2 throws away one apple; button 11, the scrap button of the sixth item,
            // scraps the laptop for 20.
            play.Do("click invTextBox 2");
            Assert.Equal("Apple x 4", play.Inventory()[1]);
            play.Do("click invTextBox 11");
            Assert.DoesNotContain("Laptop x 1", play.Inventory());
            Assert.Equal(20d, play.Cash(), 3);
            // The floor cannot be thrown away.
            play.Do("click invTextBox 0");
            Assert.Equal("You can't throw that away.", play.Last);
            // Throwing away the cable drops its channels from houseDDs[3], leaving only the DVD.
            ThrowAway(play, "Cable");
            Assert.DoesNotContain("Cable x 1", play.Inventory());
            Assert.Equal(new List<string> { "Movie DVD" }, Play.Options(play.master.houseDDs[3]));
        }
    }

    [Fact]
    public void ThrownAwayMultimediaLeavesItsListAndTheServicesThereCanStillBeCancelled()
    {
        using (Play play = Furnished())
        {
            play.master.cash = 100;
            play.Do("click servicesTextBox 1");
            // Throwing away the DVD removes only the DVD from the list; the channels stay and
            // still give Wisdom.
            ThrowAway(play, "Movie DVD");
            Assert.Equal(new List<string> { "News Channel", "Comedy Channel" }, Play.Options(play.master.houseDDs[3]));
            play.Do("PressHouseButton 2", "wait 4");
            Assert.Equal("You gain 2 Wisdom advancement.", play.Last);
            ThrowAway(play, "Cable");
            ThrowAway(play, "Code Tutorial");
            // With the cable, the tutorial and the internet thrown away, both dropdowns are empty
            // and the services are gone from inventory.
            ThrowAway(play, "Internet");
            Assert.Empty(play.master.houseDDs[3].options);
            Assert.Empty(play.master.houseDDs[4].options);
            Assert.DoesNotContain("Cable x 1", play.Inventory());
            Assert.DoesNotContain("Internet x 1", play.Inventory());
        }
    }

    [Fact]
    public void WhatWasBoughtForAReplacedTvComesBackWithItAfterRestart()
    {
        using (Play play = Furnished())
        {
            play.master.cash = 1000;
            // Button 2 replaces the TV; the save and restart must bring back the same items in any
            // order and refill both dropdowns.
            play.Do("click electronicsTextBox 2", "SaveGame false");
            List<string> owned = play.Inventory();
            play.Restart();
            List<string> loaded = play.Inventory();
            owned.Sort();
            loaded.Sort();
            Assert.Equal(owned, loaded);
            Assert.Equal(new List<string> { "Movie DVD", "News Channel", "Comedy Channel" }, Play.Options(play.master.houseDDs[3]));
            Assert.Equal(new List<string> { "Code Tutorial" }, Play.Options(play.master.houseDDs[4]));
        }
    }

    [Fact]
    public void UnpaidServicesAreDroppedAndEachServiceIsBilledOnce()
    {
        using (Play play = Furnished())
        {
            play.master.cash = 100;
            play.Do("click servicesTextBox 1");
            play.master.cash = 50;
            play.EndTutorial();
            // Starting from day 3, the next day brings the bills: one bill of 30 is paid from the
            // 50, leaving 20, and the unpaid Internet service is dropped.
            play.Set("day", 3);
            play.NextDay();
            Assert.Equal("Day 4 - 0:00", play.Text("dayTimeText"));
            Assert.Equal(20d, play.master.cash, 3);
            Assert.Contains("Cable x 1", play.Inventory());
            Assert.DoesNotContain("Internet x 1", play.Inventory());
            Assert.Contains("You were unable to pay your Internet bill!", play.messages);
        }
    }
}
