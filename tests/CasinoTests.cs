/*
 * Exercises the stock market, high-low, roulette and blackjack screens, first checking each game's
 * refusals and then its payouts over several random rounds. Because outcomes are random, the loops
 * work out the expected cash from what each round shows and compare it with Play.Cash after every
 * round. Two helpers score blackjack hands from the card sprites' names, so the expected result is
 * computed apart from the game's own scoring.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CasinoTests
{
    /// <summary>
    /// Takes the text before the first underscore of the sprite name: ace counts 1; jack, queen and
    /// king count 10; any other face is parsed as its number, so a name such as 7_x scores 7.
    /// </summary>
    static int CardValue(GameObject card)
    {
        string face = card.GetComponent<Image>().sprite.name.Split('_')[0];
        return face == "ace" ? 1 : face == "jack" || face == "queen" || face == "king" ? 10 : int.Parse(face);
    }

    /// <summary>
    /// Counts every ace as 1, then counts one ace as 11 by adding 10 if the total stays at 21 or
    /// below: ace and 7 give 8, raised to 18; ace, ace and 9 give 11, raised to 21; ace, 9 and 5
    /// stay at 15.
    /// </summary>
    static int Best(List<GameObject> cards)
    {
        int low = 0;
        bool ace = false;
        foreach (GameObject card in cards)
        {
            low += CardValue(card);
            ace |= CardValue(card) == 1;
        }
        return ace && low + 10 <= 21 ? low + 10 : low;
    }

    [Fact]
    public void TheStockMarketBuysShortsSellsAndCharts()
    {
        using (Play play = new Play())
        {
            play.master.cash = 100000;
            List<StockMarketStock> stocks = play.Get<List<StockMarketStock>>("stockHolder");
            // Stepping back from the first stock wraps round to stocks[9], and stepping forward
            // again returns to the first.
            play.Do("SwitchCurrentStockIndex -1");
            Assert.Equal(stocks[9].name, play.master.currentStockName.text);
            play.Do("SwitchCurrentStockIndex 1");
            Assert.Equal(stocks[0].name, play.master.currentStockName.text);
            play.master.stockWindow.SetActive(true);
            // The window is made active first so the graph can be checked: weeks plot 140 points
            // with a last axis label of 7.0d, months plot 100 points with 30d, and days label the
            // first point OPEN.
            play.Do("PressStockButton", "SwitchCurrentStockTimeSetting weeks");
            Assert.Equal(140, play.master.graphLine.positionCount);
            Assert.Equal("7.0d", play.Text("timeTexts[9]"));
            play.Do("SwitchCurrentStockTimeSetting months");
            Assert.Equal(100, play.master.graphLine.positionCount);
            Assert.Equal("30d", play.Text("timeTexts[9]"));
            play.Do("SwitchCurrentStockTimeSetting days");
            Assert.Equal("OPEN", play.Text("timeTexts[0]"));
            Assert.Equal(stocks[0].currentPrice.ToString("c2"), play.Text("currentStockPrice"));

            double price = stocks[0].currentPrice;
            // 10 long and 4 short shares together cost 14 times the price, because both kinds are
            // paid for up front.
            play.Do("type shareAmount 10", "BuyShares");
            Assert.Equal("You buy 10 shares (long).", play.Last);
            play.Do("type shareAmount 4", "ShortShares");
            Assert.Equal("You buy 4 shares (short).", play.Last);
            Assert.Equal("Held: 14", play.Text("shareDisplay"));
            // A negative amount is refused with a message for a long buy; for a short it only
            // leaves the holding at 14.
            play.Do("type shareAmount -5", "BuyShares");
            Assert.Equal("Something went wrong! Please try again.", play.Last);
            play.Do("type shareAmount -5", "ShortShares");
            Assert.Equal("Held: 14", play.Text("shareDisplay"));
            Assert.Equal(100000 - 14 * price, play.master.cash, 3);

            play.EndTutorial();
            // Twelve minutes are enough for the first stock's price to move.
            play.Wait(12);
            Assert.NotEqual(price, stocks[0].currentPrice);
            double now = stocks[0].currentPrice;
            play.Do("PressPortfolioButton");
            // The portfolio shows one long line and one short line, with eight buttons between
            // them.
            Assert.Equal(8, play.commands.Buttons("portfolioTextBox").Count);
            Assert.Contains(" - 10 in @ " + price.ToString("c2"), play.Text("portfolioTextBox"));
            Assert.Contains("Short : ", play.Text("portfolioTextBox"));
            double cash = play.master.cash;
            // Button 1 sells 5 of the long shares and button 7 closes the short; after the
            // refresh, button 2 sells the remaining 5 long shares.
            play.Do("click portfolioTextBox 1");
            Assert.Equal("You sell 5 shares.", play.Last);
            play.Do("click portfolioTextBox 7");
            Assert.Equal("You sell all of your shares.", play.Last);
            play.Do("PressPortfolioButton", "click portfolioTextBox 2");
            Assert.Equal("You sell 5 shares.", play.Last);
            // Long shares return the current price, and a short returns its entry price plus the
            // fall, price + (price - now); with an entry of 10 and now 12, each share gives back
            // 8, so 4 short shares return 32.
            Assert.Equal(cash + 10 * now + 4 * (price + price - now), play.Cash(), 2);
            Assert.Equal("", play.Text("portfolioTextBox"));

            play.Do("type shareAmount 100000", "BuyShares");
            Assert.Equal("You don't have that much money!", play.Last);
            while (stocks[0].today.Count < 81) play.Wait(12);
            play.Do("type shareAmount 1", "BuyShares");
            Assert.Equal("The market is now closed.", play.Last);
        }
    }

    [Fact]
    public void HighLowPaysDoubleOnTheRightCall()
    {
        using (Play play = new Play())
        {
            // 1000 cannot cover a 2000 bet, so the first roll is refused.
            play.master.cash = 1000;
            play.Do("type highLowBetInput 2000", "PressHighLowRollButton");
            Assert.Equal("You don't have enough money for that!", play.Last);
            play.Do("PressHighLowButton true");
            Assert.Equal(Color.green, play.master.highButton.GetComponent<Image>().color);
            double cash = 1000;
            for (int roll = 0; roll < 6; roll++)
            {
                // The first three rolls call High and the rest call Low; wait 0 only fills the
                // first command slot so that each round has three steps.
                play.Do(roll == 3 ? "PressHighLowButton false" : "wait 0", "type highLowBetInput 100", "PressHighLowRollButton");
                // A win is shown in green and pays back twice the bet, so the balance rises by
                // 100; a loss costs 100.
                bool won = play.Text("rollOutputText").StartsWith("<color=#00ff00ff>");
                if (won) Assert.Contains(roll < 3 ? "High" : "Low", play.Text("rollOutputText"));
                cash += won ? 100 : -100;
                Assert.Equal(cash, play.Cash(), 3);
            }
        }
    }

    [Fact]
    public void RoulettePaysAsItsTableSays()
    {
        using (Play play = new Play())
        {
            play.master.cash = 4;
            // The chip at index 1 is worth 5, which 4 cash cannot cover; two presses of button 17
            // later show $10.
            play.Do("select chipValue 1", "PressRouletteButton 17");
            Assert.Equal("You need more money to make that bet!", play.Last);
            play.master.cash = 1000;
            play.Do("PressRouletteButton 17", "PressRouletteButton 17");
            Assert.Equal("$10", play.Text("totalRouletteBet"));
            // The table holds 49 bet buttons plus two other children.
            Assert.Equal(49 + 2, play.scene.Find("rouletteTable").transform.childCount);
            play.Do("PressClearRouletteBetButton");
            Assert.Equal("$0", play.Text("totalRouletteBet"));
            double cash = 1000;
            for (int spin = 0; spin < 8; spin++)
            {
                // Three 5 chip bets cost 15 a spin; by the payout formula, button 17 is the
                // straight number, 44 pays on even numbers and 40 pays on 1 to 12.
                play.Do("PressRouletteButton 17", "PressRouletteButton 44", "PressRouletteButton 40", "PressRouletteSpinButton");
                int r = int.Parse(play.Text("rouletteSpinText"));
                // Each payout includes the stake: 36 times on the number, 2 times on even with
                // zero left out, and 3 times on the first dozen; a spin of 4 pays 10 + 15 = 25, a
                // net gain of 10.
                double payout = (r == 17 ? 36 * 5 : 0) + (r != 0 && r % 2 == 0 ? 2 * 5 : 0) + (r >= 1 && r <= 12 ? 3 * 5 : 0);
                Assert.Equal(payout > 0 ? "You win!" : "You lose!", play.Last);
                cash += payout - 15;
                Assert.Equal(cash, play.Cash(), 3);
                // Every spin clears the bets, so the next round starts from $0.
                Assert.Equal("$0", play.Text("totalRouletteBet"));
            }
        }
    }

    [Fact]
    public void BlackjackDealsHitsAndPaysTheBetterHand()
    {
        using (Play play = new Play())
        {
            play.master.cash = 1000;
            play.Do("StartBlackJackGame");
            Assert.Equal("You must bet at least $5!", play.Last);
            play.Do("type BJBetField 3", "StartBlackJackGame");
            Assert.Equal("You must bet between $5 and $1m.", play.Last);
            play.Do("type BJBetField 5000", "StartBlackJackGame");
            Assert.Equal("You need more cash to place that bet!", play.Last);
            // A dealt blackjack gives the bet back and half as much again.
            play.Set("currentDeck", new List<string> { "2", "3", "ace", "king" }.ConvertAll(f => play.master.cardDeck.Find(c => c.name.StartsWith(f + "_"))));
            play.Do("type BJBetField 10", "StartBlackJackGame");
            Assert.Equal("Blackjack!", play.Last);
            double cash = 1015;
            Assert.Equal(cash, play.Cash(), 3);
            for (int hand = 0; hand < 6; hand++)
            {
                play.Do("type BJBetField 10", "StartBlackJackGame");
                List<GameObject> player = play.Get<List<GameObject>>("playerCards");
                List<GameObject> dealer = play.Get<List<GameObject>>("dealerCards");
                Assert.Equal(2, player.Count);
                Assert.Same(play.master.cardBack, dealer[0].GetComponent<Image>().sprite);
                // A dealt 21 is paid as a blackjack at once, with no further play.
                if (Best(player) == 21)
                {
                    cash += 15;
                    Assert.Equal(cash, play.Cash(), 3);
                    continue;
                }
                // Below 15 the hand takes one more card; above 21 it loses the bet.
                if (Best(player) < 15) play.Do("BlackJackHit true");
                if (Best(player) > 21)
                {
                    Assert.Contains("Bust!", play.messages);
                    cash -= 10;
                    Assert.Equal(cash, play.Cash(), 3);
                    continue;
                }
                // If the hit leaves stand disabled, the hand is already settled, and the expected
                // payment is 1.5 times the bet.
                if (!play.master.BJStand.interactable) { cash += 15; Assert.Equal(cash, play.Cash(), 3); continue; }
                play.Do("BlackJackStand");
                // After a stand the dealer ends on at least 17 or busts, which is scored as 0; a
                // higher hand wins the bet and a tie returns it.
                int dealerBest = Best(dealer) > 21 ? 0 : Best(dealer);
                Assert.True(dealerBest >= 17 || dealerBest == 0);
                cash += Best(player) > dealerBest ? 10 : Best(player) == dealerBest ? 0 : -10;
                Assert.Equal(cash, play.Cash(), 3);
                Assert.True(play.master.BJStart.interactable);
            }
        }
    }
}
