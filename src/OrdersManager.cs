/*
 * Builds random drink orders from a configured ingredient list and keeps the active ones.
 * Initialize splits the list by type and must run before GenerateOrder. GenerateOrder draws one or
 * two main fillers, one to all bubbles, one to all syrups and one decor, with no config repeated
 * inside a type. Active orders are only added and removed by callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrdersManager : MonoBehaviour
{
    public IReadOnlyList<Order> ActiveOrders => _activeOrders;

    [SerializeField] private List<IngredientsConfig> _ingredientsList = new();
    [SerializeField] private float _twoMainFillerChance = 0.15f;

    private List<IngredientsConfig> _mainFillerIngredients = new();
    private List<IngredientsConfig> _bubblesIngredients = new();
    private List<IngredientsConfig> _syrupsIngredients = new();
    private List<IngredientsConfig> _decorsIngredients = new();

    private List<Order> _activeOrders = new();

    /// <summary>
    /// Each call appends again, so a second call lists every config twice.
    /// </summary>
    public void Initialize()
    {
        _mainFillerIngredients
            .AddRange(_ingredientsList.FindAll(x => x.Type == IngredientType.MainFiller));

        _bubblesIngredients
            .AddRange(_ingredientsList.FindAll(x => x.Type == IngredientType.Bubble));

        _syrupsIngredients
            .AddRange(_ingredientsList.FindAll(x => x.Type == IngredientType.Syrups));

        _decorsIngredients
            .AddRange(_ingredientsList.FindAll(x => x.Type == IngredientType.Decor));
    }

    public Order GenerateOrder()
    {
        Order order = new Order();

        // With the default chance of 0.15, about one order in seven has two main fillers, when
        // there are two to pick.
        int mainFillerCount = (_mainFillerIngredients.Count > 1 && UnityEngine.Random.value < _twoMainFillerChance) ? 2 : 1;
        AddRandomIngredientsToOrder(order, _mainFillerIngredients, mainFillerCount);
        AddRandomIngredientsToOrder(order, _bubblesIngredients, GetRandomCount(_bubblesIngredients));
        AddRandomIngredientsToOrder(order, _syrupsIngredients, GetRandomCount(_syrupsIngredients));
        // Every order asks for one decor; with no decors the pick is null and skipped.
        AddRandomIngredientsToOrder(order, _decorsIngredients, 1);
        return order;
    }

    /// <summary>
    /// Orders are stored by reference; Remove drops the first matching reference and ignores
    /// unknown ones.
    /// </summary>
    public void AddActiveOrder(Order order) => _activeOrders.Add(order);

    public void RemoveActiveOrder(Order order) => _activeOrders.Remove(order);

    private void AddRandomIngredientsToOrder(Order order, List<IngredientsConfig> ingredientsSO, int ingredientsCount)
    {
        for (int i = 0; i < ingredientsCount; i++)
        {
            IngredientsConfig ingredientSO = PickRandomIngredient(ingredientsSO);

            if (ingredientSO == null)
                continue;

            // The first entry of a type is added without a repeat check.
            List<IngredientData> ingredients = order.GetIngredientsByType(ingredientSO.Type);
            if (ingredients == null || ingredients.Count == 0)
            {
                IngredientData ingredient = new() { Config = ingredientSO };
                order.AddIngredient(ingredient);
                continue;
            }

            // Re-rolls until the pick is new for this type; with bubbles A and B and A already
            // chosen, only B ends the loop.
            while (ingredients.Find(x => x.Config == ingredientSO) != null)
            {
                ingredientSO = PickRandomIngredient(ingredientsSO);
            }

            IngredientData ingredientData = new() { Config = ingredientSO };
            order.AddIngredient(ingredientData);
        }
    }

    private IngredientsConfig PickRandomIngredient(List<IngredientsConfig> list)
    {
        // An empty type yields null, which the caller skips.
        if (list.Count == 0)
            return null;

        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    private int GetRandomCount(List<IngredientsConfig> list)
    {
        if (list.Count == 0)
            return 0;

        // The Range max is exclusive, so three syrups give a count from 1 to 3.
        return UnityEngine.Random.Range(1, list.Count + 1);
    }
}
