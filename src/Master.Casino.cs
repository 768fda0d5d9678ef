using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using System.Linq;
using UnityEngine.SceneManagement;
#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class Master : MonoBehaviour, IStoreListener
	{
	  private IEnumerator SaleCounter()
	  {
		  hoursOfSale--;
		  if (hoursOfSale <= 0)
		  {
			  RevokeSale();
		  }
		  else
		  {
			  saleText.text = "25% off! " + (Mathf.RoundToInt(hoursOfSale / 60)).ToString() + "m";
			  yield return new WaitForSeconds(1);
			  saleCounterInst = SaleCounter();
			  StartCoroutine(saleCounterInst);
		  }
	  }

	  public void AdvanceTutorial()
	  {
		  tutCount++;
		  if(tutCount < tutObjs.Count)
		  {
			  tutObjs[tutCount - 1].SetActive(false);
			  tutObjs[tutCount].SetActive(true);
		  }
		  else
		  {
			  inTutorial = false;
			  if(clock == null)
			  {
			  clock = StartCoroutine(Clock());
			  }
			  if (saveClock == null)
			  {
				  saveClock = StartCoroutine(AutoSaveClock());
			  }
			  masterTutObj.SetActive(false);
			  shamelessGameAdvert.SetActive(true);
			  PlayerPrefs.SetInt("Plug", 1);
		  }
	  }

	  public void OpenJD()
	  {
		  Application.OpenURL("https://play.google.com/store/apps/details?id=com.RaltatroGames.StepUp");
		  CashAdder(250);
		  JDButton.interactable = false;
	  }

	  public void OpenCM()
	  {
		  Application.OpenURL("https://play.google.com/store/apps/details?id=com.RaltatroGames.ColorMatch");
		  CashAdder(250);
		  CMButton.interactable = false;
	  }
	  public void PressPortfolioButton()
	  {
		  SetUpPortfolio();
	  }
      
      public void PressBusinessButton()
	  {
		  SetUpBusiness();
	  }

	  public void PressWSButton()
	  {
		  SetUpWorkshop();
	  }

	  public void PressStoreButton()
	  {
		  SetUpStore();
	  }

	  public void PressSchoolButton()
	  {
		  SetUpSchool();
	  }

	  public void PressInventoryButton()
	  {
		  SetUpInventory();
	  }

	  public void PressJobSearchBut()
	  {
		  if (jobsSet == false)
		  {
			  SetUpJobs();
		  }
		  if (degrees.Count > 0)
		  {
			  if (FYDButton.interactable == false)
			  {
				  FYDButton.interactable = true;
			  }
			  DegreeJobs();
		  }
	  }

	  public void PressCashStoreButton()
	  {
		  SetUpMicroStore();
	  }

	  public void PressHighLowButton(bool high)
	  {
		  if (high)
		  {
			  highButton.GetComponent<Image>().color = Color.green;
			  lowButton.GetComponent<Image>().color = Color.white;
			  highBet = true;
		  }
		  else
		  {
			  highButton.GetComponent<Image>().color = Color.white;
			  lowButton.GetComponent<Image>().color = Color.green;
			  highBet = false;
		  }
	  }

	  public void StartBlackJackGame()
	  {
		  int bet = 0;
		  if (BJBetField.text.Length == 0)
			  {
			Message("You must bet at least $5!");
		  }
		  else
		  {
	 		int.TryParse(BJBetField.text, out bet);
			  if (bet >= 5 && bet <= 1000000)
			  {
				  if (cash >= bet)
				  {
					  currentBlackJackBet = bet;
					  SubtractCash(bet);
					  BJBetField.text = string.Empty;

					  gameStart = false;

					  BJStart.interactable = false;
					  BJHit.interactable = true;
					  BJStand.interactable = true;

					  ClearBlackJackTable();
					  BJTotal.text = "Current Total:\n0";
					  newBJHand = true;
					  BlackJackHit(false);
					  newBJHand = false;
					  BlackJackHit(false);
					  BlackJackHit(true);
					  BlackJackHit(true);

					  gameStart = true;
				  }
				  else
				  {
					  Message("You need more cash to place that bet!");
				  }
			  }
			  else
			  {
				  Message("You must bet between $5 and $1m.");
			  }
		  }
	  }

	  void ClearBlackJackTable()
	  {
		  for (int i = 0; i < playerCards.Count; i++)
		  {
			  Destroy(playerCards[i]);
		  }
		  playerCards.Clear();
		  for (int i = 0; i < dealerCards.Count; i++)
		  {
			  Destroy(dealerCards[i]);
		  }
		  dealerCards.Clear();
		  lastCardX = 0;
		  lastDealerCardX = 0;
		  currentCardsAceLow = 0;
		  currentDealerCardsAceLow = 0;
		  ace = false;
		  dealerAce = false;
	  }
	  
	  public void BlackJackHit(bool player)
	  {
		  if (currentDeck.Count == 0)
		  {
			  currentDeck = ShuffleCards(2, 4);
		  }
		  int cardV = 0;
		  GameObject cardO = Instantiate(cardBlank, blackJackPanel.transform);
		  if (newBJHand == false)
		  {
			  cardO.GetComponent<Image>().sprite = currentDeck[0];
		  }
		  else
		  {
			  cardO.GetComponent<Image>().sprite = cardBack;
			  dealerDownCard = currentDeck[0];
		  }
		  cardV = GetCardValue(currentDeck[0].name);
		  currentDeck.RemoveAt(0);
		  cardO.GetComponent<RectTransform>().anchoredPosition = new Vector2((player ? lastCardX : lastDealerCardX) + UnityEngine.Random.Range(17, 21), player ? UnityEngine.Random.Range(-55, -65) : UnityEngine.Random.Range(55, 65));
		  cardO.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-5f, 5f));
		  if (player == true)
		  {
			  playerCards.Add(cardO);
			  lastCardX = cardO.GetComponent<RectTransform>().anchoredPosition.x;
			  currentCardsAceLow = currentCardsAceLow + cardV;
			  if (cardV == 1)
			  {
				  ace = true;
			  }
			  
				  BJTotal.text = "Current Total:\n" + currentCardsAceLow.ToString() + (ace == true ? "/" + (currentCardsAceLow + 10).ToString() : string.Empty);
			  if (currentCardsAceLow > 21)
			  {
				  Message("Bust!");
				  BJStart.interactable = true;
				  BJHit.interactable = false;
				  BJStand.interactable = false;
			  }
			  if (currentCardsAceLow == 21 || (ace == true && currentCardsAceLow + 10 == 21))
			  {
				  Message("Blackjack!");
				  CashAdder(currentBlackJackBet * 2.5f);
				  currentBlackJackBet = 0;
				  BJStart.interactable = true;
				  BJHit.interactable = false;
				  BJStand.interactable = false;
			  }
		  }
		  else
		  {
			  dealerCards.Add(cardO);
			  lastDealerCardX = cardO.GetComponent<RectTransform>().anchoredPosition.x;
			  currentDealerCardsAceLow = currentDealerCardsAceLow + cardV;
			  if (cardV == 1)
			  {
				  dealerAce = true;
			  }
			  if (currentDealerCardsAceLow > 21)
			  {
				  Message("Dealer Bust!");
			  }
			  if (currentDealerCardsAceLow == 21 || (dealerAce == true && currentDealerCardsAceLow + 10 == 21))
			  {
				  if (gameStart == true)
				  {
					  Message("Dealer Blackjack!");
				  }
			  }
		  }
	  }

	  public void BlackJackStand()
	  {
		  dealerCards[0].GetComponent<Image>().sprite = dealerDownCard;
		  if (!(dealerAce == true && currentDealerCardsAceLow == 11))
		  {
			  while (currentDealerCardsAceLow < 17 || (dealerAce == true && currentDealerCardsAceLow + 10 < 17))
			  {
				  BlackJackHit(false);
			  }
			  
		  }
		  int dealerScore = GetBestScore(false);
		  int playerScore = GetBestScore(true);
		  if(playerScore > dealerScore)
		  {
			  CashAdder(currentBlackJackBet * 2);
			  Message("You win!");
		  }
		  else
		  {
			  Message("You lose!");
		  }
		  if (playerScore == dealerScore)
		  {
			  CashAdder(currentBlackJackBet);
			  Message("Draw!");
		  }
		  BJStart.interactable = true;
		  BJHit.interactable = false;
		  BJStand.interactable = false;
	  }

	  int GetBestScore(bool player)
	  {
		  int chosenScore = 0;
		  int scoreLow = player == true ? currentCardsAceLow : currentDealerCardsAceLow;
		  if (player == false)
		  {
			  if (dealerAce == true && currentDealerCardsAceLow + 10 <= 21)
			  {
				  chosenScore = currentDealerCardsAceLow + 10;
			  }
			  else
			  {
				  chosenScore = scoreLow;
			  }
		  }
		  else
		  {
			  if (ace == true && currentCardsAceLow + 10 <= 21)
			  {
				  chosenScore = currentCardsAceLow + 10;
			  }
			  else
			  {
				  chosenScore = scoreLow;
			  }
		  }
		  if (player == false && chosenScore > 21)
		  {
			  chosenScore = 0;
		  }
		  return chosenScore;
	  }

	  List<Sprite> ShuffleCards(int numberOfDecks, int howManyShuffles)
	  {
		  List<int> deck = new List<int>();
		  for (int i = 0; i < numberOfDecks; i++)
		  {
			  for (int j = 0; j < cardDeck.Count; j++)
			  {
				  deck.Add(j);
			  }
		  }
		  for (int k = 0; k < howManyShuffles; k++)
		  {
			  for (int i = 0; i < deck.Count; i++)
			  {
				  int currentItem = deck[i];
				  int randomIndex = UnityEngine.Random.Range(0, deck.Count);
				  int randomItem = deck[randomIndex];
				  deck[i] = randomItem;
				  deck[randomIndex] = currentItem;
			  }
		  }
		  List<Sprite> finalDeck = new List<Sprite>();
		  for(int i = 0; i < deck.Count; i++)
		  {
			  finalDeck.Add(cardDeck[deck[i]]);
		  }
		  return finalDeck;
	  }

	  int GetCardValue(string name)
	  {
		  int value = 0;
		  string[] stringSplitArray = name.Split("_of_".ToCharArray());
		  string cardValName = stringSplitArray[0];
		  int result;
		  if (int.TryParse(cardValName, out result) == true)
		  {
			  value = result;
		  }
		  else
		  {
			  if (cardValName == "jack" || cardValName == "queen" || cardValName == "king")
			  {
				  value = 10;
			  }
			  if (cardValName == "ace")
			  {
				  value = 1;
			  }
		  }
		  return value;
	  }

	  public void PressHighLowRollButton()
	  {
		  if(highLowBetInput.text.Length > 0)
		  {
			  int bet;
			  int.TryParse(highLowBetInput.text, out bet);
			  if(cash - bet >= 0 && bet > 0)
			  {
				  SubtractCash(bet);
				  float roll = UnityEngine.Random.value;
				  if(highBet == true && roll > 0.5f)
				  {
					  if(UnityEngine.Random.value < 0.05f)
					  {
						  roll = UnityEngine.Random.value;
					  }
                      if(roll > 0.5f)
					  {
						  Message("You win!");
						  CashAdder(bet * 2);
					  }
					  else
					  {
						  Message("You lose!");
					  }
				  }
				  if(highBet == false && roll <= 0.5f)
				  {
					  if (UnityEngine.Random.value < 0.05f)
					  {
						  roll = UnityEngine.Random.value;
					  }
					  if (roll <= 0.5f)
					  {
						  Message("You win!");
						  CashAdder(bet * 2);
					  }
					  else
					  {
						  Message("You lose!");
					  }
				  }
				  rollOutputText.text = (roll <= 0.5f ? (highBet == false ? "<color=#00ff00ff>" : "<color=#ff0000ff>") + "Low" : (highBet == true ? "<color=#00ff00ff>" : "<color=#ff0000ff>") + "High") + "</color>\n <size=16>" + roll.ToString("n6") + "</size>";
			  }
			  else
			  {
				  Message("You don't have enough money for that!");
			  }
		  }
	  }

	  public void PressRouletteButton(Image bg)
	  {
		  int chipWhole = chipValue.value == 0 ? 1 : chipValue.value == 1 ? 5 : chipValue.value == 2 ? 25 : chipValue.value == 3 ? 100 : chipValue.value == 4 ? 500 : chipValue.value == 5 ? 1000 : chipValue.value == 6 ? 5000 : chipValue.value == 7 ? 10000 : chipValue.value == 8 ? 50000 : chipValue.value == 9 ? 100000 : chipValue.value == 10 ? 500000 : 1000000;
		  if (cash - GetRouletteBetsTotal() >= chipWhole)
		  {
			  GameObject instChip = Instantiate(casinoChip, bg.transform.parent);
			  instChip.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition + Vector2.right * (UnityEngine.Random.Range(-2.5f, 2.5f)) + Vector2.up * UnityEngine.Random.Range(-2.5f, 2.5f);
			  instChip.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
			  chips.Add(instChip);
			  rouletteBets[int.Parse(bg.name)] = rouletteBets[int.Parse(bg.name)] + chipWhole;
			  totalRouletteBet.text = GetRouletteBetsTotal().ToString("c0");
		  }
		  else
		  {
			  Message("You need more money to make that bet!");
		  }
	  }

	  public void PressRouletteSpinButton()
	  {
		  double takeMoney = 0;
		  double giveMoney = 0;
		  int rollResult = UnityEngine.Random.Range(0, 37);
		  for (int i = 0; i < rouletteBets.Count; i++)
		  {
			takeMoney += rouletteBets[i];
			  if (rouletteBets[i] > 0)
			  {
				  if (rollResult == i)
				  {
					  if (UnityEngine.Random.value < 0.03f)
					  {
						  rollResult = UnityEngine.Random.Range(0, 37);
					  }
					  if (rollResult == i)
					  {
						  giveMoney += rouletteBets[i] * 36;
					  }
				  }

				  if(rollResult != 0)
				  {
					  if (i == 37 && rollResult % 3 == 0)
					  {
						  giveMoney += rouletteBets[i] * 3;
					  }

					  if (i == 38 && (rollResult + 1) % 3 == 0)
					  {
						  giveMoney += rouletteBets[i] * 3;
					  }

					  if (i == 39 && (rollResult + 2) % 3 == 0)
					  {
						  giveMoney += rouletteBets[i] * 3;
					  }

					  if (i == 40 && rollResult <= 12 && rollResult >= 1)
					  {
						  giveMoney += rouletteBets[i] * 3;
					  }

					  if (i == 41 && rollResult <= 24 && rollResult >= 13)
					  {
						  giveMoney += rouletteBets[i] * 3;
					  }

					  if (i == 42 && rollResult <= 36 && rollResult >= 25)
					  {
						  giveMoney += rouletteBets[i] * 3;
					  }

					  if (i == 43 && rollResult <= 18 && rollResult >= 1)
					  {
						  giveMoney += rouletteBets[i] * 2;
					  }

					  if (i == 44 && rollResult % 2 == 0)
					  {
						  giveMoney += rouletteBets[i] * 2;
					  }

					  if (i == 45 && rollResult % 2 == 0)
					  {
						  giveMoney += rouletteBets[i] * 2;
					  }

					  if (i == 46 && rollResult % 2 != 0)
					  {
						  giveMoney += rouletteBets[i] * 2;
					  }

					  if (i == 47 && rollResult % 2 != 0)
					  {
						  giveMoney += rouletteBets[i] * 2;
					  }

					  if (i == 48 && rollResult <= 36 && rollResult >= 19)
					  {
						  giveMoney += rouletteBets[i] * 2;
					  }
				  }
			  }
			  rouletteBets[i] = 0;
		  }
		  for (int i = 0; i < chips.Count; i++)
		  {
			  Destroy(chips[i]);
		  }
		  chips.Clear();
		  SubtractCash(takeMoney);
		  if (rollResult == 0)
		  {
			  rouletteSpinText.color = Color.green;
		  }
		  else
		  {
			  if (rollResult % 2 == 0)
			  {
				  rouletteSpinText.color = Color.red;
			  }
			  else
			  {
				  rouletteSpinText.color = Color.black;
			  }
		  }
		  rouletteSpinText.text = rollResult.ToString();
		  CashAdder(giveMoney);
		  if(giveMoney > 0)
		  {
			  Message("You win!");
		  }
		  else
		  {
			  Message("You lose!");
		  }
		  totalRouletteBet.text = GetRouletteBetsTotal().ToString("c0");
	  }

	  public void PressClearRouletteBetButton()
	  {
		  for (int i = 0; i < rouletteBets.Count; i++)
		  {
			  rouletteBets[i] = 0;
		  }
		  for (int i = 0; i < chips.Count; i++)
		  {
			  Destroy(chips[i]);
		  }
		  chips.Clear();
		  totalRouletteBet.text = GetRouletteBetsTotal().ToString("c0");
	  }

	  double GetRouletteBetsTotal()
	  {
		  double total = 0;
		  for (int i = 0; i < rouletteBets.Count; i++)
		  {
			  total += rouletteBets[i];
		  }
		  return total;
	  }
      
      public void PressCODDeposit()
	  {
		  if (codInputField.text.Length > 0)
		  {
			  double amount = double.Parse(codInputField.text);
			  print(amount);
			  bool canDeposit = false;
			  int planType = codOptions.value;
			  if (planType == 0)
			  {
				  if (amount >= 500 && cash >= amount)
				  {
					  canDeposit = true;
				  }
			  }
			  if (planType == 1)
			  {
				  if (amount >= 2000 && cash >= amount)
				  {
					  canDeposit = true;
				  }
			  }
			  if (planType == 2)
			  {
				  if (amount >= 10000 && cash >= amount)
				  {
					  canDeposit = true;
				  }
			  }
			  if (planType == 3)
			  {
				  if (amount >= 25000 && cash >= amount)
				  {
					  canDeposit = true;
				  }
			  }
			  if (canDeposit == true)
			  {
				  codDepBut.interactable = false;
				  currentCDAmount = GetFinalForCDInitial(amount, planType);
				  timeLeftOnCD = GetTimeLeftForCD(planType);
				  endCODMoneyDisplay.text = GetFinalForCDInitial(amount, planType).ToString("c2") + " on day " + (timeLeftOnCD + day).ToString();
				  PlayerPrefs.SetString("CDFinal", GetFinalForCDInitial(amount, planType).ToString("r"));
				  PlayerPrefs.SetInt("CDTimeLeft", timeLeftOnCD);
				  SubtractCash(amount);
			  }
			  else
			  {
				  Message("You need to input a higher amount for that CD plan.");
			  }
		  }
	  }

	  int GetTimeLeftForCD(int plan)
	  {
		  int t = 0;
		  if(plan == 0)
		  {
			  t = 10;
		  }
		  if (plan == 1)
		  {
			  t = 25;
		  }
		  if (plan == 2)
		  {
			  t = 50;
		  }
		  if (plan == 3)
		  {
			  t = 100;
		  }
		  return t;
	  }

	  double GetFinalForCDInitial(double initial, int plan)
	  {
		  double f = 0;
		  if(plan == 0)
		  {
			  f = CompoundInterestCalculator(initial, 0.5f, 10);
		  }
		  if (plan == 1)
		  {
			  f = CompoundInterestCalculator(initial, 0.9f, 25);
		  }
		  if (plan == 2)
		  {
			  f = CompoundInterestCalculator(initial, 1f, 50);
		  }
		  if (plan == 3)
		  {
			  f = CompoundInterestCalculator(initial, 1.1f, 100);
		  }
		  return f;
	  }

	  double CompoundInterestCalculator(double start, float percent, int days)
	  {
		  double finalMon = start;
		  for(int i = 0; i < days; i++)
		  {
			  finalMon = finalMon + finalMon * (percent / 100);
		  }
		  return finalMon;
      }

	  public void SetUpMicroStore()
	  {
		  Tier1Money.text = "Buy " + (25000 * (1 + currentLifeMultiplier)).ToString("c0");
		  Tier2Money.text = "Buy " + (60000 * (1 + currentLifeMultiplier)).ToString("c0");
		  Tier3Money.text = "Buy " + (150000 * (1 + currentLifeMultiplier)).ToString("c0");
		  Tier4Money.text = "Buy " + (500000 * (1 + currentLifeMultiplier)).ToString("c0");
		  
	  }

	  public void SetUpPortfolio()
	  {
		  for (int i = 0; i < PortInstButtons.Count; i++)
		  {
			  Destroy(PortInstButtons[i]);
		  }
		  PortInstButtons.Clear();
		  portfolioTextBox.text = string.Empty;
		  portfolioTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, buttonDistanceConstant * (stockShares.Count + 1));
		  for (int i = 0; i < stockShares.Count; i++)
		  {
			  portfolioTextBox.text += stockShares[i].stockName + " - " + stockShares[i].amount.ToString() + " in @ " + stockShares[i].inAt.ToString("c2") + ", " + stockShares[i].stockName + " price - " + stockHolder[FindStockMarketIndexByName(stockShares[i].stockName)].currentPrice.ToString("c2") + ", " + (stockShares[i].type == 0 ? "Long : " : "Short : ") + (stockShares[i].type == 0 ? (stockHolder[FindStockMarketIndexByName(stockShares[i].stockName)].currentPrice - stockShares[i].inAt > 0 ? "<color=lime>" : "<color=red>") : (stockShares[i].inAt - stockHolder[FindStockMarketIndexByName(stockShares[i].stockName)].currentPrice > 0 ? "<color=lime>" : "<color=red>")) + "[" + (stockShares[i].type == 0 ? ((stockHolder[FindStockMarketIndexByName(stockShares[i].stockName)].currentPrice - stockShares[i].inAt) * stockShares[i].amount).ToString("c2") : ((stockShares[i].inAt - stockHolder[FindStockMarketIndexByName(stockShares[i].stockName)].currentPrice) * stockShares[i].amount).ToString("c2")) + "]</color>" + textSpaces;
			  GameObject instButt = Instantiate(applyButtonPrefab, portfolioTextBox.transform.parent);
			  instButt.GetComponent<RectTransform>().sizeDelta = new Vector2(80, instButt.GetComponent<RectTransform>().sizeDelta.y);
			  instButt.GetComponent<RectTransform>().localScale = Vector3.one;
			  instButt.GetComponentInChildren<Text>().text = "Sell 1";
			  instButt.GetComponent<RectTransform>().anchoredPosition = new Vector3(-168, buttonDistanceConstant * (stockShares.Count + 1) / 2 - buttonStartDistance - buttonDev * i, 0);
			  GameObject instButt5 = Instantiate(applyButtonPrefab, portfolioTextBox.transform.parent);
			  instButt5.GetComponent<RectTransform>().sizeDelta = new Vector2(80, instButt5.GetComponent<RectTransform>().sizeDelta.y);
			  instButt5.GetComponent<RectTransform>().localScale = Vector3.one;
			  instButt5.GetComponentInChildren<Text>().text = "Sell 5";
			  instButt5.GetComponent<RectTransform>().anchoredPosition = new Vector3(-80, buttonDistanceConstant * (stockShares.Count + 1) / 2 - buttonStartDistance - buttonDev * i, 0);
			  GameObject instButt10 = Instantiate(applyButtonPrefab, portfolioTextBox.transform.parent);
			  instButt10.GetComponent<RectTransform>().sizeDelta = new Vector2(80, instButt10.GetComponent<RectTransform>().sizeDelta.y);
			  instButt10.GetComponent<RectTransform>().localScale = Vector3.one;
			  instButt10.GetComponentInChildren<Text>().text = "Sell 10";
			  instButt10.GetComponent<RectTransform>().anchoredPosition = new Vector3(8, buttonDistanceConstant * (stockShares.Count + 1) / 2 - buttonStartDistance - buttonDev * i, 0);
			  GameObject instButtAll = Instantiate(applyButtonPrefab, portfolioTextBox.transform.parent);
			  instButtAll.GetComponent<RectTransform>().sizeDelta = new Vector2(80, instButtAll.GetComponent<RectTransform>().sizeDelta.y);
			  instButtAll.GetComponent<RectTransform>().localScale = Vector3.one;
			  instButtAll.GetComponentInChildren<Text>().text = "Sell All";
			  instButtAll.GetComponent<RectTransform>().anchoredPosition = new Vector3(96, buttonDistanceConstant * (stockShares.Count + 1) / 2 - buttonStartDistance - buttonDev * i, 0);
			  int snag = i;
			  instButt.GetComponent<Button>().onClick.AddListener(delegate { SellStockByIndex(snag, 1); });
			  instButt5.GetComponent<Button>().onClick.AddListener(delegate { SellStockByIndex(snag, 5); });
			  instButt10.GetComponent<Button>().onClick.AddListener(delegate { SellStockByIndex(snag, 10); });
			  instButtAll.GetComponent<Button>().onClick.AddListener(delegate { SellStockByIndex(snag, -1); });
			  PortInstButtons.Add(instButt);
			  PortInstButtons.Add(instButt5);
			  PortInstButtons.Add(instButt10);
			  PortInstButtons.Add(instButtAll);
		  }
	  }

	  public void SellStockByIndex(int index, int amt)
	  {
		  if (marketClosed == false)
		  {
			  double shortPayout = stockShares[index].inAt + (stockShares[index].inAt - stockHolder[FindStockMarketIndexByName(stockShares[index].stockName)].currentPrice);
			  double longProfit = stockHolder[FindStockMarketIndexByName(stockShares[index].stockName)].currentPrice - stockShares[index].inAt;
			  double shortProfit = stockShares[index].inAt - stockHolder[FindStockMarketIndexByName(stockShares[index].stockName)].currentPrice;
			  if (amt == -1)
			  {
				  if (stockShares[index].type == 0)
				  {
					  CashAdder(stockShares[index].amount *
						stockHolder[FindStockMarketIndexByName(stockShares[index].stockName)].currentPrice);
					  if (longProfit > 0)
					  {
						  lifeTimeCash += longProfit * stockShares[index].amount;
					  }
				  }
				  else
				  {
					  CashAdder(stockShares[index].amount * shortPayout);
					  if (shortProfit > 0)
					  {
						  lifeTimeCash += shortProfit * stockShares[index].amount;
					  }
				  }
				  stockShares[index].amount = 0;
				  stockShares.RemoveAt(index);
				  Message("You sell all of your shares.");
			  }
			  else
			  {
				  int sold = 0;
				  bool pass = true;
				  for (int i = 0; i < amt; i++)
				  {
					  if (stockShares[index].amount > 0)
					  {
						  if (stockShares[index].type == 0)
						  {
							  CashAdder(stockHolder[FindStockMarketIndexByName(stockShares[index].stockName)].currentPrice);
							  if (longProfit > 0)
							  {
								  lifeTimeCash += longProfit;
							  }
						  }
						  else
						  {
							  CashAdder(shortPayout);
							  if (shortProfit > 0)
							  {
								  lifeTimeCash += shortProfit;
							  }
						  }
						  stockShares[index].amount--;
						  sold++;
						  if (stockShares[index].amount == 0)
						  {
							  stockShares.RemoveAt(index);
							  break;
						  }
					  }
					  else
					  {
						  pass = false;
						  Message("You don't have that many. You sell " + sold.ToString() + ".");
						  break;
					  }
				  }
				  if (pass == true)
				  {
					  if (sold != 1)
					  {
						  Message("You sell " + sold.ToString() + " shares.");
					  }
					  else
					  {
						  Message("You sell 1 share.");
					  }
				  }
			  }
			  SetUpPortfolio();
			  shareDisplay.text = "Held: " + GetHeldSharesByName(stockHolder[currentStockIndex].name).ToString();
		  }
		  else
		  {
			  Message("The market is now closed.");
		  }
	  }

	  public void DegreeJobs()
	  {
		  for (int i = 0; i < InstApplyButtons.Count; i++)
		  {
			  Destroy(InstApplyButtons[i]);
		  }
		  InstApplyButtons.Clear();
		  degreeJobTextBox.text = string.Empty;
		  List<Job> determinedJobs = FindJobsByDegree();
		  degreeJobTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, buttonDistanceConstant * (determinedJobs.Count + 1));
		  for (int i = 0; i < determinedJobs.Count; i++)
		  {
			  float adjustedSalary = determinedJobs[i].salary + determinedJobs[i].salary * (float)currentLifeMultiplier;
			  degreeJobTextBox.text += determinedJobs[i].name + " - Pays " + adjustedSalary.ToString("c2") + "/hr. " + determinedJobs[i].hours.ToString() + " hour shifts. " + textSpaces;
			  GameObject instButt = Instantiate(applyButtonPrefab, degreeJobTextBox.transform.parent);
			  instButt.GetComponent<RectTransform>().localScale = Vector3.one;
			  instButt.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, buttonDistanceConstant * (determinedJobs.Count + 1) / 2 - buttonStartDistance - buttonDev * i, 0);
			  int snag = jobs.IndexOf(determinedJobs[i]);
			  instButt.GetComponent<Button>().onClick.AddListener(delegate { SetJob(snag, false); });
			  InstApplyButtons.Add(instButt);
		  }
	  }
}
