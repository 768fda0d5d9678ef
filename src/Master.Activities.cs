/*
 * Runs the game's timed activities (work shifts, classes and using items at home) and the house
 * buttons, plus the list lookups they rely on. Each timed activity follows one pattern. A Start
 * method checks that the activity's health cost leaves health at 1 or more and sets working. A
 * minute coroutine then advances game time one minute per tick, drains stats every 60th minute and
 * restarts itself. On its last tick it applies rewards, unlocks buttons, resumes the clock unless
 * pausedFromButton is set, and fades the progress bar with ClearBar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public partial class Master : MonoBehaviour , IStoreListener
{
	/// <summary>
	/// When ad is false the shift starts at once; when true the same checks run, but the game is
	/// locked and paused and ShowRewardedAd is called instead of Work.
	/// </summary>
	public void StartWork(bool ad)
	{
		if(!ad)
		{
			// Health cost of the whole shift, e.g. health 50, 8 hours, moodMultiplier 1, disease
			// effect 2: 50 - 24 - 16 = 10, which is at least 1, so the shift may start.
			if(stats[0].currentValue - Mathf.RoundToInt(3 * currentJob.hours * moodMultiplier) - GetDiseaseEffectOnHealth() * currentJob.hours >= 1)
			{
				workProgFill.color = new Color (workProgFill.color.r, workProgFill.color.g, workProgFill.color.b, 1f);
				working = true;
				// Work(1) runs at once up to its first yield and itself rejects a player without
				// enough energy, so the lock below is applied only in the case where Work goes
				// ahead.
				StartCoroutine(Work(1));
				// Mirrors Work's energy rule of 10 energy per shift hour.
				if (stats[1].currentValue >= currentJob.hours * 10)
				{
					LockAllButtons();
				}
			}
			else
			{
				warningText.text = "This action will kill you. Would you like to die?";
				warningBox.SetActive(true);
			}
		}
		else
		{
			if(stats[0].currentValue - Mathf.RoundToInt(3 * currentJob.hours * moodMultiplier) - GetDiseaseEffectOnHealth() * currentJob.hours >= 1)
			{
				// The ad path checks energy here itself, because Work is not started from this
				// method.
				if (stats[1].currentValue >= currentJob.hours * 10)
				{
					LockAllButtons();
					workButton.interactable = false;
					workButtonAds.interactable = false;
					fastForward = false;
					NormalSpeedButton.SetActive(false);
					FFButton.GetComponent<Button>().interactable = false;
					pause = true;
					ShowRewardedAd();
				}
				else
				{
					Message("You\'re too tired to do that right now.");
				}
			}
			else
			{
				warningText.text = "This action will kill you. Would you like to die?";
				warningBox.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Runs one game minute per call and then starts a fresh coroutine for the next minute instead
	/// of looping. currentMinute counts from 1 up to hours * 60.
	/// </summary>
	public IEnumerator Work(int currentMinute)
	{
		// && binds tighter than ||, so energy is checked only on minute 1; later minutes always
		// continue even if energy has since dropped.
		if(stats[1].currentValue >= currentJob.hours * 10 && currentMinute == 1 || currentMinute > 1)
		{
			// Pausing and disabling fast-forward on the first minute stops the normal clock from
			// also advancing time while the shift drives it.
			if(currentMinute == 1)
			{
				fastForward = false;
				NormalSpeedButton.SetActive(false);
				FFButton.GetComponent<Button>().interactable = false;
				pause = true;
			}
			if(currentMinute <= currentJob.hours * 60)
			{
				workButton.interactable = false;
				workButtonAds.interactable = false;
				// About 0.028 real seconds per game minute, so an 8-hour shift (480 minutes) takes
				// roughly 13.4 seconds or more, since each wait lasts at least one frame.
				yield return new WaitForSeconds(0.016f + 0.012f);
				// The float cast keeps the fraction from truncating to 0; on the last minute it is
				// exactly 1, which ClearBar requires.
				workProgFill.fillAmount = (float)currentMinute / (currentJob.hours * 60);
				AdvanceTime("minutes", 1, true);
				// Once per game hour energy falls by RoundToInt(10 * moodMultiplier). stats[2]
				// falls by RoundToInt(6 * moodMultiplier) only while it is above that amount;
				// otherwise UpdateStatus(0,-3) is called instead.
				if(currentMinute % 60 == 0)
				{
					stats[1].currentValue -= Mathf.RoundToInt(10 * moodMultiplier);
					if(stats[2].currentValue > 6 * moodMultiplier)
					{
						stats[2].currentValue -= Mathf.RoundToInt(6 * moodMultiplier);
					}
					else 
					{UpdateStatus(0,-3);}
				}
				currentMinute++;
				UpdateAllStatusBars();
				// The new coroutine runs right away up to its wait, and this one then ends, so
				// only one tick is waiting at a time.
				StartCoroutine(Work(currentMinute));
			}
			else
			{
				workButton.interactable = true;
				workButtonAds.interactable = true;
				// Hourly pay with the life multiplier, e.g. salary 10 and currentLifeMultiplier
				// 0.5 give 15 per hour, so an 8-hour shift pays 120.
				double earnt =(currentJob.salary + currentJob.salary * currentLifeMultiplier);
				// Pay goes either to cash through CashAdder or straight to bankBalance;
				// lifeTimeCash counts it in both cases.
				if(!directDeposit)
				{
					CashAdder(earnt * currentJob.hours);
				}
				else
				{
					if(!audio.GetComponent<AudioSource>().isPlaying)
					{
						audio.PlayClip(1, 1f);
					}
					bankBalance += earnt * currentJob.hours;
				}
				lifeTimeCash += earnt * currentJob.hours;

				currentJob.experience ++;
				UnlockAllButtons();
				working = false;
				// The 1% raise is given only on jobs with no threats, on every 10th completed
				// shift.
				if(currentJob.threats.Count == 0 && currentJob.experience % 10 == 0)
				{
					Message("You earn " + (earnt*currentJob.hours).ToString("c2") + " for a hard shift\'s work!" + (directDeposit?" It\'s been added to your bank account.":string.Empty) + "\nYou also get a 1% raise!");
					currentJob.salary *= 1.01f;
					jobText.text = currentJob.name + " ("+ (currentJob.salary + currentJob.salary * currentLifeMultiplier).ToString("c2") + "/hr, "+ currentJob.hours + 
						" hr. shift)";
				}
				else
				{
					Message("You earn " + (earnt*currentJob.hours).ToString("c2") + " for a hard shift\'s work!" + (directDeposit?" It\'s been added to your bank account.":string.Empty));
				}
				// Jobs with threats roll Random.value against danger divided by shift hours once
				// per finished shift.
				if(currentJob.threats.Count > 0 && UnityEngine.Random.value <= currentJob.danger / currentJob.hours)
				{
					ExecuteThreat(currentJob);
				}
				// stats[3] drops by RoundToInt(2 * moodMultiplier) per shift hour.
				stats[3].currentValue -= Mathf.RoundToInt(2 * moodMultiplier * currentJob.hours);
				UpdateSkillText();
				UpdateAllStatusBars();
				UpdateJobExp();
				UpdateCashText();
				FFButton.GetComponent<Button>().interactable = true;
				// A pause the player set with the button is kept; otherwise time resumes and the
				// Clock coroutine is started only if none is stored in clock.
				if(!pausedFromButton)
				{
					pause = false;
					if(clock == null)
					{
						clock = StartCoroutine(Clock());
					}
				}
				StartCoroutine(ClearBar(workProgFill));

			}
		}
		else
		{
			Message("You\'re too tired to do that right now.");
			working = false;
		}
	}
	/// <summary>
	/// A non-empty criminalRecord blocks class entirely and resets currentMajor to a new Major.
	/// </summary>
	public void StartClass()
	{
		if(criminalRecord.Count < 1)
		{
			// A class is a fixed 3 hours, so the health cost is 9 * moodMultiplier plus three
			// times the disease effect.
			if(stats[0].currentValue - Mathf.RoundToInt(9 * moodMultiplier) - GetDiseaseEffectOnHealth()*3 >= 1)
			{
				// Cash is only checked here; the fee is taken later in GoToClass on minute 1,
				// after the energy check passes.
				if(cash >= currentMajor.costPerClass)
				{
					classProgFill.color = new Color (classProgFill.color.r, classProgFill.color.g, classProgFill.color.b, 1f);
					working = true;
					StartCoroutine(GoToClass(1));
					// 30 energy is the 3-hour cost at 10 per hour, matching GoToClass's check.
					if (stats[1].currentValue >= 30)
					{
						LockAllButtons();
					}
				}
				else
				{
					Message("You need $" + currentMajor.costPerClass.ToString() + " to do that.");
				}
			}
			else
			{
				warningText.text = "This action will kill you. Would you like to die?";
				warningBox.SetActive(true);
			}
		}
		else
		{
			currentMajor = new Major();
			UpdateMajorText();
			Message("You've been kicked out of school due to your criminal status.");
		}
	}
	public IEnumerator GoToClass(int currentMinute)
	{
		// Same precedence as Work: the 30-energy requirement applies only to minute 1.
		if(stats[1].currentValue >= 30 && currentMinute == 1 || currentMinute > 1)
		{
			if(currentMinute == 1)
			{
				fastForward = false;
				NormalSpeedButton.SetActive(false);
				FFButton.GetComponent<Button>().interactable = false;
				pause = true;
				foreach(GameObject SIB in SchoolInstButtons)
					SIB.GetComponent<Button>().interactable = false;
			}
			if(currentMinute <= 180)
			{
				// Taking the fee inside the first tick means a player turned away as too tired
				// pays nothing.
				if(currentMinute == 1)
				{
					SubtractCash(currentMajor.costPerClass);
					UpdateCashText();
				}
				classButton.interactable = false;
				yield return new WaitForSeconds(0.016f + 0.012f);
				// 180 minutes is the fixed 3-hour class length.
				classProgFill.fillAmount = currentMinute / 180f;
				AdvanceTime("minutes", 1, true);
				if(currentMinute % 60 == 0)
				{
					stats[1].currentValue -= Mathf.RoundToInt(10 * moodMultiplier);
					if(stats[2].currentValue > 6 * moodMultiplier)
					{
						stats[2].currentValue -= Mathf.RoundToInt(6 * moodMultiplier);
					}
					else
					{UpdateStatus(0,-3);}
				}
				currentMinute++;
				UpdateAllStatusBars();
				StartCoroutine(GoToClass(currentMinute));
			}
			else
			{
				classButton.interactable = true;
				currentMajor.creditHours ++;
				lifeTimeCreditHours ++;
				Message("You attended class!");
				audio.PlayClip(3, 0.5f);
				UnlockAllButtons();
				foreach(GameObject SIB in SchoolInstButtons)
					SIB.GetComponent<Button>().interactable = true;
				working = false;
				// The degree is added once credit hours reach creditsReq and CheckDegreePreReq
				// returns false for the major's name; currentMajor is left as is.
				if(currentMajor.creditHours >= currentMajor.creditsReq && !CheckDegreePreReq(currentMajor.name))
				{
					degrees.Add(currentMajor.name);
					Message("You graduated " + currentMajor.name + " school.");
					UpdateSkillText();
				}
				// Equivalent to the work drain for a 3-hour activity: RoundToInt(6 *
				// moodMultiplier).
				stats[3].currentValue -= Mathf.RoundToInt(2 * moodMultiplier * 3);
				UpdateMajorText();
				UpdateAllStatusBars();
				FFButton.GetComponent<Button>().interactable = true;
				if(!pausedFromButton)
				{
					pause = false;
					if(clock == null)
					{
						clock = StartCoroutine(Clock());
					}
				}
				StartCoroutine(ClearBar(classProgFill));
			}
		}
		else
		{
			Message("You\'re too tired to do that right now.");
			working = false;
		}
	}
	/// <summary>
	/// timeCost is in hours; button and itemName are passed through unchanged to CompleteHouseTask
	/// when the task ends.
	/// </summary>
	public void StartHouseUse(int timeCost, int button, string itemName)
	{
		// Unlike sleeping, this check includes the disease effect, multiplied by timeCost.
		if(stats[0].currentValue - Mathf.RoundToInt(3 * timeCost * moodMultiplier) - GetDiseaseEffectOnHealth()*timeCost >= 1)
		{
			houseProgFill.color = new Color (houseProgFill.color.r, houseProgFill.color.g, houseProgFill.color.b, 1f);
			working = true;
			StartCoroutine(HouseUse(1, timeCost, button, itemName));
			if (stats[1].currentValue >= timeCost * 10)
			{
				LockAllButtons();
			}
		}
		else
		{
			warningText.text = "This action will kill you. Would you like to die?";
			warningBox.SetActive(true);
		}
	}
	public IEnumerator HouseUse(int currentMinute, int timeCost, int button, string itemName)
	{
		// Same precedence as Work: timeCost * 10 energy is needed only to start.
		if(stats[1].currentValue >= timeCost * 10 && currentMinute == 1 || currentMinute > 1)
		{
			if(currentMinute == 1)
			{
				fastForward = false;
				NormalSpeedButton.SetActive(false);
				FFButton.GetComponent<Button>().interactable = false;
				pause = true;
			}
			if(currentMinute <= timeCost * 60)
			{
				foreach(Button HB in houseButtons)
					HB.interactable = false;
				yield return new WaitForSeconds(0.016f + 0.012f);
				houseProgFill.fillAmount = (float)currentMinute / (timeCost * 60);
				AdvanceTime("minutes", 1, true);
				if(currentMinute % 60 == 0)
				{
					stats[1].currentValue -= Mathf.RoundToInt(10 * moodMultiplier);
					if(stats[2].currentValue > 6 * moodMultiplier)
					{
						stats[2].currentValue -= Mathf.RoundToInt(6 * moodMultiplier);
					}
					else 
					{UpdateStatus(0,-3);}
				}
				currentMinute++;
				UpdateAllStatusBars();
				StartCoroutine(HouseUse(currentMinute, timeCost, button, itemName));
			}
			else
			{
				foreach(Button HB in houseButtons)
					HB.interactable = true;
				UnlockAllButtons();
				working = false;
				// The effect of the item or service is applied only after all timeCost * 60
				// minutes have passed.
				CompleteHouseTask(button, itemName);
				stats[3].currentValue -= Mathf.RoundToInt(2 * moodMultiplier * timeCost);
				UpdateSkillText();
				UpdateAllStatusBars();
				UpdateJobExp();
				UpdateCashText();
				FFButton.GetComponent<Button>().interactable = true;
				if(!pausedFromButton)
				{
					pause = false;
					if(clock == null)
					{
						clock = StartCoroutine(Clock());
					}
				}
				StartCoroutine(ClearBar(houseProgFill));
			}
		}
		else
		{
			Message("You\'re too tired to do that right now.");
			working = false;
		}
	}
	/// <summary>
	/// Fades a full bar by 0.05 alpha every 0.05 seconds, about 20 steps, and then resets it to
	/// empty and opaque so it is ready for the next activity.
	/// </summary>
	private IEnumerator ClearBar(Image bar)
	{
		// Does nothing unless the bar is exactly full, as the activity coroutines leave it on
		// their last minute.
		if(bar.fillAmount == 1)
		{
			yield return new WaitForSeconds(0.05f);
			bar.color = new Color (bar.color.r, bar.color.g, bar.color.b,  bar.color.a - 0.05f);
			if(bar.color.a > 0f)
			{
				StartCoroutine(ClearBar(bar));
			}
			else
			{
				bar.fillAmount = 0;
				bar.color = new Color (bar.color.r, bar.color.g, bar.color.b, 1f);
			}
		}
	}
	/// <summary>
	/// These lookups return the first match in list order, or -1 or false when nothing matches;
	/// callers index inventory with the result.
	/// </summary>
	private int FindInvIndexByName(string name)
	{
		int index = -1;
		for(int i = 0; i < inventory.Count; i++)
		{
			if(inventory[i].name == name)
			{
				index = i;
				break;
			}
		}
		return index;
	}
	private int FindInvIndexByType(Item.Type type)
	{
		int index = -1;
		for(int i = 0; i < inventory.Count; i++)
		{
			if(inventory[i].type == type)
			{
				index = i;
				break;
			}
		}
		return index;
	}
	private bool HasItem(string name)
	{
		bool retVal = false;
		for(int i = 0; i < inventory.Count; i++)
		{
			if(inventory[i].name == name)
			{
				retVal = true;
				break;
			}
		}
		return retVal;
	}
	private int FindJobIndexByName(string name)
	{
		int index = -1;
		for(int i = 0; i < jobs.Count; i++)
		{
			if(jobs[i].name == name)
			{
				index = i;
				break;
			}
		}
		return index;
	}
	/// <summary>
	/// Loops over degrees on the outside, so results are grouped by degree, and a job appears once
	/// for each matching entry in degrees.
	/// </summary>
	private List<Job> FindJobsByDegree()
	{
		List<Job> retVal  = new List<Job>();
		for(int j = 0; j < degrees.Count; j++)
		{
			for(int i = 0; i < jobs.Count; i++)
			{
				if(jobs[i].requiredDegree == degrees[j])
				{
					retVal.Add(jobs[i]);
				}
			}
		}
		return retVal;
	}
	/// <summary>
	/// Same as FindJobsByDegree but over every major in majors, whether or not the player holds it.
	/// </summary>
	private List<Job> FindDegreeJobs()
	{
		List<Job> retVal  = new List<Job>();
		for(int j = 0; j < majors.Count; j++)
		{
			for(int i = 0; i < jobs.Count; i++)
			{
				if(jobs[i].requiredDegree == majors[j].name)
				{
					retVal.Add(jobs[i]);
				}
			}
		}
		return retVal;
	}
	private List<Job> FindJobsByClass(string jobCl)
	{
		List<Job> classJobs = new List<Job>();
		for(int i = 0; i < jobs.Count; i++)
		{
			if(jobs[i].jobClass == jobCl)
			{
				classJobs.Add(jobs[i]);
			}
		}
		return classJobs;
	}
	private List<Item> FindItemsByType(Item.Type type)
	{
		List<Item> itemL = new List<Item>();
		for(int i = 0; i < items.Count; i++)
		{
			if(items[i].type == type)
			{
				itemL.Add(items[i]);
			}
		}
		return itemL;
	}
	private List<Major> FindMajorByLevel(Major.Level lev)
	{
		List<Major> majList = new List<Major>();
		for(int i = 0; i < majors.Count; i++)
		{
			if(majors[i].level == lev)
			{
				majList.Add(majors[i]);
			}
		}
		return majList;
	}
	/// <summary>
	/// Includes every recipe of the type whose levelUnlocked is at or below level, so lower-level
	/// recipes stay available.
	/// </summary>
	private List<TradeRecipe> FindRecipesByTypeAndLevel(TradeRecipe.Type type, int level)
	{
		List<TradeRecipe> retVal = new List<TradeRecipe>();
		for(int i = 0; i < tradeRecipes.Count; i++)
		{
			if(tradeRecipes[i].levelUnlocked <= level && tradeRecipes[i].type == type)
			{
				retVal.Add(tradeRecipes[i]);
			}
		}
		return retVal;
	}

	/// <summary>
	/// Button 0 sleeps once and 50 sleeps until rested; 1 eats once and 51 eats until full. 2 to 5
	/// start timed use of a TV, gym, computer or book item chosen in its dropdown.
	/// </summary>
	public void PressHouseButton(int button)
	{
		if(button == 0 || button == 50)
		{
			if(HasItemType(Item.Type.Bed))
			{
				int index = FindInvIndexByType(Item.Type.Bed);
				if(button == 0)
				{
					// Sleeping is instant and its health check leaves out the disease effect.
					if(stats[0].currentValue - Mathf.RoundToInt(3 * inventory[index].timeCost * moodMultiplier) >= 1)
					{
						currentlySleepingHowMuch = 1;
						SleepEffect();
						audio.PlayClip(6, 0.2f);
						// Each stat gain is capped so currentValue never goes past maxValue.
						if(stats[1].maxValue - stats[1].currentValue >= inventory[index].itemStrength)
						{stats[1].currentValue += inventory[index].itemStrength;}
						else
						{stats[1].currentValue += stats[1].maxValue - stats[1].currentValue;}
						// Example with itemStrength 50: energy +50, stats[0] + RoundToInt(10) =
						// 10, stats[3] + RoundToInt(9) = 9, each capped.
						if(stats[0].maxValue - stats[0].currentValue >= Mathf.RoundToInt(inventory[index].itemStrength * 0.2f))
						{stats[0].currentValue += Mathf.RoundToInt(inventory[index].itemStrength * 0.2f);}
						else
						{stats[0].currentValue += stats[0].maxValue - stats[0].currentValue;}
						if(stats[3].maxValue - stats[3].currentValue >= Mathf.RoundToInt(inventory[index].itemStrength * 0.18f))
						{stats[3].currentValue += Mathf.RoundToInt(inventory[index].itemStrength * 0.18f);}
						else
						{stats[3].currentValue += stats[3].maxValue - stats[3].currentValue;}
						Message("Going to sleep...");
					}
					else
					{
						warningText.text = "This action will kill you. Would you like to die?";
						warningBox.SetActive(true);
					}
				}
				else
				{
					int energyDiff = stats[1].maxValue - stats[1].currentValue;
					// Rounds energyDiff / itemStrength up: 70 / 50 = 1.4 becomes 2, 100 / 50 stays
					// 2, and 0 becomes 0, which the next line raises to 1.
					int timesThatWork = (int)(((float)energyDiff / inventory[index].itemStrength) % 1 != 0?((float)energyDiff / inventory[index].itemStrength) + 1: ((float)energyDiff / inventory[index].itemStrength));
					if(timesThatWork == 0)
					{timesThatWork = 1;}
					// The health cost grows with the number of sleeps, since each sleep costs the
					// bed's timeCost.
					if(stats[0].currentValue - Mathf.RoundToInt(3 * (inventory[index].timeCost * timesThatWork) * moodMultiplier) >= 1)
					{
						currentlySleepingHowMuch = timesThatWork;
						SleepEffect();
						audio.PlayClip(6, 0.2f);
						if(stats[1].maxValue - stats[1].currentValue >= inventory[index].itemStrength*timesThatWork)
						{stats[1].currentValue += inventory[index].itemStrength*timesThatWork;}
						else
						{stats[1].currentValue += stats[1].maxValue - stats[1].currentValue;}
						if(stats[0].maxValue - stats[0].currentValue >= Mathf.RoundToInt(inventory[index].itemStrength*timesThatWork * 0.2f))
						{stats[0].currentValue += Mathf.RoundToInt(inventory[index].itemStrength*timesThatWork * 0.2f);}
						else
						{stats[0].currentValue += stats[0].maxValue - stats[0].currentValue;}
						if(stats[3].maxValue - stats[3].currentValue >= Mathf.RoundToInt(inventory[index].itemStrength*timesThatWork * 0.18f))
						{stats[3].currentValue += Mathf.RoundToInt(inventory[index].itemStrength*timesThatWork * 0.18f);}
						else
						{stats[3].currentValue += stats[3].maxValue - stats[3].currentValue;}
						Message("Going to sleep until rested...");
					}
					else
					{
						warningText.text = "This action will kill you. Would you like to die?";
						warningBox.SetActive(true);
					}
				}
			}
		}
		if(button == 1 || button == 51)
		{
			if(HasItemType(Item.Type.Food))
			{
				audio.PlayClip(3, 0.5f);
				// The dropdown label is cut by 3 characters plus foodDigits for the chosen option,
				// and what is left must equal an inventory item name.
				int index = FindInvIndexByName(houseDDs[0].options[houseDDs[0].value].text.Substring(0, houseDDs[0].options[houseDDs[0].value].text.Length - 3 - foodDigits[houseDDs[0].value]));
				int foodDiff = stats[2].maxValue - stats[2].currentValue;
				// Same round-up count as for sleep, but for stats[2], the stat food fills.
				int timesThatWork = (int)(((float)foodDiff / inventory[index].itemStrength) % 1 != 0?((float)foodDiff / inventory[index].itemStrength) + 1: ((float)foodDiff / inventory[index].itemStrength));
				if(timesThatWork == 0)
				{timesThatWork = 1;}
				// Medicine is found among food items by its name and takes the separate cure path
				// below.
				if(inventory[index].name != "Medicine")
				{
					
					if(button == 1)
					{
						if(stats[2].currentValue + inventory[index].itemStrength <= stats[2].maxValue)
						{stats[2].currentValue += inventory[index].itemStrength;}
						else
						{stats[2].currentValue = stats[2].maxValue;}
						// itemStrength is integral, so this is integer division: strength 20 adds
						// 6 to stats[0].
						if(stats[0].currentValue + inventory[index].itemStrength/3 <= stats[0].maxValue)
						{stats[0].currentValue += inventory[index].itemStrength/3;}
						else
						{stats[0].currentValue = stats[0].maxValue;}
						if(stats[3].maxValue - stats[3].currentValue >= 3)
						{stats[3].currentValue += 3;}
						else
						{stats[3].currentValue += stats[3].maxValue - stats[3].currentValue;}
						if(inventory[index].amount == 1)
						{
							inventory.RemoveAt(index);
						} 
						else
						{
							inventory[index].amount -= 1;
						}
						Message("You eat some food.");
					}
					else
					{
						// Capping the count at the stack's amount means the stack is removed only
						// on the last pass, so index stays valid through the loop.
						timesThatWork = ((timesThatWork <= inventory[index].amount)?timesThatWork:inventory[index].amount);
						for(int i = 0; i < timesThatWork; i++)
						{
							if(stats[2].currentValue + inventory[index].itemStrength <= stats[2].maxValue)
							{stats[2].currentValue += inventory[index].itemStrength;}
							else
							{stats[2].currentValue = stats[2].maxValue;}
							if(stats[0].currentValue + inventory[index].itemStrength/3 <= stats[0].maxValue)
							{stats[0].currentValue += inventory[index].itemStrength/3;}
							else
							{stats[0].currentValue = stats[0].maxValue;}
							if(stats[3].maxValue - stats[3].currentValue >= 3)
							{stats[3].currentValue += 3;}
							else
							{stats[3].currentValue += stats[3].maxValue - stats[3].currentValue;}
							if(inventory[index].amount == 1)
							{
								inventory.RemoveAt(index);
							} 
							else
							{
								inventory[index].amount -= 1;
							}
						}
						Message("You eat until full.");
					}
				}
				else
				{
					if(aquiredDiseases.Count > 0)
					{
						// Each disease's cure counter goes up by one per dose, and it is then
						// rolled against currentCureAmount / cureAmount.
						for(int i = 0; i < aquiredDiseases.Count; i++)
						{
							aquiredDiseases[i].currentCureAmount++;
							int cureAmount = aquiredDiseases[i].cureAmount;
							// cureAmount 0 marks a disease as incurable and also keeps the roll
							// from dividing by zero.
							if(cureAmount != 0)
							{
								if(UnityEngine.Random.value <= aquiredDiseases[i].currentCureAmount/cureAmount)
								{
									Message(aquiredDiseases[i].name + " cured!");
									aquiredDiseases.Remove(aquiredDiseases[i]);
									// The next disease slides into this slot, so it is looked at next.
									i--;
								}
								else
								{
									Message("You eat the medicine and feel a bit better.");
								}
							}
							else
							{
								Message("You eat the medicine, but a disease you have is incurable.");
							}
						}
					}
					else
					{
						Message("You eat the medicine, but don't have any diseases.");
					}
					// One dose is used up however many diseases are cured.
					if(inventory[index].amount == 1)
					{
						inventory.RemoveAt(index);
					} 
					else
					{
						inventory[index].amount -= 1;
					}
				}
				UpdateSkillText();
				UpdateAllStatusBars();
				UpdateDayTimeText();
				UpdateHouseButtons();
			}
			else
			{
				Message("You have no food.");
			}
		}
		if(button == 2)
		{
			if(HasItemType(Item.Type.Television))
			{
				// An empty dropdown means there is nothing to watch yet.
				if(houseDDs[3].options.Count != 0)
				{
					int index = FindInvIndexByName(houseDDs[3].options[houseDDs[3].value].text);
					// "I" picks an inventory item's timeCost; otherwise the selection is looked up
					// as a rendered service and its effects.timeCost is used.
					if(ServiceRenderedOrItem(houseDDs[3].options[houseDDs[3].value].text) == "I")
					{
						// Total time is the content's time plus the TV's own timeCost.
						StartHouseUse(inventory[index].timeCost + inventory[FindInvIndexByType(Item.Type.Television)].timeCost, button, houseDDs[3].options[houseDDs[3].value].text);
					}
					else
					{
						RenderedServiceItem RSI = FindRSIByName(houseDDs[3].options[houseDDs[3].value].text);
						StartHouseUse(RSI.effects.timeCost + inventory[FindInvIndexByType(Item.Type.Television)].timeCost, button, houseDDs[3].options[houseDDs[3].value].text);
					}
				} 
				else
				{
					Message("You have no use for that yet.");
				}
			}
			else
			{Message("You have no TV.");}
		}
		if(button == 3)
		{
			if(HasItemType(Item.Type.Gym))
			{
				// The gym dropdown is read without checking for an empty list.
				int index = FindInvIndexByName(houseDDs[2].options[houseDDs[2].value].text);
				StartHouseUse(inventory[index].timeCost, button, houseDDs[2].options[houseDDs[2].value].text);
			}
			else
			{Message("You have no workout equipment.");}
		}
		if(button == 4)
		{
			if(HasItemType(Item.Type.Computer))
			{
				if(houseDDs[4].options.Count != 0)
				{
					int index = FindInvIndexByName(houseDDs[4].options[houseDDs[4].value].text);
					if(ServiceRenderedOrItem(houseDDs[4].options[houseDDs[4].value].text) == "I")
					{
						StartHouseUse(inventory[index].timeCost + inventory[FindInvIndexByType(Item.Type.Computer)].timeCost, button, houseDDs[4].options[houseDDs[4].value].text);
					}
					else
					{
						RenderedServiceItem RSI = FindRSIByName(houseDDs[4].options[houseDDs[4].value].text);
						StartHouseUse(RSI.effects.timeCost + inventory[FindInvIndexByType(Item.Type.Computer)].timeCost, button, houseDDs[4].options[houseDDs[4].value].text);
					}
				}
				else
				{
					Message("You don't have a use for that yet.");
				}
			}
			else
			{Message("You have no computer.");}
		}
		if(button == 5)
		{
			if(HasItemType(Item.Type.Book))
			{	
				// Same suffix stripping as for food, using bookDigits; the inventory name, not the
				// label, is passed as itemName.
				int index = FindInvIndexByName(houseDDs[1].options[houseDDs[1].value].text.Substring(0, houseDDs[1].options[houseDDs[1].value].text.Length - 3 - bookDigits[houseDDs[1].value]));
				StartHouseUse(inventory[index].timeCost, button, inventory[index].name);
			}
		}
	}
}
