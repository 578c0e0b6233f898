using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the icons of an order's ingredients, one Image each, and hides the Images left over.
/// </summary>
public class OrderUI : MonoBehaviour
{
    [SerializeField] private List<Image> _icons = new();

    public void Initialize(Order order)
    {
        for (int i = 0; i < _icons.Count; i++)
        {
            bool used = i < order.Ingredients.Count;
            _icons[i].gameObject.SetActive(used);

            if (used)
                _icons[i].sprite = order.Ingredients[i].Config.Icon;
        }
    }
}
