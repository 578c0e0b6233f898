/*
 * Displays an order panel: Show passes the order to OrderUI and then activates the object, while
 * Hide, also triggered by the hide button, deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderScreenUI : MonoBehaviour
{
    [SerializeField] private Button _hideButton;
    [SerializeField] private OrderUI _orderUI;

    private void OnEnable()
    {
        // Pairing this with OnDisable keeps one listener, since Hide deactivates this object and
        // Show reactivates it.
        _hideButton.onClick.AddListener(OnHide);
    }

    private void OnDisable()
    {
        _hideButton.onClick.RemoveListener(OnHide);
    }

    public void Show(Order order)
    {
        _orderUI.Initialize(order);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnHide()
    {
        Hide();
    }
}
