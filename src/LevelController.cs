/*
 * Runs one level: it gathers the level's enemies and spline paths from its children, styles them
 * for Arcade or Story mode and moves the first path's enemy along its curve. Start builds the
 * parallel path arrays before setup, holds every enemy still, then starts movement by a timed
 * Invoke after an intro, which is longer for boss levels. Each time the path-0 enemy finishes a
 * lap (reported through LevelPath.OnNodeReached), the speed rises, and once the gameplay counter
 * reaches its target the enemies vanish and the next level loads. On a player retry,
 * BackToStartPosition resets every enemy, replays the vanish animation and restarts movement from
 * distance zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Curve;

public class LevelController : MonoBehaviour
{
    public GameManager gameManager;
    public GameplayManager gameplayManager;
    /// <summary>
    /// Boss levels get the boss sound, text and music and a longer intro, and they keep their own
    /// enemy sprites in _FindEnemies; _FindColorIndexByType maps the six values to 0 through 5 in
    /// declaration order.
    /// </summary>
    public enum LevelType { Weird, ClosedLine, OpenLine, Delayed, Boss, Mixed };
    public LevelType levelType;
    /// <summary>
    /// Applied at setup and on every retry; each finished lap adds speedIncreaserPerRound, so 10
    /// and 1 give speeds 11, 12, 13 after three laps.
    /// </summary>
    public float startSpeed = 10f;
    public float speedIncreaserPerRound = 1f;
    /// <summary>
    /// Left empty, it becomes this level object in Start; enemiesContainer2 is optional and its
    /// enemies are collected but never restyled.
    /// </summary>
    public GameObject enemiesContainer;
    public GameObject enemiesContainer2;
    /// <summary>
    /// Target orthographic size that _CameraControl eases toward; 0 turns the zoom off.
    /// </summary>
    public float cameraDistanceTo = 12f;
    private float cameraStartDistance;
    private float cameraSpeed = 7f;
    private float currentSpeed;
    private GameObject[] pathEnemies;
    /// <summary>
    /// levelPaths, curves, cursors, lines and cursorsStartDelay are parallel: index i in each
    /// refers to the same LevelPath child.
    /// </summary>
    private GameObject[] levelPaths;
    private BGCurve[] curves;
    private BGCcCursorChangeLinear[] cursors;
    private LineRenderer[] lines;
    /// <summary>
    /// Delay each cursor had in the scene, kept so _UpdateEnemyPathSpeed can shorten it from a
    /// fixed base instead of compounding.
    /// </summary>
    private float[] cursorsStartDelay;
	private GameObject[] growingEnemies;
    private GameObject[] rotatingEnemies;
    private GameObject[] laserEnemies;
    private GameObject[] blockEnemies;

    // Start is called before the first frame update
    void Start()
    {
        if (enemiesContainer == null)
        {
            enemiesContainer = this.gameObject;
        }
        cameraStartDistance = Camera.main.orthographicSize;
        // Must be set before the _Find and _Setup calls, which read gameManager.gameMode.
        gameManager = gameplayManager.gameManager;
        _FindEnemies();
        // The path arrays filled here are read by _SetupPath, _SetupLineRenderer, StopEnemy and
        // the speed code, so this must run before them.
        _FindPaths();
        _FindGrowingEnemies();
        _FindRotatingEnemies();
        _FindLaserEnemies();
        _FindBlockEnemies();
        _SetupPath();
        _SetupLineRenderer();
        // Arcade makes enemy colliders solid so the player gets OnCollisionEnter2D and loses
        // lives; Story makes them triggers so the player gets OnTriggerEnter2D instead.
        if (gameManager.gameMode == (int)GameManager.GameMode.Arcade)
        {
            for (int i = 0; i < pathEnemies.Length; i += 1)
            {
                pathEnemies[i].GetComponent<Collider2D>().isTrigger = false;
            }
        }
        else if (gameManager.gameMode == (int)GameManager.GameMode.Story)
        {
            for (int i = 0; i < pathEnemies.Length; i += 1)
            {
                pathEnemies[i].GetComponent<Collider2D>().isTrigger = true;
            }
        }
        // Holds the path enemy in place during the intro until the delayed EnemyStartToMove.
        StopEnemy();
        if (_IsBossBattle())
        {
            gameplayManager.PlayBossAppearSound();
            gameManager.ShowBossFightText();
            // Invoke looks these methods up by name, so renaming _HideBossBattleText or
            // EnemyStartToMove breaks the call silently; text hides at 3 s, motion starts at 4 s.
            Invoke("_HideBossBattleText", 3f);
            Invoke("EnemyStartToMove", 4f);
        }
        else
        {
            gameManager.HideBossFightText(true);
            Invoke("EnemyStartToMove", 1f);
        }
    }

    /// <summary>
    /// Hides every path enemy, then puts the cursor back at distance 0 and stops it, leaving no
    /// restart scheduled.
    /// </summary>
    public void Die()
    {
        RemoveAllEnemyComponents();
        _BackToStartPosition();
        StopEnemy();
    }

    /// <summary>
    /// Disables collision, rendering, trails and emission on each path enemy and starts its
    /// EnemyDie animation; the enemies stay in the scene.
    /// </summary>
    public void RemoveAllEnemyComponents()
    {
        for (int i = 0; i < pathEnemies.Length; i += 1)
        {
            pathEnemies[i].GetComponent<Collider2D>().enabled = false;
            if (pathEnemies[i].GetComponent<Animator>())
            {
                pathEnemies[i].GetComponent<Animator>().Play("EnemyDie");
            }            
            if (pathEnemies[i].GetComponent<TrailRenderer>())
            {
                pathEnemies[i].GetComponent<TrailRenderer>().Clear();
                pathEnemies[i].GetComponent<TrailRenderer>().enabled = false;
            }
            if (pathEnemies[i].GetComponent<ParticleSystem>())
            {
                pathEnemies[i].GetComponent<ParticleSystem>().enableEmission = false;
            }
            pathEnemies[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// Retry path: stops and clears trails, resets growing, rotating and laser enemies, then hands
    /// off to _EnemyDisappear in TryAgain mode, which moves the cursor back and restarts motion.
    /// </summary>
    public void BackToStartPosition()
    {
        StopEnemy();
        for (int i = 0; i < pathEnemies.Length; i += 1)
        {
			if (pathEnemies[i].GetComponent<TrailRenderer>() != null)
			{
				pathEnemies[i].GetComponent<TrailRenderer>().Clear();
                pathEnemies[i].GetComponent<TrailRenderer>().enabled = false;
            }
		}
		for (int i = 0; i < growingEnemies.Length; i += 1)
		{
			growingEnemies[i].GetComponent<GrowingEnemy>().Reset();
		}
        for (int i = 0; i < rotatingEnemies.Length; i += 1)
        {
            rotatingEnemies[i].GetComponent<RotatingBoss>().Reset();
        }
        for (int i = 0; i < laserEnemies.Length; i += 1)
        {
            laserEnemies[i].GetComponent<LaserEnemy>().Reset();
        }
        StartCoroutine(_EnemyDisappear((int)GameplayManager.EnemyDisappearType.TryAgain));
    }

    /// <summary>
    /// Releases the path-0 cursor and starts every other enemy type; boss levels also start the
    /// boss music here.
    /// </summary>
    public void EnemyStartToMove()
    {
        if (_IsBossBattle())
        {
            gameplayManager.PlayBossMusic();
        }

        // Only cursor 0 is ever released or stopped; cursors of other paths keep whatever Stopped
        // state they were given in the scene.
        for (int i = 0; i < cursors.Length; i += 1)
        {
            if (i == 0)
            {
                cursors[i].Stopped = false;
            }
        }
		for (int i = 0; i < growingEnemies.Length; i += 1)
		{
			growingEnemies[i].GetComponent<GrowingEnemy>().StartMoving();
		}
        for (int i = 0; i < rotatingEnemies.Length; i += 1)
        {
            rotatingEnemies[i].GetComponent<RotatingBoss>().StartMoving();
        }
        for (int i = 0; i < laserEnemies.Length; i += 1)
        {
            laserEnemies[i].GetComponent<LaserEnemy>().StartMoving();
        }
        for (int i = 0; i < blockEnemies.Length; i += 1)
        {
            blockEnemies[i].GetComponent<BlockEnemy>().StartMoving();
        }
        // PlayerController reads this flag, so Arcade deaths only count while enemies are moving.
        gameManager.isEnemyMoving = true;
    }

    public void StopEnemy()
    {
        for (int i = 0; i < cursors.Length; i += 1)
        {
            if (i == 0)
            {
                cursors[i].Stopped = true;
            }
        }
    }

    /// <summary>
    /// Called once per curve point reached; a lap ends at node 0 on a closed curve and at either
    /// end point on an open one, so with 5 points, node 0 or node 4 counts.
    /// </summary>
    public void OnNodeReached(int nodeIndex)
    {
        if ((curves[0].Closed && nodeIndex == 0) || (!curves[0].Closed && (nodeIndex == 0 || nodeIndex == curves[0].Points.Length - 1)))
        {
            // When the gameplay counter has reached its target, the level ends: the enemy stops
            // and vanishes, then the next level loads.
            if (gameplayManager.internalCounter == gameplayManager.changeObstacleNumber)
            {
                StopEnemy();
                StartCoroutine(_EnemyDisappear((int)GameplayManager.EnemyDisappearType.GoToNextLevel));
            }
            // Runs on every finished lap, including the last one, so the speed rises even as the
            // level ends.
            _UpdateEnemyPathSpeed(currentSpeed + speedIncreaserPerRound);
        }
    }

    /// <summary>
    /// Entry point used by LevelPath; laps on any path other than 0 are ignored.
    /// </summary>
    public void OnNodeReached(int nodeIndex, int pathIndex)
    {
        if (pathIndex == 0)
        {
            OnNodeReached(nodeIndex);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Fades each path line by 0.35 alpha per second, so a fully opaque line disappears after
        // about 2.9 s.
        for (int i = 0; i < lines.Length; i += 1)
        {
            if (lines[i].material.color.a > 0)
            {
                lines[i].material.color = new Color(lines[i].material.color.r, lines[i].material.color.g, lines[i].material.color.b, lines[i].material.color.a - Time.deltaTime * 0.35f); 
            }
            else
            {
                // Once any line reaches zero alpha, all lines are set to fully transparent black,
                // which keeps alpha at 0 on later frames.
                _MakeLineInvisibile();
            }
        }
        _CameraControl();
    }

    /// <summary>
    /// Eases the main camera's orthographic size from its start value toward cameraDistanceTo at
    /// cameraSpeed units per second.
    /// </summary>
    private void _CameraControl()
    {        
        if (cameraDistanceTo != 0 && Camera.main.orthographicSize != cameraDistanceTo)
        {
            if (cameraStartDistance < cameraDistanceTo)
            {
                // Clamping first pulls back any overshoot from the previous frame; for example,
                // start 10, target 12 and speed 7 at 60 fps step about 0.117 per frame, and a step
                // past 12 is clamped to 12, which then stops the updates.
                Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, cameraStartDistance, cameraDistanceTo);
            }
            else
            {
                Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, cameraDistanceTo, cameraStartDistance);
            }
            if (cameraStartDistance > cameraDistanceTo && Camera.main.orthographicSize > cameraDistanceTo)
            {
                Camera.main.orthographicSize -= Time.deltaTime * cameraSpeed;
            }
            else if (cameraStartDistance < cameraDistanceTo && Camera.main.orthographicSize < cameraDistanceTo)
            {
                Camera.main.orthographicSize += Time.deltaTime * cameraSpeed;
            }
        }
    }

    private void LevelCompleted()
    {
        gameplayManager.LoadNextLevel(false, -1, false);
    }

    /// <summary>
    /// Plays EnemyDie on the path enemies, waits for enemy 0's animation, then either restarts the
    /// level (TryAgain) or completes it (GoToNextLevel).
    /// </summary>
    IEnumerator _EnemyDisappear(int mode)
    {
        for (int i = 0; i < pathEnemies.Length; i += 1)
        {
            if (pathEnemies[i].GetComponent<Animator>() != null)
            {
                pathEnemies[i].GetComponent<Animator>().Play("EnemyDie", -1, 0f);
            }
            if (i == 0)
            {
                if (pathEnemies[0] != null && pathEnemies[0].GetComponent<Animator>() != null)
                {
                    // length minus half of length is half the clip, so a 0.8 s death animation
                    // waits 0.4 s before the reset or level change.
                    float towait = pathEnemies[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length - 
                        pathEnemies[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length / 2;
                    yield return new WaitForSeconds(towait);
                    if (mode == (int)GameplayManager.EnemyDisappearType.TryAgain)
                    {
                        // Resets the line to opaque so the path is shown again and fades afresh
                        // from the start.
                        _MakeLineVisible();
                        _BackToStartPosition();
                        _ResetSpeed();
                        for (int j = 0; j < pathEnemies.Length; j += 1)
                        {
                            if (pathEnemies[j].GetComponent<TrailRenderer>() != null)
                            {
                                // Trails return 0.3 s later, after the cursor has moved back to
                                // distance 0, so no streak is drawn from the old position.
                                StartCoroutine(EnableTrailRenderer(pathEnemies[j]));
                            }
                        }
                        // Movement resumes 0.4 s after the reset, by name-based Invoke.
                        Invoke("EnemyStartToMove", 0.4f);
                    }
                    else if (mode == (int)GameplayManager.EnemyDisappearType.GoToNextLevel)
                    {
                        LevelCompleted();
                    }
                }
                else
                {
                    // Without an Animator on enemy 0, the reset runs after a zero-second wait and
                    // trails are not re-enabled.
                    yield return new WaitForSeconds(0f);
                    if (mode == (int)GameplayManager.EnemyDisappearType.TryAgain)
                    {
                        _MakeLineVisible();
                        _BackToStartPosition();
                        _ResetSpeed();
                        Invoke("EnemyStartToMove", 0.4f);
					}
                    else if (mode == (int)GameplayManager.EnemyDisappearType.GoToNextLevel)
                    {
                        LevelCompleted();
                    }
				}
			}
		}
    }

    /// <summary>
    /// Turns the object's TrailRenderer back on after 0.3 s; the object must have one.
    /// </summary>
    private IEnumerator EnableTrailRenderer(GameObject obj)
    {
        yield return new WaitForSeconds(0.3f);
        obj.GetComponent<TrailRenderer>().enabled = true;
        yield return null;
    }

    /// <summary>
    /// Moves cursor 0 to the curve's start by zeroing its travelled distance.
    /// </summary>
    private void _BackToStartPosition()
    {
        for (int i = 0; i < cursors.Length; i += 1)
        {
            if (i == 0)
            {
                cursors[i].Cursor.Distance = 0f;
            }
        }
    }

    /// <summary>
    /// Sets the starting speed, then marks every point of each delayed path (Delay above 0) with a
    /// PathBreakNode prefab parented to this level.
    /// </summary>
    private void _SetupPath()
    {
        _ResetSpeed();
        // draw the breaking nodes
        for (int i = 0; i < cursors.Length; i += 1)
        {
            if (cursors[i].Delay > 0f)
            {
                for (int j = 0; j < curves[i].PointsCount; j += 1)
                {
                    GameObject breakNode = (GameObject)Instantiate(Resources.Load("Prefabs/PathBreakNode"));
                    breakNode.transform.position = curves[i][j].PositionWorld;
                    breakNode.transform.parent = this.gameObject.transform;
                }
            }
        }
    }

    private void _ResetSpeed()
    {
        _UpdateEnemyPathSpeed(startSpeed);
    }

    /// <summary>
    /// Stores the new speed and writes it to cursor 0; callers pass startSpeed on reset or
    /// currentSpeed plus the per-round increase after a lap.
    /// </summary>
    private void _UpdateEnemyPathSpeed(float newSpeed)
    {
        currentSpeed = newSpeed;
        for (int i = 0; i < cursors.Length; i += 1)
        {
            if (i == 0)
            {
                cursors[i].Speed = currentSpeed;
                if (cursors[i].Delay > 0f)
                {
                    // The pause at each node shrinks by 0.05 s per counter step from its scene
                    // value, so a 1.5 s delay with internalCounter 10 becomes 1.0 s; once it is 0
                    // or less this branch no longer runs.
                    cursors[i].Delay = cursorsStartDelay[i] - (gameplayManager.internalCounter / 20f);
                }
            }
        }
    }

    private void _SetupLineRenderer()
    {
        for (int i = 0; i < lines.Length; i += 1)
        {
            if (gameManager.gameMode == (int)GameManager.GameMode.Arcade)
            {
                lines[i].startWidth = 0.3f;
                lines[i].endWidth = 0.3f;
            }
            else
            {
                lines[i].startWidth = 0.15f;
                lines[i].endWidth = 0.15f;
            }
        }
        _MakeLineVisible();
    }

    /// <summary>
    /// Any level type not matched keeps index 0, the same as Weird.
    /// </summary>
    private int _FindColorIndexByType()
    {
        int colorIndex = 0;
        if (levelType == LevelType.Weird)
        {
            colorIndex = 0;
        }
        else if (levelType == LevelType.ClosedLine)
        {
            colorIndex = 1;
        }
        else if (levelType == LevelType.OpenLine)
        {
            colorIndex = 2;
        }
        else if (levelType == LevelType.Delayed)
        {
            colorIndex = 3;
        }
        else if (levelType == LevelType.Boss)
        {
            colorIndex = 4;
        }
        else if (levelType == LevelType.Mixed)
        {
            colorIndex = 5;
        }

        return colorIndex;
    }

    /// <summary>
    /// White lines for Arcade and black for other modes, fully opaque; every call restarts the fade
    /// in Update.
    /// </summary>
    private void _MakeLineVisible()
    {
        Color lineColor;
        if (gameManager.gameMode == (int)GameManager.GameMode.Arcade)
        {
            lineColor = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            lineColor = new Color(0f, 0f, 0f, 1f);
        }
        for (int i = 0; i < lines.Length; i += 1)
        {
            lines[i].material.color = lineColor;
        }
    }

    private void _MakeLineInvisibile()
    {
        for (int i = 0; i < lines.Length; i += 1)
        {
            lines[i].material.color = new Color(0f, 0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Two passes over the containers: the first counts children with PathEnemy to size the array,
    /// and the second fills it in the same order, first container before second.
    /// </summary>
    private void _FindEnemies()
    {
        int enemyCount = 0;
        // Count enemies in container
        foreach (Transform child in enemiesContainer.transform)
        {
            if (child.gameObject.GetComponent<PathEnemy>() != null)
            {
                enemyCount += 1;
            }
        }
        // Count enemies in container two
        if (enemiesContainer2 != null)
        {
            foreach (Transform child in enemiesContainer2.transform)
            {
                if (child.gameObject.GetComponent<PathEnemy>() != null)
                {
                    enemyCount += 1;
                }
            }
        }
        pathEnemies = new GameObject[enemyCount];
        int i = 0;
        // Arcade swaps in the "_inverted" sprite and "white" trail and particle materials; other
        // modes use "Enemy" with "black".
        string enemySpriteFilename = "Enemy";
        string enemyMaterialColor = "black";
        if (gameManager.gameMode == (int)GameManager.GameMode.Arcade)
        {
            enemySpriteFilename += "_inverted";
            enemyMaterialColor = "white";
        }
        foreach (Transform child in enemiesContainer.transform)
        {
            if (child.gameObject.GetComponent<PathEnemy>() != null)
            {
                pathEnemies[i] = child.gameObject;
                // Non-boss enemies in the first container are restyled and need a SpriteRenderer,
                // TrailRenderer and ParticleSystemRenderer.
                if (levelType != LevelType.Boss)
                {
                    Sprite enemySprite = Resources.Load<Sprite>("Sprites/Enemy/" + enemySpriteFilename);
                    pathEnemies[i].GetComponent<SpriteRenderer>().sprite = enemySprite;
                    Material enemyTrailMaterial = Resources.Load<Material>("Materials/EnemyTrail_" + enemyMaterialColor);
                    pathEnemies[i].GetComponent<TrailRenderer>().material = enemyTrailMaterial;
                    pathEnemies[i].GetComponent<TrailRenderer>().sortingLayerName = "Background";
                    pathEnemies[i].GetComponent<TrailRenderer>().sortingOrder = 10;
                    pathEnemies[i].GetComponent<ParticleSystemRenderer>().material = Resources.Load<Material>("Materials/EnemyParticle_" + enemyMaterialColor);
                    pathEnemies[i].GetComponent<ParticleSystemRenderer>().material = Resources.Load<Material>("Materials/EnemyParticle_" + enemyMaterialColor);
                }
                i += 1;
            }
        }
        if (enemiesContainer2 != null)
        {
            foreach (Transform child in enemiesContainer2.transform)
            {
                if (child.gameObject.GetComponent<PathEnemy>() != null)
                {
                    pathEnemies[i] = child.gameObject;
                    i += 1;
                }
            }
        }
    }

    /// <summary>
    /// Collects direct children tagged LevelPath; each must carry a BGCurve, a
    /// BGCcCursorChangeLinear and a LineRenderer, stored under the same index.
    /// </summary>
    private void _FindPaths()
    {
        int pathCount = 0;
        foreach (Transform child in transform)
        {
            if (child.tag == "LevelPath")
            {
                pathCount += 1;
            }
        }
        levelPaths = new GameObject[pathCount];
        curves = new BGCurve[pathCount];
        cursors = new BGCcCursorChangeLinear[pathCount];
        lines = new LineRenderer[pathCount];
        cursorsStartDelay = new float[pathCount];
        int i = 0;
        foreach (Transform child in transform)
        {
            if (child.tag == "LevelPath")
            {
                levelPaths[i] = child.gameObject;
                curves[i] = levelPaths[i].GetComponent<BGCurve>();
                cursors[i] = levelPaths[i].GetComponent<BGCcCursorChangeLinear>();
                lines[i] = levelPaths[i].GetComponent<LineRenderer>();
                cursorsStartDelay[i] = cursors[i].Delay;
                i += 1;
            }
        }
    }

    /// <summary>
    /// Same count-then-fill pattern over direct children, here for GrowingEnemy; it and the three
    /// below search this object, not the enemy containers.
    /// </summary>
    private void _FindGrowingEnemies()
    {
        int enemyCount = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<GrowingEnemy>() != null)
            {
                enemyCount += 1;
            }
        }
        growingEnemies = new GameObject[enemyCount];
        int i = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<GrowingEnemy>() != null)
            {
                growingEnemies[i] = child.gameObject;
                i += 1;
            }
        }
    }

    private void _FindRotatingEnemies()
    {
        int enemyCount = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<RotatingBoss>() != null)
            {
                enemyCount += 1;
            }
        }
        rotatingEnemies = new GameObject[enemyCount];
        int i = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<RotatingBoss>() != null)
            {
                rotatingEnemies[i] = child.gameObject;
                i += 1;
            }
        }
    }

    private void _FindLaserEnemies()
    {
        int enemyCount = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<LaserEnemy>() != null)
            {
                enemyCount += 1;
            }
        }
        laserEnemies = new GameObject[enemyCount];
        int i = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<LaserEnemy>() != null)
            {
                laserEnemies[i] = child.gameObject;
                i += 1;
            }
        }
    }

    private void _FindBlockEnemies()
    {
        int enemyCount = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<BlockEnemy>() != null)
            {
                enemyCount += 1;
            }
        }
        blockEnemies = new GameObject[enemyCount];
        int i = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.GetComponent<BlockEnemy>() != null)
            {
                blockEnemies[i] = child.gameObject;
                i += 1;
            }
        }
    }

    private bool _IsBossBattle()
    {
        return levelType == LevelType.Boss;
    }

    /// <summary>
    /// Invoked by name from Start three seconds into a boss intro.
    /// </summary>
    private void _HideBossBattleText()
    {
        gameManager.HideBossFightText(true);
    }
}
