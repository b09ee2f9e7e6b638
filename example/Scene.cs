using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The scoreboard's scene, built in code as Unity would load it: every field is set under an
/// inactive root, then the root is activated and the scripts wake. Buttons and toggles call the
/// handlers that the scene wires to them.
/// </summary>
public class Scene
{
    public PersonsManager persons;

    public SortingManager sorting;

    public VictoryHandler victory;

    public readonly Dictionary<string, (Button button, Action onClick)> buttons = new Dictionary<string, (Button, Action)>();

    public readonly Dictionary<string, (Toggle toggle, Action onValueChanged)> toggles = new Dictionary<string, (Toggle, Action)>();

    public Scene()
    {
        Transform root = new GameObject().transform;
        root.gameObject.SetActive(false);

        persons = Child(root).AddComponent<PersonsManager>();
        sorting = Child(root).AddComponent<SortingManager>();
        victory = Child(root).AddComponent<VictoryHandler>();

        RectTransform list = new GameObject().AddComponent<RectTransform>();
        list.SetParent(root);
        persons.newPersonParent = list;
        persons.resizer = list;

        // The row template sits under an inactive holder so that it never wakes itself.
        GameObject holder = Child(root);
        holder.SetActive(false);
        GameObject row = Child(holder.transform);
        PeepObj peep = row.AddComponent<PeepObj>();
        peep.name = Child(row.transform).AddComponent<TMP_InputField>();
        peep.score1 = Child(row.transform).AddComponent<TMP_InputField>();
        peep.score2 = Child(row.transform).AddComponent<TMP_InputField>();
        peep.score3 = Child(row.transform).AddComponent<TMP_InputField>();
        peep.killButtonObject = Child(row.transform);
        peep.killButtonObject.AddComponent<Button>();
        persons.newPersonPrefab = row;

        foreach ((string name, Action onClick) in new (string, Action)[] { ("add", persons.Add_Person), ("sort", sorting.Sort), ("sort1", sorting.SortBy_First), ("sort2", sorting.SortBy_Second), ("sort3", sorting.SortBy_Third), ("quit", PersonsManager.Quit) })
        {
            buttons[name] = (Child(root).AddComponent<Button>(), onClick);
        }
        sorting.activeToggleButtons = new[] { buttons["sort1"].button };
        sorting.extraButtons = new[] { buttons["sort2"].button, buttons["sort3"].button };
        sorting.extraImages = sorting.extraButtons.Select(b => b.gameObject.AddComponent<Image>()).ToArray();
        sorting.extraTexts = sorting.extraButtons.Select(b => Child(b.gameObject.transform).AddComponent<TextMeshProUGUI>()).ToArray();

        persons.dangerToggler = Child(root).AddComponent<Toggle>();
        sorting.extraSortToggler = Child(root).AddComponent<Toggle>();
        toggles["danger"] = (persons.dangerToggler, sorting.Event_Toggled_DangerMode);
        toggles["extra"] = (sorting.extraSortToggler, sorting.Update_Extra_Sort_Elements);

        victory.winnerText = Child(root).AddComponent<TextMeshProUGUI>();
        victory.winBackground = Child(root).AddComponent<Image>();
        victory.particles = new[] { Child(root).AddComponent<ParticleSystem>(), Child(root).AddComponent<ParticleSystem>() };
        victory.animCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(.5f, 1), new Keyframe(1, 0));

        root.gameObject.SetActive(true);
    }

    /// <summary>
    /// The rows as shown, top first.
    /// </summary>
    public PeepObj[] rows
    {
        get { return persons.newPersonParent.GetComponentsInChildren<PeepObj>(); }
    }

    /// <summary>
    /// A click reaches a button only while it is active in the hierarchy and interactable.
    /// </summary>
    public bool Click(string button)
    {
        return Click(buttons[button].button, buttons[button].onClick);
    }

    /// <summary>
    /// Clicks the remove button of row (counting from 1).
    /// </summary>
    public bool Remove(int row)
    {
        PeepObj peep = rows[row - 1];
        return Click(peep.GetComponentsInChildren<Button>().FirstOrDefault(), peep.Kill_Peep);
    }

    /// <summary>
    /// Sets a toggle; its handler runs only when the value changes, as in Unity.
    /// </summary>
    public void Switch(string toggle, bool on)
    {
        if (toggles[toggle].toggle.isOn != on)
        {
            toggles[toggle].toggle.isOn = on;
            toggles[toggle].onValueChanged();
        }
    }

    private static bool Click(Button button, Action onClick)
    {
        if (button == null || !button.gameObject.activeInHierarchy || !button.interactable)
        {
            return false;
        }
        onClick();
        return true;
    }

    private static GameObject Child(Transform parent)
    {
        GameObject go = new GameObject();
        go.transform.SetParent(parent);
        return go;
    }
}
