/*
 * Defines the serializable records for jobs, schooling, items, housing, business and stock-market
 * data, plus the part of Master that applies events to them. ExecuteRandomEvent branches on one
 * RandomEvent's type, changes cash, skills, stats, trade levels, the current job, the business or
 * store prices, refreshes the matching UI and then shows the event text. ExecuteThreat picks one
 * threat from a job's list, applies its jail, health or money penalty, floors cash at zero and
 * opens the threat box. The store callbacks map Unity IAP product ids to rewards and report each
 * outcome through Message.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using UnityEngine.SceneManagement; 
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using System.Linq;
using LitJson;

/// <summary>
/// A default Job is named Unemployed with zero pay and hours, and ExecuteRandomEvent compares
/// currentJob.name against that name to skip raises while out of work.
/// </summary>
[Serializable]
public class Job{
	public string name;
	public float salary;
	public int hours;
	public List<SkillScore> requiredSkills=new List<SkillScore>();
	public string requiredDegree;
	public int experience;
	public List<SkillScore> requiredJobExperience=new List<SkillScore>();
	public List<Threats>threats=new List<Threats>();
	public string jobClass;
	public List<string> requiredItems=new List<string>();
	public int minSentence;
	/// <summary>
	/// ExecuteThreat picks one of these at random; Police uses minSentence, while the injury and
	/// loss threats scale with salary and hours.
	/// </summary>
	public enum Threats{Police, Injury_Shoot, Injury_Stab, DoubleCross, Burned};
	public float danger;
	public Job(){
		name="Unemployed";
		salary=0;
		hours=0;
	}
}

[Serializable]
public class Status{
	public string name;
	public int maxValue;
    public int currentValue;
}

[Serializable]
public class Major{
    public string name;
    public string displayName;
    public float initialFee;
    public float costPerClass;
    public int creditHours;
	public List<SkillScore> requiredSkills=new List<SkillScore>();
	public int creditsReq;
	public string preReqDegree;
	public enum Level{Certificate, Associate, Bachelor, Master, Doctor};
	public Level level;
    public bool paidFor;
}

[Serializable]
public class SkillScore{
	public string name;
	public int value;
}

[Serializable]
public class Service{
	public string name;
	public int cost;
	public int daySubscribed;
    public enum UsedFor { Computer, Television }
	public UsedFor use;
	public List<RenderedServiceItem> servicesRendered=new List<RenderedServiceItem>();
}

[Serializable]
public class RenderedServiceItem{
	public string name;
	public LimitedItem effects;
}

[Serializable]
public class House{
	public string name;
	public int maxSpace;
	public int currentSpace;
	public float price;
	public string description;
	public House(){
		name="Homeless";
		maxSpace=0;
		currentSpace=0;
		price=0;
		description=string.Empty;
	}
}

[Serializable]
public class Item{
	public string name;
	public float price;
    public enum Type { Gym, Book, Television, Computer, Food, Bed, Service, MultiMedia, Appliance, BlackMarket, Material, CraftedItem, Advertisement, Tool}
	public Type type;
	public int spaceRequired;
	public int itemStrength;
	public int timeCost;
	public int skillID;
	public string requiredItem;
    public int amount = 1;
    public float markDown;
    public MultiMedia multiMedia;
    public Service service;
    public string description;
    public int maxLevel;
    public bool crafted;

	public Item(){
		name="Floor";
		price=0;
		type=Type.Bed;
		spaceRequired=0;
		itemStrength=35;
		timeCost=10;
		skillID=0;
		requiredItem=string.Empty;
        amount = 1;
        markDown = 0;
        description = string.Empty;
        maxLevel = 0;
	}
}

[Serializable]
public class LimitedItem{
    public int itemStrength;
    public int timeCost;
    public int skillID;
    public int statID;
    public enum Type { Stat, Skill }
    public Type type;
}

[Serializable]
public class MultiMedia{
    public enum Type { CableShow, DVD, Website, Software, VideoGame, CD }
    public Type type;
    public string requiredItem;
    public string effect;
}

[Serializable]
public class TradeRecipe {
    public string name;
    public int levelUnlocked;
    public List<MaterialRequirement> requiredMaterials = new List<MaterialRequirement>();
    public List<SkillScore> requiredSkills = new List<SkillScore>();
    public List<string> requiredTools = new List<string>();
    public int timeCost;
    public enum Type { Carpentry, Metalworking, Cooking, Textiles, Jewelry, Art}
    public Type type;
    public string itemProduced;
}

[Serializable]
public class MaterialRequirement {
    public string name;
    public int amount;
}

[Serializable]
public class Stock{
	public string name;
	public int amount;
	public Stock(string n, int amt){
		name=n;
		amount=amt;
	}
}

[Serializable]
public class Employee {
    public string name;
    public int charisma;
    public int jobExp;
    public int salary;
	public Employee(){
		name=string.Empty;
		charisma=0;
		jobExp=0;
		salary=0;
	}
}

[Serializable]
public class Customer {
    public int salesResistance;
    public float money;
    public int freeTime;
	public Customer(){
		salesResistance=0;
		money=0;
		freeTime=0;
	}

}

[Serializable]
public class Business {
    public int customerCapacity;
    public int stockCapacity;
    public List<Employee> employees=new List<Employee>();
    public List<Stock> stock=new List<Stock>();
    public int fame;
    public double sales;
    public double adMoneySpent;
    public int factoryTradeID;
    public int factorySize;
    public int factoryEfficiency;
    public bool factoryOn;
	public Business(){
		customerCapacity=0;
		stockCapacity=0;
        employees = new List<Employee>();
		fame=0;
		sales=0;
        adMoneySpent = 0;
        // Starts at -1, below every valid list index.
        factoryTradeID = -1;
        factorySize = 0;
        factoryEfficiency = 0;
        factoryOn = false;
	}
}

/// <summary>
/// Fields are read per type: Monetary uses moneyAmount, Skill skillID, Stat statID, Trade tradeID,
/// Job raiseAmount, Business stockError and Sale percent. Every type except Monetary also uses
/// effectStrength, and description is shown for all.
/// </summary>
[Serializable]
public class RandomEvent{
	public double moneyAmount;
	public float raiseAmount;
	public bool stockError;
	public string description;
	public int skillID;
	public int statID;
    public int tradeID;
    public int effectStrength;
    public float percent;
	public enum Type{Monetary, Business, Skill, Stat, Trade, Job, Sale};
	public Type type;
}

[Serializable]
public class StockMarketStock{
    public int index;
    public string name;
    public double volatility;
    public double currentPrice;
    public double open;
    public double close;
    public int volume;
    public List<double> today=new List<double>();
    public List<double> lastSevenDays=new List<double>();
    public List<double> lastThirtyDays=new List<double>();
}

[Serializable]
public class Share{
    public int amount;
    public double inAt;
    public string stockName;
    public int type;
    public Share(int amt, double at, string name, int t){
        amount=amt;
        inAt=at;
        stockName=name;
        type=t;
    }
    public Share(int amt, double at, string name){
        amount=amt;
        inAt=at;
        stockName=name;
        type=0;
    }
}

public partial class Master : MonoBehaviour, IStoreListener {

	/// <summary>
	/// The type checks are separate ifs, but an event has one type, so one branch runs; the
	/// description label is set afterwards whatever the type.
	/// </summary>
	void ExecuteRandomEvent(RandomEvent re){
		if (re.type == RandomEvent.Type.Monetary) {
			// Only gains count toward lifeTimeCash; a zero or negative amount goes to SubtractCash
			// as its magnitude, so -500 subtracts 500.
			if (re.moneyAmount > 0 ) {
				CashAdder (re.moneyAmount);
                lifeTimeCash += re.moneyAmount;
			} else {
				SubtractCash (-re.moneyAmount);
			}
			UpdateCashText ();
		}
        // The change is effectStrength times RoundToInt(1 + currentLifeMultiplier/10); with a
        // multiplier of 20 the factor is 3, so strength -2 changes the skill by -6. If the result
        // would fall below zero the change is skipped, not clamped: a skill of 4 stays 4.
        if (re.type == RandomEvent.Type.Skill && skills[re.skillID].value + re.effectStrength * Mathf.RoundToInt(1+(float)(currentLifeMultiplier/10)) >= 0) {
            skills[re.skillID].value += re.effectStrength * Mathf.RoundToInt(1 + (float)(currentLifeMultiplier / 10));
			UpdateSkillText();
		}
		if (re.type == RandomEvent.Type.Stat) {
            // Stat changes use effectStrength as is, without the multiplier scaling that skills
            // and trades get.
            UpdateStatus(re.statID, re.effectStrength);
			UpdateStatusBars (re.statID);
		}
        if (re.type == RandomEvent.Type.Trade){
            // Same scaled, non-negative rule as skills, but the workshop is rebuilt even when the
            // change is skipped.
            if (trades[re.tradeID].value + re.effectStrength * Mathf.RoundToInt(1 + (float)(currentLifeMultiplier / 10)) >= 0)
            {
                trades[re.tradeID].value += re.effectStrength * Mathf.RoundToInt(1 + (float)(currentLifeMultiplier / 10));
            }
			SetUpWorkshop ();
		}
		if (re.type == RandomEvent.Type.Job) {
			// Raises and experience apply only while employed, because Unemployed is the default
			// Job name.
			if (currentJob.name != "Unemployed") {
				currentJob.salary += re.raiseAmount;
				currentJob.experience+=re.effectStrength;
				UpdateJobExp();
                // The label shows the hourly rate scaled by (currentLifeMultiplier + 1), so a base
                // salary of 10 with a multiplier of 1 shows as 20 per hour, formatted as currency
                // with two decimals.
                jobText.text = currentJob.name + " (" + (currentJob.salary*(currentLifeMultiplier+1)).ToString("c2") + "/hr, " + currentJob.hours + " hr. shift)";
			}
		}
		if (re.type == RandomEvent.Type.Business) {
			// stockError events change stock contents; every other business event changes fame by
			// effectStrength.
			if (re.stockError) {
				// A negative strength removes one randomly chosen stock entry; integer
				// Random.Range excludes its upper bound, so the index is valid, and the Count
				// check keeps an empty list from being touched.
				if (re.effectStrength < 0) {
					if (myBusiness.stock.Count > 0) {
						RemoveStock (UnityEngine.Random.Range (0, myBusiness.stock.Count), true);
					}
				} else {
					// A positive strength is added to one random entry only if total stock stays
					// within capacity: with capacity 100 and 95 held, +10 is dropped entirely.
					if (GetCurrentStockAmount () + re.effectStrength <= myBusiness.stockCapacity) {
						if (myBusiness.stock.Count > 0) {
							myBusiness.stock [UnityEngine.Random.Range (0, myBusiness.stock.Count)].amount += re.effectStrength;
						}
					}
				}
			} else {
				myBusiness.fame += re.effectStrength;
			}
			SetUpBusiness ();
		}
		if (re.type == RandomEvent.Type.Sale) {
			ApplySale (re.percent,re.effectStrength);
			SetUpStore ();
		}
		REDescription.text = re.description;
	}

	/// <summary>
	/// The job needs at least one threat, since an empty list makes Range(0,0) return 0 and the
	/// lookup fails.
	/// </summary>
	void ExecuteThreat(Job job){
		Job.Threats threat = job.threats[UnityEngine.Random.Range(0,job.threats.Count)];
        string description=string.Empty;
		if (threat == Job.Threats.Police) {
			// The sentence is counted in hours, as the division by 24 below shows, and the fine
			// equals fifteen hours of salary.
			jailTime+=job.minSentence;
            SubtractCash(job.salary * 15);
			// A release landing on or after day 600 counts as a life sentence and the player dies;
			// the criminal record is only extended when not dying.
			if (day + job.minSentence / 24f >= 600) {
				description = "You got life in prison! You die in prison.";
				dying = true;
				Die();
			}
			if (!dying) {
				criminalRecord.Add (job.name);
				description = "You were arrested. Your record is tarnished and you serve time in prison.";
				UpdateSkillText();
			}
            // Integer division advances whole days only: a 36-hour sentence adds 1 day here, while
            // the check above used 1.5.
            day += job.minSentence / 24;
            
		}
		if (threat == Job.Threats.Injury_Stab) {
			// Stats 0 and 3 lose fixed fractions of their maximum, 60% and 50% for a stab and 90%
			// and 70% for a shot; the lost pay is salary times the shift minus two hours.
			UpdateStatus (0, -Mathf.RoundToInt (stats [0].maxValue * 0.6f));
			UpdateStatus (3, -Mathf.RoundToInt (stats [3].maxValue * 0.5f));
			UpdateAllStatusBars();
			SubtractCash (job.salary * (job.hours-2));
			description = "You were stabbed!";
		}
		if (threat == Job.Threats.Injury_Shoot) {
			UpdateStatus (0, -Mathf.RoundToInt (stats [0].maxValue * 0.9f));
			UpdateStatus (3, -Mathf.RoundToInt (stats [3].maxValue * 0.7f));
			UpdateAllStatusBars();
			SubtractCash (job.salary * (job.hours-2));
			description = "You were shot!";
		}
		if (threat == Job.Threats.DoubleCross) {
			// Double cross and burned deals hit only stat 3 and take two and one and a half shifts
			// of pay respectively.
			UpdateStatus (3, -Mathf.RoundToInt (stats [3].maxValue * 0.8f));
			UpdateAllStatusBars();
			SubtractCash (job.salary * job.hours * 2);
			description = "Your partner has double crossed you.";
		}
		if (threat == Job.Threats.Burned) {
			UpdateStatus (3, -Mathf.RoundToInt (stats [3].maxValue * 0.6f));
			UpdateAllStatusBars();
			SubtractCash (job.salary * job.hours * 1.5f);
			description = "You got burned on a deal!";
		}
		// The penalties above can push cash below zero, so it is floored here after every threat.
		if (cash < 0) {
			cash = 0;
		}
		// Pay still being counted in ends at cashConfirm, so the floor holds there too.
		if (cashConfirm < 0) {
			cashConfirm = 0;
			cashCurrentlyBeingAdded = 0;
		}
		threatBox.SetActive (true);
		threatText.text = description;
		UpdateCashText ();
	}

    #region Store Stuff
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Message("Cash store initialize failed!");
    }

    /// <summary>
    /// Product ids are compared as exact ordinal strings: 0 to 3 grant cash, 4 to 7 multipliers, 8
    /// cures diseases, 9 and 10 extend life, 11 resets deaths. An unknown id matches no branch yet
    /// still returns Complete, which tells Unity IAP the purchase is finished and need not be
    /// delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (String.Equals(e.purchasedProduct.definition.id, "0", StringComparison.Ordinal))
        {
            PurchaseCash(25000);
            Message("Thank you for your purchase! Enjoy!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "1", StringComparison.Ordinal))
        {
            PurchaseCash(60000);
            Message("Thank you for your purchase! Enjoy!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "2", StringComparison.Ordinal))
        {
            PurchaseCash(150000);
            Message("Thank you for your purchase! Enjoy!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "3", StringComparison.Ordinal))
        {
            PurchaseCash(500000);
            Message("Thank you for your purchase! Enjoy!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "4", StringComparison.Ordinal))
        {
            PurchaseMultiplier(2);
            Message("Multiplier added! Enjoy!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "5", StringComparison.Ordinal))
        {
            PurchaseMultiplier(5);
            Message("Multiplier added! Enjoy!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "6", StringComparison.Ordinal))
        {
            PurchaseMultiplier(10);
            Message("Multiplier added! Enjoy!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "7", StringComparison.Ordinal))
        {
            PurchaseMultiplier(25);
            Message("Multiplier added! Enjoy!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "8", StringComparison.Ordinal))
        {
            CureDiseases();
            Message("You are cured!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "9", StringComparison.Ordinal))
        {
            ExtendLife(100);
            Message("Life extended!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "10", StringComparison.Ordinal))
        {
            ExtendLife(500);
            Message("Life extended!");
        }
        if (String.Equals(e.purchasedProduct.definition.id, "11", StringComparison.Ordinal))
        {
            ForgiveAllDeaths();
            Message("Deaths reset to 0!");
        }
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Message("Purchase failed. Please try again.");
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
    }
    #endregion
}
