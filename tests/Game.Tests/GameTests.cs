/*
 * Tests for orders and the customer: generating and tracking orders from ingredient configs,
 * showing an order's icons, walking the customer between marker points, and the bootstrap that
 * wires the managers together on its first frame. Managers are built on bare GameObjects with
 * their serialized fields filled through Engine.Set. Timing checks count 0.02 s a frame, so 50
 * frames make one second.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GameTests : Scene
{
    /// <summary>
    /// Also the order in which a generated order should list its ingredients, whatever order the
    /// configs came in.
    /// </summary>
    private static readonly IngredientType[] Types =
        { IngredientType.MainFiller, IngredientType.Bubble, IngredientType.Syrups, IngredientType.Decor };

    /// <summary>
    /// Does not call Initialize. The tests call it themselves, or leave it to GameBootstrap.
    /// </summary>
    private static OrdersManager Orders(IEnumerable<IngredientsConfig> configs, float twoMainFillerChance)
    {
        OrdersManager manager = new GameObject("OrdersManager").AddComponent<OrdersManager>();
        Engine.Set(manager, "_ingredientsList", configs.ToList());
        Engine.Set(manager, "_twoMainFillerChance", twoMainFillerChance);
        return manager;
    }

    /// <summary>
    /// The screen starts inactive so Show can be seen turning it on; icons beyond the order's
    /// ingredients should end up hidden.
    /// </summary>
    private static OrderScreenUI OrderScreen(out Button hide, out List<Image> icons, int iconCount)
    {
        OrderScreenUI screen = Inactive("OrderScreen").AddComponent<OrderScreenUI>();
        OrderUI orderUI = new GameObject("Order").AddComponent<OrderUI>();
        icons = Enumerable.Range(0, iconCount).Select(_ => new GameObject("Icon").AddComponent<Image>()).ToList();
        Engine.Set(orderUI, "_icons", icons);
        Engine.Set(screen, "_orderUI", orderUI);
        Engine.Set(screen, "_hideButton", hide = new GameObject("Hide").AddComponent<Button>());
        return screen;
    }

    /// <summary>
    /// The stop point stays at the origin, between left at -5 and right at 5.
    /// </summary>
    private static PersonView Person()
    {
        PersonView person = new GameObject("Customer").AddComponent<PersonView>();
        person._leftPosition = new GameObject("Left").transform;
        person._leftPosition.position = new Vector3(-5, 0);
        person._stopPosition = new GameObject("Stop").transform;
        person._rightPosition = new GameObject("Right").transform;
        person._rightPosition.position = new Vector3(5, 0);
        return person;
    }

    [Fact]
    public void TheStartInitializesTheManagersShowsAnOrderAndWalksTheCustomerIn()
    {
        List<IngredientsConfig> configs = Types.Select(x => Config(x)).ToList();
        OrdersManager orders = Orders(configs, 0f);
        SoundManager sounds = new GameObject("SoundManager").AddComponent<SoundManager>();
        Engine.Set(sounds, "_sounds", new List<SoundSO> { Sound(SoundId.Drop) });
        OrderScreenUI screen = OrderScreen(out _, out List<Image> icons, 5);
        PersonView person = Person();
        GameBootstrap bootstrap = new GameObject("Bootstrap").AddComponent<GameBootstrap>();
        Engine.Set(bootstrap, "_soundManager", sounds);
        Engine.Set(bootstrap, "_ordersManager", orders);
        Engine.Set(bootstrap, "_orderScreenUI", screen);
        Engine.Set(bootstrap, "_personView", person);

        // One frame lets the bootstrap initialize the managers, create and show an order and start
        // the walk.
        Engine.Frame();

        // A chance of 0 gives a single main filler, so the order holds exactly one config of each
        // type.
        Order order = Assert.Single(orders.ActiveOrders);
        Assert.Equal(configs, order.Ingredients.Select(x => x.Config));
        Assert.True(screen.gameObject.activeSelf);
        // Five icons but four ingredients: only the first four are compared.
        Assert.Equal(configs.Select(x => x.Icon), icons.Take(4).Select(x => x.sprite));
        // After one frame the customer has only just left -5.
        Assert.InRange(person.transform.position.x, -5f, -4.8f);
        // There is no Initialize call here, unlike in the Sounds helper, so a playing source shows
        // that the bootstrap initialized the sound manager.
        sounds.PlaySound(SoundId.Drop, false);
        Assert.Single(Playing(sounds));

        Engine.Run(50);
        Near(person._stopPosition.position, person.transform.position);
    }

    [Fact]
    public void OrdersTakeOneOfEachTypeAndAreAddedAndRemoved()
    {
        // The configs arrive reversed, yet the order must list them in the Types order.
        List<IngredientsConfig> configs = Types.Reverse().Select(x => Config(x)).ToList();
        OrdersManager manager = Orders(configs, 0f);
        manager.Initialize();

        Order order = manager.GenerateOrder();
        manager.AddActiveOrder(order);

        Assert.Equal(Types, order.Ingredients.Select(x => x.Config.Type));
        Assert.Same(order, Assert.Single(manager.ActiveOrders));
        manager.RemoveActiveOrder(order);
        Assert.Empty(manager.ActiveOrders);
    }

    [Fact]
    public void GeneratedOrdersKeepEachCountInItsRangeAndNeverRepeatAConfig()
    {
        // Three configs per type and a 0.5 chance of two main fillers. Over 300 orders every
        // allowed count should appear, and the set equality rejects any count outside its range.
        OrdersManager manager = Orders(Types.SelectMany(x => new[] { Config(x), Config(x), Config(x) }), 0.5f);
        manager.Initialize();
        var counts = new HashSet<(IngredientType, int)>();

        for (int i = 0; i < 300; i++)
        {
            Order order = manager.GenerateOrder();
            // A config may appear only once in an order.
            Assert.Equal(order.Ingredients.Count, order.Ingredients.Select(x => x.Config).Distinct().Count());
            foreach (IngredientType type in Types)
                counts.Add((type, order.GetIngredientsByType(type).Count));
        }

        Assert.Equal(new HashSet<(IngredientType, int)>
        {
            (IngredientType.MainFiller, 1), (IngredientType.MainFiller, 2),
            (IngredientType.Bubble, 1), (IngredientType.Bubble, 2), (IngredientType.Bubble, 3),
            (IngredientType.Syrups, 1), (IngredientType.Syrups, 2), (IngredientType.Syrups, 3),
            (IngredientType.Decor, 1),
        }, counts);
    }

    [Fact]
    public void ALoneMainFillerIsPickedOnceAndEmptyGroupsAddNothing()
    {
        IngredientsConfig mainFiller = Config(IngredientType.MainFiller);
        OrdersManager manager = Orders(new[] { mainFiller }, 1f);
        manager.Initialize();

        // Asking for a second distinct main filler with only one config could loop forever, so the
        // 2 s wait turns a hang into a failure.
        Task<Order> generating = Task.Run(manager.GenerateOrder);

        Assert.True(generating.Wait(2000), "GenerateOrder never returned");
        // The empty Bubble, Syrups and Decor groups must add nothing.
        Assert.Same(mainFiller, Assert.Single(generating.Result.Ingredients).Config);
    }

    [Fact]
    public void TheOrderScreenShowsTheOrderIconsAndItsHideButtonHidesIt()
    {
        OrderScreenUI screen = OrderScreen(out Button hide, out List<Image> icons, 3);
        var order = new Order();
        IngredientsConfig[] configs = { Config(IngredientType.Decor), Config(IngredientType.MainFiller) };
        foreach (IngredientsConfig config in configs) order.AddIngredient(new IngredientData { Config = config });

        // The second round checks that the screen can be shown again after the hide button closed
        // it.
        for (int i = 0; i < 2; i++)
        {
            screen.Show(order);

            Assert.True(screen.gameObject.activeSelf);
            // Icons follow the order in which ingredients were added, Decor first.
            Assert.Equal(configs.Select(x => x.Icon), icons.Take(2).Select(x => x.sprite));
            Assert.Equal(new[] { true, true, false }, icons.Select(x => x.gameObject.activeSelf));

            // The stub button runs its listeners on any click, so the click goes straight to the
            // hide listener.
            hide.OnPointerClick(new PointerEventData());
            Assert.False(screen.gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheCustomerWalksFromStopToRightInOneSecondAndTakesASprite()
    {
        PersonView person = Person();
        Engine.Frame();
        var sprite = new Sprite();

        // The customer starts at the stop point, 5 units from the right point, and should arrive
        // in 50 frames, one second.
        person.MoveStopToRight();
        person.SetPersonSprite(sprite);
        Engine.Run(25);
        // At half time, 25 frames, the customer should be near 2.5.
        Assert.InRange(person.transform.position.x, 2f, 3f);
        Engine.Run(25);

        Near(person._rightPosition.position, person.transform.position);
        Assert.Same(sprite, person.GetComponent<SpriteRenderer>().sprite);
    }
}
