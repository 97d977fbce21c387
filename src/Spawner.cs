/*
 * Spawns enemies, asteroids, bosses and an occasional present once per frame, paced by the
 * FFTAnalyzer rmsValue loudness and by the clip length. Start builds four pools, each from one
 * randomly chosen prefab, then drops the prefab references, so the pools are the only source of
 * those enemies afterwards. Some timers hold absolute deadlines compared against Time.time, while
 * _curTime3 and _currTime4 add up deltaTime. While BossIsSpawned is set, only pooled asteroids
 * spawn. The boss's OnDestroyed handler schedules the next boss, and the boss classes clear
 * BossIsSpawned in their own OnDestroy.
 */
using System;
using System.Linq;
using UnityEngine;

public class Spawner : Singleton<Spawner>
{
    public Transform[] Spawners;

    public AIBaseQuick[] BaseAIs;

    public SpacePlaneAI[] BaseAI2s;

    public RandomMovement[] BaseAI3s;

    public AsteoridAI AsteoAI;

    public GameObject Asteorid;

    /// <summary>
    /// Draws a new random spawner on every read, so two reads usually give different points. The
    /// wave code caches it once in tr for that reason.
    /// </summary>
    private Transform RandomTr { get { return Spawners[UnityEngine.Random.Range(0, Spawners.Length)]; } }

    private ObjectPool<AI> _base;

    private ObjectPool<AI> _base2;

    private ObjectPool<AI> _base3;

    private ObjectPool<AI> _asteo;

    public GameObject[] Bosses;

    internal bool BossIsSpawned;

    internal IBoss ActiveBoss;
    private int spawnPresentIn;

    internal bool Disabled { get; set; }

    void Start()
    {
        // The first boss appears 30% of the way into the track. For example, a 200 s clip gives 60
        // s.
        bossSpawnTime = 0.3f * Singleton<FFTAnalyzer>.instance.AudioSource.clip.length;
        _base = new ObjectPool<AI>(Helper.GetRandomElement(BaseAIs), 12);
        _asteo = new ObjectPool<AI>(AsteoAI, 10);
        _base2 = new ObjectPool<AI>(Helper.GetRandomElement(BaseAI2s), 15);
        _base3 = new ObjectPool<AI>(Helper.GetRandomElement(BaseAI3s), 18);
        // From here on these fields are null, and only the pools created above keep the chosen
        // prefabs.
        BaseAI3s = null;
        BaseAIs = null;
        BaseAI2s = null;
        AsteoAI = null;
        _currentTime = Time.time + 3.5f;
        _curTime2 = 0;
        _bossTimeCounter = Time.time + bossSpawnTime;
        _asteoCounter = Time.time + 30f;
        // Pushes the present deadline about 10000 s out, so by default no present appears.
        spawnPresentIn = Mathf.CeilToInt(Time.time + 10000);
        // Integer Range(0, 25) yields 0 to 24, so 5 of 25 values (20%) schedule the present
        // instead. Its time is now plus 40 up to one less than the floored clip length, in
        // seconds.
        if (UnityEngine.Random.Range(0, 25) >= 20)
        {
            spawnPresentIn = Mathf.RoundToInt(Time.time) + UnityEngine.Random.Range(40, Mathf.FloorToInt(Singleton<FFTAnalyzer>.instance.AudioSource.clip.length));
        }
    }

    float bossSpawnTime;

    void Update()
    {
        if (Disabled)
            return;
        if (BossIsSpawned)
        {
            // During a boss fight, a pooled asteroid spawns every 3.5 s with speed rmsValue*3 + 1.
            // For example, rms 0.5 gives speed 2.5.
            if (_currentTime < Time.time)
            {
                var ast = _asteo.Instantiate(RandomTr.position, Quaternion.identity);
                ast.Speed = (Singleton<FFTAnalyzer>.instance.rmsValue*3) + 1;
                ast.SetPool(_asteo);
                _currentTime = Time.time + 3.5f;
            }
            return;
        }
        if (_bossTimeCounter < Time.time)
        {
            // Integer Range(4, 6) picks spawner 4 or 5, so Spawners needs at least six entries.
            // The boss is the first IBoss component found on the new instance.
            ActiveBoss = Instantiate(Bosses[UnityEngine.Random.Range(0, Bosses.Length)], Spawners[UnityEngine.Random.Range(4, 6)].position, Quaternion.identity).GetComponents<MonoBehaviour>().OfType<IBoss>().First();
            // Keeps the deadline far in the future so no second boss spawns. The handler below
            // restores it to now plus bossSpawnTime when the boss is destroyed.
            _bossTimeCounter = 100000000f;
            ActiveBoss.OnDestroyed +=
                (a, b) =>
                {
                    _bossTimeCounter = Time.time + bossSpawnTime;    
                };
            BossIsSpawned = true;
        }
        #region Asteroid Spawner

        var val = Singleton<FFTAnalyzer>.instance.rmsValue;

        if (_asteoCounter < Time.time)
        {
            // A physics asteroid, not pooled, comes every 30 s from spawner 1, 2 or 3. It is
            // pushed toward the ship with force 18000 and scaled by 0.8 to 1.5.
            var ast = Instantiate(Asteorid, Spawners[UnityEngine.Random.Range(1, 4)].position, Quaternion.identity);
            ast.GetComponent<Rigidbody2D>().AddForce((Singleton<Ship>.instance.ThisTransform.position - ast.transform.position).normalized * 18000);
            ast.transform.localScale *= UnityEngine.Random.Range(0.8f, 1.5f);
            _asteoCounter = Time.time + 30f;
        }

        #endregion

        #region Spawn calculations

        // When quiet (rms below 0.7), a pooled asteroid spawns every 3 s and a plane every 4 s.
        // When loud, grouped waves spawn on accumulating timers instead.
        if (val < .7f)
        {
            if (_currentTime < Time.time)
            {
                var ast = _asteo.Instantiate(RandomTr.position, Quaternion.identity);
                ast.SetPool(_asteo);
                _currentTime = Time.time + 3f;
                // Spawns the present at most once: the absolute deadline then becomes 10000 s.
                if (Time.time > spawnPresentIn)
                {
                    Instantiate(Resources.Load<GameObject>("Present"), new Vector2(UnityEngine.Random.Range(-6.2f, 6.2f), UnityEngine.Random.Range(-1.81f, 1.8f)), Quaternion.identity);
                    spawnPresentIn = 10000;
                }
            }
            if (_curTime2 < Time.time)
            {
                var plane = _base2.Instantiate(RandomTr.position, Quaternion.identity);
                plane.SetPool(_base2);
                _curTime2 = Time.time + 4f;
            }

        }
        else
        {
            _curTime3 += Time.deltaTime;
            // The interval shrinks as loudness grows. For example, rms 1.0 gives a wave after 3 s.
            if (_curTime3 > 4f - Singleton<FFTAnalyzer>.instance.rmsValue)
            {
                var tr = RandomTr;
                // The spawner counts as Up or Down, by the sign of y, when Helper.Approximately
                // matches its x to 0 with 5f. Otherwise it counts as Left or Right, by the sign of
                // x.
                ActualPosition position = Helper.Approximately(tr.position.x, 0f, 5f) ? (tr.position.y > 0 ? ActualPosition.Up : ActualPosition.Down) : (tr.position.x < 0f ? ActualPosition.Left : ActualPosition.Right);
                // The bound Range(4, 7) is drawn again on every loop check, so the wave stops the
                // first time i reaches a freshly drawn value from 4 to 6.
                for (int i = 0; i < UnityEngine.Random.Range(4, 7); i++)
                {
                    var ai = _base.Instantiate(tr.position + GetFormation(position, i), Quaternion.identity);
                    ai.SetPool(_base);
                }
                _curTime3 = 0f;
            }

            _currTime4 += Time.deltaTime;
            if (_currTime4 > (3.5f - val))
            {
                var tr = RandomTr;
                ActualPosition position = Helper.Approximately(tr.position.x, 0f, 5f) ? (tr.position.y > 0 ? ActualPosition.Up : ActualPosition.Down) : (tr.position.x < 0f ? ActualPosition.Left : ActualPosition.Right);
                for (int i = 0; i < UnityEngine.Random.Range(3, 7); i++)
                {
                    var ai = _base3.Instantiate(tr.position + GetFormation(position, i), Quaternion.identity);
                    ai.SetPool(_base3);
                }
                _currTime4 = 0f;
            }
        }

        #endregion
    }

    /// <summary>
    /// Each call draws its own random Formation, so members of one wave can mix row and column
    /// offsets. The offset is translation units along one axis; for example, Column from Up with
    /// translation 2 gives (0, 2). Any other enum value returns zero, stacking that member on the
    /// spawner.
    /// </summary>
    Vector3 GetFormation(ActualPosition position, int translation)
    {
        switch (Helper.GetRandomEnum<Formation>())
        {
            case Formation.Row:
                if (position == ActualPosition.Left)
                    return new Vector3(0, -translation);
                if (position == ActualPosition.Up || position == ActualPosition.Down)
                    return new Vector3(translation, 0);
                return new Vector3(0, translation);
            case Formation.Column:
                if (position == ActualPosition.Up)
                    return new Vector3(0, translation);
                if (position == ActualPosition.Down)
                    return new Vector3(0, -translation);
                return new Vector3(translation, 0);
            default:
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Absolute deadline for the unpooled asteroid, compared against Time.time.
    /// </summary>
    float _asteoCounter;

    float _curTime2;

    /// <summary>
    /// Accumulates deltaTime toward the next _base wave and is reset to 0 after each wave.
    /// </summary>
    float _curTime3;

    /// <summary>
    /// Accumulates deltaTime toward the next _base3 wave and is reset to 0 after each wave.
    /// </summary>
    float _currTime4;

    float _bossTimeCounter;

    float _currentTime;
}
