/*
 * Tests for dragging, dropping into the cup, tilting and following. Each test builds its objects
 * through the Scene helpers and sets private fields by name with Engine.Set. It then advances time
 * with Engine.Frame or Engine.Run, and moves the mouse with Press, MoveMouse and ReleaseAt, each
 * of which runs one frame. The timings read as 0.02 s a frame: 50 frames make the one second walks
 * in GameTests. The constructor adds a camera and a Hand, so clicks go through the Hand's drag
 * layer mask.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DragTests : Scene
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the base constructor resets the engine first
    /// and each test then gets its own camera and Hand.
    /// </summary>
    public DragTests() => AddHand();

    [Fact]
    public void AHeldItemFollowsTheCursorWithItsGrabOffsetAndIsThrownWithTheCursorVelocity()
    {
        MainFiller item = Draggable<MainFiller>(new Vector3(1, 1));
        MainFiller flicked = Draggable<MainFiller>(new Vector3(-2, -2));
        Engine.Frame();

        // Grabbing at (1.2, 0.9) leaves the item (-0.2, 0.1) from the cursor, so moving to (2.2,
        // 1.9) should put it at (2, 2).
        Press(new Vector3(1.2f, 0.9f));
        Assert.True(item.IsBeingDragged);
        MoveMouse(new Vector3(2.2f, 1.9f));
        Near(new Vector3(2, 2), item.transform.position);
        ReleaseAt(new Vector3(2.3f, 1.9f));

        Assert.False(item.IsBeingDragged);
        // 0.1 units in one 0.02 s step is 5 units per second, times the multiplier 0.2.
        Near(new Vector3(1, 0), item.Rigidbody2D.linearVelocity);
        // Grabbed and let go in one frame, before a fixed step samples the cursor.
        Input.Press(0);
        ReleaseAt(flicked.transform.position);
        // flicked sits at (-2, -2) under the release point, so it is the object picked up in that
        // single frame.
        Near(Vector3.zero, flicked.Rigidbody2D.linearVelocity);
    }

    [Fact]
    public void TheHandPicksOnlyDraggablesAndCapsTheThrowAtTheMaxSpeed()
    {
        // Each syrup fails one test: this one lacks the draggable tag, the next lies outside the
        // mask and the third refuses the drag itself.
        Syrup untagged = Draggable<Syrup>(new Vector3(-3, 0), "Untagged");
        Syrup outsideMask = Draggable<Syrup>(new Vector3(0, 0));
        // Layer 0 lies outside the Hand's mask, which holds only layer 8.
        outsideMask.gameObject.layer = 0;
        Syrup locked = Draggable<Syrup>(new Vector3(3, 0));
        Engine.Set(locked, "_isDraggable", false);
        MainFiller item = Draggable<MainFiller>(new Vector3(0, 3));
        Engine.Frame();

        // ReleaseAt lets go of the button after each try, so every press starts from a released
        // mouse.
        foreach (Syrup syrup in new[] { untagged, outsideMask, locked })
        {
            Press(syrup.transform.position);
            Assert.False(syrup.IsBeingDragged);
            ReleaseAt(syrup.transform.position);
        }

        Press(item.transform.position);
        // One unit in one 0.02 s step is 50 units per second, and times 0.2 that is 10, so the
        // expected 5 can only come from the cap.
        ReleaseAt(item.transform.position + new Vector3(0, 1));
        Assert.Equal(5f, ((Vector3)item.Rigidbody2D.linearVelocity).magnitude, 3);
    }

    [Fact]
    public void ACupIsKinematicWhileHeldAndDynamicWithTheThrowAfterTheDrop()
    {
        Cup cup = Draggable<Cup>(Vector3.zero);
        var released = new List<bool>();
        Action unsubscribed = () => released.Add(true);
        // The entry records IsBeingDragged as the callback runs, so the expected false means the
        // flag is already cleared when release listeners are called.
        cup.SubscribeOnRelease(() => released.Add(cup.IsBeingDragged));
        cup.SubscribeOnRelease(unsubscribed);
        // Removing the second listener must leave exactly one entry in released.
        cup.UnsubscribeOnRelease(unsubscribed);
        Engine.Frame();

        Press(Vector3.zero);
        Assert.Equal(RigidbodyType2D.Kinematic, cup.Rigidbody2D.bodyType);
        ReleaseAt(new Vector3(0.1f, 0));

        Assert.Equal(RigidbodyType2D.Dynamic, cup.Rigidbody2D.bodyType);
        // A move of 0.1 in one step gives (1, 0), as in the first test.
        Near(new Vector3(1, 0), cup.Rigidbody2D.linearVelocity);
        Assert.Equal(new[] { false }, released);
    }

    [Fact]
    public void AnIngredientIsStaticWhileHeldAndDynamicAfterTheDrop()
    {
        IngredientDraggable ingredient = Draggable<IngredientDraggable>(Vector3.zero);
        Engine.Frame();

        Press(Vector3.zero);
        // Held ingredients become Static, whereas a held cup becomes Kinematic.
        Assert.Equal(RigidbodyType2D.Static, ingredient.Rigidbody2D.bodyType);
        ReleaseAt(Vector3.zero);

        Assert.Equal(RigidbodyType2D.Dynamic, ingredient.Rigidbody2D.bodyType);
    }

    [Fact]
    public void AnIngredientKeepsItsConfigForAMainFillerAndCanBeLocked()
    {
        IngredientDraggable ingredient = Draggable<IngredientDraggable>(Vector3.zero);
        IngredientsConfig serialized = Config(IngredientType.Bubble);
        Engine.Set(ingredient, "_config", serialized);

        // A MainFiller config must not replace the config already set in the field, while the
        // Decor config below must replace it.
        ingredient.Initialize(Config(IngredientType.MainFiller));
        Assert.Same(serialized, ingredient.Config);
        IngredientsConfig decor = Config(IngredientType.Decor);
        ingredient.Initialize(decor);
        Assert.Same(decor, ingredient.Config);

        // The frame after SetDraggable(false) must leave the press without effect.
        ingredient.SetDraggable(false);
        Engine.Frame();
        Press(Vector3.zero);
        Assert.False(ingredient.IsBeingDragged);
    }

    /// <summary>
    /// A trigger collider at the origin stands for the inside of the cup.
    /// </summary>
    private static CupContents Contents()
    {
        var gameObject = new GameObject("Contents");
        gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        return gameObject.AddComponent<CupContents>();
    }

    /// <summary>
    /// The drop starts Kinematic, so the Dynamic body checked later shows that the cup changed it.
    /// </summary>
    private static Liquid Drop(IngredientsConfig config)
    {
        var gameObject = new GameObject("Drop") { tag = Constants.LIQUID_TAG };
        gameObject.AddComponent<BoxCollider2D>();
        gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Liquid liquid = gameObject.AddComponent<Liquid>();
        liquid.Initialize(config);
        return liquid;
    }

    /// <summary>
    /// Sets the config through the field rather than Initialize, so a null config can also be
    /// given.
    /// </summary>
    private static IngredientDraggable Piece(IngredientsConfig config)
    {
        IngredientDraggable piece = Draggable<IngredientDraggable>(Vector3.zero);
        Engine.Set(piece, "_config", config);
        return piece;
    }

    [Fact]
    public void TheCupRecordsAnIngredientAndALiquidThatFallIn()
    {
        CupContents contents = Contents();
        IngredientsConfig bubble = Config(IngredientType.Bubble), syrup = Config(IngredientType.Syrups);
        IngredientDraggable piece = Piece(bubble);
        Liquid drop = Drop(syrup);

        // Everything sits at the origin, so one frame is enough for the trigger to see both
        // objects enter.
        Engine.Frame();

        Assert.Equal(new[] { bubble, syrup }, contents.Ingredients);
        // A recorded piece can no longer be dragged.
        Assert.False(piece.IsDraggable);
        Assert.Equal(RigidbodyType2D.Dynamic, drop.GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void TheCupIgnoresPouringObjectsAndIngredientsWithoutAConfig()
    {
        CupContents contents = Contents();
        // This piece has a config but carries a PouringSystem, and the next one has no config, so
        // neither may be recorded.
        Piece(Config(IngredientType.Bubble)).gameObject.AddComponent<PouringSystem>();
        Piece(null);

        Engine.Frame();

        Assert.Empty(contents.Ingredients);
    }

    [Fact]
    public void ClearAllDestroysEveryObjectThatEnteredTheCup()
    {
        CupContents contents = Contents();
        IngredientsConfig bubble = Config(IngredientType.Bubble), syrup = Config(IngredientType.Syrups);
        var entered = new List<Component> { Piece(bubble), Piece(bubble), Drop(syrup), Drop(syrup) };
        Engine.Frame();
        // Four objects but two configs: a repeated config is listed once.
        Assert.Equal(new[] { bubble, syrup }, contents.Ingredients);

        contents.ClearAll();

        Assert.All(entered, x => Assert.True(x.gameObject == null));
        Assert.Empty(contents.Ingredients);
    }

    /// <summary>
    /// Builds a bottle with the given return mode and optional attached draggable, and runs one
    /// frame so it starts before the test presses.
    /// </summary>
    private SmoothRotate Tilting(bool instantReturn, DraggableBase attached = null)
    {
        SmoothRotate rotate = new GameObject("Bottle").AddComponent<SmoothRotate>();
        Engine.Set(rotate, "instantReturn", instantReturn);
        Engine.Set(rotate, "_draggableObject", attached);
        Engine.Frame();
        return rotate;
    }

    [Fact]
    public void TheRightButtonTiltsAfterTheDelayAndTurnsBackOnRelease()
    {
        SmoothRotate rotate = Tilting(false);

        Press(Vector3.zero, 1);
        // The press frame and three more make 0.08 s, still inside the 0.1 s delay.
        Engine.Run(3);
        Assert.Equal(Quaternion.identity, rotate.transform.rotation);
        // 50 degrees at 100 degrees per second take 0.5 s, after the 0.1 s delay.
        Engine.Run(14);
        // After 18 frames, 0.36 s, the tilt has run 0.26 s, about 26 degrees.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, rotate.transform.rotation), 15f, 35f);
        Engine.Run(15);
        // 33 frames, 0.66 s, exceed the 0.6 s needed, so the bottle rests at exactly 50 degrees.
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 50)), rotate.transform.rotation);

        ReleaseAt(Vector3.zero, 1);
        Engine.Run(40);
        Assert.Equal(Quaternion.identity, rotate.transform.rotation);
    }

    [Fact]
    public void TiltingWaitsForTheAttachedDraggableAndCanReturnAtOnce()
    {
        // The attached draggable is never picked up, so this bottle must not tilt even after 60
        // frames of held right button.
        SmoothRotate idle = Tilting(false, Draggable<MainFiller>(new Vector3(3, 3)));
        SmoothRotate instant = Tilting(true);

        Press(Vector3.zero, 1);
        Engine.Run(60);
        // ReleaseAt runs one frame, so the instant bottle must be back at identity within that
        // frame.
        ReleaseAt(Vector3.zero, 1);

        Assert.Equal(Quaternion.identity, idle.transform.rotation);
        Assert.Equal(Quaternion.identity, instant.transform.rotation);
    }

    [Fact]
    public void ATargetFollowsAtItsStartOffsetAndNoTargetOnlyLogsAnError()
    {
        MoveWithOffset leader = new GameObject("Leader").AddComponent<MoveWithOffset>();
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(1, 2);
        Engine.Set(leader, "targetObject", target);
        MoveWithOffset alone = new GameObject("Alone").AddComponent<MoveWithOffset>();
        alone.transform.position = new Vector3(4, 4);
        // The error shows up on Console.Out, so the test captures it and restores the writer
        // before any assert can fail.
        TextWriter output = Console.Out;
        var console = new StringWriter();
        Console.SetOut(console);

        // The first frame takes the offset while the leader is at the origin: (1, 2). Moving the
        // leader to (3, 0) should then put the target at (4, 2).
        Engine.Frame();
        leader.transform.position = new Vector3(3, 0);
        Engine.Frame();
        Console.SetOut(output);

        Near(new Vector3(4, 2), target.position);
        Near(new Vector3(4, 4), alone.transform.position);
        Assert.Contains("Error: No target object assigned!", console.ToString());
    }
}
