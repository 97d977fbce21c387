using System;
using UnityEngine;
using UnityEngine.UI;
using Welteria;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>Scene 0 "Menu", built in code as the scene file would hold it.</summary>
    public static class MenuScene
    {
        /// <summary>The icons of the music browser (the present's prize images are the level's).</summary>
        public static void Resources()
        {
            EngineHost.Resource("UI/directory", Make.Sprite("directory"));
            EngineHost.Resource("UI/mp3", Make.Sprite("mp3"));
        }

        public static void Build()
        {
            // ---- kept across scenes: the save first, then the music, the sounds, ads, missions, messages ----
            Make.Object("GoogleAPIHelper", null, typeof(GoogleAPIHelper)).GetComponent<GoogleAPIHelper>().isPersistant = true;

            var fft = Make.Object("FFTAnalyzer", null, typeof(AudioSource), typeof(FFTAnalyzer)).GetComponent<FFTAnalyzer>();
            fft.isPersistant = true;
            fft.AudioSource = fft.GetComponent<AudioSource>();
            fft.AudioSource.playOnAwake = false;

            var audio = Make.Object("AudioManager", null, typeof(AudioSource), typeof(AudioManager)).GetComponent<AudioManager>();
            audio.isPersistant = true;
            audio.GetComponent<AudioSource>().playOnAwake = false;
            audio.Shouts = new[] { Make.Sound("shout_awesome"), Make.Sound("shout_unstoppable") };
            audio.Button = Make.Sound("button");
            audio.Income = Make.Sound("income");
            Make.Set(audio, "collectionClip", Make.Sound("collection"));

            Make.Object("AdManager", null, typeof(AdManager)).GetComponent<AdManager>().isPersistant = true;
            Make.Object("ObjectiveManager", null, typeof(ObjectiveManager)).GetComponent<ObjectiveManager>().isPersistant = true;

            var messages = Make.Object("Messages", null, typeof(Messages));
            messages.GetComponent<Messages>().isPersistant = true;
            var messageCanvas = Make.Object("MessageCanvas", messages.transform, typeof(RectTransform));
            Make.Text("MessageText", messageCanvas.transform);
            Label(Make.Button("CloseMessage", messageCanvas.transform, messageCanvas, "SetActive", false), "Close");
            messageCanvas.SetActive(false);

            // ---- the camera and the background that follows the music ----
            Make.Object("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera)).tag = "MainCamera";
            var background = Make.Object("Background", null, typeof(SpriteRenderer), typeof(BGBlink));
            Make.Object("Stars", background.transform, typeof(ParticleSystem), typeof(RMSEmission));
            var subFrequency = Make.Object("SubFrequency", background.transform, typeof(SubFrequencyMenu)).GetComponent<SubFrequencyMenu>();
            Make.Set(subFrequency, "system1", Particles("SubParticlesLeft", subFrequency.transform));
            Make.Set(subFrequency, "system2", Particles("SubParticlesRight", subFrequency.transform));

            // ---- the menu canvas ----
            var menuObject = Make.Object("Menu", null, typeof(RectTransform), typeof(Menu));
            var menu = menuObject.GetComponent<Menu>();
            var m = menuObject.transform;
            Make.Animation(menuObject, false,
                Panel("ShowOptions", "Options", true), Panel("HideOptions", "Options", false),
                Panel("ShowPlaySet", "PlaySet", true), Panel("HidePlaySet", "PlaySet", false),
                Panel("ShowShop", "Shop", true), Panel("HideShop", "Shop", false));

            menu.LoadingAnimation = Make.Object("Loading", m, typeof(RectTransform), typeof(Image));
            Make.Text("LoadingText", menu.LoadingAnimation.transform, "Loading...");
            menu.LoadingAnimation.SetActive(false);

            // The title listens for the browser's pick, so it is made (and starts) before the browser.
            var songTitle = Make.Text("SongTitle", m);
            songTitle.gameObject.AddComponent<SongTitle>();
            Make.Animation(songTitle.gameObject, false, Make.Clip("songtitle_show", 4f));
            Make.Text("SubtitleText", m, "Normal Edition").gameObject.AddComponent<SubtitleText>();

            var fileBrowser = Make.Object("FileBrowser", m, typeof(RectTransform), typeof(RTestBrowser));
            var browser = fileBrowser.GetComponent<RTestBrowser>();
            browser.SelectRandomlyOnStart = true;
            Make.Set(browser, "FilePrefab", FileRow());
            Make.Set(browser, "FileExtension", "*.mp3");
            Make.Set(browser, "PathText", Make.Text("PathText", fileBrowser.transform));
            Make.Set(browser, "FileScrollviewContent", Make.Object("FileScrollviewContent", fileBrowser.transform, typeof(RectTransform)).transform);
            Label(Make.Button("ParentDirectory", fileBrowser.transform, browser, "ParentDirectory"), "Up");
            Label(Make.Button("OpenMusic", fileBrowser.transform, browser, "OpenMusic"), "/sdcard/Music");
            Label(Make.Button("CloseBrowser", fileBrowser.transform, browser, "Close"), "Close browser");

            // The player panel: ExperienceCounter.Set writes child 3 (next level) and child 6 (level).
            var player = Make.Object("PlayerPanel", m, typeof(RectTransform)).transform;
            Make.Localized(Make.Text("ExperienceLabel", player, "Experience"), "Skúsenosti");
            Make.Text("Experience", player).gameObject.AddComponent<ExperienceCounter>();
            Make.Localized(Make.Text("NextLevelLabel", player, "Next level"), "Ďalšia úroveň");
            Make.Text("NextLevel", player).gameObject.AddComponent<AssignTextValue>().key = "nextLevel";
            Make.Text("Coins", player).gameObject.AddComponent<MoneyCounter>();
            Make.Text("Parts", player).gameObject.AddComponent<PartsCounter>();
            Make.Text("Level", player).gameObject.AddComponent<AssignTextValue>().key = "level";

            var main = Make.Object("MainButtons", m, typeof(RectTransform)).transform;
            var mode = Make.Object("Mode", main, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            mode.onClick.AddPersistentListener(menu, "SelectMode", Make.Localized(Make.Text("ModeText", mode.transform, "Normal"), "Normálny"));
            Make.Localized(Label(Make.Button("Play", main, menu, "StartLevel", "Game"), "Play"), "Hrať");
            Make.Localized(Label(Make.Button("PlaySettings", main, menu, "PlaySettings"), "Play settings"), "Nastavenia hry");
            Make.Localized(Label(Make.Button("OptionsButton", main, menu, "Options"), "Options"), "Možnosti");
            Make.Localized(Label(Make.Button("ShopButton", main, menu, "Shop"), "Shop"), "Obchod");
            var browse = Make.Button("Browse", main, fileBrowser, "SetActive", true);
            browse.onClick.AddPersistentListener(browser, "set_IsOpen", true);
            Make.Localized(Label(browse, "Music"), "Hudba");
            Label(Make.Button("Leaderboards", main, menu, "ShowLeaderboards"), "Leaderboards");
            Label(Make.Button("Achievements", main, menu, "ShowAchievements"), "Achievements");
            var watchAd = Make.Object("WatchAd", main, typeof(RectTransform), typeof(Image), typeof(Button), typeof(ADManagerTranslator));
            watchAd.GetComponent<Button>().onClick.AddPersistentListener(watchAd.GetComponent<ADManagerTranslator>(), "TranslateAdwork", "coins");
            Label(watchAd.GetComponent<Button>(), "Watch an ad");
            Make.Localized(Label(Make.Button("Exit", main, menu, "Exit"), "Exit"), "Koniec");

            // Play settings: missions and the pitch changer (enabled only with the "Pitch Changer" item).
            var playSet = Make.Object("PlaySet", m, typeof(RectTransform)).transform;
            var missionObject = Make.Object("MissionObject", m, typeof(RectTransform));
            var missionsButton = Make.Button("Missions", playSet, missionObject, "SetActive", true);
            missionsButton.onClick.AddPersistentListener(menu, "MissionsShow");
            Make.Localized(Label(missionsButton, "Missions"), "Misie");
            Label(Make.Button("Pitch", playSet, menu, "ShowPitchSetter"), "Pitch");
            var pitchPanel = Make.Object("PitchPanel", playSet, typeof(RectTransform), typeof(ObjectAddons));
            var pitchChanger = Make.Button("PitchChanger", playSet, pitchPanel.GetComponent<ObjectAddons>(), "ChangeVisibilityState");
            pitchChanger.interactable = false;
            Label(pitchChanger, "Change pitch");
            menu.pitchObj = pitchChanger;
            menu.pitchImage = pitchChanger.GetComponent<Image>();
            menu.PitchSetter = Make.Text("PitchSetter", pitchPanel.transform, "1");
            Make.Object("PitchSlider", pitchPanel.transform, typeof(RectTransform), typeof(Scrollbar)).GetComponent<Scrollbar>()
                .onValueChanged.AddPersistentListener(menu, "OnChangePitchSlider");
            pitchPanel.SetActive(false);
            playSet.gameObject.SetActive(false);

            // Missions: rows go three levels below the panel, so a row's floating text can go up to "Scroll".
            menu.MissionObject = missionObject;
            Make.Localized(Make.Text("MissionsTitle", missionObject.transform, "Missions"), "Misie");
            var scroll = Make.Object("Scroll", missionObject.transform, typeof(RectTransform));
            var viewport = Make.Object("Viewport", scroll.transform, typeof(RectTransform));
            menu.MissionsParent = Make.Object("Content", viewport.transform, typeof(RectTransform)).transform;
            menu.MissionPrefab = MissionRow(FloatingText());
            Label(Make.Button("CloseMissions", missionObject.transform, menu, "MissionsHide"), "Close missions");
            missionObject.SetActive(false);

            // Options: quality slider, bloom and joystick switches.
            var options = Make.Object("Options", m, typeof(RectTransform), typeof(GameSettings));
            var settings = options.GetComponent<GameSettings>();
            menu.OptionsTooltip = Make.Text("OptionsTooltip", options.transform, "Quality");
            var quality = Make.Object("Quality", options.transform, typeof(RectTransform), typeof(Scrollbar), typeof(AssingSliderToKey));
            quality.GetComponent<AssingSliderToKey>().prefsKey = "qualityTweak";
            quality.GetComponent<Scrollbar>().onValueChanged.AddPersistentListener(settings, "OnSliderInOptions");
            Switch(options.transform, "Bloom", settings, "SetBloom", "bloomEnabled", "Bloom: OFF", "Bloom: ON", false);
            Switch(options.transform, "Joystick", settings, "SetJoystick", "joystick", "D-Pad", "Joystick", true);
            Make.Localized(Label(Make.Button("CloseOptions", options.transform, menu, "Options"), "Back"), "Späť");
            options.SetActive(false);

            // The shop: a child of the menu (Shop.Start reads its parent); its panels open from Controls.
            var shopObject = Make.Object("Shop", m, typeof(RectTransform), typeof(Shop));
            var shop = shopObject.GetComponent<Shop>();
            var s = shopObject.transform;
            shop.BuyClip = Make.Sound("buy");
            var shopLevel = Make.Text("ShopLevel", s).gameObject.AddComponent<AssignTextValue>();
            shopLevel.key = "level";
            shopLevel.beforeKey = "Level ";
            shopLevel.OnEnabled = true;
            shop.Controls = Make.Object("Controls", s, typeof(RectTransform));
            Label(Make.Button("ShipsButton", shop.Controls.transform, shop, "SpaceShipsSet"), "Space ships");
            Label(Make.Button("ItemsButton", shop.Controls.transform, shop, "OthersSet"), "Items");
            Label(Make.Button("RewardsButton", shop.Controls.transform, shop, "RewardsSet"), "Rewards");
            Label(Make.Button("CloseShop", shop.Controls.transform, shop, "MenuUpdateTranslate"), "Close shop");

            shop.SpaceShips = Make.Object("SpaceShips", s, typeof(RectTransform));
            var ships = shop.SpaceShips.transform;
            Item(ships, shop, "Basic Fighter", "A light ship for the first flights.", 0, 0, true);
            Item(ships, shop, "Interceptor", "Fast, with twin lasers.", 5500, 0, true);
            shop.NameTx = Make.Text("NameTx", ships);
            shop.InfoTx = Make.Text("InfoTx", ships);
            shop.PriceTx = Make.Text("PriceTx", ships);
            shop.PartsTx = Make.Text("PartsTx", ships);
            Make.Set(shop, "BuyShipButtonText", Label(Make.Button("BuyShip", ships, shop, "BuyShip"), "Buy"));
            Label(Make.Button("ConstructShip", ships, shop, "ConstructShip"), "Construct");
            Label(Make.Button("BackShips", ships, shop, "MenuUpdateTranslate"), "Back to shop");
            shop.SpaceShips.SetActive(false);

            shop.Others = Make.Object("Others", s, typeof(RectTransform));
            var others = shop.Others.transform;
            Item(others, shop, "Respawn Token", "Fly on once after being shot down.", 600, 0, false, stackable: true);
            Item(others, shop, "Volume Powerup", "Start a level at full volume.", 1500, 0, false, stackable: true);
            Item(others, shop, "Multiplier Powerup", "Start a level with the multiplier +10.", 2000, 0, false, stackable: true);
            Item(others, shop, "Refrain Multiplier", "Louder refrains count more.", 20000, 2, false);
            Item(others, shop, "Pitch Changer", "Play your tracks faster or slower.", 10000, 1, false);
            Item(others, shop, "Supporter", "Support the game.", 30000, 0, false);
            var count = Make.Text("BuyCount", others, "0");
            Label(Make.Button("BuyItem", others, shop, "BuyItem", count), "Buy item");
            Label(Make.Button("BackItems", others, shop, "MenuUpdateTranslate"), "Back from items");
            shop.Others.SetActive(false);

            shop.Rewards = Make.Object("Rewards", s, typeof(RectTransform));
            Item(shop.Rewards.transform, shop, "Valia", "Won on the prize wheel only.", 0, 0, true, reward: true);
            Label(Make.Button("BackRewards", shop.Rewards.transform, shop, "MenuUpdateTranslate"), "Back from rewards");
            shop.Rewards.SetActive(false);
            shopObject.SetActive(false);

            // The reward-code panel (closes itself after a claim; the button opens it again).
            var rewardCode = Make.Object("RewardCode", m, typeof(RectTransform), typeof(RewardCode));
            Make.Text("RewardCodeTitle", rewardCode.transform, "Reward code");
            var codeInput = Make.Object("CodeInput", rewardCode.transform, typeof(RectTransform), typeof(Image), typeof(InputField)).GetComponent<InputField>();
            Label(Make.Button("ClaimCode", rewardCode.transform, rewardCode.GetComponent<RewardCode>(), "ClaimReward", codeInput), "Claim code");
            Label(Make.Button("RedeemCode", main, rewardCode, "SetActive", true), "Redeem a code");

            var language = Make.Object("LanguageMenu", m, typeof(RectTransform), typeof(LanguageMenu));
            Make.Text("LanguageTitle", language.transform, "Language / Jazyk");
            Label(Make.Button("Slovak", language.transform, menu, "SetLang", "sk"), "Slovensky");
            Label(Make.Button("English", language.transform, menu, "SetLang", "en"), "English");

            var tutorial = Make.Object("TutorialMenu", m, typeof(RectTransform), typeof(TutorialMenu));
            Make.Localized(Make.Text("TutorialText", tutorial.transform, "Pick a track, choose a mode and tap Play."), "Vyber skladbu, zvoľ režim a stlač Hrať.");
            Make.Localized(Label(Make.Button("CompleteTutorial", tutorial.transform, tutorial.GetComponent<TutorialMenu>(), "CompleteTutorial"), "Got it"), "Rozumiem");

            var news = Make.Text("NewsFeed", m).gameObject.AddComponent<NewsFeed>();
            news.TextComponent = news.GetComponent<Text>();
            news.TextLines = new[]
            {
                "Welcome, pilot! Pick a track and fly.", "Loud parts of a song bring bigger waves.",
                "Spin the prize wheel once a day.", "Finish missions for coins and experience."
            };
            news.Locales = new System.Collections.Generic.List<InspectorLocalePair>
            {
                Make.Slovak("Vitaj, pilot! Vyber skladbu a leť."), Make.Slovak("Hlasné časti skladby prinášajú väčšie vlny."),
                Make.Slovak("Roztoč koleso šťastia raz denne."), Make.Slovak("Plň misie pre mince a skúsenosti.")
            };
            Make.Animation(news.gameObject, true, Make.Clip("news_scroll", 8f, false, (8f, "EventOnAnimationStop")));

            var credits = Make.Object("Credits", m, typeof(RectTransform));
            Make.Text("CreditsText", credits.transform, "Credits - press F1 to close");
            credits.SetActive(false);
            var hotkey = menuObject.AddComponent<ActivateOnKey>();
            hotkey.key = KeyCode.F1;
            hotkey.obj = credits;
            Make.Object("MusicGlow", m, typeof(RectTransform), typeof(Image), typeof(AlphaBlink));

            // ---- the daily prize wheel: its own canvas, whose root holds the coin-reward animation ----
            var rouletteCanvas = Make.Object("RouletteCanvas", null, new Vector3(100, 100, 0), typeof(RectTransform));
            Make.Animation(rouletteCanvas, false, Make.Clip("roulette_coinreward", 2f));
            var fanfare = new[] { Particles("FanfareLeft", rouletteCanvas.transform), Particles("FanfareRight", rouletteCanvas.transform) };
            var rouletteObject = Make.Object("RouletteObject", rouletteCanvas.transform, typeof(RectTransform));
            menu.RouletteObject = rouletteObject;
            Make.Text("RouletteCounter", rouletteObject.transform).gameObject.AddComponent<RouletteCounter>();
            var wheel = Make.Object("Wheel", rouletteObject.transform, typeof(Rigidbody2D), typeof(Roulette), typeof(RouletteTransparency));
            var body = wheel.GetComponent<Rigidbody2D>();
            body.mass = 1f;
            var roulette = wheel.GetComponent<Roulette>();
            roulette.winSound = Make.Sound("win");
            Make.Set(roulette, "transparentManager", wheel.GetComponent<RouletteTransparency>());
            Make.Set(roulette, "fanfare", fanfare);
            // Eight slots on a ring of radius 2, each a box as wide as its 45° arc's chord, so the pointer's
            // tip on the ring (at the top) always touches exactly one slot (two only within 0.03° of a border).
            var rewards = new (string slot, string name, int amount)[]
            {
                ("Coins 500", "Coins", 500), ("Parts 10", "Parts", 10), ("Multiplier x2", "Multiplier Powerup", 2), ("Coins 1000", "Coins", 1000),
                ("Level Up", "LevelUp", 0), ("Parts 25", "Parts", 25), ("Coins 15000", "Coins", 15000), ("Valia Ship", "Valia", 1)
            };
            const float radius = 2f;
            for (int k = 0; k < rewards.Length; k++)
            {
                float angle = 90f - k * 45f, rad = angle * Mathf.Deg2Rad;
                var slot = Make.Object(rewards[k].slot, wheel.transform, new Vector3(radius * Mathf.Cos(rad), radius * Mathf.Sin(rad), 0),
                    typeof(BoxCollider2D), typeof(RouletteReward));
                slot.transform.localRotation = Quaternion.Euler(0, 0, angle - 90f);
                slot.GetComponent<BoxCollider2D>().size = new Vector2(2 * radius * Mathf.Sin(22.5f * Mathf.Deg2Rad), 1f);
                slot.GetComponent<RouletteReward>().Name = rewards[k].name;
                slot.GetComponent<RouletteReward>().Amount = rewards[k].amount;
                Make.Object("krytie", slot.transform, typeof(RectTransform), typeof(Image));
            }
            var pointer = Make.Object("Pointer", rouletteObject.transform, new Vector3(0, radius, 0), typeof(CircleCollider2D), typeof(RouletteSendTrigger));
            pointer.GetComponent<CircleCollider2D>().isTrigger = true;
            pointer.GetComponent<CircleCollider2D>().radius = 0.001f; // the tip of the pointer
            Make.Set(pointer.GetComponent<RouletteSendTrigger>(), "_roulette", roulette);
            Make.Set(pointer.GetComponent<RouletteSendTrigger>(), "RouletteSound", Make.Sound("tick"));
            var spin = Make.Object("SpinButton", rouletteObject.transform, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            Make.Object("Glow", spin.transform, typeof(RectTransform), typeof(Image));
            spin.onClick.AddPersistentListener(roulette, "Spin");
            spin.onClick.AddPersistentListener(spin, "set_interactable", false);
            Label(spin, "Spin");
            Make.Set(roulette, "spinButton", spin);
            Label(Make.Button("CloseRoulette", rouletteObject.transform, rouletteObject, "SetActive", false), "Close wheel");
            rouletteObject.SetActive(false);
            Label(Make.Button("DailySpin", main, rouletteObject, "SetActive", true), "Prize wheel");

            // ---- the asteroid flying over the menu, its spawn points and the "Junk" edges of the field ----
            var spawnRoot = Make.Object("AsteroidSpawns", null).transform;
            var spawns = new[] { new Vector3(10, 5), new Vector3(10, -5), new Vector3(11, 0) };
            var burst = AsteroidBurst();
            GameObject next = Asteroid("MenuAsteorid", burst), after = Asteroid("MenuAsteorid", burst);
            EngineHost.Asset(next);
            EngineHost.Asset(after);
            next.GetComponent<MenuAsteorid>().NewAsteorid = after;
            after.GetComponent<MenuAsteorid>().NewAsteorid = next;
            var asteroid = Asteroid("MenuAsteorid", burst).GetComponent<MenuAsteorid>();
            asteroid.NewAsteorid = next;
            asteroid.Spawns = Array.ConvertAll(spawns, p => Make.Object("Spawn", spawnRoot, p).transform);
            foreach (var (name, position, size) in new[]
            {
                ("JunkLeft", new Vector3(-20, 0), new Vector2(10, 40)), ("JunkRight", new Vector3(20, 0), new Vector2(10, 40)),
                ("JunkTop", new Vector3(0, 15), new Vector2(50, 10)), ("JunkBottom", new Vector3(0, -15), new Vector2(50, 10))
            })
            {
                var junk = Make.Object(name, null, position, typeof(BoxCollider2D));
                junk.tag = "Junk";
                junk.GetComponent<BoxCollider2D>().isTrigger = true;
                junk.GetComponent<BoxCollider2D>().size = size;
            }
        }

        // ---- prefabs ----

        /// <summary>A row of the music browser: children "Image" and "Toggle" (its label is the file name).</summary>
        static RFileInfo FileRow()
        {
            var row = Make.Prefab("FilePrefab", typeof(RectTransform), typeof(RFileInfo), typeof(LayoutElement));
            Make.Object("Image", row.transform, typeof(RectTransform), typeof(Image));
            var toggle = Make.Object("Toggle", row.transform, typeof(RectTransform), typeof(Toggle));
            Make.Text("Label", toggle.transform);
            return row.GetComponent<RFileInfo>();
        }

        /// <summary>A mission row: name, text, progress, done mark and claim button (both hidden).</summary>
        static ObjectiveInspector MissionRow(Text floatingText)
        {
            var row = Make.Prefab("MissionRow", typeof(RectTransform), typeof(Image), typeof(ObjectiveInspector));
            var inspector = row.GetComponent<ObjectiveInspector>();
            inspector.ToggleImage = row.GetComponent<Image>();
            inspector.MissionName = Make.Text("MissionName", row.transform);
            inspector.MissionInfo = Make.Text("MissionInfo", row.transform);
            inspector.MissionProgress = Make.Text("MissionProgress", row.transform);
            inspector.CompletedAlready = Make.Localized(Make.Text("CompletedAlready", row.transform, "Completed"), "Splnené").gameObject;
            inspector.CompletedAlready.SetActive(false);
            var claim = Make.Button("ClaimButton", row.transform, inspector, "Claim");
            Make.Localized(Label(claim, "Claim"), "Vyzdvihnúť");
            inspector.ClaimButton = claim.gameObject;
            inspector.ClaimButton.SetActive(false);
            inspector.FloatingText = floatingText;
            return inspector;
        }

        /// <summary>The reward text that floats up from a claimed mission.</summary>
        static Text FloatingText()
        {
            var text = Make.Prefab("FloatingText", typeof(RectTransform), typeof(Text));
            Make.Animation(text, true, Make.Clip("floating_text", 1.5f));
            return text.GetComponent<Text>();
        }

        /// <summary>The burst left where an asteroid was tapped.</summary>
        static GameObject AsteroidBurst() => Make.Prefab("AsteroidBurst", typeof(ParticleSystem), typeof(DestroyEffect));

        /// <summary>A menu asteroid of four pieces that fly apart when it is tapped.</summary>
        static GameObject Asteroid(string name, GameObject burst)
        {
            var asteroid = Make.Object(name, null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(MenuAsteorid));
            asteroid.GetComponent<Rigidbody2D>().isKinematic = true;
            asteroid.GetComponent<CircleCollider2D>().isTrigger = true;
            asteroid.GetComponent<CircleCollider2D>().radius = 1f;
            asteroid.GetComponent<MenuAsteorid>().DestroyEffect = burst;
            asteroid.GetComponent<MenuAsteorid>().Spawns = new Transform[0];
            for (int i = 0; i < 4; i++)
            {
                var piece = Make.Object("Piece" + (i + 1), asteroid.transform, new Vector3(i % 2 == 0 ? -0.4f : 0.4f, i < 2 ? 0.4f : -0.4f, 0),
                    typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(MenuAsteoridPart));
                piece.GetComponent<Rigidbody2D>().isKinematic = true;
                piece.GetComponent<CircleCollider2D>().radius = 0.4f;
                piece.GetComponent<CircleCollider2D>().enabled = false;
            }
            return asteroid;
        }

        // ---- small helpers ----

        /// <summary>A label Text as the button's child.</summary>
        static Text Label(Button button, string text) => Make.Text("Text", button.transform, text);

        /// <summary>An options switch: its label shows the saved preference and is passed to the setter.</summary>
        static void Switch(Transform parent, string name, Object target, string method, string key, string off, string on, bool isOn)
        {
            var button = Make.Object(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            var label = Label(button, isOn ? on : off);
            var assign = label.gameObject.AddComponent<AssignText>();
            assign.key = key;
            assign.value0 = off;
            assign.value1 = on;
            button.onClick.AddPersistentListener(target, method, label);
        }

        /// <summary>A shop tile named after its item; tapping it selects it.</summary>
        static void Item(Transform parent, Shop shop, string name, string info, int price, int minLevel, bool ship, bool reward = false, bool stackable = false)
        {
            var tile = Make.Object(name, parent, typeof(RectTransform), typeof(Image), typeof(Button), typeof(ShopItem));
            var item = tile.GetComponent<ShopItem>();
            item.Info = new ItemInfo { Name = name, Info = info, Price = price, MinLevel = minLevel, IsShip = ship, IsReward = reward };
            item.IsStackable = stackable;
            tile.GetComponent<Button>().onClick.AddPersistentListener(shop, "Select", item);
            Label(tile.GetComponent<Button>(), name);
        }

        static ParticleSystem Particles(string name, Transform parent)
        {
            var particles = Make.Object(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            particles.playOnAwake = false;
            return particles;
        }

        /// <summary>A panel clip of the menu: shows its panel at once, or hides it halfway through.</summary>
        static AnimationClip Panel(string name, string path, bool show)
        {
            var clip = Make.Clip(name, 0.5f);
            clip.SetCurve(path, typeof(GameObject), "m_IsActive",
                show ? new AnimationCurve(new Keyframe(0, 1)) : new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0)));
            return clip;
        }
    }
}
