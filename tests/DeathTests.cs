/*
 * Checks what happens at and after death: the summary and the life multiplier, the reset of time
 * and cash, what survives a restart and a full game reset, and the random events and diseases that
 * hurt or reward the player over time. State is set on master, or through Play.Set and Play.Call,
 * before the clock runs, so each expected number follows from those values.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DeathTests
{
    [Fact]
    public void DeathAddsTheMultiplierShowsTheSummaryAndStartsANewLife()
    {
        using (Play play = new Play())
        {
            play.EndTutorial();
            play.master.cash = 5000;
            // By the summary text, a lifetime cash of one million earns a multiplier of 2.00.
            play.Set("lifeTimeCash", 1000000d);
            // The clock and cash are cleared within the first 10.5 wait, but the summary box
            // appears only after the second one.
            play.Do("ResetLife", "wait 10.5");
            Assert.Equal("Day 1 - 0:00", play.Text("dayTimeText"));
            Assert.Equal("$0.00", play.Text("cashText"));
            Assert.False(play.master.deathSummaryBox.activeSelf);
            play.Do("wait 10.5");
            Assert.True(play.master.deathSummaryBox.activeSelf);
            Assert.StartsWith("Cash Earned: $1,000,000.00", play.Text("deathSummaryText"));
            Assert.EndsWith("Multiplier Earned: 2.00\nNew Multiplier: 2.00", play.Text("deathSummaryText"));
            play.Do("PressSummaryButton");
            Assert.Equal("Current Multiplier: 2.00x", play.Text("CLMText"));
            Assert.Equal("Times Dead: 1", play.Text("TDText"));

            // Times dead and the multiplier both survive a restart of the session.
            play.Restart();
            play.Do("PressSummaryButton");
            Assert.Equal("Times Dead: 1", play.Text("TDText"));
            Assert.Equal("Current Multiplier: 2.00x", play.Text("CLMText"));
        }
    }

    [Fact]
    public void StarvingToZeroHealthKillsAndResetGameWipesEverything()
    {
        using (Play play = new Play())
        {
            play.EndTutorial();
            // With health at 1 and hunger at 0, the player starves to death within the two waits,
            // and health is back at its maximum once the summary is dismissed.
            play.master.stats[0].currentValue = 1;
            play.master.stats[2].currentValue = 0;
            play.Do("wait 10", "wait 25");
            Assert.True(play.master.deathSummaryBox.activeSelf);
            play.Do("PressSummaryButton");
            Assert.Equal("Times Dead: 1", play.Text("TDText"));
            Assert.Equal(play.master.stats[0].maxValue, play.master.stats[0].currentValue);

            play.master.cash = 100;
            play.Do("ResetGame");
            Assert.Equal("GAME RESET", play.messages.Find(m => m == "GAME RESET"));
            // After the full reset the label reads Deaths instead of Times Dead, and the count is
            // back to 0.
            Assert.Equal("Deaths: 0", play.Text("TDText"));
            Assert.Equal("$0.00", play.Text("cashText"));
        }
    }

    [Fact]
    public void RandomEventsComeNowAndThenAndAMoneyLossTakesCash()
    {
        using (Play play = new Play())
        {
            play.EndTutorial();
            // A random event is not certain on any given day, so up to ten days are run until the
            // event box opens.
            for (int day = 0; day < 10 && !play.master.RandomEventBox.activeSelf; day++)
                play.Wait(24 * 60);
            Assert.True(play.master.RandomEventBox.activeSelf);
            Assert.Contains(play.master.REDescription.text, play.master.eventDescriptions);

            play.master.cash = 1000;
            // Monetary events add moneyAmount, whether negative or positive; skill events add to a
            // skill; a trade event of -2 leaves trades[1] at 0, so a trade does not drop below
            // zero.
            play.Call("ExecuteRandomEvent", new RandomEvent { type = RandomEvent.Type.Monetary, moneyAmount = -100, description = "You lose your wallet." });
            Assert.Equal(900d, play.master.cash, 3);
            Assert.Equal("You lose your wallet.", play.master.REDescription.text);
            play.Call("ExecuteRandomEvent", new RandomEvent { type = RandomEvent.Type.Monetary, moneyAmount = 100 });
            Assert.Equal(1000d, play.Cash(), 3);
            play.Call("ExecuteRandomEvent", new RandomEvent { type = RandomEvent.Type.Skill, skillID = 2, effectStrength = 3 });
            Assert.Equal(3, play.master.skills[2].value);
            play.Call("ExecuteRandomEvent", new RandomEvent { type = RandomEvent.Type.Trade, tradeID = 1, effectStrength = -2 });
            Assert.Equal(0, play.master.trades[1].value);
            // A business event adds its strength to fame, here taking it from 0 to 4.
            play.Call("ExecuteRandomEvent", new RandomEvent { type = RandomEvent.Type.Business, effectStrength = 4 });
            play.master.stats[1].currentValue = 50;
            float mood = play.Get<float>("moodMultiplier");
            // Stat events are scaled by moodMultiplier and rounded: with a multiplier of 1.5, the
            // -20 becomes -30 and leaves 20.
            play.Call("ExecuteRandomEvent", new RandomEvent { type = RandomEvent.Type.Stat, statID = 1, effectStrength = -20 });
            Assert.Equal(50 - Mathf.RoundToInt(20 * mood), play.master.stats[1].currentValue);
            Assert.Equal(4, play.master.myBusiness.fame);
        }
    }

    [Fact]
    public void DiseasesComeFromDayHundredHurtHourlyAndMedicineCuresThem()
    {
        using (Play play = new Play())
        {
            play.EndTutorial();
            play.Set("day", 100);
            // From day 100 a disease can be thrown; one is added and named in the event text.
            play.Call("ThrowDisease");
            Assert.Single(play.master.aquiredDiseases);
            Assert.StartsWith("You get " + play.master.aquiredDiseases[0].name + "!", play.master.REDescription.text);
            play.master.aquiredDiseases.Clear();

            play.master.aquiredDiseases.Add(play.master.diseases[1]);
            play.master.diseases[1].severity = 0.2f;
            // The cheat sets diseases[0] to full severity and leaves the disease already held as
            // it was.
            play.Do("getcancer");
            Assert.Equal(0.2f, play.master.diseases[1].severity);
            Assert.Equal(1f, play.master.diseases[0].severity);
            play.Set("hours", 5);
            play.Set("mins", 59);
            // The one minute from 5:59 crosses the hour, when diseases take health; from 101 the
            // loss is 31.
            play.Do("wait 1");
            Assert.Equal(101 - 31, play.master.stats[0].currentValue);

            play.master.aquiredDiseases.Clear();
            play.master.aquiredDiseases.Add(play.master.diseases[1]);
            play.master.aquiredDiseases.Add(play.master.diseases[2]);
            play.master.diseases[1].currentCureAmount = 1;
            play.master.diseases[2].currentCureAmount = 2;
            play.master.cash = 100;
            // Buying the fourth food item and using home button 1 cures both held diseases, whose
            // cure amounts were set to 1 and 2.
            play.Do("PressStoreButton", "click foodTextBox 3", "PressHouseButton 1");
            Assert.Empty(play.master.aquiredDiseases);
            Assert.Contains("Amnesia cured!", play.messages);
        }
    }
}
