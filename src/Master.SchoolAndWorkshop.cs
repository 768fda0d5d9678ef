/*
 * Builds the school and workshop screens by rebuilding each list from scratch on every call. The
 * buttons from the previous call are destroyed first; then, for each degree level or trade type, a
 * text box is filled with one line per entry and a button is spawned beside each line. School
 * buttons open a shared confirmation box whose confirm button calls SetMajor, while workshop
 * buttons call Craft directly. Each button captures an index into majors or tradeRecipes rather
 * than the object itself, so those lists must keep their order while the buttons exist. Average
 * pay per major comes from the degree jobs, scaled by currentLifeMultiplier.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public partial class Master : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Can be called repeatedly to refresh the screen. The buttons created last time are destroyed
    /// before new ones are made, so buttons never pile up across calls.
    /// </summary>
    public void SetUpSchool()
    {
        for (int i = 0; i < SchoolInstButtons.Count; i++)
        {
            // Unity's Destroy takes effect at the end of the frame. The references are dropped
            // from the list straight after, so later code never reaches these old buttons.
            Destroy(SchoolInstButtons[i]);
        }

        SchoolInstButtons.Clear();

        // CLEAR MAJOR TEXT
        certTextBox.text = string.Empty;

        List<Major> certMajors = FindMajorByLevel(Major.Level.Certificate);

        // The container height is buttonDistanceConstant times (count + 1), with width 0. For
        // example, with a constant of 40 and 3 majors it is 160. An empty level still gets one
        // constant of height.
        certTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * certMajors.Count) + buttonDistanceConstant);

        for (int i = 0; i < certMajors.Count; i++)
        {
            // Each line holds the display name, the average pay formatted as currency with two
            // decimals (culture dependent), and the prerequisite. The prerequisite shows "None"
            // only when preReqDegree equals string.Empty; a null value passes the check and
            // concatenates as nothing. textSpaces is appended after every entry.
            certTextBox.text += (certMajors[i].displayName + " - Av. Pay: " + (GetAveragePayForDegree(certMajors[i]).ToString("c2")) + ", Req: " + (certMajors[i].preReqDegree != string.Empty ? certMajors[i].preReqDegree : "None") + textSpaces);

            GameObject instButton = Instantiate(enrollButtonPrefab, certTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            // The y position starts at half the container height, subtracts buttonStartDistance,
            // then steps down buttonDev per row; x is fixed at -128. For example, height 160,
            // start distance 20 and step 40 put the rows at 60, 20 and -20.
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * certMajors.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            // A fresh local is made on each pass so every lambda captures its own index. Capturing
            // the shared loop variable i would give all buttons its final value.
            int snag = majors.IndexOf(certMajors[i]);

            // The fee string is built when the button is clicked, so it uses currentLifeMultiplier
            // at click time. A positive multiplier m gives initialFee*(1+m)/10: a fee of 1000 with
            // m = 4 shows 500, and with m = 9 it shows 1000. When m is 0 or below, the full 1000
            // is shown.
            instButton.GetComponent<Button>().onClick.AddListener(() => OpenEnrollConfirmationBox
                (snag, "Enroll in " + majors[snag].displayName + " for " + ((majors[snag].initialFee * (currentLifeMultiplier > 0 ? (1f + currentLifeMultiplier) / 10f : 1f))).ToString("c2") + "?"));

            SchoolInstButtons.Add(instButton);
        }

        // CLEAR MAJOR TEXT
        assoTextBox.text = string.Empty;

        // The Associate section repeats the certificate steps with its own text box and list. Only
        // the level passed to FindMajorByLevel and the target box differ.
        List<Major> assocMajors = FindMajorByLevel(Major.Level.Associate);

        assoTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * assocMajors.Count) + buttonDistanceConstant);

        for (int i = 0; i < assocMajors.Count; i++)
        {
            assoTextBox.text += (assocMajors[i].displayName + " - Av. Pay: " + (GetAveragePayForDegree(assocMajors[i]).ToString("c2")) + ", Req: " + (assocMajors[i].preReqDegree != string.Empty ? assocMajors[i].preReqDegree : "None") + textSpaces);

            GameObject instButton = Instantiate(enrollButtonPrefab, assoTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * assocMajors.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = majors.IndexOf(assocMajors[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => OpenEnrollConfirmationBox
                (snag, "Enroll in " + majors[snag].displayName + " for " + ((majors[snag].initialFee * (currentLifeMultiplier > 0 ? (1f + currentLifeMultiplier) / 10f : 1f))).ToString("c2") + "?"));

            SchoolInstButtons.Add(instButton);
        }

        // CLEAR MAJOR TEXT
        bachTextBox.text = string.Empty;

        // The Bachelor section follows the same steps, writing into bachTextBox. Its buttons go
        // under that box's parent, so the height set just below governs their spacing.
        List<Major> bachMajors = FindMajorByLevel(Major.Level.Bachelor);

        bachTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * bachMajors.Count) + buttonDistanceConstant);

        for (int i = 0; i < bachMajors.Count; i++)
        {
            bachTextBox.text += (bachMajors[i].displayName + " - Av. Pay: " + (GetAveragePayForDegree(bachMajors[i]).ToString("c2")) + ", Req: " + (bachMajors[i].preReqDegree != string.Empty ? bachMajors[i].preReqDegree : "None") + textSpaces);

            GameObject instButton = Instantiate(enrollButtonPrefab, bachTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * bachMajors.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = majors.IndexOf(bachMajors[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => OpenEnrollConfirmationBox
                (snag, "Enroll in " + majors[snag].displayName + " for " + ((majors[snag].initialFee * (currentLifeMultiplier > 0 ? (1f + currentLifeMultiplier) / 10f : 1f))).ToString("c2") + "?"));

            SchoolInstButtons.Add(instButton);
        }

        // CLEAR MAJOR TEXT
        mastTextBox.text = string.Empty;

        // The Master section follows the same steps. All levels add their buttons to the single
        // SchoolInstButtons list, so the next call clears every level together.
        List<Major> mastMajors = FindMajorByLevel(Major.Level.Master);

        mastTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * mastMajors.Count) + buttonDistanceConstant);

        for (int i = 0; i < mastMajors.Count; i++)
        {
            mastTextBox.text += (mastMajors[i].displayName + " - Av. Pay: " + (GetAveragePayForDegree(mastMajors[i]).ToString("c2")) + ", Req: " + (mastMajors[i].preReqDegree != string.Empty ? mastMajors[i].preReqDegree : "None") + textSpaces);

            GameObject instButton = Instantiate(enrollButtonPrefab, mastTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * mastMajors.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = majors.IndexOf(mastMajors[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => OpenEnrollConfirmationBox
                (snag, "Enroll in " + majors[snag].displayName + " for " + ((majors[snag].initialFee * (currentLifeMultiplier > 0 ? (1f + currentLifeMultiplier) / 10f : 1f))).ToString("c2") + "?"));

            SchoolInstButtons.Add(instButton);
        }

        // CLEAR MAJOR TEXT
        doctTextBox.text = string.Empty;

        // The Doctor section is last and follows the same steps. The fee shown and charged depends
        // on the same multiplier as every other level.
        List<Major> doctMajors = FindMajorByLevel(Major.Level.Doctor);

        doctTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * doctMajors.Count) + buttonDistanceConstant);

        for (int i = 0; i < doctMajors.Count; i++)
        {
            doctTextBox.text += (doctMajors[i].displayName + " - Av. Pay: " + (GetAveragePayForDegree(doctMajors[i]).ToString("c2")) + ", Req: " + (doctMajors[i].preReqDegree != string.Empty ? doctMajors[i].preReqDegree : "None") + textSpaces);

            GameObject instButton = Instantiate(enrollButtonPrefab, doctTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * doctMajors.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = majors.IndexOf(doctMajors[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => OpenEnrollConfirmationBox
                (snag, "Enroll in " + majors[snag].displayName + " for " + ((majors[snag].initialFee * (currentLifeMultiplier > 0 ? (1f + currentLifeMultiplier) / 10f : 1f))).ToString("c2") + "?"));

            SchoolInstButtons.Add(instButton);
        }
    }

    /// <summary>
    /// Reuses one confirmation box for every major. The description built by the clicked button is
    /// shown only for unpaid majors; an already paid major gets a switch-back prompt instead.
    /// </summary>
    void OpenEnrollConfirmationBox(int snag, string description)
    {
        enrollConfirmBox.SetActive(true);

        if (!majors[snag].paidFor)
        {
            enrollConfirmText.text = description;
        }
        else
        {
            enrollConfirmText.text = "Switch major back to " + majors[snag].displayName + "?";
        }

        // The confirm button is shared between majors. Without clearing it, listeners from majors
        // opened earlier would also fire, calling SetMajor for each of them.
        enrollConfirmButton.GetComponent<Button>().onClick.RemoveAllListeners();
        // Listeners run in the order they were added, so SetMajor runs before the box is hidden by
        // the next listener.
        enrollConfirmButton.GetComponent<Button>().onClick.AddListener(() => SetMajor(snag, false));
        enrollConfirmButton.GetComponent<Button>().onClick.AddListener(() => enrollConfirmBox.SetActive(false));
    }

    /// <summary>
    /// Averages the salaries of every degree job whose requiredDegree matches this major's name.
    /// Each salary is scaled by (1 + currentLifeMultiplier). For example, salaries 30000 and 50000
    /// with a multiplier of 0.5 give 45000 + 75000 = 120000, divided by 2 = 60000.
    /// </summary>
    double GetAveragePayForDegree(Major major)
    {
        double avPay = 0;

        List<Job> allJobs = FindDegreeJobs();
        List<Job> jobsForMajor = new List<Job>();

        for (int i = 0; i < allJobs.Count; i++)
        {
            if (allJobs[i].requiredDegree == major.name)
            {
                jobsForMajor.Add(allJobs[i]);
            }
        }

        for (int i = 0; i < jobsForMajor.Count; i++)
        {
            avPay += jobsForMajor[i].salary + jobsForMajor[i].salary * (float)currentLifeMultiplier;
        }

        // With no matching jobs the sum stays 0, and dividing by a count of 0 would give NaN. A
        // sum of exactly zero from nonzero jobs also returns 0 here.
        if (avPay != 0)
        {
            return avPay / jobsForMajor.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Rebuilds the workshop the same way as the school, one section per trade type. Each section
    /// passes the matching trades entry's value as the level filter. The entries are matched by
    /// position: 0 Carpentry, 1 Metalworking, 2 Cooking, 3 Textiles, 4 Jewelry, 5 Art. So trades
    /// needs at least six entries in that order.
    /// </summary>
    public void SetUpWorkshop()
    {
        for (int i = 0; i < TradeInstButtons.Count; i++)
        {
            Destroy(TradeInstButtons[i]);
        }

        TradeInstButtons.Clear();

        // CLEAR RECIPE TEXT
        carpentryTextBox.text = string.Empty;

        // Which recipes a given trades[0].value admits is decided inside
        // FindRecipesByTypeAndLevel. This section only lays out what that method returns.
        List<TradeRecipe> carpentryTradeRecipes = FindRecipesByTypeAndLevel(TradeRecipe.Type.Carpentry, trades[0].value);

        carpentryTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * carpentryTradeRecipes.Count) + buttonDistanceConstant);

        for (int i = 0; i < carpentryTradeRecipes.Count; i++)
        {
            // Each line is the recipe name followed by the string ProduceRequirementString builds
            // for it, then textSpaces.
            carpentryTextBox.text += (carpentryTradeRecipes[i].name + " - " + ProduceRequirementString(carpentryTradeRecipes[i]) + textSpaces);

            GameObject instButton = Instantiate(craftButtonPrefab, carpentryTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * carpentryTradeRecipes.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            // This is the index into tradeRecipes that Craft receives. It is captured per
            // iteration for the same closure reason as in the school list.
            int snag = tradeRecipes.IndexOf(carpentryTradeRecipes[i]);

            // Crafting starts on click with no confirmation step, unlike enrolling.
            instButton.GetComponent<Button>().onClick.AddListener(() => Craft(snag));

            TradeInstButtons.Add(instButton);
        }

        // CLEAR RECIPE TEXT
        metalWorkingTextBox.text = string.Empty;

        // The Metalworking section uses trades[1]; the layout and button steps match carpentry.
        List<TradeRecipe> metalTradeRecipes = FindRecipesByTypeAndLevel(TradeRecipe.Type.Metalworking, trades[1].value);

        metalWorkingTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * metalTradeRecipes.Count) + buttonDistanceConstant);

        for (int i = 0; i < metalTradeRecipes.Count; i++)
        {
            metalWorkingTextBox.text += (metalTradeRecipes[i].name + " - " + ProduceRequirementString(metalTradeRecipes[i]) + textSpaces);

            GameObject instButton = Instantiate(craftButtonPrefab, metalWorkingTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * metalTradeRecipes.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = tradeRecipes.IndexOf(metalTradeRecipes[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => Craft(snag));

            TradeInstButtons.Add(instButton);
        }

        // CLEAR RECIPE TEXT
        cookingTextBox.text = string.Empty;

        // The Cooking section uses trades[2]; the same layout and button steps apply.
        List<TradeRecipe> cookingTradeRecipes = FindRecipesByTypeAndLevel(TradeRecipe.Type.Cooking, trades[2].value);

        cookingTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * cookingTradeRecipes.Count) + buttonDistanceConstant);

        for (int i = 0; i < cookingTradeRecipes.Count; i++)
        {
            cookingTextBox.text += (cookingTradeRecipes[i].name + " - " + ProduceRequirementString(cookingTradeRecipes[i]) + textSpaces);

            GameObject instButton = Instantiate(craftButtonPrefab, cookingTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * cookingTradeRecipes.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = tradeRecipes.IndexOf(cookingTradeRecipes[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => Craft(snag));

            TradeInstButtons.Add(instButton);
        }

        // CLEAR RECIPE TEXT
        textilesTextBox.text = string.Empty;

        // The Textiles section uses trades[3]; the same layout and button steps apply.
        List<TradeRecipe> textileTradeRecipes = FindRecipesByTypeAndLevel(TradeRecipe.Type.Textiles, trades[3].value);

        textilesTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * textileTradeRecipes.Count) + buttonDistanceConstant);

        for (int i = 0; i < textileTradeRecipes.Count; i++)
        {
            textilesTextBox.text += (textileTradeRecipes[i].name + " - " + ProduceRequirementString(textileTradeRecipes[i]) + textSpaces);

            GameObject instButton = Instantiate(craftButtonPrefab, textilesTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * textileTradeRecipes.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = tradeRecipes.IndexOf(textileTradeRecipes[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => Craft(snag));

            TradeInstButtons.Add(instButton);
        }

        // CLEAR RECIPE TEXT
        jewelryTextBox.text = string.Empty;

        // The Jewelry section uses trades[4]; the same layout and button steps apply.
        List<TradeRecipe> jewelryTradeRecipes = FindRecipesByTypeAndLevel(TradeRecipe.Type.Jewelry, trades[4].value);

        jewelryTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * jewelryTradeRecipes.Count) + buttonDistanceConstant);

        for (int i = 0; i < jewelryTradeRecipes.Count; i++)
        {
            jewelryTextBox.text += (jewelryTradeRecipes[i].name + " - " + ProduceRequirementString(jewelryTradeRecipes[i]) + textSpaces);

            GameObject instButton = Instantiate(craftButtonPrefab, jewelryTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * jewelryTradeRecipes.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = tradeRecipes.IndexOf(jewelryTradeRecipes[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => Craft(snag));

            TradeInstButtons.Add(instButton);
        }

        // CLEAR RECIPE TEXT
        artTextBox.text = string.Empty;

        // The Art section uses trades[5] and is the last one. Its buttons join TradeInstButtons
        // like the rest, so the next call to SetUpWorkshop destroys them too.
        List<TradeRecipe> artTradeRecipes = FindRecipesByTypeAndLevel(TradeRecipe.Type.Art, trades[5].value);

        artTextBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (buttonDistanceConstant * artTradeRecipes.Count) + buttonDistanceConstant);

        for (int i = 0; i < artTradeRecipes.Count; i++)
        {
            artTextBox.text += (artTradeRecipes[i].name + " - " + ProduceRequirementString(artTradeRecipes[i]) + textSpaces);

            GameObject instButton = Instantiate(craftButtonPrefab, artTextBox.transform.parent);
            instButton.GetComponent<RectTransform>().localScale = Vector3.one;
            instButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-128, ((buttonDistanceConstant * artTradeRecipes.Count + buttonDistanceConstant) / 2f) - buttonStartDistance - (buttonDev * i), 0);

            int snag = tradeRecipes.IndexOf(artTradeRecipes[i]);

            instButton.GetComponent<Button>().onClick.AddListener(() => Craft(snag));

            TradeInstButtons.Add(instButton);
        }
    }
}
