/*
 * Checks school and the life summary: the major boards, enrolling, classes and graduation, the
 * checks made on enrolling, and paying to clear a criminal record. Tests reach states such as a
 * degree, a record or a multiplier by writing Master's fields through Play.Set or directly, then
 * read labels and messages back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SchoolTests
{
    [Fact]
    public void EnrollingAndThreeClassesGiveTheCertificateAndItsJobs()
    {
        using (Play play = new Play())
        {
            // The 600 covers the $500 fee and three $20 classes, leaving 40.
            play.master.cash = 600;
            play.master.jobs[0].experience = 10;
            play.Do("PressSchoolButton");
            // In the board text, each major's entry is followed by six line breaks.
            Assert.Equal("IT Certificate - Av. Pay: $25.00, Req: None\n\n\n\n\n\n", play.Text("certTextBox"));
            Assert.StartsWith("IT Associate - Av. Pay: $35.00, Req: ITCert", play.Text("assoTextBox"));
            Assert.StartsWith("CS Doctorate", play.Text("doctTextBox"));
            play.Do("click certTextBox 0");
            Assert.True(play.master.enrollConfirmBox.activeSelf);
            Assert.Equal("Enroll in IT Certificate for $500.00?", play.Text("enrollConfirmText"));
            play.Do("click enrollConfirmButton");
            Assert.False(play.master.enrollConfirmBox.activeSelf);
            Assert.Equal(100d, play.master.cash, 3);
            Assert.Equal("Current Major: \nIT Certificate\n\nCurrent Progress: \n0/3", play.Text("majorText"));
            // Each class is started and given six seconds. The first two report attendance and the
            // third graduates, and the three classes together run the clock to 9:00 on day 1.
            for (int i = 0; i < 3; i++)
            {
                play.Do("StartClass", "wait 6");
                Assert.Equal(i < 2 ? "You attended class!" : "You graduated ITCert school.", play.Last);
            }
            Assert.Equal(40d, play.master.cash, 3);
            Assert.Equal("Day 1 - 9:00", play.Text("dayTimeText"));
            Assert.Equal(new List<string> { "ITCert" }, play.master.degrees);
            // The certificate fills the degree job board, and its first job is IT Technician.
            play.Do("PressJobSearchBut", "click degreeJobTextBox 0");
            Assert.Equal("IT Technician", play.master.currentJob.name);
        }
    }

    [Fact]
    public void EnrollingChecksDegreeSkillsFeeAndRecordAndScalesTheFee()
    {
        using (Play play = new Play())
        {
            // Major 2 is requested with no degree and no cash, and the refusal lists its needs:
            // ITAssoc, Intelligence 10 and an $8,000 fee.
            play.Do("SetMajor 2 false");
            Assert.Equal("Req. Degrees: ITAssoc\nReq. Skills: Intelligence - 10.\nInitial fee: $8,000.00", play.Last);
            play.Do("SetMajor 0 false");
            Assert.Equal("You need $500.00 to do that.", play.Last);
            // With the life multiplier at 4, the certificate fee drops from $500 to $250, which
            // uses exactly the 250 in hand.
            play.Set("currentLifeMultiplier", 4d);
            play.master.cash = 250;
            play.Do("PressSchoolButton", "click certTextBox 0");
            Assert.Equal("Enroll in IT Certificate for $250.00?", play.Text("enrollConfirmText"));
            play.Do("click enrollConfirmButton");
            Assert.Equal(0d, play.master.cash, 3);
            Assert.Equal("ITCert", play.master.currentMajor.name);
            play.Do("StartClass", "wait 6");
            Assert.Equal("You need $20 to do that.", play.Last);
            play.Do("SaveGame true");
            // A record added after the save makes enrolling in major 1 fail, and the next class
            // drops the current major.
            play.Get<List<string>>("criminalRecord").Add("Pickpocket");
            play.Do("SetMajor 1 false");
            Assert.Equal("You've been rejected due to your criminal status.", play.Last);
            play.Do("StartClass");
            Assert.Equal("You've been kicked out of school due to your criminal status.", play.Last);

            // The dropped major stays dropped after a restart, and going back to it once the
            // record is clear costs nothing, as it was paid for.
            play.Do("SaveGame true");
            play.Restart();
            Assert.Equal("Current Major: \n\n\nCurrent Progress: \n0/0", play.Text("majorText"));
            // Once the record is cleared, major 0 is taken again while cash stays at 0.
            play.Get<List<string>>("criminalRecord").Clear();
            play.Do("SetMajor 0 false");
            Assert.Equal("ITCert", play.master.currentMajor.name);
            Assert.Equal(0d, play.master.cash, 3);
        }
    }

    [Fact]
    public void SummaryShowsTheLifeAndTheRecordCanBeCleared()
    {
        using (Play play = new Play())
        {
            play.master.degrees.Add("ITCert");
            play.Get<List<string>>("criminalRecord").Add("Pickpocket");
            // Lifetime cash of 250,000 and a multiplier of 1.5 must give the 0.53x reset offer
            // checked below.
            play.Set("lifeTimeCash", 250000d);
            play.Set("currentLifeMultiplier", 1.5);
            play.master.skills[0].value = 12;
            play.master.trades[2].value = 3;
            play.Do("getcancer", "PressSummaryButton");
            Assert.Equal("Intelligence: 12", play.Text("skillTexts[0]"));
            Assert.Equal("Cooking: 3", play.Text("tradeTexts[2]"));
            Assert.Equal("Degrees: IT Certificate", play.Text("degreesText"));
            Assert.Equal("Criminal Record: Pickpocket", play.Text("CRText"));
            Assert.Equal("Diseases: Cancer", play.Text("diseaseText"));
            Assert.Equal("Lifetime Cash: $250,000.00", play.Text("LTCText"));
            Assert.Equal("Current Multiplier: 1.50x", play.Text("CLMText"));
            Assert.Equal("Times Dead: 0", play.Text("TDText"));
            Assert.Equal("Reset for: 0.53x more!", play.Text("resetForMult"));

            play.Do("OpenFinePayBox");
            // Clearing the record is quoted at $15,000. It is refused with 0 in hand; with 20,000
            // it goes through, leaving 5,000 and a record of None.
            Assert.Equal("It will cost you:\n$15,000.00\nto clear your record.\n\nProceed?", play.Text("criminalRecordResetText"));
            play.Do("ClearRecord");
            Assert.Equal("You don't have enough money to do that.", play.Last);
            play.master.cash = 20000;
            play.Do("ClearRecord");
            Assert.Equal("Criminal Record: None", play.Text("CRText"));
            Assert.Equal(5000d, play.master.cash, 3);
        }
    }
}
