/*
 * Rebuilds the job and crime boards. SetUpJobs destroys the apply buttons from the last build,
 * then FillJobBoard fills eight text boxes, each with the jobs of one class code, and adds a
 * tracked apply button per job.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public partial class Master : MonoBehaviour, IStoreListener
{
    public void SetUpJobs()
    {
        // Old buttons are destroyed first so that repeated calls do not stack duplicates.
        for (int a = 0; a < GenJobsInstApplyButtons.Count; a++)
        { Destroy(GenJobsInstApplyButtons[a]); }
        GenJobsInstApplyButtons.Clear();

        //Jobs
        FillJobBoard(entryJobTextBox, "A");
        FillJobBoard(midJobTextBox, "B");
        FillJobBoard(highJobTextBox, "C");
        FillJobBoard(topJobTextBox, "D");
        //Crimes
        FillJobBoard(entryCrimeTextBox, "A_C");
        FillJobBoard(midCrimeTextBox, "B_C");
        FillJobBoard(highCrimeTextBox, "C_C");
        FillJobBoard(topCrimeTextBox, "D_C");

        jobsSet = true;
    }

    void FillJobBoard(Text textBox, string jobClass)
    {
        textBox.text = string.Empty;
        List<Job> classJobs = FindJobsByClass(jobClass);
        // One row per job plus one spare, so 3 jobs with a constant of 50 gives a height of 200.
        float boardHeight = buttonDistanceConstant * (classJobs.Count + 1);
        textBox.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, boardHeight);

        for (int i = 0; i < classJobs.Count; i++)
        {
            // Salary 10 at a multiplier of 0.5 shows 15.00.
            float pay = classJobs[i].salary + classJobs[i].salary * (float)currentLifeMultiplier;
            textBox.text += classJobs[i].name + " - Pays " + pay.ToString("c2") + "/hr. " + classJobs[i].hours.ToString() + " hour shifts. " + textSpaces;

            GameObject applyButton = Instantiate<GameObject>(applyButtonPrefab, textBox.transform.parent);
            RectTransform buttonRect = applyButton.GetComponent<RectTransform>();
            buttonRect.localScale = Vector3.one;
            // Y starts at half the board height minus buttonStartDistance and drops by buttonDev
            // per job.
            buttonRect.anchoredPosition = new Vector2(-128f, boardHeight / 2f - buttonStartDistance - buttonDev * i);

            // This is the position in the full jobs list, held in a local so that each listener
            // keeps its own value.
            int jobIndex = jobs.IndexOf(classJobs[i]);
            applyButton.GetComponent<Button>().onClick.AddListener(() => SetJob(jobIndex, false));
            GenJobsInstApplyButtons.Add(applyButton);
        }
    }
}
