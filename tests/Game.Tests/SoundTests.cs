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
        Assert.Equal(0.4f, source.volume, 5);
        Assert.True(source.loop);
        manager.StopSound(SoundId.Drop);
        Assert.Empty(Playing(manager));
        manager.PlaySound(SoundId.Drop, false);
        Assert.False(Assert.Single(Playing(manager)).loop);
    }

    [Fact]
    public void AnUnknownIdWarnsAndTheGlobalVolumeIsClamped()
    {
        SoundManager manager = Sounds(Sound(SoundId.Click, 0.5f));
        TextWriter output = Console.Out;
        var console = new StringWriter();
        Console.SetOut(console);
        manager.PlaySound(SoundId.Loss, false);
        Console.SetOut(output);
        Assert.Contains("Warning: No such sound setuped! ID: Loss", console.ToString());
        Assert.Empty(Playing(manager));

        manager.SetGlobalVolume(2f);
        manager.PlaySound(SoundId.Click, false);
        manager.SetGlobalVolume(-1f);
        manager.PlaySound(SoundId.Click, false);

        Assert.Equal(new[] { 0.5f, 0f }, Playing(manager).ConvertAll(x => x.volume));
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

    private static void Rising(float velocityY, float x)
    {
        var ceiling = new GameObject("Ceiling");
        ceiling.transform.position = new Vector3(x, 1.5f);
        ceiling.AddComponent<BoxCollider2D>();
        var gameObject = new GameObject("Rising");
        gameObject.transform.position = new Vector3(x, 0);
        gameObject.AddComponent<BoxCollider2D>();
        Rigidbody2D body = gameObject.AddComponent<Rigidbody2D>();
        body.linearVelocity = new Vector2(0, velocityY);
        PlaySoundOnCollision sound = gameObject.AddComponent<PlaySoundOnCollision>();
        Engine.Set(sound, "_soundId", SoundId.Drop);
        Engine.Set(sound, "_rigidbody", body);
    }

    [Fact]
    public void AnImpactPlaysItsSoundOnlyAboveTheThreshold()
    {
        SoundManager manager = Sounds(Sound(SoundId.Drop));
        Rising(2f, -5);
        Rising(0.5f, 5);

        Engine.Run(60);

        Assert.Single(Playing(manager));
    }
}
