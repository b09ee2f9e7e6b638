// The start: plays Unity's part for the scoreboard. Builds the scene, then turns commands read from
// standard input into clicks, typing and frames, and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using TMPro;

// The invariant culture makes "wait 0.5" parse with a dot and makes the printed alphas and heights
// use a dot on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene();
bool running = true;
// The handler flips running when Application.quitting is raised. The check after the switch then
// ends the loop before any frame runs or anything is printed.
Application.quitting += () => running = false;
string line;
while (running && (line = Console.ReadLine()) != null)
{
    // The limit of 4 keeps spaces in typed text: "type 1 name Ann Lee" gives words[3] = "Ann Lee".
    // Repeated spaces between the first words are dropped.
    string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
    // Every command, even an unknown one, advances one frame of 1/60 s and then prints. Only wait
    // changes the count.
    int frames = 1;
    try
    {
        switch (words.FirstOrDefault())
        {
            case "add":
            case "sort":
            case "sort1":
            case "sort2":
            case "sort3":
            case "quit":
                Say(scene.Click(words[0]), words[0]);
                break;
            case "remove":
                Say(scene.Remove(int.Parse(words[1])), "remove");
                break;
            case "type":
                // Rows count from 1, so "type 0 ..." or a row past the end throws, and the catch
                // below reports it.
                PeepObj peep = scene.rows[int.Parse(words[1]) - 1];
                TMP_InputField field = words[2] switch { "name" => peep.name, "score1" => peep.score1, "score2" => peep.score2, "score3" => peep.score3, _ => throw new ArgumentException("FIELD is name, score1, score2 or score3") };
                // "type 1 score1" with no text clears the field.
                field.text = words.Length > 3 ? words[3] : "";
                break;
            case "danger":
            case "extra":
                // Any word other than "on" switches the toggle off. A missing word throws, and the
                // catch reports it.
                scene.Switch(words[0], words[1] == "on");
                break;
            case "wait":
                // Seconds become frames at 60 per second: "wait 0.5" runs 30 frames, and "wait 0"
                // runs none and only prints.
                frames = (int)Math.Round(float.Parse(words[1]) * 60);
                break;
            default:
                Console.WriteLine("commands: add | type ROW name|score1|score2|score3 [TEXT] | remove ROW | danger on|off | extra on|off | sort | sort1 | sort2 | sort3 | wait SECONDS | quit");
                break;
        }
    }
    catch (Exception e)
    {
        // As Unity's console logs an exception from a handler; the program goes on.
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
    if (!running)
    {
        break;
    }
    for (int i = 0; i < frames; i++)
    {
        Time.RunFrame(1 / 60f);
    }
    Print();
}

void Say(bool clicked, string button)
{
    if (!clicked)
    {
        Console.WriteLine("The " + button + " button isn't there.");
    }
}

void Print()
{
    Console.WriteLine("list height " + scene.persons.resizer.sizeDelta.y);
    int n = 0;
    foreach (PeepObj p in scene.rows)
    {
        // Rows are numbered from 1 in display order, the same numbers that type and remove take.
        Console.WriteLine($"  {++n}. {p.name.text} | {p.score1.text} | {p.score2.text} | {p.score3.text}" + (p.killButtonObject.activeInHierarchy ? " [remove]" : ""));
    }
    VictoryHandler v = scene.victory;
    Console.WriteLine($"banner \"{v.winnerText.text.Replace("\n", "\\n")}\" alpha {v.winnerText.color.a:0.00}, background alpha {v.winBackground.color.a:0.00}");
    Console.WriteLine("fireworks " + string.Join(", ", v.particles.Select(p => p.particleCount)));
    SortingManager s = scene.sorting;
    // Only the first entry of each sorting array is shown as a sample of its group.
    Console.WriteLine($"extra sort: labels alpha {s.extraTexts[0].color.a}, score 2 and 3 buttons interactable {s.extraButtons[0].interactable}, score 1 button shown {s.activeToggleButtons[0].gameObject.activeInHierarchy}");
    Console.WriteLine();
}
