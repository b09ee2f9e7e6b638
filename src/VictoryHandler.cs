/*
 * Announces the winner after a score1 sort. It builds a text naming the first row and every row
 * tied with its score1, fires every particle system, and runs a coroutine that drives the alpha of
 * the text and its background through animCurve. Awake hides both by zeroing alpha. animpercent is
 * the shared animation progress, which Trigger_Winner resets before each run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class VictoryHandler : MonoBehaviour
{
    public static VictoryHandler instance;

    [Header("References")]
    public ParticleSystem[] particles;

    [Space(5f)]
    public AnimationCurve animCurve;

    public TextMeshProUGUI winnerText;

    public Image winBackground;

    public float animpercent;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }

        if (winnerText)
        {
            winnerText.color = new Color(winnerText.color.r, winnerText.color.g, winnerText.color.b, 0);
        }

        if (winBackground)
        {
            winBackground.color = new Color(winBackground.color.r, winBackground.color.g, winBackground.color.b, 0);
        }
    }

    public void Trigger_Winner()
    {
        // Stopping any running animation and resetting progress lets a new trigger restart the
        // fade from 0 instead of running two coroutines on the same colours.
        StopAllCoroutines();
        animpercent = 0f;

        if (PersonsManager.instance != null && PersonsManager.instance.newPersonParent != null)
        {
            PeepObj[] allPeeps = PersonsManager.instance.newPersonParent.GetComponentsInChildren<PeepObj>(); //Gets all Peeps from parent

            if (allPeeps != null && allPeeps.Length >= 1 && winnerText != null)
            {
                winnerText.text = "Winner:\n" + allPeeps[0].name.text;

                if (allPeeps.Length > 1)
                {
                    // Every later row whose score1 equals the top score is a tied winner, its score
                    // read as in sorting.
                    for (int i = 1; i < allPeeps.Length; i++)
                    {
                        // Example: score1 texts "10", "10" and "7" give the first two names joined
                        // by " & ". If every score is blank, all rows tie at 0 and all are named.
                        if (SortingManager.Score_Value(allPeeps[i].score1) == SortingManager.Score_Value(allPeeps[0].score1))
                        {
                            winnerText.text += " & " + allPeeps[i].name.text;
                        }
                    }
                }

                StartCoroutine(Text_Animation());
                Pop_Fireworks();
            }
        }
    }

    public void Pop_Fireworks()
    {
        foreach (ParticleSystem p in particles)
        {
            p.Emit(100);
        }
    }

    IEnumerator Text_Animation()
    {
        // animpercent gains 0.3 per second, so this first half, from 0 to 0.5, takes about 1.7
        // seconds. The clamp lands exactly on 0.5, so the loop ends.
        while (animpercent < .5f)
        {
            animpercent += .3f * Time.deltaTime;
            animpercent = Mathf.Clamp(animpercent, 0f, .5f);

            if(winBackground)
            {
                winBackground.color = new Color(winBackground.color.r, winBackground.color.g, winBackground.color.b, animCurve.Evaluate(animpercent));
            }

            if (winnerText)
            {
                winnerText.color = new Color(winnerText.color.r, winnerText.color.g, winnerText.color.b, animCurve.Evaluate(animpercent));
            }

            yield return new WaitForEndOfFrame();
        }

        // Holds the curve's midpoint for one second before the second half.
        yield return new WaitForSeconds(1f);

        while (animpercent < 1f)
        {
            animpercent += .3f * Time.deltaTime;
            // The lower clamp of 0.5 keeps the second half from starting below the midpoint. This
            // half also takes about 1.7 seconds to reach 1.
            animpercent = Mathf.Clamp(animpercent, .5f, 1f);

            if (winBackground)
            {
                winBackground.color = new Color(winBackground.color.r, winBackground.color.g, winBackground.color.b, animCurve.Evaluate(animpercent));
            }

            if (winnerText)
            {
                winnerText.color = new Color(winnerText.color.r, winnerText.color.g, winnerText.color.b, animCurve.Evaluate(animpercent));
            }

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }
}
