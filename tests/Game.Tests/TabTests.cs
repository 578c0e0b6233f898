/*
 * Tests for tab selection, whose buttons report their UnityEvents into a shared list, and for the
 * Shuffle list extension.
 */
using System.Collections.Generic;
using System.Linq;
using TabSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Xunit;

public class TabTests : Scene
{
    private readonly List<string> _events = new();

    /// <summary>
    /// Built inactive, so the recording events replace the tab's own before activation fires
    /// onStart.
    /// </summary>
    private TabButton Tab(string name, TabGroup group)
    {
        var gameObject = Inactive(name);
        TabButton tab = gameObject.AddComponent<TabButton>();
        Engine.Set(tab, "tabGroup", group);
        foreach (string unityEvent in new[] { "onStart", "onSelect", "onReset", "onInteractionDisabled" })
        {
            var recorded = new UnityEvent();
            recorded.AddListener(() => _events.Add($"{name}.{unityEvent}"));
            Engine.Set(tab, unityEvent, recorded);
        }
        gameObject.SetActive(true);
        return tab;
    }

    [Fact]
    public void AClickSelectsTheTabAndResetsTheOthersIncludingTheOneSelectedBefore()
    {
        TabGroup group = new GameObject("Tabs").AddComponent<TabGroup>();
        TabButton a = Tab("a", group), b = Tab("b", group);
        Assert.Equal(new[] { "a.onStart", "b.onStart" }, _events);
        group.ForceSetSelectedTab(a);
        // Selecting a first and clearing the list leaves only the events that the click causes.
        _events.Clear();

        b.OnPointerClick(new PointerEventData());

        // The tab that was selected before is reset before b is selected.
        Assert.Equal(new[] { "a.onReset", "b.onSelect" }, _events);
    }

    [Fact]
    public void ANotInteractableTabIgnoresClicks()
    {
        TabGroup group = new GameObject("Tabs").AddComponent<TabGroup>();
        TabButton a = Tab("a", group);
        _events.Clear();

        a.SetAsNotInteractable();
        a.OnPointerClick(new PointerEventData());

        // The click must add nothing after onInteractionDisabled.
        Assert.Equal(new[] { "a.onInteractionDisabled" }, _events);
    }

    [Fact]
    public void ShuffleKeepsTheItemsInARandomOrder()
    {
        List<int> items = Enumerable.Range(0, 20).ToList();
        var orders = new HashSet<string>();

        for (int i = 0; i < 5; i++)
        {
            items.Shuffle();
            // Sorting must give back 0 to 19, so Shuffle only reorders.
            Assert.Equal(Enumerable.Range(0, 20), items.OrderBy(x => x));
            orders.Add(string.Join(",", items));
        }

        // With 20 items a repeated order is very unlikely, so five shuffles should give five
        // distinct orders.
        Assert.Equal(5, orders.Count);
    }
}
