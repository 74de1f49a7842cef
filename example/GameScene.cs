// The Game scene: GameplayManager with 51 levels (boss levels at 4, 9, ..., 49; the ending at 50),
// each with a path, its enemy and a score trigger, the boss hazards, the floor, the player, the
// music tracks with their tempo, the background effects, the bonus coin paths and the boss eye.
using System.Collections.Generic;
using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Curve;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class GameScene
{
    /// <summary>
    /// Level indices run 0 to 50; index Levels - 1 = 50 is the ending, and boss levels are the
    /// indices where index % 5 == 4.
    /// </summary>
    public const int Levels = 51;

    public static void Build()
    {
        Make("Dev_Preload").Add<Dev_Preload>();
        Make("EditorNotes").Add<DOL>();
        GameplayManager gameplay = Make("GameplayManager").Add<GameplayManager>();
        GameObject levels = Make("Levels");
        gameplay.levelsContainer = levels;
        gameplay.colors = new[] { Color.white, Color.black, Color.white, Color.black, new Color(0.5f, 0, 0), Color.white };

        BackgroundMusicManager music = Make("BackgroundMusicManager").Add<BackgroundMusicManager>();
        SFXManager sfx = Make("SFXManager").Add<SFXManager>();
        BonusManager bonus = Make("BonusManager").Add<BonusManager>();
        // The floor comes from the Title scene's builder, and its SpriteRenderer is read back for
        // the gameplay manager.
        GameObject floor = TitleScene.Floor();
        gameplay.floorSprite = floor.GetComponent<SpriteRenderer>();
        gameplay.bossFloorLine = Make("BossFloorLine", null, 0, 0);
        gameplay.bossFloorLine.Add<SpriteRenderer>();

        // EndSquares must exist before the level loop: the player is built with it here, and
        // Level(50) later moves it under the ending level.
        GameObject endSquares = Make("EndSquares", null, 0, 0.5f);
        PlayerController player = TitleScene.Player(endSquares);
        gameplay.player = player;

        for (int i = 0; i < Levels; i++) Level(i, levels.transform, gameplay, endSquares);

        music.gameplayManager = gameplay;
        music.player = player;
        music.sfxManager = sfx;
        music.koreographsContainer = Make("Tracks", music.transform);
        // Six tracks with tempos 100 + 10 * i, which gives 100, 110, … 150; unlike the boss, bonus
        // and end tracks below, these do not get playOnAwake.
        for (int i = 0; i < 6; i++) Music(Make("Track" + i, music.koreographsContainer.transform), 100 + 10 * i);
        music.bossKoreo = Make("BossTrack", music.transform);
        music.bonusKoreo = Make("BonusTrack", music.transform);
        music.endKoreo = Make("EndTrack", music.transform);
        foreach (GameObject track in new[] { music.bossKoreo, music.bonusKoreo, music.endKoreo })
            Music(track, 140).playOnAwake = true;
        gameplay.backgroundMusicManager = music;

        sfx.gameplayManager = gameplay;
        sfx.tracksContainer = Make("TrackFX", sfx.transform);
        // Six effect sets, one per regular music track, plus separate sets for the boss and the
        // bonus.
        for (int i = 0; i < 6; i++) Effects(Make("TrackFX" + i, sfx.tracksContainer.transform));
        sfx.bossFX = Effects(Make("BossFX", sfx.transform));
        sfx.bonusFX = Effects(Make("BonusFX", sfx.transform));
        gameplay.sfxManager = sfx;

        bonus.gameplayManager = gameplay;
        bonus.coinsContainer = Make("Coins", bonus.transform);
        float[] heights = { 0.5f, 3f, 2.5f };
        // Each coin path has a Start at x = 10 and an End at x = -10 at one shared height, one
        // path per entry in heights.
        for (int p = 0; p < heights.Length; p++)
        {
            GameObject path = Make("CoinPath" + (p + 1), bonus.transform);
            Make("Start", path.transform, 10, heights[p]);
            Make("End", path.transform, -10, heights[p]);
        }
        gameplay.bonusManager = bonus;

        BossEye eye = Make("BossEye", null, 0, 8).Add<BossEye>();
        eye.gameObject.Add<SpriteRenderer>();
        eye.gameObject.Add<ParticleSystem>();
        GameObject bulb = Make("Bulb", eye.transform);
        bulb.Add<SpriteRenderer>();
        Make("LidTop", bulb.transform).Add<SpriteRenderer>();
        Make("LidBottom", bulb.transform).Add<SpriteRenderer>();
        Make("Ball", eye.transform).Add<SpriteRenderer>();
        eye.raysContainer = Make("Rays", eye.transform);
        // Sixteen ray sprites, each a child of the Rays container that the eye holds.
        for (int i = 0; i < 16; i++) Make("Ray" + i, eye.raysContainer.transform).Add<SpriteRenderer>();
        eye.gameplayManager = gameplay;
        eye.lookAtObject = player.gameObject;
        eye.hitColor = Color.black;
        GameObject hud = Make("GameHud");
        hud.Add<Canvas>();
        // Label returns the Text, so .gameObject is needed for Tagged; Tagged returns that same
        // object, so the Animator goes onto the score label too.
        Label(hud.transform, "Score", "0").gameObject.Tagged("InGameScoreObject").Add<Animator>();
        eye.canvasWhite = Make("White", hud.transform);
        eye.canvasWhite.Add<Image>();
        gameplay.bossEye = eye.gameObject;
    }

    static GameObject Effects(GameObject set)
    {
        // Three sprites per set at x = i * 6 - 6, which gives -6, 0 and 6, all at y = 10, named
        // after the set with a _0 to _2 suffix; the set is returned so callers can store it.
        for (int i = 0; i < 3; i++) Make(set.name + "_" + i, set.transform, i * 6 - 6, 10).Add<SpriteRenderer>();
        return set;
    }

    static void Level(int index, Transform container, GameplayManager gameplay, GameObject endSquares)
    {
        // For example, indices 4, 9, … 49 are bosses; 50 % 5 is 0, so the ending is not a boss by
        // this test.
        bool boss = index % 5 == 4;
        LevelController.LevelType[] kinds = { LevelController.LevelType.ClosedLine, LevelController.LevelType.OpenLine, LevelController.LevelType.Delayed, LevelController.LevelType.Mixed };
        GameObject level = Make("Level" + index, container);
        LevelController controller = level.Add<LevelController>(c =>
        {
            c.gameplayManager = gameplay;
            // For non-boss levels index % 5 is 0 to 3, so the extra % 4 leaves it unchanged: index
            // 7 gives 7 % 5 = 2, which selects Delayed.
            c.levelType = boss ? LevelController.LevelType.Boss : kinds[index % 5 % 4];
            c.cameraDistanceTo = 12f;
        });
        // The ending overrides the type and camera distance set in the lambda above, and it
        // returns before any path, enemy or score trigger is made.
        if (index == Levels - 1)
        {
            // The ending: no enemies, squares that dance and jump with the player, a wider camera.
            controller.levelType = LevelController.LevelType.ClosedLine;
            controller.cameraDistanceTo = 0f;
            level.Add<CustomCamera>();
            // worldPositionStays true keeps EndSquares at its world position (0, 0.5) while it
            // moves under the ending level.
            endSquares.transform.SetParent(level.transform, true);
            for (int i = 0; i < 3; i++)
            {
                // Squares at x = 2, 3.5 and 5 with gravity scale 8 and solid, non-trigger 1×1
                // boxes.
                GameObject square = Make("EndSquare" + i, endSquares.transform, 2 + 1.5f * i, 0);
                square.Add<Rigidbody2D>(b => b.gravityScale = 8);
                square.Box(1, 1);
                Make("Sprite", square.transform).Add<Animator>();
            }
            return;
        }
        // Integer division numbers the bosses: index 4 gives 1, index 9 gives 2 and index 49 gives
        // 10. The value is computed for every level but only read together with boss.
        int bossNumber = (index + 1) / 5;
        if (boss)
        {
            // soundIndex stays in 21 to 25: boss 1 gives 22, while bosses 5 and 10 give 21.
            Make("BossSoundScape", level.transform).Add<BossSoundScape>(s => { s.gameplayManager = gameplay; s.soundIndex = 21 + bossNumber % 5; });
            Make("BossTutorialText", level.transform, 0, 3).Add<SpriteRenderer>().gameObject.Add<BossTutorialText>(b => b.secondsBeforeDisappearing = 3);
        }
        // Bosses 1, 5 and 9 (indices 4, 24 and 44) get only the BlockEnemy, with no path and no
        // score trigger, because of the return below.
        if (boss && bossNumber % 4 == 1)
        {
            GameObject block = Make("BlockEnemy", level.transform, 4, 0.5f).Tagged("Enemy");
            block.Add<SpriteRenderer>();
            block.Box(1, 1);
            Make("HitEffect", block.transform).Inactive();
            // BlockEnemy receives these five positions in this order; the first matches where the
            // block is placed.
            block.Add<BlockEnemy>(b => b.positions = new[] { new Vector3(4, 0.5f, 0), new Vector3(0, 0.5f, 0), new Vector3(0, 0, -1), new Vector3(5, 0.5f, 0), new Vector3(-5, 0.5f, 0) });
            return;
        }
        // Boss levels have type Boss, so they fall through with a single closed path, no delay and
        // no mirrored path.
        bool open = controller.levelType == LevelController.LevelType.OpenLine;
        BGCcCursorChangeLinear cursor = Path(level, 0, open, false);
        // Only Delayed levels get a cursor delay, 0.3.
        if (controller.levelType == LevelController.LevelType.Delayed) cursor.Delay = 0.3f;
        if (controller.levelType == LevelController.LevelType.Mixed)
            Path(level, 1, false, true).gameObject.Add<DoublePathEnemy>(d => d.cursorToFollow = cursor);
        GameObject score = Make("ScoreTrigger", level.transform, 3, 0.5f);
        // A thin 0.3×1 trigger at (3, 0.5) that carries IncreaseScoreObject.
        score.Box(0.3f, 1, true);
        score.Add<IncreaseScoreObject>();
        if (boss && bossNumber % 4 == 2)
            Make("GrowingEnemy", level.transform, 9, 1).Tagged("Enemy").Add<SpriteRenderer>().gameObject.Add<GrowingEnemy>().gameObject.Box(1, 1);
        if (boss && bossNumber % 4 == 3)
        {
            GameObject rotating = Make("RotatingBoss", level.transform, 0, 10).Tagged("Enemy");
            rotating.Add<SpriteRenderer>();
            rotating.Box(2, 2);
            rotating.Add<RotatingBoss>();
        }
        if (boss && bossNumber % 4 == 0)
        {
            GameObject laser = Make("LaserEnemy", level.transform, 0, 0.25f).Tagged("Enemy");
            laser.Add<SpriteRenderer>();
            laser.Box(6, 0.5f);
            laser.Add<LaserEnemy>();
        }
    }

    /// <summary>A path tagged LevelPath with its curve, cursor, line and the enemy the cursor carries.</summary>
    static BGCcCursorChangeLinear Path(GameObject level, int pathIndex, bool open, bool mirrored)
    {
        GameObject path = Make("Path" + pathIndex, level.transform).Tagged("LevelPath");
        // side flips every x coordinate, so the mirrored path starts at x = 6 instead of -6.
        float side = mirrored ? -1 : 1;
        path.Add<BGCurve>(c =>
        {
            c.Closed = !open;
            // An open path is one segment from x = -6 to 6 at y = 0.5; a closed path is a 12-wide
            // rectangle from y = 0.5 up to y = 6.
            c.pointPositions = open
                ? new List<Vector3> { new Vector3(-6 * side, 0.5f, 0), new Vector3(6 * side, 0.5f, 0) }
                : new List<Vector3> { new Vector3(-6 * side, 0.5f, 0), new Vector3(6 * side, 0.5f, 0), new Vector3(6 * side, 6, 0), new Vector3(-6 * side, 6, 0) };
        });
        path.Add<LineRenderer>();
        LevelPath levelPath = path.Add<LevelPath>(p => p.pathIndex = pathIndex);
        // The enemy starts on the curve's first point, (-6 * side, 0.5). It is a child of the
        // level, not of the path, and the cursor moves it through carried.
        GameObject enemy = Make("Enemy" + pathIndex, level.transform, -6 * side, 0.5f).Tagged("Enemy");
        enemy.Add<SpriteRenderer>();
        enemy.Add<TrailRenderer>();
        enemy.Add<ParticleSystem>();
        enemy.Add<ParticleSystemRenderer>();
        // stateNames and stateLengths are parallel lists: the EnemyDie state lasts 0.6 s.
        enemy.Add<Animator>(a => { a.stateNames.Add("EnemyDie"); a.stateLengths.Add(0.6f); });
        enemy.Box(1, 1, true);
        // A kinematic body with zero gravity, paired with the trigger box above, so the enemy
        // moves only where the cursor carries it.
        enemy.Add<Rigidbody2D>(b => { b.isKinematic = true; b.gravityScale = 0; });
        enemy.Add<PathEnemy>();
        // Speed is 10, and only path 0 starts moving. Each reached point calls this path's
        // LevelPath. The cursor is returned so the caller can set its delay or give it to a
        // DoublePathEnemy.
        return path.Add<BGCcCursorChangeLinear>(c =>
        {
            c.Speed = 10;
            c.Stopped = pathIndex > 0;
            c.carried.Add(enemy.transform);
            c.PointReached = levelPath.OnNodeReached;
        });
    }
}
