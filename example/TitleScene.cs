// The Title scene (music with beats, the dancing player, the title effects) and the pieces that
// the Title and Game scenes share: the player and the floor.
using UnityEngine;
using static Build;

/// <summary>
/// Builds the Title scene in code and provides the Player and Floor builders that other scene setup
/// can reuse. Build makes the player before the effect container and the music object, because
/// TitleBackgroundMusic gets both the player and the container. Skins sets how many skin children
/// Player creates.
/// </summary>
static class TitleScene
{
    /// <summary>
    /// Player makes one child for each skin, named Skin0 to Skin5.
    /// </summary>
    public const int Skins = 6;

    public static void Build()
    {
        Make("Dev_Preload").Add<Dev_Preload>();
        PlayerController player = Player(null);
        Floor();
        GameObject sfx = Make("SfxContainer", null, 0, 6);
        // x = i * 3 - 4.5 gives -4.5, -1.5, 1.5 and 4.5, so the four squares are 3 apart and
        // centred on 0.
        for (int i = 0; i < 4; i++) Make("Sfx" + i, sfx.transform, i * 3 - 4.5f, 0).Add<RotatingElement>(r => r.speed = 20);
        GameObject music = Make("TitleMusic");
        Music(music, 120);
        music.Add<TitleBackgroundMusic>(m => { m.player = player; m.sfxContainer = sfx; });
        Make("Hint", null, 0, 2).Add<DOLAfter>(d => d.secondsBeforeDestroy = 5);
    }

    public static GameObject Floor()
    {
        GameObject floor = Make("Floor", null, 0, -0.5f).Tagged("Floor");
        floor.Box(40, 1);
        floor.Add<SpriteRenderer>();
        return floor;
    }

    /// <summary>
    /// endSquares is only passed on to the PlayerController; Build passes null.
    /// </summary>
    public static PlayerController Player(GameObject endSquares)
    {
        GameObject go = Make("Player", null, 0, 0.5f).Tagged("Player");
        go.Add<Rigidbody2D>(b => b.gravityScale = 8);
        go.Box(1, 1);
        GameObject sprite = Make("Sprite", go.transform);
        sprite.Add<SpriteRenderer>(s => s.sortingLayerName = "Player");
        sprite.Add<Animator>();
        GameObject skins = Make("Skins", sprite.transform);
        for (int i = 0; i < Skins; i++)
        {
            GameObject skin = Make("Skin" + i, skins.transform);
            // skin is declared inside the loop, so each lambda reads its own name. For i = 3 this
            // loads "Sprites/Skins/Skin3".
            skin.Add<SpriteRenderer>(s => s.sprite = Resources.Load<Sprite>("Sprites/Skins/" + skin.name));
            // These bodies are not simulated, so physics leaves the skins alone until something
            // sets simulated to true.
            skin.Add<Rigidbody2D>(b => b.simulated = false);
        }
        return go.Add<PlayerController>(p =>
        {
            // The two dust emitters sit at the player's lower left and lower right corners, 0.5
            // out and 0.5 down.
            p.dustLeft = Make("DustLeft", go.transform, -0.5f, -0.5f).Add<ParticleSystem>();
            p.dustRight = Make("DustRight", go.transform, 0.5f, -0.5f).Add<ParticleSystem>();
            p.endSquares = endSquares;
        });
    }
}
