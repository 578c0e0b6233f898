/*
 * Tests for the sound manager and for impact sounds. The manager plays each id through an
 * AudioSource that it keeps as a child, scales the clip's volume by a global volume held between 0
 * and 1, and replays a repeated id on the same source. PlaySoundOnCollision should play only for
 * impacts above a speed threshold.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SoundTests : Scene
{
    [Fact]
    public void PlaySoundPlaysTheClipAtItsVolumeAndStopSoundStopsIt()
    {
        SoundSO drop = Sound(SoundId.Drop, 0.5f);
        SoundManager manager = Sounds(drop);
        manager.SetGlobalVolume(0.8f);

        manager.PlaySound(SoundId.Drop, true);

        AudioSource source = Assert.Single(Playing(manager));
        Assert.Same(drop.Clip, source.clip);
        // Clip volume 0.5 times global volume 0.8 gives 0.4.
        Assert.Equal(0.4f, source.volume, 5);
        Assert.True(source.loop);
        manager.StopSound(SoundId.Drop);
        Assert.Empty(Playing(manager));
        manager.PlaySound(SoundId.Drop, false);
        Assert.False(Assert.Single(Playing(manager)).loop);
        manager.PlaySound(SoundId.Drop, false);
        // Replaying the same id reuses the one source instead of adding a child.
        Assert.Single(Children<AudioSource>(manager));
    }

    [Fact]
    public void AnUnknownIdWarnsAndTheGlobalVolumeIsClamped()
    {
        SoundManager manager = Sounds(Sound(SoundId.Click, 0.5f));
        TextWriter output = Console.Out;
        var console = new StringWriter();
        Console.SetOut(console);
        // Loss was never set up, so the manager only warns.
        manager.PlaySound(SoundId.Loss, false);
        Console.SetOut(output);
        Assert.Contains("Warning: No such sound setuped! ID: Loss", console.ToString());
        Assert.Empty(Playing(manager));

        manager.SetGlobalVolume(2f);
        manager.PlaySound(SoundId.Click, false);
        // A global volume of 2 is clamped to 1, leaving the clip's 0.5, and the single playing
        // source shows the Click source was reused.
        Assert.Equal(0.5f, Assert.Single(Playing(manager)).volume);
        manager.SetGlobalVolume(-1f);
        manager.PlaySound(SoundId.Click, false);
        // -1 is clamped to 0.
        Assert.Equal(0f, Assert.Single(Playing(manager)).volume);
    }

    [Fact]
    public void StopAllSoundsStopsEveryPlayingSound()
    {
        SoundManager manager = Sounds(Sound(SoundId.GameMusic), Sound(SoundId.Boiling));
        manager.PlaySound(SoundId.GameMusic, true);
        manager.PlaySound(SoundId.Boiling, true);

        manager.StopAllSounds();

        Assert.Empty(Playing(manager));
        manager.PlaySound(SoundId.GameMusic, true);
        Assert.Single(Playing(manager));
    }

    /// <summary>
    /// The surface sits 1.5 units ahead in the direction of travel, so the body strikes it at its
    /// set speed.
    /// </summary>
    private static void Moving(float velocityY, float x, SoundId soundId)
    {
        var surface = new GameObject("Surface");
        surface.transform.position = new Vector3(x, velocityY > 0 ? 1.5f : -1.5f);
        surface.AddComponent<BoxCollider2D>();
        var gameObject = new GameObject("Moving");
        gameObject.transform.position = new Vector3(x, 0);
        gameObject.AddComponent<BoxCollider2D>();
        Rigidbody2D body = gameObject.AddComponent<Rigidbody2D>();
        body.linearVelocity = new Vector2(0, velocityY);
        PlaySoundOnCollision sound = gameObject.AddComponent<PlaySoundOnCollision>();
        Engine.Set(sound, "_soundId", soundId);
        Engine.Set(sound, "_rigidbody", body);
    }

    [Fact]
    public void AnImpactPlaysItsSoundOnlyAboveTheThreshold()
    {
        SoundSO rising = Sound(SoundId.Drop), falling = Sound(SoundId.BubblePop);
        SoundManager manager = Sounds(rising, falling, Sound(SoundId.Click), Sound(SoundId.Loss));
        // Speeds of 2 and 0.5, up and down, straddle the threshold, so only Drop and BubblePop
        // should sound.
        Moving(2f, -5, SoundId.Drop);
        Moving(0.5f, 5, SoundId.Click);
        Moving(-2f, 0, SoundId.BubblePop);
        Moving(-0.5f, 10, SoundId.Loss);

        Engine.Run(60);

        Assert.Equal(new[] { rising.Clip, falling.Clip }, Playing(manager).ConvertAll(x => x.clip));
    }
}
