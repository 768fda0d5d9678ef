/*
 * Runs the player's house actions, stat and skill bookkeeping, death scoring, a simulated stock
 * market and several random generators, all as part of the Master MonoBehaviour. House actions
 * turn an owned item or a rendered service into skill points or mood. The gain is scaled by
 * currentLifeMultiplier and capped, then the skill text, status bars and day/time text are
 * refreshed. UpdateAllStatusBars recomputes stat maxima from skills and sets the moodMultiplier
 * that UpdateStatus later applies. It also calls Die when stat 0 reaches zero, and Die folds a
 * life score into currentLifeMultiplier. Stocks are seeded by GenerateStock, advanced tick by tick
 * by UpdateStock, drawn by PlotLineGraph and traded by BuyShares and ShortShares through the
 * shared stockShares list.
 */
using UnityEngine;
           using UnityEngine.UI;
           using System.Collections.Generic;
           using UnityEngine.Purchasing;

           public partial class Master : MonoBehaviour, IStoreListener
           {
               /// <summary>
               /// Runs the house action chosen by button. 2 uses a TV item or service, 3 a gym
               /// item, 4 a computer item or service and 5 a book; any other value only refreshes
               /// the house buttons. The gain x is itemStrength times (1 + currentLifeMultiplier),
               /// capped at itemStrength + 2 for TV and book or itemStrength + 3 for gym and
               /// computer. For example, strength 4 with multiplier 0.25 gives 5; with multiplier 1
               /// the raw 8 exceeds the cap of 6, so x is 6.
               /// </summary>
               public void CompleteHouseTask(int button, string itemName)
               {
                   if (button == 2) //TELEVISION
                   {
                       // The TV check comes first. The dropdown at houseDDs[3] must then hold at
                       // least one option before itemName is looked up.
                       if (HasItemType (Item.Type.Television)) {
                           if (houseDDs [3].options.Count != 0) {

                               // Only an exact inventory name match returns "I". Any other result
                               // takes the rendered-service branch below.
                               if (ServiceRenderedOrItem (itemName) == "I") {

                                   int i = FindInvIndexByName (itemName);

                                   int x = 0;
                                   // Below the cap the value goes through Mathf.RoundToInt, which
                                   // rounds halves to even: strength 3 with multiplier 0.5 gives
                                   // 4.5, which becomes 4 against a cap of 5.
                                   if (inventory [i].itemStrength + inventory [i].itemStrength * currentLifeMultiplier <= inventory [i].itemStrength + 2) {
                                       x = Mathf.RoundToInt (inventory [i].itemStrength + inventory [i].itemStrength * (float)currentLifeMultiplier);
                                   } else {
                                        x = inventory [i].itemStrength + 2;
                                   }
                                   audio.PlayClip (3, 0.5f);

                                   // An item whose multiMedia effect is "Mood" raises stat 3
                                   // through UpdateStatus, which applies moodMultiplier and clamps
                                   // at the maximum. Any other effect string adds x to the item's
                                   // skill instead.
                                   if (inventory [i].multiMedia.effect == "Mood") {

                                       UpdateStatus (3, x);
                                       Message ("You're in a better mood now.");
                                   } else {
                                       AddPointToSkill (inventory [i].skillID, x);
                                       Message ("You gain " + x.ToString () + " " + skills [inventory [i].skillID].name + " advancement.");
                                   }

                                   UpdateSkillText ();
                                   UpdateAllStatusBars ();
                                   UpdateDayTimeText ();
                               } else {
                                   // The service path reads its strength from tempRSI.effects, and
                                   // its two checks are independent. An effect with statID 3 and
                                   // type Skill both lifts mood and adds skill points, while one
                                   // matching neither only plays the sound and refreshes the
                                   // display.
                                   RenderedServiceItem tempRSI = FindRSIByName (itemName);
                                   int x = 0;
                                   if (tempRSI.effects.itemStrength + tempRSI.effects.itemStrength * currentLifeMultiplier <= tempRSI.effects.itemStrength + 2) {
                                       x = Mathf.RoundToInt (tempRSI.effects.itemStrength + tempRSI.effects.itemStrength * (float)currentLifeMultiplier);
                                   } else {
                                       x = tempRSI.effects.itemStrength + 2;
                                   }
                                   audio.PlayClip (3, 0.5f);
                                   if (tempRSI.effects.statID == 3) {
                                       UpdateStatus (3, x);
                                       Message ("You're in a better mood now.");
                                   }
                                   if (tempRSI.effects.type == LimitedItem.Type.Skill) {

                                       AddPointToSkill (tempRSI.effects.skillID, x);
                                       Message ("You gain " + x.ToString () + " " + skills [tempRSI.effects.skillID].name + " advancement.");
                                   }
                                   UpdateSkillText ();
                                   UpdateAllStatusBars ();
                                   UpdateDayTimeText ();
                               }
                           } else {
                               Message ("You have no use for that yet.");
                           }
                       } else {
                           Message ("You have no TV.");
                       }
                   } else

                   if (button == 3) //GYM
                   {

                       // The gym path never consumes the item. It only grants points while the
                       // item's maxLevel is above the current value of the skill it trains.
                       if (HasItemType (Item.Type.Gym)) {

                           // HasItemType only confirms that some gym item is owned; the inventory
                           // slot itself is resolved from itemName.
                           int i = FindInvIndexByName (itemName);

                           if (inventory [i].maxLevel > skills [inventory [i].skillID].value) {
                               int x = 0;
                               if (inventory [i].itemStrength + inventory [i].itemStrength * currentLifeMultiplier <= inventory [i].itemStrength + 3) {
                                   x = Mathf.RoundToInt (inventory [i].itemStrength + inventory [i].itemStrength * (float)currentLifeMultiplier);
                               } else {
                                   x = inventory [i].itemStrength + 3;
                               }
                               audio.PlayClip (3, 0.5f);
                               // Mood (stat 3) gets a flat 5, written directly rather than through
                               // UpdateStatus, so moodMultiplier does not apply. At 98 of 101 it
                               // is topped up by 3 to exactly 101.
                               if (stats [3].maxValue - stats [3].currentValue >= 5) {
                                   stats [3].currentValue += 5;
                               } else {
                                   stats [3].currentValue += stats [3].maxValue - stats [3].currentValue;
                               }
                               // AddPointToSkill already refreshes the bars and skill text. The
                               // calls after it repeat that and add the day/time refresh.
                               AddPointToSkill (inventory [i].skillID, x);
                               UpdateSkillText ();
                               UpdateAllStatusBars ();
                               UpdateDayTimeText ();

                               Message ("Your hard work grants " + x.ToString () + " " + skills [inventory [i].skillID].name + " advancement.");
                           } else {
                               // Outgrown equipment grants nothing but still refreshes the
                               // day/time text.
                               Message ("Your abilities have far surpassed this equipment!");
                               UpdateDayTimeText ();
                           }
                       } else {
                           Message ("You have no workout equipment.");
                       }
                   } else

                   if (button == 4) //COMPUTER
                   {
                       if (HasItemType (Item.Type.Computer)) {
                           // Same flow as the TV branch, except the dropdown checked is
                           // houseDDs[4] and both caps are itemStrength + 3.
                           if (houseDDs [4].options.Count != 0) {

                               if (ServiceRenderedOrItem (itemName) == "I") {

                                   int i = FindInvIndexByName (itemName);
                                   int x = 0;
                                   if (inventory [i].itemStrength + inventory [i].itemStrength * currentLifeMultiplier <= inventory [i].itemStrength + 3) {
                                       x = Mathf.RoundToInt (inventory [i].itemStrength + inventory [i].itemStrength * (float)currentLifeMultiplier);
                                   } else {
                                       x = inventory [i].itemStrength + 3;
                                   }

                                   audio.PlayClip (3, 0.5f);

                                   if (inventory [i].multiMedia.effect == "Mood") {

                                       UpdateStatus (3, x);
                                       Message ("You're in a better mood now.");
                                   } else {
                                       AddPointToSkill (inventory [i].skillID, x);
                                       Message ("You gain " + x.ToString () + " " + skills [inventory [i].skillID].name + " advancement.");
                                   }

                                   UpdateSkillText ();
                                   UpdateAllStatusBars ();
                                   UpdateDayTimeText ();
                               } else {
                                   RenderedServiceItem tempRSI = FindRSIByName (itemName);
                                   int x = 0;
                                   if (tempRSI.effects.itemStrength + tempRSI.effects.itemStrength * currentLifeMultiplier <= tempRSI.effects.itemStrength + 3) {
                                       x = Mathf.RoundToInt (tempRSI.effects.itemStrength + tempRSI.effects.itemStrength * (float)currentLifeMultiplier);
                                   } else {
                                       x = tempRSI.effects.itemStrength + 3;
                                   }

                                   audio.PlayClip (3, 0.5f);

                                   if (tempRSI.effects.statID == 3) {
                                       UpdateStatus (3, x);
                                       Message ("You're in a better mood now.");
                                   }
                                   if (tempRSI.effects.type == LimitedItem.Type.Skill) {

                                       AddPointToSkill (tempRSI.effects.skillID, x);
                                       Message ("You gain " + x.ToString () + " " + skills [tempRSI.effects.skillID].name + " advancement.");
                                   }

                                   UpdateSkillText ();
                                   UpdateAllStatusBars ();
                                   UpdateDayTimeText ();
                               }
                           } else {
                               Message ("You don't have a use for that yet.");
                           }
                       } else {
                           Message ("You have no computer.");
                       }
                   } else

                   if (button == 5 && HasItemType (Item.Type.Book)) //BOOK
                   {
                       // A book is handled only when some book is owned; otherwise button 5 falls
                       // through silently to the button refresh. The skill is raised by writing
                       // skills directly, so the refresh calls below are what update the display.
                       int i = FindInvIndexByName (itemName);

                       if (inventory [i].maxLevel > skills [inventory [i].skillID].value) {
                           int x = 0;
                           if (inventory [i].itemStrength + inventory [i].itemStrength * currentLifeMultiplier <= inventory [i].itemStrength + 2) {
                               x = Mathf.RoundToInt (inventory [i].itemStrength + inventory [i].itemStrength * (float)currentLifeMultiplier);
                           } else {
                               x = inventory [i].itemStrength + 2;
                           }
                           audio.PlayClip (3, 0.5f);

                           skills [inventory [i].skillID].value += x;

                           Message ("Your mental journey grants " + x.ToString () + " " + skills [inventory [i].skillID].name + " advancement.");

                           // One copy of the book is consumed on each use. The last copy removes
                           // the inventory entry; otherwise amount drops by one.
                           if (inventory [i].amount == 1) {
                               inventory.RemoveAt (i);
                           } else {
                               inventory [i].amount -= 1;
                           }
                           UpdateSkillText ();
                           UpdateAllStatusBars ();
                           UpdateDayTimeText ();
                       } else {
                           Message ("Your abilities have far surpassed this material!");
                           // An outgrown book is consumed too, though no skill is granted.
                           if (inventory [i].amount == 1) {
                               inventory.RemoveAt (i);
                           } else {
                               inventory [i].amount -= 1;
                           }
                           UpdateDayTimeText ();
                       }
                   }

                   // Runs for every button value, including ones that matched no branch.
                   UpdateHouseButtons ();
               }

               /// <summary>
               /// Searches every service's servicesRendered for an exact name match and returns
               /// null when none exists. The break leaves only the inner loop, so scanning
               /// continues through later services and a match there replaces an earlier one.
               /// </summary>
               RenderedServiceItem FindRSIByName(string name)
               {
                   RenderedServiceItem found = null;
                   foreach (Service service in serviceList) {
                       foreach (RenderedServiceItem rendered in service.servicesRendered) {
                           if (rendered.name == name) {
                               found = rendered;
                               break;
                           }
                       }
                   }
                   return found;
               }

               /// <summary>
               /// Returns "I" when an inventory item has the name, otherwise "S" when a rendered
               /// service has it, otherwise string.Empty. Inventory is searched first, so a name
               /// shared by both reports "I".
               /// </summary>
               string ServiceRenderedOrItem(string name)
               {
                   string answer = string.Empty;
                   bool found = false;
                   if (!found) {
                       foreach (Item i in inventory) {
                           if (i.name == name) {
                               answer = "I";
                               found = true;
                               break;
                           }
                       }
                   }
                   if (!found) {
                       foreach (Service s in serviceList) {
                           foreach (RenderedServiceItem rsi in s.servicesRendered) {
                               if (rsi.name == name) {
                                   answer = "S";
                                   found = true;
                                   break;
                               }
                           }
                       }
                   }
                   return answer;
               }

               /// <summary>
               /// Applies amt scaled by moodMultiplier to one stat. A negative amt always passes
               /// the headroom test and is subtracted, with the result floored at 0. Example: a
               /// stat at 95 of 101 with amt 10 and moodMultiplier 1.5 needs 15, more than the 6 of
               /// headroom, so the stat becomes 101.
               /// </summary>
               void UpdateStatus(int statID, int amt)
               {
                   // With enough headroom for the amount scaled by moodMultiplier, that is added.
                   // Otherwise the stat is filled exactly to its maximum.
                   if (stats [statID].maxValue - stats [statID].currentValue >= Mathf.RoundToInt (amt * moodMultiplier)) {
                       stats [statID].currentValue += Mathf.RoundToInt (amt * moodMultiplier);
                   } else {
                       stats [statID].currentValue += stats [statID].maxValue - stats [statID].currentValue;
                   }
                   if (stats [statID].currentValue <= 0) {
                       stats [statID].currentValue = 0;
                   }
                   // The full refresh also reselects moodMultiplier from the new values, so the
                   // next gain uses the updated mood.
                   UpdateAllStatusBars ();
               }

               /// <summary>
               /// Refreshes one bar and its number text. Unlike UpdateAllStatusBars, it neither
               /// recomputes maxima nor checks whether the bar is active.
               /// </summary>
               void UpdateStatusBars(int barID)
               {
                   statusBars [barID].fillAmount = stats [barID].currentValue / (float)stats [barID].maxValue;
                   statNumText [barID].text = stats [barID].currentValue.ToString () + "/" + stats [barID].maxValue.ToString ();
               }

               /// <summary>
               /// Recomputes stat maxima, redraws the visible bars, starts death handling and
               /// reselects moodMultiplier from stat 3, in that order. It is called after stat and
               /// skill changes throughout this file.
               /// </summary>
               void UpdateAllStatusBars()
               {
                   // Stats 0 to 2 get a maximum of (skill + 1) * 1.5 + 100, truncated to int: a
                   // skill of 10 gives 116.5, so 116. Stat 3 is fixed at 101.
                   stats [0].maxValue = (int)((skills [1].value + 1) * 1.5f + 100);
                   stats [1].maxValue = (int)((skills [4].value + 1) * 1.5f + 100);
                   stats [2].maxValue = (int)((skills [5].value + 1) * 1.5f + 100);
                   stats [3].maxValue = 101;

                   // Only active bars are redrawn. Number text is written for every bar but the
                   // last, because the second loop stops one short of statusBars.Count.
                   for (int i = 0; i < statusBars.Count; i++) {
                       if (statusBars [i].IsActive ()) {
                           statusBars [i].fillAmount = stats [i].currentValue / (float)stats [i].maxValue;
                       }
                   }
                   for (int i = 0; i < statusBars.Count - 1; i++) {
                       if (statusBars [i].IsActive ()) {
                           statNumText [i].text = stats [i].currentValue.ToString () + "/" + stats [i].maxValue.ToString ();
                       }
                   }
                   // The mood bar shades from red at 0 to yellow at full, because the green
                   // channel is the fill fraction; 50 of 101 gives about 0.5.
                   statusBars [3].color = new Color (1, stats [3].currentValue / (float)stats [3].maxValue, 0);
                   // dying is set before the recursive refresh so that nested call skips this
                   // block, and Die then runs once for this death.
                   if (stats [0].currentValue <= 0 && !dying) {
                       dying = true;
                       stats [0].currentValue = 0;
                       UpdateAllStatusBars ();
                       Die ();
                   }
                   // Stat 2 is only floored at zero; reaching zero has no other effect here.
                   if (stats [2].currentValue <= 0) {
                       stats [2].currentValue = 0;
                   }
                   //moodmod
                   if (stats [3].currentValue > stats [3].maxValue * 0.90f && stats [3].currentValue <= stats [3].maxValue) {
                       // Mood above 90% of its maximum softens gains to 0.9, 50% to 90% gives 1,
                       // 25% to 50% gives 1.25, above 0 up to 25% gives 1.5, and empty mood gives
                       // 2. With a maximum of 101, mood 91 is above 90.9 and picks 0.9. A value
                       // above the maximum matches no band and keeps the previous multiplier.
                       moodMultiplier = 0.9f;
                   }
                   if (stats [3].currentValue > stats [3].maxValue * 0.5f && stats [3].currentValue <= stats [3].maxValue * 0.90f) {
                       moodMultiplier = 1f;
                   }
                   if (stats [3].currentValue > stats [3].maxValue * 0.25f && stats [3].currentValue <= stats [3].maxValue * 0.50f) {
                       moodMultiplier = 1.25f;
                   }
                   if (stats [3].currentValue > 0 && stats [3].currentValue <= stats [3].maxValue * 0.25f) {
                       moodMultiplier = 1.5f;
                   }
                   if (stats [3].currentValue <= 0) {
                       stats [3].currentValue = 0;
                       moodMultiplier = 2f;
                   }
               }

               /// <summary>
               /// Builds the death summary before adding the earned multiplier, because
               /// GenerateDeathString derives the new multiplier from the current one. Adding first
               /// would show the gain twice and base the summary's cap on the raised value.
               /// </summary>
               public void Die()
               {
                   deathString = GenerateDeathString ();
                   currentLifeMultiplier += GetMultiplier ();
                   DeathEffect ();
               }

               /// <summary>
               /// Divides the life score by 50 times the upcoming death count, so each later life
               /// needs a higher score for the same gain. The result is capped at five times
               /// (currentLifeMultiplier + 1). Example: at the first death (timesDead 0) the
               /// divisor is 50, so a score of 45 earns 0.9, well under the cap of 5 when the
               /// multiplier is 0.
               /// </summary>
               double GetMultiplier()
               {
                   int nextTD = timesDead + 1;
                   double answer = CalculateLifeScore () / (100f * (nextTD / 2f));
                   if (answer > (currentLifeMultiplier + 1) * 5) {
                       answer = (currentLifeMultiplier + 1) * 5;
                   }
                   return answer;
               }

               /// <summary>
               /// Sums four parts: lifetime cash in tens of thousands (rounded), credit hours over
               /// 10, half the average skill and half the average trade level. Example: 250000
               /// cash, 60 hours, average skill 20 and average trade 8 give 25 + 6 + 10 + 4 = 45.
               /// </summary>
               double CalculateLifeScore()
               {
                   double score = 0;
                   double totalSkill = 0;
                   double totalTrade = 0;
                   // Math.Round rounds halves to even, so 25000 cash (2.5) scores 2, not 3.
                   score += System.Math.Round (lifeTimeCash / 10000d);
                   foreach (SkillScore ss in skills) {
                       totalSkill += ss.value;
                   }
                   foreach (SkillScore ss in trades) {
                       totalTrade += ss.value;
                   }
                   score += lifeTimeCreditHours / 10f;
                   score += totalSkill / skills.Count / 2;
                   score += totalTrade / trades.Count / 2;

                   return score;
               }

               /// <summary>
               /// Returns the mean of skills when skill is true, otherwise the mean of trades; both
               /// totals are summed either way.
               /// </summary>
               double GetAverage(bool skill)
               {
                   double totalSkill = 0;
                   double totalTrade = 0;
                   foreach (SkillScore ss in skills) {
                       totalSkill += ss.value;
                   }
                   foreach (SkillScore ss in trades) {
                       totalTrade += ss.value;
                   }
                   if (skill) {
                       return totalSkill / skills.Count;
                   } else {
                       return totalTrade / trades.Count;
                   }
               }

               /// <summary>
               /// "c2" formats as currency with two decimals under the current culture, and "n1"
               /// and "n2" as grouped numbers with one or two decimals. GetMultiplier is called
               /// twice with no state change in between, so both calls agree.
               /// </summary>
               string GenerateDeathString()
               {
                   return "Cash Earned: " + lifeTimeCash.ToString ("c2") +
                   "\nCredit Hours: " + lifeTimeCreditHours.ToString () +
                   "\nAverage Skill Score: " + GetAverage (true).ToString ("n1") +
                   "\nAverage Trade Level: " + GetAverage (false).ToString ("n1") +
                   "\n\nTimes Dead: " + timesDead.ToString () +
                   "\nMultiplier Earned: " + GetMultiplier ().ToString ("n2") +
                   "\nNew Multiplier: " + (currentLifeMultiplier + GetMultiplier ()).ToString ("n2");
               }

               /// <summary>
               /// Indexes trades, skillTexts and tradeTexts by the skill index, so each needs at
               /// least skills.Count entries. The degree and record lines are rebuilt from their
               /// labels on every call, with each entry followed by a space.
               /// </summary>
               void UpdateSkillText()
               {
                   for (int i = 0; i < skills.Count; i++) {
                       skillTexts [i].text = skills [i].name + ": " + skills [i].value;
                       tradeTexts [i].text = trades [i].name + ": " + trades [i].value;
                   }
                   LTCText.text = "Cash Earned: " + lifeTimeCash.ToString ("c2");
                   CLMText.text = "Multiplier: " + currentLifeMultiplier.ToString ("n2") + "x";
                   TDText.text = "Deaths: " + timesDead.ToString ();
                   degreesText.text = "Degrees: ";
                   foreach (string s in degrees) {
                       degreesText.text += s + " ";
                   }
                   CRText.text = "Criminal Record: ";
                   foreach (string s in criminalRecord) {
                       CRText.text += s + " ";
                   }
               }
               public void UpdateJobExp()
               {
                   jobExpText.text = "Current Job Experience: " + currentJob.experience;
               }

               /// <summary>
               /// Skills set the maxima of stats 0 to 2, so bars are refreshed right after the
               /// change, then the skill text.
               /// </summary>
               void AddPointToSkill(int skillID, int amount)
               {
                   skills [skillID].value += amount;
                   UpdateAllStatusBars ();
                   UpdateSkillText ();
               }

               /// <summary>
               /// True when the player holds the item named in the item's multiMedia.requiredItem.
               /// </summary>
               bool AbleToUseMultiMedia(Item i)
               {
                   return HasItem (i.multiMedia.requiredItem);
               }

               /// <summary>
               /// Every listed tool must be held. The loop does not stop at the first missing one,
               /// and an empty list passes.
               /// </summary>
               bool CheckToolReqs(TradeRecipe tr)
               {
                   bool answer = true;
                   foreach (string req in tr.requiredTools) {
                       if (!HasItem (req)) {
                           answer = false;
                       }
                   }
                   return answer;
               }

               /// <summary>
               /// Buys shares at the current price as a long position, marked by the last Share
               /// argument 0. The held total is read before and after appending. An entry that does
               /// not raise it, such as an amount of 0, is removed again and no cash is taken.
               /// Empty input skips the purchase.
               /// </summary>
               public void BuyShares()
               {
                   if (!marketClosed) {
                       // Only a negative current price is reported as a failed stock; a price of
                       // zero still trades.
                       if (stockHolder [currentStockIndex].currentPrice >= 0) {
                           if (shareAmount.text.Length != 0) {
                               // Cost is amount times price and is checked against cash before
                               // anything is added: 3 shares at 40 need at least 120 in cash.
                               if (cash - double.Parse (shareAmount.text) * stockHolder [currentStockIndex].currentPrice >= 0) {
                                   int amountHeld = GetHeldSharesByName (stockHolder [currentStockIndex].name);
                                   // The Share amount comes from the text parsed as float and
                                   // truncated to int.
                                   stockShares.Add (new Share ((int)float.Parse (shareAmount.text),
                                       stockHolder [currentStockIndex].currentPrice,
                                       stockHolder [currentStockIndex].name,
                                       0));
                                   int newHeld = GetHeldSharesByName (stockHolder [currentStockIndex].name);
                                   if (newHeld > amountHeld) {
                                       SubtractCash (double.Parse (shareAmount.text) * stockHolder [currentStockIndex].currentPrice);
                                       if (int.Parse (shareAmount.text) != 1) {
                                           Message ("You buy " + int.Parse (shareAmount.text).ToString () + " shares (long).");
                                       } else {
                                           Message ("You buy 1 share.");
                                       }
                                   } else {
                                       stockShares.RemoveAt (stockShares.Count - 1);
                                       Message ("Something went wrong! Please try again.");
                                   }
                               } else {
                                   Message ("You don't have that much money!");
                               }
                           }
                       } else {
                           Message ("This stock has failed.");
                       }
                   } else {
                       Message ("The market is now closed.");
                   }
                   // Runs after every branch, so the held count, the emptied input box and the
                   // cash text are refreshed even when nothing was bought.
                   shareDisplay.text = "Held: " + GetHeldSharesByName (stockHolder [currentStockIndex].name);
                   shareAmount.text = string.Empty;
                   UpdateCashText ();
               }

               /// <summary>
               /// Uses the same checks and cost as BuyShares, but the Share is recorded with last
               /// argument 1 for a short position. GetHeldSharesByName counts it in the same held
               /// total as long shares.
               /// </summary>
               public void ShortShares()
               {
                   if (!marketClosed) {
                       if (stockHolder [currentStockIndex].currentPrice >= 0) {
                           if (shareAmount.text.Length != 0) {
                               if (cash - double.Parse (shareAmount.text) * stockHolder [currentStockIndex].currentPrice >= 0) {
                                   int amountHeld = GetHeldSharesByName (stockHolder [currentStockIndex].name);
                                   stockShares.Add (new Share ((int)float.Parse (shareAmount.text),
                                       stockHolder [currentStockIndex].currentPrice,
                                       stockHolder [currentStockIndex].name,
                                       1));
                                   int newHeld = GetHeldSharesByName (stockHolder [currentStockIndex].name);
                                   if (newHeld > amountHeld) {
                                       SubtractCash (double.Parse (shareAmount.text) * stockHolder [currentStockIndex].currentPrice);
                                       if (int.Parse (shareAmount.text) != 1) {
                                           Message ("You buy " + int.Parse (shareAmount.text).ToString () + " shares (short).");
                                       } else {
                                           Message ("You buy 1 share.");
                                       }
                                   } else {
                                       stockShares.RemoveAt (stockShares.Count - 1);
                                       Message ("Something went wrong! Please try again.");
                                   }
                               } else {
                                   Message ("You don't have that much money!");
                               }
                           }
                       } else {
                           Message ("This stock has failed.");
                       }
                   } else {
                       Message ("The market is now closed.");
                   }
                   shareDisplay.text = "Held: " + GetHeldSharesByName (stockHolder [currentStockIndex].name);
                   shareAmount.text = string.Empty;
                   UpdateCashText ();
               }

               /// <summary>
               /// Draws one series onto graphLine: "days" uses today, "weeks" uses lastSevenDays
               /// and "months" uses lastThirtyDays. Any other string leaves the list empty, so the
               /// price labels read zero. The open, close and current price labels are set in every
               /// case.
               /// </summary>
               void PlotLineGraph(StockMarketStock sms, string daysWeeksMonths)
               {
                   List<double> cpToUse = new List<double> ();
                   if (daysWeeksMonths == "days") {
                       cpToUse = sms.today;
                   }
                   if (daysWeeksMonths == "weeks") {
                       cpToUse = sms.lastSevenDays;
                   }
                   if (daysWeeksMonths == "months") {
                       cpToUse = sms.lastThirtyDays;
                   }
                   if (cpToUse.Count > 0) {
                       double highest = FindHighestNumber (cpToUse);
                       double lowest = FindLowestNumber (cpToUse);
                       int count = cpToUse.Count;
                       graphLine.positionCount = count;
                       for (int i = 0; i < count; i++) {
                           // Prices are normalized into a 0–3.71 vertical band between the lowest
                           // and highest values, then shifted into the chart's frame. Flat prices
                           // lie at the bottom.
                           double offset = 3.71f * (cpToUse [i] - lowest);
                           double height = highest > lowest ? offset / (highest - lowest) : 0;
                           // Weekly and monthly points spread across a width of 6.16 in count + 1
                           // steps, so 140 points step about 0.044 apart. Intraday points use a
                           // fixed step of 1/19.6, so 120 ticks span about 6.07 from x = -3.05.
                           if (daysWeeksMonths != "days") {
                               graphLine.SetPosition (i, new Vector3 (-3.05f + i / ((count + 1) / 6.16f), (float)(height - 1.44f) * 0.97f, -8));
                           } else {
                               graphLine.SetPosition (i, new Vector3 (-3.05f + i / 19.6f, (float)(height - 1.44f) * 0.97f, -8));
                           }
                       }
                       // Label i reads lowest plus i ninths of the range. With a low of 20 and a
                       // high of 38 the labels step by 2, and the label at i = 9 reads the high.
                       double extent = highest - lowest;
                       for (int i = 0; i < moneyTexts.Count; i++) {
                           moneyTexts [i].text = (i * (extent / 9.0) + lowest).ToString ("c2");
                       }
                       // Intraday change is measured from the open, while weekly and monthly
                       // change runs from the first to the last sample. A change of zero or more
                       // gets a plus sign and green.
                       if (daysWeeksMonths == "days") {
                           if (sms.currentPrice - sms.open >= 0) {
                               currentStockDeviation.text = "+" + (sms.currentPrice - sms.open).ToString ("0.00");
                               currentStockDeviation.color = Color.green;
                           } else {
                               currentStockDeviation.text = (sms.currentPrice - sms.open).ToString ("0.00");
                               currentStockDeviation.color = Color.red;
                           }
                       }
                       if (daysWeeksMonths == "weeks") {
                           if (sms.lastSevenDays [sms.lastSevenDays.Count - 1] - sms.lastSevenDays [0] >= 0) {
                               currentStockDeviation.text = "+" + (sms.lastSevenDays [sms.lastSevenDays.Count - 1] - sms.lastSevenDays [0]).ToString ("0.00");
                               currentStockDeviation.color = Color.green;
                           } else {
                               currentStockDeviation.text = (sms.lastSevenDays [sms.lastSevenDays.Count - 1] - sms.lastSevenDays [0]).ToString ("0.00");
                               currentStockDeviation.color = Color.red;
                           }
                       }
                       if (daysWeeksMonths == "months") {
                           if (sms.lastThirtyDays [sms.lastThirtyDays.Count - 1] - sms.lastThirtyDays [0] >= 0) {
                               currentStockDeviation.text = "+" + (sms.lastThirtyDays [sms.lastThirtyDays.Count - 1] - sms.lastThirtyDays [0]).ToString ("0.00");
                               currentStockDeviation.color = Color.green;
                           } else {
                               currentStockDeviation.text = (sms.lastThirtyDays [sms.lastThirtyDays.Count - 1] - sms.lastThirtyDays [0]).ToString ("0.00");
                               currentStockDeviation.color = Color.red;
                           }
                       }
                   } else {
                       for (int i = 0; i < moneyTexts.Count; i++) {
                           moneyTexts [i].text = 0.ToString ("c2");
                       }
                   }
                   // Monthly time labels step by 3.3 days (rounded) and weekly ones by 7/9 of a
                   // day. Intraday labels step by 2.7 hours, with indices 0 and 6 replaced by OPEN
                   // and CLOSE at font size 10.
                   if (daysWeeksMonths == "months") {
                       for (int i = 0; i < timeTexts.Count; i++) {
                           timeTexts [i].text = Mathf.Round (i * 3.3f) + "d";
                       }
                   }
                   if (daysWeeksMonths == "weeks") {
                       for (int i = 0; i < timeTexts.Count; i++) {
                           timeTexts [i].text = (i * (7.0f / 9)).ToString ("0.0") + "d";
                       }
                   }
                   if (daysWeeksMonths == "days") {
                       for (int i = 0; i < timeTexts.Count; i++) {
                           if (i != 0 && i != 6) {
                               timeTexts [i].text = Mathf.Round (i * 2.7f) + "h";
                           } else if (i == 0) {
                               timeTexts [i].fontSize = 10;
                               timeTexts [i].text = "OPEN";
                           } else {
                               timeTexts [i].fontSize = 10;
                               timeTexts [i].text = "CLOSE";
                           }
                       }
                   }
                   currentStockClose.text = "CLOSE @ " + sms.close.ToString ("c2");
                   currentStockOpen.text = "OPEN @ " + sms.open.ToString ("c2");
                   currentStockPrice.text = sms.currentPrice.ToString ("c2");
               }

               /// <summary>
               /// Starts from 0, so a list of only negative values returns 0.
               /// </summary>
               double FindHighestNumber(List<double> input)
               {
                   double highest = 0;
                   foreach (double d in input) {
                       if (highest < d) {
                           highest = d;
                       }
                   }
                   return highest;
               }

               /// <summary>
               /// Starts from positive infinity, so an empty list returns infinity; PlotLineGraph
               /// only calls it on a non-empty list.
               /// </summary>
               double FindLowestNumber(List<double> input)
               {
                   double lowest = System.Double.PositiveInfinity;
                   foreach (double d in input) {
                       if (lowest > d) {
                           lowest = d;
                       }
                   }
                   return lowest;
               }

               void UpdateStock(StockMarketStock sms)
               {
                   // Above a price of 10 the random factor spans [-1, 1); at 10 or below it spans
                   // [-0.2, 1), which pushes cheap stocks upward. It is scaled by volatility and
                   // by (price / volume + 1) / 10. Example: price 50, volume 100, volatility 2 and
                   // a draw of 0.5 give 0.5 * 2 * 1.5 / 10 = 0.15.
                   sms.currentPrice += Random.Range (sms.currentPrice > 10d ? -1f : -0.2f, 1f) * sms.volatility * (sms.currentPrice / sms.volume + 1) / 10;
                   // Price is floored at 1, and NaN or infinity also resets it to 1.
                   if (sms.currentPrice <= 1 || double.IsNaN (sms.currentPrice) || double.IsInfinity (sms.currentPrice)) {
                       sms.currentPrice = 1;
                   }
                   // Each day fills today with 120 ticks. The next call rolls the day into the
                   // weekly and monthly series and clears today, so one day takes 121 calls.
                   if (sms.today.Count < 120) {
                       // The sample added when today already holds 80 becomes the close. From then
                       // until the roll the market is closed, so trading covers the first 80 ticks
                       // of a day.
                       if (sms.today.Count == 80) {
                           sms.close = sms.currentPrice;
                           currentStockClose.text = "CLOSE @ " + sms.close.ToString ("c2");
                       }
                       if (sms.today.Count >= 80) {
                           // marketClosed is a single shared flag, rewritten by each stock as it
                           // is updated.
                           marketClosed = true;
                       } else {
                           marketClosed = false;
                       }
                       sms.today.Add (sms.currentPrice);
                       // Volume is redrawn in [price * volatility, 2 * price * volatility) and
                       // kept at 1 or more because it divides the next step's price.
                       sms.volume = (int)Random.Range ((float)(sms.currentPrice * sms.volatility), (float)(sms.currentPrice * sms.volatility) * 2f);
                       if (sms.volume <= 0) {
                           sms.volume = 1;
                       }
                       // The first sample of the day becomes the open.
                       if (sms.today.Count == 1) {
                           sms.open = sms.currentPrice;
                           currentStockOpen.text = "OPEN @ " + sms.open.ToString ("c2");
                       }
                   } else {
                       // During the roll, every fifth index plus index 1 (25 of 120 samples) goes
                       // into lastSevenDays, and every thirtieth plus index 1 (5 samples) into
                       // lastThirtyDays. Each addition drops the oldest entry, so both lists keep
                       // their lengths. The price computed on this tick is not stored in today.
                       for (int i = 0; i < sms.today.Count; i++) {
                           if (i % 5 == 0 || i == 1) {
                               sms.lastSevenDays.Add (sms.today [i]);
                               sms.lastSevenDays.RemoveAt (0);
                           }
                           if (i % 30 == 0 || i == 1) {
                               sms.lastThirtyDays.Add (sms.today [i]);
                               sms.lastThirtyDays.RemoveAt (0);
                           }
                       }
                       sms.today.Clear ();
                   }

                   // Redraws only when a window and its parent are both active.
                   if (stockWindow.activeSelf && stockWindow.transform.parent.gameObject.activeSelf) {
                       PlotLineGraph (stockHolder [currentStockIndex], currentStockTimeSetting);
                   }
                   if (portWindow.activeSelf && portWindow.transform.parent.gameObject.activeSelf) {
                       SetUpPortfolio ();
                   }
               }

               /// <summary>
               /// toWhat should be "days", "weeks" or "months", the strings PlotLineGraph
               /// recognises.
               /// </summary>
               public void SwitchCurrentStockTimeSetting(string toWhat)
               {
                   currentStockTimeSetting = toWhat;
                   PlotLineGraph (stockHolder [currentStockIndex], currentStockTimeSetting);	
               }

               public void SwitchCurrentStockIndex(int index)
               {
                   // An index of 0 takes the second branch and leaves the selection unchanged.
                   // Overshoots go straight to the other end rather than wrapping by modulo. With
                   // 3 stocks, +2 from index 2 gives 0 (modulo would give 1), and -2 from index 0
                   // gives 2 (modulo would give 1).
                   if (index > 0) {
                       // Moving forward wraps to 0 past the last stock. Moving backward wraps to
                       // the last stock.
                       currentStockIndex = currentStockIndex + index > stockHolder.Count - 1 ? 0 : currentStockIndex + index;
                   } else {
                       currentStockIndex = currentStockIndex + index < 0 ? stockHolder.Count - 1 : currentStockIndex + index;
                   }
                   currentStockName.text = stockHolder [currentStockIndex].name;
                   PlotLineGraph (stockHolder [currentStockIndex], currentStockTimeSetting);
                   shareDisplay.text = "Held: " + GetHeldSharesByName (stockHolder [currentStockIndex].name);
                   shareAmount.text = string.Empty;
               }

               /// <summary>
               /// Sums the amount of every Share with this stock name, long and short alike, and
               /// returns 0 when none matches.
               /// </summary>
               int GetHeldSharesByName(string name)
               {
                   int answer = 0;
                   foreach (Share sh in stockShares) {
                       if (sh.stockName == name) {
                           answer += sh.amount;
                       }

                   }
                   return answer;
               }

               /// <summary>
               /// Returns the index of the last stock with this name, or -1 when none matches.
               /// </summary>
               int FindStockMarketIndexByName(string name)
               {
                   int answer = -1;
                   foreach (StockMarketStock sms in stockHolder) {
                       if (sms.name == name) {
                           answer = stockHolder.IndexOf (sms);
                       }
                   }
                   return answer;
               }

               /// <summary>
               /// Seeds a stock with a random starting price in [33.5, 134), volatility in [0, 5)
               /// and a volume derived from both, then simulates 3000 history ticks. Unlike
               /// UpdateStock, each history step is scaled by price / volume without the + 1 or the
               /// division by 10, and the price is not floored.
               /// </summary>
               StockMarketStock GenerateStock(string name)
               {
                   StockMarketStock sms = new StockMarketStock ();
                   sms.name = name;
                   List<double> yesterday = new List<double> ();
                   sms.currentPrice = Random.Range (33.5f, 134);
                   sms.volatility = Random.value * 5d;
                   sms.volume = (int)Random.Range ((float)(sms.currentPrice * sms.volatility), (float)(sms.currentPrice * sms.volatility * 2d));

                   for (int i = 0; i < 3000; i++) {
                       // If the price falls to 0 or below while no stock with this name is in
                       // stockHolder, generation starts over recursively. Once the name is
                       // registered, history keeps running whatever the price.
                       if (sms.currentPrice > 0 || FindStockMarketIndexByName(sms.name) != -1) {
                           // Volume is a divisor here, so it is kept at 1 or more.
                           if (sms.volume <= 0) {
                               sms.volume = 1;
                           }
                           sms.currentPrice += Random.Range (-1f, 1f) * sms.volatility * (sms.currentPrice / sms.volume);
                           yesterday.Add (sms.currentPrice);
                           sms.volume = (int)Random.Range ((float)(sms.currentPrice * sms.volatility), (float)(sms.currentPrice * sms.volatility * 2d));
                       } else {
                           return GenerateStock (name);
                       }
                   }
                   // Weekly history takes every fifth tick from 2300 through 2995, which is 140
                   // samples; 2300 is itself a multiple of 5.
                   for (int i = 2300; i < yesterday.Count; i++) {
                       if (i % 5 == 0 || i == 2300) {
                           sms.lastSevenDays.Add (yesterday [i]);
                       }
                   }
                   // Monthly history takes every thirtieth tick from 0 through 2970, which is 100
                   // samples.
                   for (int i = 0; i < yesterday.Count; i++) {
                       if (i % 30 == 0 || i == 0) {
                           sms.lastThirtyDays.Add (yesterday [i]);
                       }
                   }
                   // The close is the entry 20 from the end of lastSevenDays; if that list starts
                   // empty, this is history tick 2900.
                   sms.close = sms.lastSevenDays [sms.lastSevenDays.Count - 20];
                   return sms;
               }

               /// <summary>
               /// Builds a name from a random first part, a space, then a second and third part
               /// joined together. Experience and charisma are drawn from 1 up to an exclusive
               /// bound that grows with business capacity and fame. Salary is their product times
               /// 3, so experience 40 and charisma 20 give 2400.
               /// </summary>
               Employee GenerateEmployee()
               {
                   Employee person = new Employee ();
                   person.name = namePartOne [Random.Range (0, namePartOne.Count)] +
                                               " " +
                                               namePartTwo [Random.Range (0, namePartTwo.Count)] +
                                               namePartThree [Random.Range (0, namePartThree.Count)];
                   // Example: stockCapacity 33, customerCapacity 10 and fame 20 give (10 + 1 + 2)
                   // * 10 = 130, so experience falls in [1, 130). Mathf.Abs makes the result
                   // non-negative.
                   person.jobExp = Mathf.Abs (Random.Range (1, Mathf.RoundToInt ((myBusiness.stockCapacity * myBusiness.customerCapacity / 33) + 1 + myBusiness.fame / 10) * 10));
                   person.charisma = Mathf.Abs (Random.Range (1, Mathf.RoundToInt ((myBusiness.stockCapacity * myBusiness.customerCapacity / 50) + 1 + myBusiness.fame / 10) * 10));
                   person.salary = Mathf.Abs (person.jobExp * person.charisma * 3);
                   return person;
               }

               Customer GenerateCustomer()
               {
                   Customer newCustomer = new Customer ();
                   // Sales resistance lies between 4 and 12 times a base of the capacity product /
                   // 50 + 1 + fame. Capacities 50 and 10 with fame 5 give a base of 16, so
                   // resistance falls in [64, 192).
                   newCustomer.salesResistance = Random.Range (Mathf.RoundToInt ((myBusiness.stockCapacity * myBusiness.customerCapacity / 50) + 1 + myBusiness.fame) * 4,
                       Mathf.RoundToInt ((myBusiness.stockCapacity * myBusiness.customerCapacity / 50) + 1 + myBusiness.fame) * 12);
                   newCustomer.freeTime = Random.Range (5, 120);
                   newCustomer.money = Random.Range (25, 800);

                   return newCustomer;
               }

               /// <summary>
               /// Draws an event type from 0 to 4 and two coin flips: randomPos_Neg 0 negates the
               /// effect while 2 keeps it positive, and sOrM 1 picks the larger range. The
               /// description index is eventType * 4 + randomPos_Neg + sOrM, so eventDescriptions
               /// holds four entries per type. For example, type 3, positive, with sOrM 1 reads
               /// entry 15.
               /// </summary>
               RandomEvent GenerateRE()
               {
                   RandomEvent re = new RandomEvent ();
                   int eventType = Random.Range (0, 5);
                   int randomPos_Neg = Random.value >= 0.5f ? 0 : 2;
                   int sOrM = Random.value >= 0.5f ? 0 : 1;

                   re.description = eventDescriptions [eventType * 4 + randomPos_Neg + sOrM];
                   if (eventType == 0) {
                       re.type = RandomEvent.Type.Monetary;
                       if (sOrM == 1) {
                           // Monetary amounts are a share of current cash: 10 to 20 percent when
                           // sOrM is 1, otherwise 5 to 10 percent, rounded. With cash of 1000 that
                           // is 100 to 200 or 50 to 100, negated when randomPos_Neg is 0.
                           re.moneyAmount = Mathf.Round (Random.Range ((float)cash / 10f, (float)cash / 5f));
                       } else {
                           re.moneyAmount = Mathf.Round (Random.Range ((float)cash / 20f, (float)cash / 10f));
                       }
                       if (randomPos_Neg == 0) {
                           re.moneyAmount *= -1;
                       }
                   }
                   if (eventType == 1) {
                       re.type = RandomEvent.Type.Business;
                       int majorStrength = Random.Range (3, 10);
                       if (sOrM == 1) {
                           re.effectStrength = majorStrength;
                       } else {
                           // Random.Range(1, 2) on ints always returns 1, so the smaller business
                           // event has strength 1 and sets stockError.
                           re.effectStrength = Random.Range (1, 2);
                           re.stockError = true;
                       }
                       if (randomPos_Neg == 0) {
                           re.effectStrength *= -1;
                           // A negative larger event is set to 0 when fame is smaller than
                           // majorStrength.
                           if (sOrM == 1 && myBusiness.fame - majorStrength < 0) {
                               re.effectStrength = 0;
                           }
                       }
                   }
                   if (eventType == 2) {
                       re.type = RandomEvent.Type.Skill;
                       // Skill events change one random skill by 3 to 4 when sOrM is 1, otherwise
                       // by 1 to 2, with the sign set by randomPos_Neg.
                       if (sOrM == 1) {
                           re.effectStrength = Random.Range (3, 5);
                           re.skillID = Random.Range (0, skills.Count);
                       } else {
                           re.effectStrength = Random.Range (1, 3);
                           re.skillID = Random.Range (0, skills.Count);
                       }
                       if (randomPos_Neg == 0) {
                           re.effectStrength *= -1;
                       }
                   }
                   if (eventType == 3) {
                       re.type = RandomEvent.Type.Stat;
                       // Stat events use 10 to 49 either way. sOrM only chooses the stat: 1 when
                       // sOrM is 1, otherwise 0.
                       if (sOrM == 1) {
                           re.effectStrength = Random.Range (10, 50);
                           re.statID = 1;
                       } else {
                           re.effectStrength = Random.Range (10, 50);
                           re.statID = 0;
                       }
                       if (randomPos_Neg == 0) {
                           re.effectStrength *= -1;
                       }
                   }
                   if (eventType == 4) {
                       re.type = RandomEvent.Type.Trade;
                       // Trade events mirror skill events but pick a random trade index.
                       if (sOrM == 1) {
                           re.effectStrength = Random.Range (3, 5);
                           re.tradeID = Random.Range (0, trades.Count);
                       } else {
                           re.effectStrength = Random.Range (1, 3);
                           re.tradeID = Random.Range (0, trades.Count);
                       }
                       if (randomPos_Neg == 0) {
                           re.effectStrength *= -1;
                       }
                   }

                   if (eventType == 5) {
                       re.type = RandomEvent.Type.Job;
                       if (sOrM == 1) {
                           re.raiseAmount = Random.Range (1, 5);
                       } else {
                           re.effectStrength = Random.Range (3, 5);
                       }
                       if (randomPos_Neg == 0) {
                           re.effectStrength *= -1;
                           re.raiseAmount *= -1;
                       }
                   }

                   if (eventType == 6) {
                       re.type = RandomEvent.Type.Sale;
                       if (sOrM == 1) {
                           re.percent = Random.value / 4f;
                           re.effectStrength = Random.Range (10, 60);
                       } else {
                           re.percent = Random.value / 8f;
                           re.effectStrength = Random.Range (10, 60);
                       }
                       if (randomPos_Neg == 0) {
                           re.percent *= -1;
                       }
                   }
                   return re;
               }
           }
