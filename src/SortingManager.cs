/*
 * Reorders rows by one of three scores and drives the optional extra-sort controls and the
 * danger-mode refresh. Sorting never moves row objects: it reads every row's texts in descending
 * score order, then writes them back into the rows in hierarchy order, so the top child shows the
 * highest score. Only sorting by the first score then asks VictoryHandler to announce a winner,
 * which reads the first row's score1. Score_Value is the shared parse for both sorting and that
 * check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TMPro;

public class SortingManager : MonoBehaviour
{
    public static SortingManager instance;

    public Toggle extraSortToggler;

    [Space(3f)]
    public TextMeshProUGUI[] extraTexts;

    public Image[] extraImages;

    public Button[] extraButtons;

    public Button[] activeToggleButtons;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroying the component leaves the duplicate's game object in place. Unity defers
            // the destruction, so the rest of this Awake still runs.
            Destroy(this);
        }

        if (extraSortToggler != null)
        {
            // The extra sort controls start switched off.
            extraSortToggler.isOn = false;
        }

        // Called directly so the extra controls match the toggle at start, whatever its change
        // event is wired to.
        Update_Extra_Sort_Elements();
    }

    public void SortBy_First()
    {
        if (PersonsManager.instance && PersonsManager.instance.newPersonParent != null)
        {
            PeepObj[] allPeeps = PersonsManager.instance.newPersonParent.GetComponentsInChildren<PeepObj>(); //Gets all Peeps from parent

            // OrderByDescending is stable, so tied rows keep their current order.
            List<PeepObj> peeps = allPeeps.OrderByDescending(x => Score_Value(x.score1)).ToList(); //Sorts by value of score1

            // Snapshot the texts first. peeps and allPeeps hold the same row objects, so writing
            // straight into allPeeps would overwrite values that later sorted entries still need
            // to read.
            string[] names_Before = new string[peeps.Count];
            string[] score1_Before = new string[peeps.Count];
            string[] score2_Before = new string[peeps.Count];
            string[] score3_Before = new string[peeps.Count];

            for (int i = 0; i < peeps.Count; i++)
            {
                names_Before[i] = peeps[i].name.text;
                score1_Before[i] = peeps[i].score1.text;
                score2_Before[i] = peeps[i].score2.text;
                score3_Before[i] = peeps[i].score3.text;
            }

            // Writes the i-th sorted values into the i-th child in hierarchy order. Example:
            // children scoring 3, 9 and 5 end up showing 9, 5 and 3, with their names and other
            // scores moved along.
            for (int i = 0; i < peeps.Count; i++)
            {
                allPeeps[i].name.text = names_Before[i];
                allPeeps[i].score1.text = score1_Before[i];
                allPeeps[i].score2.text = score2_Before[i];
                allPeeps[i].score3.text = score3_Before[i];
            }
        }

        // The winner check reads score1 of the first row, which this sort has just put at the top.
        if (VictoryHandler.instance)
        {
            VictoryHandler.instance.Trigger_Winner();
        }
    }

    /// <summary>
    /// Uses the same snapshot-and-rewrite as SortBy_First, keyed on score2, and does not trigger
    /// the winner display.
    /// </summary>
    public void SortBy_Second()
    {
        if (PersonsManager.instance && PersonsManager.instance.newPersonParent != null)
        {
            PeepObj[] allPeeps = PersonsManager.instance.newPersonParent.GetComponentsInChildren<PeepObj>(); //Gets all Peeps from parent

            List<PeepObj> peeps = allPeeps.OrderByDescending(x => Score_Value(x.score2)).ToList(); //Sorts by value of score2

            string[] names_Before = new string[peeps.Count];
            string[] score1_Before = new string[peeps.Count];
            string[] score2_Before = new string[peeps.Count];
            string[] score3_Before = new string[peeps.Count];

            for (int i = 0; i < peeps.Count; i++)
            {
                names_Before[i] = peeps[i].name.text;
                score1_Before[i] = peeps[i].score1.text;
                score2_Before[i] = peeps[i].score2.text;
                score3_Before[i] = peeps[i].score3.text;
            }

            for (int i = 0; i < peeps.Count; i++)
            {
                allPeeps[i].name.text = names_Before[i];
                allPeeps[i].score1.text = score1_Before[i];
                allPeeps[i].score2.text = score2_Before[i];
                allPeeps[i].score3.text = score3_Before[i];
            }
        }
    }

    /// <summary>
    /// Same as SortBy_Second, but keyed on score3.
    /// </summary>
    public void SortBy_Third()
    {
        if (PersonsManager.instance && PersonsManager.instance.newPersonParent != null)
        {
            PeepObj[] allPeeps = PersonsManager.instance.newPersonParent.GetComponentsInChildren<PeepObj>(); //Gets all Peeps from parent

            List<PeepObj> peeps = allPeeps.OrderByDescending(x => Score_Value(x.score3)).ToList(); //Sorts by value of score3

            string[] names_Before = new string[peeps.Count];
            string[] score1_Before = new string[peeps.Count];
            string[] score2_Before = new string[peeps.Count];
            string[] score3_Before = new string[peeps.Count];

            for (int i = 0; i < peeps.Count; i++)
            {
                names_Before[i] = peeps[i].name.text;
                score1_Before[i] = peeps[i].score1.text;
                score2_Before[i] = peeps[i].score2.text;
                score3_Before[i] = peeps[i].score3.text;
            }

            for (int i = 0; i < peeps.Count; i++)
            {
                allPeeps[i].name.text = names_Before[i];
                allPeeps[i].score1.text = score1_Before[i];
                allPeeps[i].score2.text = score2_Before[i];
                allPeeps[i].score3.text = score3_Before[i];
            }
        }
    }

    /// <summary>
    /// The score a field holds for sorting and the winner check; empty or non-numeric counts as 0.
    /// </summary>
    public static int Score_Value(TMP_InputField field)
    {
        // Negative values parse and sort below blanks. Text too large for an int fails to parse,
        // so "99999999999" also counts as 0.
        return int.TryParse(field.text, out int score) ? score : 0;
    }

    public void Sort()
    {
        // Always sorts by the first score, so it also triggers the winner check.
        SortBy_First();
    }

    public void Event_Toggled_DangerMode()
    {
        if (PersonsManager.instance && PersonsManager.instance.newPersonParent != null)
        {
            // Each row reads the danger toggle itself. GetComponentsInChildren skips inactive rows
            // by default.
            foreach(PeepObj p in PersonsManager.instance.newPersonParent.GetComponentsInChildren<PeepObj>())
            {
                p.Update_KillButtonStatus();
            }
        }
    }

    public void Update_Extra_Sort_Elements()
    {
        // Without the toggle, nothing is changed.
        if (extraSortToggler != null)
        {
            if (extraTexts != null)
            {
                foreach (TextMeshProUGUI t in extraTexts)
                {
                    // Only alpha changes: rgb is kept, and alpha is 1 while the toggle is on and 0
                    // while it is off.
                    t.color = extraSortToggler.isOn ? new Color(t.color.r, t.color.g, t.color.b, 1) : new Color(t.color.r, t.color.g, t.color.b, 0);
                }
            }
            if (extraImages != null)
            {
                foreach (Image i in extraImages)
                {
                    i.color = extraSortToggler.isOn ? new Color(i.color.r, i.color.g, i.color.b, 1) : new Color(i.color.r, i.color.g, i.color.b, 0);
                }
            }

            if (extraButtons != null)
            {
                foreach (Button b in extraButtons)
                {
                    // extraButtons stay active but refuse clicks while the toggle is off, whereas
                    // activeToggleButtons are switched off entirely.
                    b.interactable = extraSortToggler.isOn;
                }
            }

            if (activeToggleButtons != null)
            {
                foreach (Button a in activeToggleButtons)
                {
                    a.gameObject.SetActive(extraSortToggler.isOn);
                }
            }
        }
    }
}
