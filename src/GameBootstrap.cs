using UnityEngine;

/// <summary>
/// Starts the game: initializes the managers, shows the first order and walks the customer in.
/// </summary>
public class GameBootstrap : MonoBehaviour
{
    [SerializeField] private SoundManager _soundManager;
    [SerializeField] private OrdersManager _ordersManager;
    [SerializeField] private OrderScreenUI _orderScreenUI;
    [SerializeField] private PersonView _personView;

    private void Start()
    {
        _soundManager.Initialize();
        _ordersManager.Initialize();

        Order order = _ordersManager.GenerateOrder();
        _ordersManager.AddActiveOrder(order);
        _orderScreenUI.Show(order);

        _personView.MoveLeftToStop();
    }
}
