/*
 * Tests the job system by driving the game through a Play harness: named game methods are invoked
 * with Do, fields are set or read by name, and results are checked against text boxes, the last
 * message and the state on master. Job boards are filled by PressJobSearchBut, and clicking a
 * board entry by index applies for that job. Shifts begin with StartWork. The false runs are
 * followed by waiting 14 before the outcome is checked, while the true (ad) runs are checked
 * straight away. Each test builds its own Play inside a using block, so no state carries between
 * tests.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WorkTests
{
    [Fact]
    public void JobBoardsListEachClassWithScaledPayAndApplyingChecksRequirements()
    {
        using (Play play = new Play())
        {
            // The multiplier raises the listed rate: the same entry job that pays $80 for 8 hours
            // at default (test further down, so $10/hr) is shown at $15.00/hr here.
            play.Set("currentLifeMultiplier", 0.5);
            play.Do("SetUpJobs", "PressJobSearchBut");
            Assert.StartsWith("Dishwasher - Pays $15.00/hr. 8 hour shifts.", play.Text("entryJobTextBox"));
            Assert.Contains("Cashier", play.Text("entryJobTextBox"));
            Assert.StartsWith("Clerk", play.Text("midJobTextBox"));
            Assert.StartsWith("Foreman", play.Text("highJobTextBox"));
            Assert.StartsWith("Manager", play.Text("topJobTextBox"));
            Assert.StartsWith("Pickpocket", play.Text("entryCrimeTextBox"));
            Assert.StartsWith("Burglar", play.Text("midCrimeTextBox"));
            Assert.StartsWith("Dealer", play.Text("highCrimeTextBox"));
            Assert.StartsWith("Hitman", play.Text("topCrimeTextBox"));
            // Index 0 on this board is Dishwasher and index 1 is Cashier, which is how the later
            // clicks address them.
            Assert.Equal(2, play.commands.Buttons("entryJobTextBox").Count);

            play.Do("click entryJobTextBox 1");
            Assert.Equal("You need to have at least some dishwashing experience.", play.Last);
            play.Do("click entryJobTextBox 0");
            Assert.Equal("You get the job.", play.Last);
            Assert.Equal("Dishwasher ($15.00/hr, 8 hr. shift)", play.Text("jobText"));

            // Ten Dishwasher hours of experience are granted so the Clerk refusal is only about
            // the missing skill.
            play.master.jobs[0].experience = 10;
            play.Do("click midJobTextBox 0");
            Assert.Equal("Req. Skills: Intelligence - 5.", play.Last);
            play.Do("click topJobTextBox 0");
            // Several unmet requirements are joined with a newline in one message.
            Assert.Equal("Req. Job Experience: Foreman - 30.\nReq. Items: Laptop.", play.Last);
            // Meeting the intelligence requirement of 5 turns the earlier Clerk refusal into a
            // hire.
            play.master.skills[0].value = 5;
            play.Do("click midJobTextBox 0");
            Assert.Equal("You get the job.", play.Last);
            Assert.Equal("Clerk", play.master.currentJob.name);

            // Adding any entry to the criminal record is enough to block Cashier, while crime jobs
            // stay open.
            play.Get<List<string>>("criminalRecord").Add("Pickpocket");
            play.Do("click entryJobTextBox 1");
            Assert.Equal("This job is not for convicted criminals.", play.Last);
            play.Do("click entryCrimeTextBox 0");
            Assert.Equal("Pickpocket", play.master.currentJob.name);
        }
    }

    [Fact]
    public void DegreeJobsAppearOnceADegreeIsHeldAndNeedIt()
    {
        using (Play play = new Play())
        {
            play.master.jobs[0].experience = 10;
            play.Do("PressJobSearchBut");
            // Without a degree the degree board stays empty even though other requirements are
            // met.
            Assert.Equal("", play.Text("degreeJobTextBox"));
            play.master.degrees.Add("ITCert");
            play.Do("PressJobSearchBut");
            Assert.True(play.master.FYDButton.interactable);
            Assert.StartsWith("IT Technician - Pays $25.00/hr.", play.Text("degreeJobTextBox"));
            play.Do("click degreeJobTextBox 0");
            Assert.Equal("IT Technician", play.master.currentJob.name);
            // Setting job 10 here leaves the current job unchanged.
            play.Do("SetJob 10 false");
            Assert.Equal("IT Technician", play.master.currentJob.name);
        }
    }

    [Fact]
    public void AShiftPaysSalaryTimesMultiplierAndGivesExperience()
    {
        using (Play play = new Play())
        {
            play.Set("currentLifeMultiplier", 0.5);
            play.Do("PressJobSearchBut", "click entryJobTextBox 0", "StartWork false");
            Assert.False(play.master.workButton.interactable);
            // Waiting 14 lets the shift finish before its message is read.
            play.Wait(14);
            Assert.Equal("You earn $120.00 for a hard shift's work!", play.Last);
            // Worked pay: $15/hr times 8 hours gives 120.
            Assert.Equal(120d, play.Cash(), 3);
            Assert.Equal("Current Job Experience: 1", play.Text("jobExpText"));
            Assert.Equal("Day 1 - 8:00", play.Text("dayTimeText"));
            // Stat 1 starts at 101 and loses 9 per hour over the 8-hour shift, ending at 29.
            Assert.Equal(101 - 8 * 9, play.master.stats[1].currentValue);
        }
    }

    [Fact]
    public void EveryTenthShiftWithoutThreatsGivesARaiseAndDirectDepositPaysTheBank()
    {
        using (Play play = new Play())
        {
            play.Do("PressJobSearchBut", "click entryJobTextBox 0", "ToggleDirectDeposit");
            // Nine shifts of experience means this shift is the tenth, which is when the raise
            // applies.
            play.master.currentJob.experience = 9;
            play.Do("StartWork false", "wait 14");
            Assert.Equal("You earn $80.00 for a hard shift's work! It's been added to your bank account.\nYou also get a 1% raise!", play.Last);
            // A 1% raise on the base $10/hr gives 10.1.
            Assert.Equal(10.1f, play.master.currentJob.salary, 3);
            // With direct deposit on, the whole $80 goes to the bank and none stays in cash.
            Assert.Equal(80d, play.Get<double>("bankBalance"));
            Assert.Equal(0d, play.Cash());
        }
    }

    [Fact]
    public void AShiftIsRefusedWhenTooTiredOrWhenItWouldKill()
    {
        using (Play play = new Play())
        {
            play.Do("PressJobSearchBut", "click entryJobTextBox 0");
            // At 50, stat 1 is below the 72 an 8-hour shift uses, so the shift is refused and the
            // buttons stay usable.
            play.master.stats[1].currentValue = 50;
            play.Do("StartWork false", "wait 14");
            Assert.Equal("You're too tired to do that right now.", play.Last);
            Assert.Equal(0d, play.Cash());
            Assert.True(play.master.AllButtons[0].interactable);
            // Lowering stat 0 to 20 makes the shift deadly, which opens the warning box instead of
            // starting work.
            play.master.stats[0].currentValue = 20;
            play.Do("StartWork false");
            Assert.True(play.master.warningBox.activeSelf);
            Assert.Equal("This action will kill you. Would you like to die?", play.master.warningText.text);
        }
    }

    [Fact]
    public void CrimeShiftsEndInTheirThreats()
    {
        using (Play play = new Play())
        {
            // The large cash balance keeps the fines and losses from the crime threats from
            // running out.
            play.master.cash = 100000;
            play.master.jobs[0].experience = 10;
            play.master.skills[1].value = 20;
            play.Do("PressJobSearchBut", "click topCrimeTextBox 0");
            Assert.Equal("Hitman", play.master.currentJob.name);
            string[] texts = { "You were arrested. Your record is tarnished and you serve time in prison.", "You were shot!", "You were stabbed!", "Your partner has double crossed you.", "You got burned on a deal!" };
            for (int threat = 0; threat < 5; threat++)
            {
                play.master.currentJob.threats = new List<Job.Threats> { (Job.Threats)threat };
                // Stats are refilled before every shift so no shift is refused for tiredness or
                // for risk of death.
                play.master.stats[0].currentValue = play.master.stats[1].currentValue = play.master.stats[2].currentValue = 150;
                play.master.stats[3].currentValue = 101;
                play.Do("StartWork false", "wait 14");
                Assert.True(play.master.threatBox.activeSelf);
                Assert.Equal(texts[threat], play.master.threatText.text);
            }
            // Only the Police threat records a crime, so the list holds Hitman once.
            Assert.Equal(new List<string> { "Hitman" }, play.Get<List<string>>("criminalRecord"));
            // Five shifts plus the prison time push the clock to day 32.
            Assert.StartsWith("Day 32 - 16:00", play.Text("dayTimeText"));
            Assert.True(play.Get<int>("jailTime") > 0);
        }
    }

    [Fact]
    public void AnArrestFineLargerThanThePayLeavesNothingRatherThanDebt()
    {
        using (Play play = new Play())
        {
            play.master.jobs[0].experience = 10;
            play.master.skills[1].value = 20;
            play.Do("PressJobSearchBut", "click topCrimeTextBox 0");
            play.master.currentJob.threats = new List<Job.Threats> { Job.Threats.Police };
            // The test starts with no cash, so the fine is larger than the pay and the result is
            // clamped to zero, not a debt.
            play.Do("StartWork false", "wait 14");
            Assert.Equal("You were arrested. Your record is tarnished and you serve time in prison.", play.master.threatText.text);
            Assert.Equal(0d, play.Cash());
        }
    }

    [Fact]
    public void AShiftWithAnAdPaysTwiceTheRate()
    {
        using (Play play = new Play())
        {
            play.Do("PressJobSearchBut", "click entryJobTextBox 0", "StartWork true");
            // An ad shift pays twice the $80 base shift and gives the same single point of
            // experience.
            Assert.Equal("You earn $160.00 for a hard shift's work!", play.Last);
            Assert.Equal(160d, play.Cash(), 3);
            Assert.Equal("Day 1 - 8:00", play.Text("dayTimeText"));
            Assert.Equal(1, play.master.currentJob.experience);
        }
    }
}
