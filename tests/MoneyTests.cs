/*
 * Checks the money features: bank deposits, withdrawals, refusals, daily interest and direct
 * deposit; the certificate of deposit; the purchase handler behind the cash store; and the sound
 * toggles and link buttons. Each test runs its own Play with an empty save folder. Play.Cash waits
 * ten seconds for the cash counter before reading, so checks made right after a payment read
 * master.cash instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MoneyTests
{
    [Fact]
    public void TheBankTakesDepositsPaysWithdrawalsAndDailyInterest()
    {
        using (Play play = new Play())
        {
            play.master.cash = 1000;
            play.Do("PressBankButton", "type bankInput 400", "DepositMoney");
            // A 400 deposit from 1000 in hand leaves 600 in hand at once and $400.00 in the
            // account.
            Assert.Equal(600d, play.master.cash, 3);
            Assert.Equal("$400.00", play.Text("bankBalanceText"));
            play.Do("type bankInput 100", "WithdrawMoney");
            Assert.Equal("$300.00", play.Text("bankBalanceText"));
            Assert.Equal(700d, play.Cash(), 3);
            // The expected yearly rate is the balance to the power 1/8, divided by 8. For 300 that
            // is about 2.040 / 8 = 0.2550, shown per day as 0.2550 * 100 / 365 = 0.070%.
            double rate = Math.Pow(300, 0.125) / 8;
            Assert.Equal((rate * 100 / 365).ToString("0.000") + "%", play.Text("interestRateText"));
            play.EndTutorial();
            // The tutorial must end first because the clock stands still during it. One midnight
            // then adds 300 * 0.2550 / 365, about 0.2096.
            play.NextDay();
            Assert.Equal(300 + 300 * rate / 365, play.Get<double>("bankBalance"), 4);
            play.Do("ToggleDirectDeposit");
            Assert.Equal("Direct Deposit: \nON", play.Text("ddText"));

            // The same rule is checked on the grown balance after a save and restart, with the
            // rate recomputed from that balance.
            double balance = play.Get<double>("bankBalance");
            play.Do("SaveGame false");
            play.Restart();
            play.EndTutorial();
            play.NextDay();
            Assert.Equal(balance + balance * (Math.Pow(balance, 0.125) / 8) / 365, play.Get<double>("bankBalance"), 4);
        }
    }

    [Fact]
    public void TheBankRefusesTooMuchAndNegativeAmountsAndShowsBillionsByTheBalance()
    {
        using (Play play = new Play())
        {
            // With 100 in hand and an empty account, a 200 deposit and a 50 withdrawal are both
            // refused, as are negative amounts either way.
            play.master.cash = 100;
            play.Do("type bankInput 200", "DepositMoney");
            Assert.Equal("You don't have that much money.", play.Last);
            play.Do("type bankInput 50", "WithdrawMoney");
            Assert.Equal("You dont have that much in your account.", play.Last);
            play.Do("type bankInput -5", "DepositMoney");
            Assert.Equal("Please enter a positive value!", play.Last);
            play.Do("type bankInput -5", "WithdrawMoney");
            Assert.Equal("Please enter a positive value!", play.Last);
            play.master.cash = 2000000000;
            play.Do("type bankInput 5000", "DepositMoney");
            Assert.Equal("$5,000.00", play.Text("bankBalanceText"));
            // The extra deposit brings the balance to 1,999,995,000. After a zero withdrawal the
            // label reads $2.00B, rounded to hundredths of a billion.
            play.Do("type bankInput 1999990000", "DepositMoney", "type bankInput 0", "WithdrawMoney");
            Assert.Equal("$2.00B", play.Text("bankBalanceText"));
        }
    }

    [Fact]
    public void ACertificateOfDepositPaysOutOnItsDay()
    {
        using (Play play = new Play())
        {
            play.master.cash = 3000;
            // CD option 0 refuses 400 and option 1 refuses 1999, while option 0 accepts 600.
            play.Do("type codInputField 400", "PressCODDeposit");
            Assert.Equal("You need to input a higher amount for that CD plan.", play.Last);
            play.Do("select codOptions 1", "type codInputField 1999", "PressCODDeposit");
            Assert.Equal("You need to input a higher amount for that CD plan.", play.Last);
            play.Do("select codOptions 0", "type codInputField 600", "PressCODDeposit");
            // The expected payout compounds 0.5% ten times: 600 * 1.005^10 is about 630.68, due on
            // day 11.
            double payout = 600 * Math.Pow(1.005, 10);
            Assert.Equal(payout.ToString("c2") + " on day 11", play.Text("endCODMoneyDisplay"));
            Assert.False(play.master.codDepBut.interactable);
            Assert.Equal(2400d, play.master.cash, 3);
            play.EndTutorial();
            // Nine midnights take the clock from day 1 to day 10 with cash unchanged. The next one
            // reaches day 11, pays the CD out and re-enables its button.
            for (int day = 2; day <= 10; day++) play.NextDay();
            Assert.Equal(2400d, play.Cash(), 3);
            play.NextDay();
            Assert.StartsWith("Day 11 - 0:0", play.Text("dayTimeText"));
            Assert.Equal("Your CD has been collected! Enjoy!", play.Last);
            Assert.Equal(2400 + payout, play.Cash(), 2);
            Assert.True(play.master.codDepBut.interactable);
        }
    }

    [Fact]
    public void TheCashStoreShowsTiersAndOnlyAPurchaseGrants()
    {
        using (Play play = new Play())
        {
            Assert.Equal("Cash store initialize failed!", play.messages[0]);
            // With the multiplier at 1, the tier labels read their base amounts, and opening the
            // store grants no cash.
            play.Set("currentLifeMultiplier", 1d);
            play.Do("PressCashStoreButton");
            Assert.Equal("Buy $50,000", play.Text("Tier1Money"));
            Assert.Equal("Buy $1,000,000", play.Text("Tier4Money"));
            Assert.Equal(0d, play.Cash());

            // Each product id goes straight to ProcessPurchase. Id 0 adds 50,000; after id 4 the
            // tier 1 label reads $100,000; id 8 clears the diseases; id 9 brings day 150 to 50; id
            // 11 sets the death count to 0.
            play.master.ProcessPurchase(new PurchaseEventArgs(new Product("0")));
            Assert.Equal("Thank you for your purchase! Enjoy!", play.Last);
            Assert.Equal(50000d, play.Cash(), 2);
            play.master.ProcessPurchase(new PurchaseEventArgs(new Product("4")));
            Assert.Equal("Buy $100,000", play.Text("Tier1Money"));
            play.Do("getcancer");
            play.master.ProcessPurchase(new PurchaseEventArgs(new Product("8")));
            Assert.Empty(play.master.aquiredDiseases);
            play.Set("day", 150);
            play.master.ProcessPurchase(new PurchaseEventArgs(new Product("9")));
            Assert.Equal(50, play.Get<int>("day"));
            play.Set("timesDead", 4);
            play.master.ProcessPurchase(new PurchaseEventArgs(new Product("11")));
            Assert.Equal("Deaths reset to 0!", play.Last);
            Assert.Equal(0, play.Get<int>("timesDead"));
        }
    }

    [Fact]
    public void SoundTogglesPersistAndLinksPayOnce()
    {
        using (Play play = new Play())
        {
            AudioSource source = play.master.audio.GetComponent<AudioSource>();
            play.Do("ClickButton");
            Assert.Same(play.master.audio.SFXList[0], source.clip);
            play.Do("ToggleSFX", "ToggleMusic");
            Assert.Equal("SFX : OFF", play.Text("SFXStatusText"));
            Assert.Equal("Music : OFF", play.Text("musicStatusText"));
            // The clip is cleared so that a click with SFX off can be seen to set none.
            source.clip = null;
            play.Do("ClickButton");
            Assert.Null(source.clip);
            play.Do("SaveGame false");
            play.Restart();
            Assert.True(play.master.audio.silence);
            Assert.False(play.master.music.activeSelf);
            Assert.Equal("SFX : OFF", play.Text("SFXStatusText"));

            // Console output is captured while both link buttons run, and the Open URL lines for
            // the store link are counted; there must be exactly two.
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            play.Do("OpenJD", "OpenCM");
            Console.SetOut(console);
            Assert.False(play.master.JDButton.interactable);
            Assert.False(play.master.CMButton.interactable);
            Assert.Equal(2, printed.ToString().Split("Open URL: https://play.google.com/store/apps/details?id=").Length - 1);
            // After both links, both buttons are disabled and Cash() reads 500.
            Assert.Equal(500d, play.Cash(), 3);
        }
    }
}
