// Builds the scene that a scene file would hold, then plays it through the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The hand's mask below is built from this layer as 1 << 8 = 256, and the cup and both ingredients
// are put on layer 8 so that the mask covers them.
const int DragLayer = 8;

// Empties the object, coroutine and contact lists, clears the mouse state and sets the clock to 0,
// so the frames below start from a bare scene.
Engine.Reset();

// The MainCamera tag is what Camera.main looks for. Sitting at z -10 makes WorldToScreenPoint give
// z 10 for points on the z 0 plane.
var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
cameraObject.transform.position = new Vector3(0, 0, -10);
Camera camera = cameraObject.AddComponent<Camera>();
// Writes the hand's serialized _dragLayerMask as 256, the bit for DragLayer.
Engine.Set(new GameObject("Hand").AddComponent<Hand>(), "_dragLayerMask", (LayerMask)(1 << DragLayer));

var configs = new List<IngredientsConfig>();
// Two configs per type give eight, listed as MainFiller1, MainFiller2, Bubble1, Bubble2, Syrups1,
// Syrups2, Decor1, Decor2. The indexes used further down depend on this order.
foreach (IngredientType type in new[] { IngredientType.MainFiller, IngredientType.Bubble, IngredientType.Syrups, IngredientType.Decor })
    for (int i = 1; i <= 2; i++)
    {
        var config = ScriptableObject.CreateInstance<IngredientsConfig>();
        config.name = $"{type}{i}";
        // Set finds the field by reflection, or the backing field of an auto-property of that
        // name, and throws MissingFieldException when the class chain has neither.
        Engine.Set(config, "Icon", new Sprite { name = $"{type}{i} icon" });
        Engine.Set(config, "Prefab", new GameObject($"{type}{i} prefab"));
        Engine.Set(config, "Type", type);
        configs.Add(config);
    }

var sounds = new List<SoundSO>();
foreach (SoundId id in new[] { SoundId.GameMusic, SoundId.Drop, SoundId.Pouring })
{
    var sound = ScriptableObject.CreateInstance<SoundSO>();
    Engine.Set(sound, "SoundId", id);
    Engine.Set(sound, "Clip", new AudioClip());
    sounds.Add(sound);
}

SoundManager soundManager = new GameObject("SoundManager").AddComponent<SoundManager>();
Engine.Set(soundManager, "_sounds", sounds);
OrdersManager ordersManager = new GameObject("OrdersManager").AddComponent<OrdersManager>();
Engine.Set(ordersManager, "_ingredientsList", configs);

var screenObject = new GameObject("OrderScreen");
// The object is made inactive before OrderScreenUI is added, so the component is attached without
// Awake or OnEnable running; they run only once something sets the object active.
screenObject.SetActive(false);
OrderScreenUI orderScreen = screenObject.AddComponent<OrderScreenUI>();
Button hideButton = new GameObject("HideButton").AddComponent<Button>();
OrderUI orderUI = new GameObject("Order").AddComponent<OrderUI>();
// Eight Image slots. OrderUI.Initialize shows one per order ingredient and hides the rest.
List<Image> icons = Enumerable.Range(0, 8).Select(i => new GameObject($"Icon{i}").AddComponent<Image>()).ToList();
Engine.Set(orderUI, "_icons", icons);
Engine.Set(orderScreen, "_hideButton", hideButton);
Engine.Set(orderScreen, "_orderUI", orderUI);

PersonView person = new GameObject("Customer").AddComponent<PersonView>();
// Three markers on the line y = -2, at x -8, 0 and 8.
person._leftPosition = Point("Left", -8);
person._stopPosition = Point("Stop", 0);
person._rightPosition = Point("Right", 8);

// The draggable tag and DragLayer let the hand's mask pick the cup. Its 2 by 2 box is larger than
// the default 1 by 1.
var cupObject = new GameObject("Cup") { tag = Constants.DRAGGABLE_TAG, layer = DragLayer };
cupObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
Cup cup = cupObject.AddComponent<Cup>();
// A separate object at the origin with a 1 by 1 trigger box. The cup also starts at the origin, so
// an ingredient brought to the cup's position overlaps this trigger.
var contentsObject = new GameObject("Contents");
contentsObject.AddComponent<BoxCollider2D>().isTrigger = true;
CupContents contents = contentsObject.AddComponent<CupContents>();
Engine.Set(cup, "_rigidbody2D", cupObject.AddComponent<Rigidbody2D>());
Engine.Set(cup, "_contents", contents);

// configs[0] is MainFiller1, placed at (-4, 3), and configs[2] is Bubble1, placed at (4, 3).
IngredientDraggable[] ingredients = { Ingredient(configs[0], -4), Ingredient(configs[2], 4) };

GameBootstrap bootstrap = new GameObject("Bootstrap").AddComponent<GameBootstrap>();
Engine.Set(bootstrap, "_soundManager", soundManager);
Engine.Set(bootstrap, "_ordersManager", ordersManager);
Engine.Set(bootstrap, "_orderScreenUI", orderScreen);
Engine.Set(bootstrap, "_personView", person);

Engine.Frame();
Console.WriteLine("Order: " + string.Join(", ", ordersManager.ActiveOrders[0].Ingredients.Select(x => x.Config.name)));
// Only the Images that OrderUI left active are listed, each by the name of its config's icon
// sprite.
Console.WriteLine("Order screen icons: " + string.Join(", ", icons.Where(x => x.gameObject.activeSelf).Select(x => x.sprite.name)));
// 60 frames at 0.02 s each are 1.2 s of game time for the customer's walk.
Engine.Run(60);
Console.WriteLine($"Customer stands at {person.transform.position}, the stop point is {person._stopPosition.position}");

foreach (IngredientDraggable ingredient in ingredients)
{
    Vector3 start = ingredient.transform.position;
    // The camera is at (0, 0) with size 5, so one unit is 60 pixels on a 600 pixel high screen.
    // For (-4, 3) this gives x = -240 + 400 = 160 and y = 180 + 300 = 480.
    Input.MoveMouse(camera.WorldToScreenPoint(start));
    // Press sets both held and down. Down is cleared at the end of the next frame, so only that
    // frame sees it.
    Input.Press(0);
    Engine.Frame();
    // t runs from 0.1 to 1.0, so the tenth step puts the mouse on the cup's position.
    for (int step = 1; step <= 10; step++)
    {
        Input.MoveMouse(camera.WorldToScreenPoint(Vector3.Lerp(start, cup.transform.position, step / 10f)));
        Engine.Frame();
    }
    Input.Release(0);
    // Five frames after the release let the drop play out before the next ingredient is picked up.
    Engine.Run(5);
}
Console.WriteLine("Cup holds: " + string.Join(", ", contents.Ingredients.Select(x => x.name)));

Console.WriteLine($"Order screen shown: {screenObject.activeSelf}");
// The click goes straight to the button with blank event data, with no pointer raycast.
hideButton.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
Console.WriteLine($"Order screen shown after the hide button: {screenObject.activeSelf}");

Transform Point(string name, float x)
{
    var point = new GameObject(name);
    point.transform.position = new Vector3(x, -2);
    return point.transform;
}

// The object is named after the config and placed at (x, 3), with a default 1 by 1 box and a body.
// It gets the same tag and layer as the cup, so the hand's mask can pick it up.
IngredientDraggable Ingredient(IngredientsConfig config, float x)
{
    var ingredientObject = new GameObject(config.name) { tag = Constants.DRAGGABLE_TAG, layer = DragLayer };
    ingredientObject.transform.position = new Vector3(x, 3);
    ingredientObject.AddComponent<BoxCollider2D>();
    IngredientDraggable ingredient = ingredientObject.AddComponent<IngredientDraggable>();
    Engine.Set(ingredient, "_rigidbody2D", ingredientObject.AddComponent<Rigidbody2D>());
    Engine.Set(ingredient, "_config", config);
    return ingredient;
}
