/*
 * Builds the game level in code. Resources creates the shared sounds, effects and prefabs, stores
 * them in static fields, and registers the player ships, the present and the sprites under
 * resource names. Build then creates the scene's objects and wires those stored prefabs into them,
 * so Resources has to run first or Build reads null fields. Each prefab method assembles one
 * object tree with its components, colliders and tags, using the helpers at the end for damage
 * acceptors, particle systems and colliders. UI panels are built hidden, and each label carries an
 * English text and a Slovak translation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;
using Welteria;

namespace Host
{
    /// <summary>
    /// Scene 1 "Game", built in code as the scene file would hold it, and the level's prefabs (one
    /// method each) and Resources. The field: visible about x ±8.3, y ±4.5; spawn points just outside
    /// it; the Destroyer edges farther out (x ±18, y ±13), past every formation.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Pooled enemies and the asteroid go on layer 9, and GlobalTrigger goes on layer 8; these
        /// values are used here only as layer indices.
        /// </summary>
        const int BoundsLayer = 9, GlobalTriggerLayer = 8;
        /// <summary>
        /// These fields are set by Resources and read by the prefab methods and Build; each one
        /// stays null until Resources has run.
        /// </summary>
        static AudioClip boom, laserSound;
        static ParticleSystem explosion;
        static GameObject enemyExplosion, bigExplosion, asteorid;
        static AIBaseQuick quick;
        static SpacePlaneAI plane;
        static RandomMovement random;
        static AsteoridAI smallAsteorid;
        static GameObject[] bosses;
        static PowerUp[] powerups;
        static PowerUp shipPart;

        // ---- Resources ----

        public static void Resources()
        {
            // Sounds and one-shot effects are made first because later prefab methods copy them
            // into components: ShipPrefab reads laserSound and explosion, and Acceptor reads boom
            // and enemyExplosion.
            boom = Make.Sound("explosion");
            laserSound = Make.Sound("laser");
            explosion = OneShotPrefab("Explosion").GetComponent<ParticleSystem>();
            enemyExplosion = OneShotPrefab("EnemyExplosion");
            bigExplosion = BigExplosionPrefab();
            // Arguments are speed, hit points and score. AIBaseQuick moves at 2.5 with 2 hit
            // points for 30 points; the other three keep speed 0.
            quick = EnemyPrefab<AIBaseQuick>("AIBaseQuick", 2.5f, 2, 30);
            plane = EnemyPrefab<SpacePlaneAI>("SpacePlaneAI", 0f, 3, 40);
            random = EnemyPrefab<RandomMovement>("RandomMovement", 0f, 1, 20);
            smallAsteorid = EnemyPrefab<AsteoridAI>("AsteoridAI", 0f, 2, 25);
            asteorid = AsteoridPrefab();
            // The seven bosses, in this order, become Spawner.Bosses. The five power-ups become
            // PowerupManager.Powerups, and the ship part is kept apart as PowerupManager.ShipPart.
            bosses = new[] { CaterpillarBossPrefab(), CelesticBossPrefab(), KillarBossPrefab(), LaserBossPrefab(), TankBossPrefab(), UfoBossPrefab(), UfoBoss2Prefab() };
            powerups = new[] { PowerUpPrefab(PowerType.Volume), PowerUpPrefab(PowerType.Coins), PowerUpPrefab(PowerType.Missle), PowerUpPrefab(PowerType.Multiplier), PowerUpPrefab(PowerType.Bomb) };
            shipPart = PowerUpPrefab(PowerType.Part);
            // Speed, hit points and laser count per ship: Basic Fighter 5, 5, 1; Interceptor 6.5,
            // 4, 2; Valia 6, 7, 3.
            EngineHost.Resource("PlayerShips/Basic Fighter", ShipPrefab("Basic Fighter", 5f, 5, 1));
            EngineHost.Resource("PlayerShips/Interceptor", ShipPrefab("Interceptor", 6.5f, 4, 2));
            EngineHost.Resource("PlayerShips/Valia", ShipPrefab("Valia", 6f, 7, 3));
            EngineHost.Resource("Present", PresentPrefab());
            // Each sprite is registered under its own name.
            foreach (var art in new[] { "Money", "PartImged", "Volume", "Multiplierx10", "Experience" })
                EngineHost.Resource(art, Make.Sprite(art));
        }

        // ---- the scene ----

        public static void Build()
        {
            // The camera sits at z -10, in front of every background placed at z 8 to 11, and
            // carries the MainCamera tag so that Camera.main finds it.
            var camera = Make.Object("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(Animation), typeof(BloomOptimized), typeof(CameraRefrain));
            camera.tag = "MainCamera";
            // The camera gets two clips: shake, lasting 0.3 s, and refrain, lasting 2 s.
            Make.Animation(camera, false, Make.Clip("shake", 0.3f), Make.Clip("refrain", 2f));

            var gm = Make.Object("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
            // Six colours are offered: red, green, cyan, yellow, magenta and orange.
            gm.ColorChoices = new[] { Color.red, Color.green, new Color(0f, 1f, 1f), Color.yellow, new Color(1f, 0f, 1f), new Color(1f, 0.5f, 0f) };
            // Set by member name through Make.Set to the bomb blast prefab's transform, which
            // Resources made.
            Make.Set(gm, "BigExplosion", bigExplosion.transform);

            var canvas = Make.Object("Canvas", null, typeof(RectTransform)).transform;
            gm.ScoreTx = Make.Text("Score", canvas, "0");
            gm.MutliTx = Make.Text("Multiplier", canvas, "x1");
            gm.CoinsTx = Make.Text("Coins", canvas, "0");
            gm.BombsTx = Make.Text("Bombs", canvas, "1");
            gm.SongName = Make.Text("SongName", canvas);
            gm.SongName.gameObject.AddComponent<SongTitle>();
            Make.Animation(gm.SongName.gameObject, false, Make.Clip("songtitle", 3f));
            // HP is reversed and shown. Volume is not reversed and is shown. BossHP is reversed
            // and starts hidden.
            gm.HPBar = Bar("HP", canvas, true, true);
            gm.VolumeBar = Bar("Volume", canvas, false, true);
            gm.BossHPBarGlobal = Bar("BossHP", canvas, true, false);
            var songBar = Make.Object("SongBar", canvas, typeof(RectTransform), typeof(Image), typeof(SongPointer), typeof(SongBar));
            // The boss marker is a child of the song bar at local x 0.3.
            songBar.GetComponent<SongBar>().BossSpawnTime = Make.Object("BossSpawnTime", songBar.transform, new Vector3(0.3f, 0), typeof(RectTransform)).transform;
            gm.JoystickObject = Make.Object("Joystick", canvas, typeof(RectTransform), typeof(Image));
            gm.DPadObject = Make.Object("DPad", canvas, typeof(RectTransform), typeof(Image));
            // The joystick stays active and the D-pad starts hidden.
            gm.DPadObject.SetActive(false);
            // The bomb button is wired to gm.ExplodeBomb. The button is also stored as
            // ExplosionButton, and its object as BombOjbect.
            var bomb = Make.Button("BombButton", canvas, gm, "ExplodeBomb");
            Make.Set(gm, "ExplosionButton", bomb);
            gm.BombOjbect = bomb.gameObject;
            StartPowerupButton("VolumePowerup", canvas, "Volume Powerup", "Full volume", "Plná hlasitosť");
            StartPowerupButton("MultiplierPowerup", canvas, "Multiplier Powerup", "Multiplier +10", "Násobič +10");
            Make.Object("AlphaBlink", canvas, typeof(RectTransform), typeof(Image), typeof(AlphaBlink));
            // Kept in a variable because its particle system is assigned further down, once the
            // FrequencyBlink effect exists.
            var tint = Make.Object("FrequencyTint", canvas, typeof(RectTransform), typeof(Image), typeof(AssignColorToParticle)).GetComponent<AssignColorToParticle>();
            TutorialPanel(canvas);
            // The GameManager is passed in because the rating panel's Menu button targets it
            // rather than DeathAndRating.
            DeathAndRatingPanel(canvas, gm);

            Make.Object("GameSettings", null, typeof(GameSettings));
            var browser = Make.Object("TrackBrowser", null, typeof(RTestBrowser)).GetComponent<RTestBrowser>();
            Make.Set(browser, "FileExtension", "*.mp3");
            // The player spawns at (0, -2.5), below centre and inside the visible field.
            Make.Object("PlayerSpawn", null, typeof(PlayerSpawn)).GetComponent<PlayerSpawn>().SpawnPos = new Vector2(0, -2.5f);
            // The spawner reads the enemy, asteroid and boss prefabs that Resources stored.
            SpawnerObject();
            var pm = Make.Object("PowerupManager", null, typeof(PowerupManager)).GetComponent<PowerupManager>();
            pm.Powerups = powerups;
            pm.ShipPart = shipPart;

            // A kinematic body with a 19 by 11 trigger box covers x ±9.5 and y ±5.5. That encloses
            // the visible field, but not the spawn points at x ±10.5 and y ±6.5, so spawned
            // enemies start outside it.
            var global = Make.Object("GlobalTrigger", null, typeof(Rigidbody2D), typeof(GlobalTrigger));
            global.layer = GlobalTriggerLayer;
            global.GetComponent<Rigidbody2D>().isKinematic = true;
            Box(global, 19f, 11f, true);
            // Top and bottom are 38 wide, spanning x -19 to 19, past the side edges at ±18. The
            // sides are 27 tall, spanning y -13.5 to 13.5. The four boxes therefore overlap at the
            // corners and leave no gap.
            Edge("Edge Top", 0, 13, 38, 1);
            Edge("Edge Bottom", 0, -13, 38, 1);
            Edge("Edge Left", -18, 0, 1, 27);
            Edge("Edge Right", 18, 0, 1, 27);

            // Background and the music-driven effects, one object each.
            Make.Object("ImaginiBG", null, new Vector3(0, 0, 10), typeof(SpriteRenderer));
            // Depth runs from RandomBG at z 11, farthest from the camera, through ImaginiBG at 10
            // and BGBlink at 9, to the stars, planet and moon at 8.
            Make.Object("RandomBG", null, new Vector3(0, 0, 11), typeof(SpriteRenderer), typeof(RandomBG))
                .GetComponent<RandomBG>().Bgs = new[] { Make.Sprite("bg1"), Make.Sprite("bg2"), Make.Sprite("bg3") };
            Make.Object("BGBlink", null, new Vector3(0, 0, 9), typeof(SpriteRenderer), typeof(BGBlink));
            // The stars drift down at 0.2 units per second.
            Make.Object("Stars", null, new Vector3(0, 0, 8), typeof(SpriteRenderer), typeof(AutoMove)).GetComponent<AutoMove>().moveUnitsPerSecond = new Vector3(0, -0.2f, 0);
            var planet = Make.Object("Planet", null, new Vector3(6, 3, 8), typeof(SpriteRenderer), typeof(FollowedObject)).GetComponent<FollowedObject>();
            var moon = Make.Object("Moon", null, new Vector3(-6, 3, 8), typeof(SpriteRenderer), typeof(FollowingObject)).GetComponent<FollowingObject>();
            // The moon starts at (-6, 3), mirrored from the planet at (6, 3), and follows it at no
            // more than 0.3.
            moon.target = planet;
            moon.maxSpeed = 0.3f;
            var light = Make.Object("Light", null, typeof(Light), typeof(csLightControl)).GetComponent<csLightControl>();
            // The light control gets its own object's Light and a delay of 1.
            light._lihgt = light.GetComponent<Light>();
            light.Delay = 1f;
            var fx = Make.Object("Effects", null).transform;
            // Each Effect makes a child particle system that loops at 20 per second and plays on
            // awake, then adds the behaviour. RefrainSparks and RefrainBurst get Value 0.8.
            Effect<ActivateOnRefrain>("RefrainSparks", fx).Value = 0.8f;
            Effect<AntiqlimaxFilter>("AntiqlimaxDust", fx);
            Effect<BGNoise>("BGNoise", fx);
            // Completes the tint made earlier: its particle system is FrequencyBlink's, and its
            // Image is its own.
            tint.System = Effect<BlinkOnFrequency>("FrequencyBlink", fx).GetComponent<ParticleSystem>();
            tint.Change = tint.GetComponent<Image>();
            Effect<RMSEmission>("RMSEmission", fx);
            Effect<RefrainFilter>("RefrainBurst", fx).Value = 0.8f;
            Effect<SparkParticleRMS>("Sparks", fx);
            Effect<MusicExplosion>("MusicExplosion", fx);
            Effect<DestroyEffect>("StartFlash", fx);
            var sub = Make.Object("SubFrequency", fx, typeof(SubFrequency)).GetComponent<SubFrequency>();
            // system1 and system2 are set by member name, each to a 20-per-second looping child of
            // SubFrequency.
            Make.Set(sub, "system1", Particles("Bass1", sub.transform, 20f));
            Make.Set(sub, "system2", Particles("Bass2", sub.transform, 20f));
        }

        /// <summary>
        /// Makes a holder image with a child bar that carries LoadElement, and returns the bar. The
        /// active flag applies to the holder, so a hidden holder hides its bar too.
        /// </summary>
        static LoadElement Bar(string name, Transform parent, bool reversed, bool active)
        {
            var holder = Make.Object(name, parent, typeof(RectTransform), typeof(Image));
            var bar = Make.Object(name + "Bar", holder.transform, typeof(RectTransform), typeof(Image), typeof(LoadElement)).GetComponent<LoadElement>();
            bar.Reversed = reversed;
            holder.SetActive(active);
            return bar;
        }

        /// <summary>
        /// The button's persistent onClick listener calls StartPowerup.Use. The item string names
        /// the power-up, and the caption goes on a child named Text.
        /// </summary>
        static void StartPowerupButton(string name, Transform parent, string item, string english, string slovak)
        {
            var g = Make.Object(name, parent, typeof(RectTransform), typeof(Image), typeof(StartPowerup), typeof(Button));
            g.GetComponent<StartPowerup>().item = item;
            g.GetComponent<Button>().onClick.AddPersistentListener(g.GetComponent<StartPowerup>(), "Use");
            Label("Text", g.transform, english, slovak);
        }

        /// <summary>
        /// The tutorial panel holds an instruction text and a Continue button wired to the Tutorial
        /// component.
        /// </summary>
        static void TutorialPanel(Transform canvas)
        {
            var t = Make.Object("Tutorial", canvas, typeof(RectTransform), typeof(Image), typeof(Tutorial)).GetComponent<Tutorial>();
            Label("TutorialText", t.transform, "Move with the joystick, the ship aims and fires by itself. Bombs clear the screen.",
                "Pohybuj sa joystickom, loď mieri a strieľa sama. Bomby vyčistia obrazovku.");
            Label("Text", Make.Button("ContinueButton", t.transform, t, "Continue").transform, "Continue", "Pokračovať");
        }

        static void DeathAndRatingPanel(Transform canvas, GameManager gm)
        {
            var dr = Make.Object("DeathAndRating", canvas, typeof(RectTransform), typeof(DeathAndRating)).GetComponent<DeathAndRating>();
            // The death screen object is stored both in dr.DeathObject and in death, which the
            // following lines fill.
            var death = dr.DeathObject = Make.Object("DeathScreen", dr.transform, typeof(RectTransform), typeof(Image));
            Label("DeathTitle", death.transform, "Your ship is destroyed", "Tvoja loď je zničená");
            // The countdown text starts at "5".
            dr.DeathCounter = Make.Text("DeathCounter", death.transform, "5");
            Label("TokensLabel", death.transform, "Respawn tokens:", "Žetóny oživenia:");
            dr.TokensLeft = Make.Text("TokensLeft", death.transform);
            Label("Text", Make.Button("RespawnButton", death.transform, dr, "ResetDeath").transform, "Respawn", "Oživiť");
            // The token panel is a child of the death screen, so it is hidden whenever the death
            // screen is.
            var tokens = dr.TokenPanel = Make.Object("TokenPanel", death.transform, typeof(RectTransform), typeof(Image));
            Label("TokenText", tokens.transform, "Buy a respawn token for 600 coins?", "Kúpiť žetón oživenia za 600 mincí?");
            Label("Text", Make.Button("BuyTokenButton", tokens.transform, dr, "BuyTokens").transform, "Buy", "Kúpiť");
            Label("Text", Make.Button("CancelButton", tokens.transform, dr, "SetTokens", false).transform, "Cancel", "Zrušiť");
            // Both are built with their children and then hidden: the token panel first, then the
            // death screen.
            tokens.SetActive(false);
            death.SetActive(false);

            // RatingSingle sits two levels under DeathAndRating, as FunctionCallRedirect expects.
            var panel = Make.Object("Rating", dr.transform, typeof(RectTransform));
            var rating = dr.RatingSingle = Make.Object("RatingSingle", panel.transform, typeof(RectTransform), typeof(Image), typeof(FunctionCallRedirect));
            // The 2 s endlevel clip fires ActivatePresent at 0.5 s, SingleCallRating at 1 s and
            // PlaySingleIdle at 2 s, its end. The 2 s idle clip follows it.
            Make.Animation(rating, false,
                Make.Clip("endlevel", 2f, false, (0.5f, "ActivatePresent"), (1f, "SingleCallRating"), (2f, "PlaySingleIdle")),
                Make.Clip("endlevel_idle", 2f, true));
            dr.EndText = Label("EndText", rating.transform, "Track complete", "Skladba dokončená");
            dr.SingleScore = Value("SingleScore", rating.transform, "Score", "Skóre");
            dr.SingleCoins = Value("SingleCoins", rating.transform, "Coins", "Mince");
            dr.SingleBonus = Value("SingleBonus", rating.transform, "Bonus", "Bonus");
            dr.BossKills = Value("BossKills", rating.transform, "Bosses killed", "Zničení bossovia");
            Label("Text", Make.Button("ShareButton", rating.transform, dr, "ShareScore").transform, "Share", "Zdieľať");
            Label("Text", Make.Button("LeaderboardsButton", rating.transform, dr, "ShowLeaderboards").transform, "Leaderboards", "Rebríčky");
            Label("Text", Make.Button("AchievementsButton", rating.transform, dr, "ShowAchievements").transform, "Achievements", "Úspechy");
            Label("Text", Make.Button("MenuButton", rating.transform, gm, "LoadLevel", 0).transform, "Menu", "Menu");
            // The present object is stored in dr.Present and in gift. Its ItemHolder groups the
            // image, the name and the count texts for PresentManager.
            var gift = dr.Present = Make.Object("Present", rating.transform, typeof(RectTransform), typeof(PresentManager));
            Label("PresentTitle", gift.transform, "You found a present!", "Našiel si darček!");
            var holder = Make.Object("ItemHolder", gift.transform, typeof(RectTransform));
            Make.Object("ItemImage", holder.transform, typeof(RectTransform), typeof(Image));
            Make.Text("ItemName", holder.transform);
            Make.Text("ItemCount", holder.transform);
            gift.GetComponent<PresentManager>().ItemHolder = holder.transform;
            // The present and then the rating panel are hidden once built.
            gift.SetActive(false);
            rating.SetActive(false);
        }

        static void SpawnerObject()
        {
            var s = Make.Object("Spawner", null, typeof(Spawner)).GetComponent<Spawner>();
            // Indices 0 to 5 are: top, left upper, right upper, bottom, left lower, right lower.
            // Each point is just outside the visible x ±8.3 and y ±4.5, and inside the Destroyer
            // edges.
            var points = new[] { new Vector2(0, 6.5f), new Vector2(-10.5f, 2.5f), new Vector2(10.5f, 2.5f), new Vector2(0, -6.5f), new Vector2(-10.5f, -2.5f), new Vector2(10.5f, -2.5f) };
            s.Spawners = new Transform[points.Length];
            for (int i = 0; i < points.Length; i++)
                s.Spawners[i] = Make.Object("SpawnPoint " + i, s.transform, points[i]).transform;
            // Each base AI list holds one pooled prefab.
            s.BaseAIs = new[] { quick };
            s.BaseAI2s = new[] { plane };
            s.BaseAI3s = new[] { random };
            s.AsteoAI = smallAsteorid;
            s.Asteorid = asteorid;
            s.Bosses = bosses;
        }

        static void Edge(string name, float x, float y, float w, float h)
        {
            // A Destroyer with Tag "Junk" on a trigger box of the given size, centred at (x, y).
            var g = Make.Object(name, null, new Vector3(x, y), typeof(Destroyer));
            g.GetComponent<Destroyer>().Tag = "Junk";
            Box(g, w, h, true);
        }

        /// <summary>
        /// The particle system emits 20 per second, loops and plays on awake before the behaviour
        /// is added.
        /// </summary>
        static T Effect<T>(string name, Transform parent) where T : MonoBehaviour => Particles(name, parent, 20f).gameObject.AddComponent<T>();

        // ---- prefabs: the player's ships ----

        static GameObject ShipPrefab(string name, float speed, int hp, int lasers)
        {
            var g = Make.Prefab(name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(AudioSource), typeof(Ship), typeof(ShipLasers));
            // The ship has the Player tag and a solid circle of radius 0.4, not a trigger.
            g.tag = "Player";
            Circle(g, 0.4f, false);
            var source = g.GetComponent<AudioSource>();
            source.clip = laserSound;
            // With playOnAwake off, the laser sound does not play when the ship is created.
            source.playOnAwake = false;
            var ship = g.GetComponent<Ship>();
            ship.Speed = speed;
            ship.ExplosionPrefab = explosion;
            // _maxHp is set by member name.
            Make.Set(ship, "_maxHp", hp);
            Make.Object("New sprite player", g.transform, typeof(SpriteRenderer));
            var systems = new ParticleSystem[lasers];
            for (int i = 0; i < lasers; i++)
            {
                // Named by their damage, as DamageAcceptor.OnParticleCollision reads it.
                systems[i] = Particles("1", g.transform, 1f);
                // The emitters are spaced 0.3 apart around x 0 at height 0.5. For three lasers
                // this gives x -0.3, 0 and 0.3; for two lasers, -0.15 and 0.15.
                systems[i].transform.localPosition = new Vector3((i - (lasers - 1) / 2f) * 0.3f, 0.5f);
            }
            // Ship and ShipLasers share the same array of emitters.
            ship.BasicLaserParticleSystems = systems;
            g.GetComponent<ShipLasers>().systems = systems;
            return g;
        }

        // ---- prefabs: effects ----

        /// <summary>A short burst: the ship's pooled explosion and the enemies' DestroyEffect.</summary>
        static GameObject OneShotPrefab(string name)
        {
            var g = Make.Prefab(name, typeof(ParticleSystem));
            // The burst lasts 0.3 s at 100 per second, roughly 30 particles, each living 0.6 s.
            OneShot(g.GetComponent<ParticleSystem>());
            return g;
        }

        /// <summary>The bomb's blast: its clip grows it until BigExplosion removes it past scale 10.</summary>
        static GameObject BigExplosionPrefab()
        {
            var g = Make.Prefab("BigExplosion", typeof(Rigidbody2D), typeof(ParticleSystem), typeof(BigExplosion));
            // The blast is a kinematic trigger circle of radius 1 that hits what it overlaps
            // without pushing it.
            g.GetComponent<Rigidbody2D>().isKinematic = true;
            Circle(g, 1f, true);
            OneShot(g.GetComponent<ParticleSystem>());
            var grow = Make.Clip("bigexplosion_grow", 0.6f);
            // The scale curve runs from 1 at the start to 11 at 0.6 s, ending above the removal
            // scale of 10.
            grow.SetCurve("", typeof(Transform), "m_LocalScale", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.6f, 11)));
            Make.Animation(g, true, grow);
            return g;
        }

        // ---- prefabs: enemies ----

        /// <summary>A pooled enemy, saved inactive: it wakes when its pool hands it out.</summary>
        static T EnemyPrefab<T>(string name, float speed, int hp, int score) where T : AI
        {
            // T is the AI behaviour, and the returned component gives the caller the prefab typed
            // by its AI.
            var g = Make.Prefab(name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(T));
            g.tag = "Enemy";
            // The enemy has the Enemy tag on layer 9 and a solid circle of radius 0.4.
            g.layer = BoundsLayer;
            Circle(g, 0.4f, false);
            // Two hit points or more as given, with DestroyOnDeath off and SpawnPowerup on.
            Acceptor<DamageAcceptor>(g, hp, score, false, true);
            var ai = g.GetComponent<T>();
            ai.Speed = speed;
            // The prefab is saved inactive.
            g.SetActive(false);
            return ai;
        }

        static GameObject AsteoridPrefab()
        {
            var g = Make.Prefab("Asteorid", typeof(SpriteRenderer), typeof(Rigidbody2D));
            g.tag = "Enemy";
            g.layer = BoundsLayer;
            var body = g.GetComponent<Rigidbody2D>();
            // The asteroid's mass of 100 makes it hard for lighter bodies to push, and it starts
            // spinning at 20 degrees per second.
            body.mass = 100f;
            body.angularVelocity = 20f;
            Circle(g, 1f, false);
            // 6 hit points for 100 points; it is destroyed on death without a power-up, and its
            // Speed is 150.
            Acceptor<Asteorid>(g, 6, 100, true, false).Speed = 150f;
            for (int i = 0; i < 4; i++)
            {
                // The four pieces sit in the quadrants at ±0.45: i = 0 gives (-0.45, 0.45), i = 1
                // (0.45, 0.45), i = 2 (-0.45, -0.45) and i = 3 (0.45, -0.45).
                var piece = Make.Object("Piece " + (i + 1), g.transform, new Vector3(i % 2 == 0 ? -0.45f : 0.45f, i < 2 ? 0.45f : -0.45f), typeof(SpriteRenderer), typeof(Rigidbody2D));
                piece.tag = "Junk";
                piece.GetComponent<Rigidbody2D>().isKinematic = true;
                // Each piece is tagged Junk, kinematic, and has its collider disabled.
                Circle(piece, 0.4f, false).enabled = false;
            }
            return g;
        }

        // ---- prefabs: bosses ----

        static GameObject CaterpillarBossPrefab()
        {
            var g = Make.Prefab("CaterpillarBoss", typeof(Rigidbody2D), typeof(BossMovement), typeof(CaterpillarBoss));
            g.GetComponent<Rigidbody2D>().isKinematic = true;
            // The boss is kinematic and moves at speed 0.8.
            g.GetComponent<BossMovement>().Speed = 0.8f;
            var boss = g.GetComponent<CaterpillarBoss>();
            boss.IsBoss = true;
            // The whole-boss explosion and each part's explosion share the boom clip.
            boss.Explosion = boss.PartExpl = boom;
            for (int s = 0; s < 2; s++)
            {
                // Segments sit at x 0 and -1.2; each holds two parts, at y -0.5 and 0.5.
                var segment = Make.Object("Segment " + (s + 1), g.transform, new Vector3(-1.2f * s, 0), typeof(SpriteRenderer));
                for (int p = 0; p < 2; p++)
                {
                    var part = Make.Object("CaterpillarPart", segment.transform, new Vector3(0, p - 0.5f), typeof(SpriteRenderer), typeof(Counter));
                    part.tag = "Enemy";
                    Circle(part, 0.45f, false);
                    // Each part takes 3 hits for 150 points and is destroyed with a power-up.
                    Acceptor<DamageAcceptor>(part, 3, 150, true, true);
                    // _count goes up once per part, so it is increased four times.
                    boss._count++;
                }
            }
            // The last child holds the final effect as its first child.
            var tail = Make.Object("Tail", g.transform, new Vector3(-2.4f, 0), typeof(SpriteRenderer));
            // The tail sits at x -2.4, behind both segments. The final effect emits 80 per second,
            // does not play on awake and runs once for 0.5 s.
            Particles("FinalExplosion", tail.transform, 80f, false, false);
            return g;
        }

        static GameObject CelesticBossPrefab()
        {
            var g = Make.Prefab("CelesticBoss", typeof(Animation), typeof(CelesticBoss));
            // The clips are celestic_l1 and celestic_l2 of 9 s each, and celestic_show_boss of 2
            // s.
            Make.Animation(g, false, Make.Clip("celestic_l1", 9f), Make.Clip("celestic_l2", 9f), Make.Clip("celestic_show_boss", 2f));
            // The hit body is the kinematic child at (0, 2); it has its own BossMovement at speed
            // 1.5.
            var boss = Make.Object("boss", g.transform, new Vector3(0, 2), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BossMovement));
            boss.GetComponent<Rigidbody2D>().isKinematic = true;
            boss.GetComponent<BossMovement>().Speed = 1.5f;
            // 40 hit points for 3000 points, on a trigger circle of radius 0.8.
            BossBody(boss, 40, 3000, 0.8f);
            boss.AddComponent<LaserBossRedirect>();
            // The Disappear effect is a child of the root, does not play on awake and does not
            // loop.
            Particles("Disappear", g.transform, 60f, false, false);
            return g;
        }

        static GameObject KillarBossPrefab()
        {
            var g = Make.Prefab("KillarBoss", typeof(Animator), typeof(KillarBoss));
            var animator = g.GetComponent<Animator>();
            animator.AddClip(Make.Clip("killermain", 1f));
            // killarenable calls PlayParticle 0.1 s into its 1 s length.
            animator.AddClip(Make.Clip("killarenable", 1f, false, (0.1f, "PlayParticle")));
            var boss = g.GetComponent<KillarBoss>();
            // The two arms turn in opposite directions, at 50 and -35 degrees per second.
            boss.move1 = Rotator("move1", g.transform, 50f);
            boss.move2 = Rotator("move2", g.transform, -35f);
            Particles("Disappear", g.transform, 60f, false, false);
            var core = Make.Object("KillarCore", g.transform, typeof(SpriteRenderer));
            // The core is the hit body: 40 hit points for 3000 points, radius 0.9. bossPosition
            // points at it.
            BossBody(core, 40, 3000, 0.9f);
            core.AddComponent<LaserBossRedirect>();
            boss.bossPosition = core.transform;
            return g;
        }

        static KillarRotator Rotator(string name, Transform parent, float degreesPerSecond)
        {
            var g = Make.Object(name, parent, typeof(AutoMoveAndRotate), typeof(KillarRotator));
            // The arm spins about z. Its two Beam emitters sit at local x 2 and -2, so they sweep
            // around as it turns.
            g.GetComponent<AutoMoveAndRotate>().rotateDegreesPerSecond = new Vector3(0, 0, degreesPerSecond);
            var rotator = g.GetComponent<KillarRotator>();
            // The rotator keeps a reference to the same mover that spins its object.
            rotator.mover = g.GetComponent<AutoMoveAndRotate>();
            rotator.particles = new[] { Particles("Beam", g.transform, 15f), Particles("Beam", g.transform, 15f) };
            rotator.particles[0].transform.localPosition = new Vector3(2, 0);
            rotator.particles[1].transform.localPosition = new Vector3(-2, 0);
            return rotator;
        }

        static GameObject LaserBossPrefab()
        {
            var g = Make.Prefab("LaserBoss", typeof(AudioSource), typeof(Animator), typeof(LaserBoss));
            var source = g.GetComponent<AudioSource>();
            source.clip = Make.Sound("laser beam");
            source.playOnAwake = false;
            // The beam sound loops and does not start on awake.
            source.loop = true;
            // In the 10 s cycle, the lasers start at 3 s, stop at 5.5 s, and the three airers
            // spawn at 6, 6.5 and 7 s.
            g.GetComponent<Animator>().AddClip(Make.Clip("laserboss_cycle", 10f, true,
                (3f, "StartLasers"), (5.5f, "StopLasers"), (6f, "SpawnAirer1"), (6.5f, "SpawnAirer2"), (7f, "SpawnAirer3")));
            var boss = g.GetComponent<LaserBoss>();
            // Laser 1 is horizontal, 18 by 0.3 at (0, 2.2). Laser 2 is vertical, 0.3 by 10 at
            // (-4.5, 0). Both start hidden.
            boss.lasers = new[] { KillBeam("Laser 1", g.transform, new Vector3(0, 2.2f), 18f, 0.3f), KillBeam("Laser 2", g.transform, new Vector3(-4.5f, 0), 0.3f, 10f) };
            foreach (var laser in boss.lasers) laser.SetActive(false);
            boss.airerPrefab = AirerPrefab();
            var core = Make.Object("LaserCore", g.transform, typeof(SpriteRenderer));
            BossBody(core, 40, 3000, 1f);
            core.AddComponent<LaserBossRedirect>();
            return g;
        }

        static GameObject AirerPrefab()
        {
            var g = Make.Prefab("Airer", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(FollowingMissile));
            g.tag = "Enemy";
            // The missile has a drag of 1.5 and reaches its own body through _rigid.
            g.GetComponent<Rigidbody2D>().drag = 1.5f;
            g.GetComponent<FollowingMissile>()._rigid = g.GetComponent<Rigidbody2D>();
            Circle(g, 0.3f, false);
            // One hit for 20 points; it is destroyed with a power-up.
            Acceptor<DamageAcceptor>(g, 1, 20, true, true);
            return g;
        }

        static GameObject TankBossPrefab()
        {
            var g = Make.Prefab("TankBoss", typeof(SpriteRenderer), typeof(Animator), typeof(TankBoss));
            var animator = g.GetComponent<Animator>();
            // tank_intro calls Spawning at 1.5 s, the end of the clip.
            animator.AddClip(Make.Clip("tank_intro", 1.5f, false, (1.5f, "Spawning")));
            animator.AddClip(Make.Clip("lasers", 2f));
            // 50 hit points for 3500 points, on a trigger circle of radius 1.2.
            BossBody(g, 50, 3500, 1.2f);
            var tank = g.GetComponent<TankBoss>();
            // SpawnPos at x 1.2 and Director at x 3 are both ahead on +x; the vytvorenie effect
            // sits at the spawn position.
            tank.SpawnPos = Make.Object("SpawnPos", g.transform, new Vector3(1.2f, 0)).transform;
            tank.Director = Make.Object("Director", g.transform, new Vector3(3f, 0)).transform;
            tank.vytvorenie = Particles("vytvorenie", g.transform, 40f, false, false);
            tank.vytvorenie.transform.localPosition = new Vector3(1.2f, 0);
            tank.SubBosses = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The three guards sit at x -1, y -1, 0 and 1, hidden. Each takes 6 hits for 300
                // points and follows slowly at 1.2.
                var sub = Make.Object("TankGuard", g.transform, new Vector3(-1f, i - 1f), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(AISlowFollow));
                sub.tag = "Enemy";
                sub.GetComponent<AISlowFollow>().Speed = 1.2f;
                sub.GetComponent<AISlowFollow>().dontchangespeed = true;
                Circle(sub, 0.5f, false);
                Acceptor<DamageAcceptor>(sub, 6, 300, true, true);
                sub.SetActive(false);
                tank.SubBosses[i] = sub;
            }
            tank.Prefab = TankMinionPrefab();
            return g;
        }

        static GameObject TankMinionPrefab()
        {
            var g = Make.Prefab("TankMinion", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(AIBase));
            g.tag = "Enemy";
            // Mass 2, AIBase speed 2.5, with AIBase disabled on the prefab; one hit for 30 points.
            g.GetComponent<Rigidbody2D>().mass = 2f;
            g.GetComponent<AIBase>().Speed = 2.5f;
            g.GetComponent<AIBase>().enabled = false;
            Circle(g, 0.35f, false);
            Acceptor<DamageAcceptor>(g, 1, 30, true, true);
            return g;
        }

        static GameObject UfoBossPrefab()
        {
            var g = Make.Prefab("UfoBoss", typeof(SpriteRenderer), typeof(Animator), typeof(UfoBoss));
            // ufo_enter calls Rotate at 3 s, its end.
            g.GetComponent<Animator>().AddClip(Make.Clip("ufo_enter", 3f, false, (3f, "Rotate")));
            BossBody(g, 40, 3000, 1f);
            // The holder spins the three laser arms; no rotation rate is set here.
            var holder = Make.Object("LaserHolder", g.transform, typeof(AutoMoveAndRotate));
            for (int i = 0; i < 3; i++)
            {
                var laser = Make.Object("Laser " + (i + 1), holder.transform);
                // The arms point at 0, 120 and 240 degrees.
                laser.transform.localRotation = Quaternion.Euler(0, 0, 120f * i);
                Make.Object("Glow", laser.transform, typeof(SpriteRenderer));
                // Each beam is 0.3 by 8 at y 4.5 along its arm, so it covers 0.5 to 8.5 from the
                // holder centre.
                KillBeam("Beam", laser.transform, new Vector3(0, 4.5f), 0.3f, 8f);
            }
            g.GetComponent<UfoBoss>().LaserHolder = holder.GetComponent<AutoMoveAndRotate>();
            return g;
        }

        static GameObject UfoBoss2Prefab()
        {
            var g = Make.Prefab("UfoBoss2", typeof(SpriteRenderer), typeof(UfoBoss2));
            BossBody(g, 40, 3000, 1f);
            var ufo = g.GetComponent<UfoBoss2>();
            ufo.clip = Make.Sound("ufo laser");
            for (int i = 1; i <= 2; i++)
            {
                // Laser1 sits at x -0.8 and Laser2 at x 0.8.
                var laser = Make.Object("Laser" + i, g.transform, new Vector3(i == 1 ? -0.8f : 0.8f, 0));
                // The laser effect emits 50 per second and does not play on awake or loop.
                var system = Particles("LaserSystem", laser.transform, 50f, false, false);
                var beam = KillBeam("Beam", laser.transform, Vector3.zero, 14f, 0.3f).GetComponent<BoxCollider2D>();
                // A 14-wide box offset by 7 covers local x 0 to 14, reaching only one way from the
                // laser's origin.
                beam.offset = new Vector2(7f, 0);
                // The beam collider starts disabled.
                beam.enabled = false;
                if (i == 1) { ufo.Laser1 = laser.transform; ufo.LaserSystem1 = system; ufo.col1 = beam; }
                else { ufo.Laser2 = laser.transform; ufo.LaserSystem2 = system; ufo.col2 = beam; }
            }
            return g;
        }

        /// <summary>The part a boss is hit on: an Enemy trigger with a BossDamageAcceptor and its impact flash.</summary>
        static void BossBody(GameObject g, int hp, int score, float radius)
        {
            g.tag = "Enemy";
            // The boss body is a trigger circle, so hits register without a physical push.
            Circle(g, radius, true);
            // The boss is destroyed on death and spawns no power-up.
            var acceptor = Acceptor<BossDamageAcceptor>(g, hp, score, true, false);
            acceptor.ImpactObject = Make.Object("Impact", g.transform, typeof(SpriteRenderer));
            // The impact flash is a child that starts hidden.
            acceptor.ImpactObject.SetActive(false);
        }

        static GameObject KillBeam(string name, Transform parent, Vector3 position, float width, float height)
        {
            // A KillPlayer trigger box of the given size at the given local position.
            var g = Make.Object(name, parent, position, typeof(SpriteRenderer), typeof(KillPlayer));
            Box(g, width, height, true);
            return g;
        }

        // ---- prefabs: pickups ----

        static PowerUp PowerUpPrefab(PowerType type)
        {
            var g = Make.Prefab("PowerUp " + type, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PowerUp));
            // The pickup is a kinematic trigger circle of radius 0.4. Names follow the type, as in
            // PowerUp Volume.
            g.GetComponent<Rigidbody2D>().isKinematic = true;
            Circle(g, 0.4f, true);
            // powerupType is set by member name, and the component is returned.
            return Make.Set(g.GetComponent<PowerUp>(), "powerupType", type);
        }

        static GameObject PresentPrefab()
        {
            var g = Make.Prefab("Present", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Present));
            // The present is a kinematic trigger circle of radius 0.5.
            g.GetComponent<Rigidbody2D>().isKinematic = true;
            Circle(g, 0.5f, true);
            return g;
        }

        // ---- small steps ----

        static T Acceptor<T>(GameObject g, int hp, int score, bool destroyOnDeath, bool powerup) where T : DamageAcceptor
        {
            // Adds T and fills the fields every acceptor shares. boom and enemyExplosion are
            // copied as they are, so Resources must have set them before this runs.
            var d = g.AddComponent<T>();
            d.HitPoints = hp;
            d.MaxScore = score;
            d.DestroyOnDeath = destroyOnDeath;
            d.SpawnPowerup = powerup;
            d.Explosion = boom;
            d.DestroyEffect = enemyExplosion;
            return d;
        }

        static ParticleSystem Particles(string name, Transform parent, float rate, bool playOnAwake = true, bool loop = true)
        {
            var ps = Make.Object(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ps.emissionRate = rate;
            ps.startLifetime = 1.5f;
            ps.playOnAwake = playOnAwake;
            ps.loop = loop;
            // A non-looping system runs for 0.5 s; looping ones keep their default duration.
            if (!loop) ps.duration = 0.5f;
            return ps;
        }

        static void OneShot(ParticleSystem ps)
        {
            // Turns a system into a single short burst, overriding the emission and lifetime that
            // were set before.
            ps.loop = false;
            ps.duration = 0.3f;
            ps.emissionRate = 100f;
            ps.startLifetime = 0.6f;
        }

        static CircleCollider2D Circle(GameObject g, float radius, bool trigger)
        {
            // Adds the collider and returns it so callers can change it further, as the asteroid
            // pieces do by disabling theirs.
            var c = g.AddComponent<CircleCollider2D>();
            c.radius = radius;
            c.isTrigger = trigger;
            return c;
        }

        static BoxCollider2D Box(GameObject g, float width, float height, bool trigger)
        {
            var c = g.AddComponent<BoxCollider2D>();
            c.size = new Vector2(width, height);
            c.isTrigger = trigger;
            return c;
        }

        /// <summary>A value text ("0") after its label.</summary>
        static Text Value(string name, Transform parent, string english, string slovak)
        {
            // The label is named name plus "Label"; the returned value text, starting at "0", is
            // the one the caller updates.
            Label(name + "Label", parent, english, slovak);
            return Make.Text(name, parent, "0");
        }

        /// <summary>An English text with its Slovak translation, as TextLocalization holds it.</summary>
        static Text Label(string name, Transform parent, string english, string slovak) => Make.Localized(Make.Text(name, parent, english), slovak);
    }
}
