/*
 * Assembles the game scene in code under one root and keeps that root and the Prefabs holder in
 * static properties that every helper writes under. Build creates both holders inactive, adds the
 * camera, then runs BuildWindows, BuildSingletons and Hangar.Build in that order, and then Fill
 * gives every behaviour's still-empty engine references a generated child or asset. Add creates
 * each object and Set writes serialized fields by reflection. Window, ShopWindow, Panel, ShopList
 * and Item repeat the common window and shop structures, while Button and Click wire click
 * listeners. Find searches below Root, so it can only be used once Build has set Root and the
 * searched component exists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Foundation;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.UI;
using GalaxyMerge.View.UI;
using GalaxyMerge.Visuals;
using Swift.Ads;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Builds the game's scene in code, as its scene file would hold it: the camera, the scene
    /// singletons, the windows under the WindowsManager (only the loading window shown) and the
    /// prefabs under the inactive Prefabs holder. Art and UI pieces are blank placeholders with only
    /// the structure that the scripts look up. Everything is built under an inactive root that is
    /// activated at the end, so that every Awake sees its serialized fields set, as on a scene load.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// DeclaredOnly makes each lookup see one type's own fields. Set and Fill therefore walk
        /// BaseType themselves, and that walk is what reaches private fields declared in base
        /// classes, which a lookup on the derived type would not return.
        /// </summary>
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The object that holds the whole scene.
        private static Transform Root { get; set; }

        // The inactive holder of the prefabs (shop items, stars, rewards, wave items, ...).
        private static Transform Prefabs { get; set; }

        public static void Build()
        {
            // Build is handed to SceneManager as the builder of scene 0 before any object exists.
            SceneManager.RegisterScene(0, Build);
            Root = new GameObject("Scene").transform;
            Root.gameObject.SetActive(false);
            Prefabs = Add<Transform>("Prefabs", Root);
            // Prefabs stays inactive even after Root is activated, so prefab behaviours never get
            // Awake or Update and serve only as templates.
            Prefabs.gameObject.SetActive(false);

            var camera = Add<Camera>("Main Camera", Root);
            // Hangar reads this size: with the camera at y 0, the board anchor goes to y 0 - 8 =
            // -8.
            camera.orthographicSize = 8f;
            camera.transform.position = new Vector3(0f, 0f, -10f);

            // Windows come first because BuildSingletons looks up SpecialOfferWindow and
            // SubscriptionWindow with Find, which returns null for anything not yet added.
            BuildWindows();
            BuildSingletons();
            Hangar.Build(Root);

            // Passing true includes inactive objects, so hidden windows and prefabs are filled
            // too. The array is taken before the loop, so objects that Fill adds are not filled
            // themselves.
            foreach (var behaviour in Root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // Fill runs after all three builders, so every field already given by Set is
                // non-null and is left alone.
                Fill(behaviour);
            }

            // Awake and OnEnable now run on every object that is active in the hierarchy. Hidden
            // windows, inactive parts and everything under Prefabs stay asleep.
            Root.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each singleton is its own object under Root. Only the values listed here are set
        /// explicitly, and the remaining engine references come from Fill.
        /// </summary>
        private static void BuildSingletons()
        {
            Add<GlobalController>("GlobalController", Root);
            Add<AnalyticsManager>("AnalyticsManager", Root);

            var sound = Add<SoundManager>("SoundManager", Root);
            Set(sound, "volume", 1f);
            // The AudioSource sits on the SoundManager's own object rather than on a child.
            Set(sound, "audioSource", sound.gameObject.AddComponent<AudioSource>());
            var goldLogin = new SoundClip { clipKey = "goldLogin", clip = new AudioClip { name = "goldLogin" } };
            // The sound list holds a single SoundClip whose key and clip name are both goldLogin.
            Set(sound, "soundClips", new List<SoundClip> { goldLogin });
            Add<MusicManager>("MusicManager", Root);
            Add<ShopManager>("ShopManager", Root);

            var gold = Add<GoldEarningController>("GoldEarningController", Root);
            var effect = Add<Effect>("GoldEarnEffect", gold.transform);
            // Effect.Play plays every ParticleSystem from GetComponentsInChildren, which includes
            // the object itself, so this one system is what plays.
            effect.gameObject.AddComponent<ParticleSystem>();
            Set(gold, "_goldEarnEffect", effect);
            Set(gold, "_maxScale", 1.3f);
            Set(gold, "_scaleSpeedIn", 3f);
            Set(gold, "_scaleSpeedOut", 1f);

            var progressWheel = Add<ProgressWheel>("ProgressWheel", Root);
            var waveItem = Add<ProgressWheelItem>("WaveItem", Prefabs);
            // The wave item prefab lives under Prefabs, and its _icons array holds exactly one
            // child SpriteRenderer.
            Set(waveItem, "_icons", new[] { Add<SpriteRenderer>("Icon", waveItem.transform) });
            Set(progressWheel, "_itemPrefab", waveItem);
            Set(progressWheel, "_amount", 7);

            var flight = Add<ManualFlightController>("ManualFlightController", Root);
            // Fields not named in these initializers keep whatever AreaSetup's declaration gives
            // them. Both setups share a 0.5 duration and an ease-in-out curve from (0,0) to (1,1).
            Set(flight, "_visibleSetUp", new ManualFlightController.AreaSetup
            {
                GemsAlpha = 1f, AnimDuration = 0.5f, WaveProgressWheel = 5f, Curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f)
            });
            Set(flight, "_hiddenSetup", new ManualFlightController.AreaSetup
            {
                MergerMargin = -6f, GamePlayWindowPosY = -400f, GoBackButtonAlpha = 1f, AnimDuration = 0.5f,
                AircraftArrangementMargin = -3f, WaveProgressWheel = 2f, Curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f)
            });
            // The field takes the wheel's Transform, not the ProgressWheel component.
            Set(flight, "_progressWheel", progressWheel.transform);

            Add<NotificationController>("NotificationController", Root);
            Add<IngameAssistLogic>("IngameAssistLogic", Root);
            Add<SlotController>("SlotController", Root);
            Add<DebugDamageInfo>("DebugDamageInfo", Root);

            // The special offer and subscription controllers sit on their entry buttons; the offer's
            // opens the first offer not yet bought.
            var offer = Add<SpecialOfferController>("SpecialOfferEntry", Root);
            // Find succeeds here only because BuildWindows has already added this window.
            var offerWindow = Find<SpecialOfferWindow>();
            var offerEntry = Click(offer.gameObject.AddComponent<Button>(), offerWindow.SetDefaultEnabledOffer);
            // Show is added after SetDefaultEnabledOffer, and UnityEvent calls runtime listeners
            // in the order they were added, so the offer is chosen before the window appears.
            offerEntry.onClick.AddListener(offerWindow.Show);
            var subscription = Add<SubscriptionController>("SubscriptionEntry", Root);
            Click(subscription.gameObject.AddComponent<Button>(), Find<SubscriptionWindow>().Show);

            // The config is created in memory rather than loaded from an asset. It holds one unit
            // per ad type, each with a lowercase id.
            var ads = ScriptableObject.CreateInstance<AdsConfig>();
            ads.AdUnits = new[]
            {
                new AdUnit { Type = AdType.Banner, Id = "banner" },
                new AdUnit { Type = AdType.Interstitial, Id = "interstitial" },
                new AdUnit { Type = AdType.Rewarded, Id = "rewarded" }
            };
            Set(Add<AdManager>("AdManager", Root), "_adsConfig", ads);

            var tutorial = Add<TutorialController>("TutorialController", Root);
            // The finger is a child sprite that starts hidden.
            Set(tutorial, "_finger", Inactive(Add<SpriteRenderer>("Finger", tutorial.transform)).transform);

            var projectiles = Add<ProjectileController>("ProjectileController", Root);
            // The projectile list holds one prefab, which lives under Prefabs.
            Set(projectiles, "_prefabs", new List<ProjectileBehaviour> { Add<ProjectileBehaviour>("Projectile", Prefabs) });
            Add<EnemyController>("EnemyController", Root);
            // One enemy prefab per EnemyVisualConfig id, found by its Resources path in the sheet.
            foreach (var enemy in new[] { "small", "medium", "boss" })
            {
                // Each prefab is registered under "Enemies/" plus its object name; for example,
                // the boss prefab is Enemies/boss.
                Resources.Register("Enemies/" + enemy, Add<EnemyBehaviour>(enemy, Prefabs).gameObject);
            }

            Add<WaveController>("WaveController", Root);
            var boosters = Add<BoosterController>("BoosterController", Root);
            // A tap on the flying drop opens the booster window.
            Set(boosters, "_drop", Inactive(Button("BoosterDrop", boosters.transform, boosters.OnDropClick)).gameObject);
            Add<DamageBoosterManager>("DamageBoosterManager", Root);
            Add<Parallax>("Parallax", Root);
            var sideBar = Add<SideBarMessage>("SideBarMessage", Root);
            // The text is set explicitly and starts inactive.
            Set(sideBar, "_text", Inactive(Add<TextMeshProUGUI>("Text", sideBar.transform)));
        }

        private static void BuildWindows()
        {
            // Every window becomes a child of this one object. Windows whose Show or other methods
            // are wired into later buttons must be built first: timewarp, damageBooster and
            // dailyLogin before gamePlay, and debug before the cheats button.
            var windows = Add<Transform>("WindowsManager", Root);

            // Only the loading window starts shown, so it is the only window without a close
            // button.
            var loading = Window<LoadingWindow>(windows, true);
            Add<Image>("Bg", loading.transform);
            Set(loading, "_bar", Add<ProgressBar>("Bar", loading.transform));
            Set(loading, "_devBuild", Inactive(Add<TextMeshProUGUI>("DevBuild", loading.transform)));

            var upgrades = Window<UpgradesWindow>(windows);
            // The UpgradesWindow hosts two inactive panels, each with its own scroll list.
            // Aircraft shop items get three purchase methods (ad, gem and gold), and upgrade items
            // get one.
            upgrades.AircraftShopWindowPanel = Panel<AircraftShopWindowPanel, AircraftShopItem>(upgrades, "AircraftShop",
                typeof(AdPurchaseMethod), typeof(GemPurchaseMethod), typeof(GoldPurchaseMethod));
            upgrades.UpgradeShopWindowPanel = Panel<UpgradeShopWindowPanel, UpgradeShopItem>(upgrades, "UpgradeShop",
                typeof(UpgradeGoldPurchaseMethod));
            upgrades.ShopButton = Button("ShopTab", upgrades.transform, upgrades.ShowAircraftShop);
            upgrades.UpgradesButton = Button("UpgradesTab", upgrades.transform, upgrades.ShowUpgradesShop);

            var inapps = ShopWindow<InappShopWindowPanel, InappShopItem>(windows, typeof(InappRealPurchaseMethod));
            // The special offer tile is a child of the in-app shop, and its button calls
            // OnSpecialOfferClick.
            var offerTile = Add<InappShopOffer>("SpecialOffer", inapps.transform);
            Click(offerTile.gameObject.AddComponent<Button>(), inapps.OnSpecialOfferClick);
            Set(inapps, "_specialOffer", offerTile);
            Set(inapps, "_subscription", Button("Subscription", inapps.transform, inapps.OnSubscriptionClick).gameObject);

            var timewarp = ShopWindow<TimewarpShopWindowPanel, TimewarpShopItem>(windows, typeof(TimewarpGemPurchaseMethod));

            // No purchase methods are passed, so the DailyLoginItem prefab gets no method
            // children. Item still binds its OnBuyClick, so that method must exist.
            var dailyLogin = ShopWindow<DailyLoginWindowPanel, DailyLoginItem>(windows);
            var nodes = new List<UpgradeNode>();
            // There are five streak nodes, stored in the field named nodes, which has no
            // underscore.
            for (int i = 0; i < 5; i++)
            {
                nodes.Add(Add<UpgradeNode>("StreakNode" + i, dailyLogin.transform));
            }

            Set(dailyLogin, "nodes", nodes);
            Button("ClaimButton", dailyLogin.transform, dailyLogin.CheckReward);

            var dailyReward = Window<DailyRewardWindow>(windows);
            // The gem prefab is an Image under Prefabs, passed as its GameObject.
            Set(dailyReward, "_gemPrefab", Add<Image>("GemReward", Prefabs).gameObject);

            var damageBooster = Window<DamageBoosterWindow>(windows);
            // GemButton keeps the button's GameObject, while the ad button is only wired and not
            // stored.
            damageBooster.GemButton = Button("GemButton", damageBooster.transform, damageBooster.OnBuyForGemsClick).gameObject;
            Button("upgradeForAdButton", damageBooster.transform, damageBooster.OnBuyForAdClick);

            var settings = Window<SettingsWindow>(windows);
            Button("SoundButton", settings.transform, settings.ToggleSound);
            Button("MusicButton", settings.transform, settings.ToggleMusic);
            Button("RestartButton", settings.transform, settings.OnRestartClick);
            Button("ContactButton", settings.transform, settings.OnContactClick);
            Button("DevelopersButton", settings.transform, settings.OnDevelopersClick);
            // The two cheat buttons pass 256 and 3 to AddCheatNum.
            Button("CheatButton256", settings.transform, () => settings.AddCheatNum(256));
            Button("CheatButton3", settings.transform, () => settings.AddCheatNum(3));
            // Only maxValue is set, so each slider keeps Slider's default minimum of 0: the reset
            // slider runs 0 to 10 and the volume sliders 0 to 1.
            Set(settings, "_resetSlider", Slider("ResetSlider", settings.transform, 10f));
            Set(settings, "_soundSlider", Slider("SoundSlider", settings.transform, 1f));
            Set(settings, "_musicSlider", Slider("MusicSlider", settings.transform, 1f));
            var debug = Window<DebugWindow>(windows);
            // The debug window was built on the line before, so debug.Show exists to wire. The
            // cheats button starts inactive.
            Set(settings, "cheatsButton", Inactive(Button("CheatsButton", settings.transform, debug.Show)).gameObject);
            var download = Add<DownloadButton>("DownloadButton", debug.transform);
            // UpgradeConfigManager.Instance is read now, during the build, not when the button is
            // used.
            Set(download, "_downloadable", UpgradeConfigManager.Instance);

            var rateUs = Window<RateUsWindow>(windows);
            var star = Add<Button>("Star", Prefabs);
            var starImage = Add<Star>("Image", star.transform);
            // A persistent listener is stored in the button's serialized event, which runtime
            // AddListener calls are not. It therefore stays with the prefab and passes starImage
            // to OnStarPress.
            star.onClick.AddPersistentListener(rateUs.OnStarPress, starImage);
            starImage.StarImage = starImage.gameObject.AddComponent<Image>();
            starImage.EmptyStar = new Sprite { name = "EmptyStar" };
            starImage.FullStar = new Sprite { name = "FullStar" };
            Set(rateUs, "_starPrefab", star.gameObject);
            // Stars go under a HorizontalLayoutGroup object, which is passed as its Transform.
            Set(rateUs, "_starHolder", Add<HorizontalLayoutGroup>("Stars", rateUs.transform).transform);
            Button("VoteButton", rateUs.transform, rateUs.OnVoteButton);

            var offline = Window<OfflineEarningsWindow>(windows);
            Set(offline, "_adDoubleButton", Button("AdDoubleButton", offline.transform, offline.OnDoubleForAdClick));
            Set(offline, "_gemsDoubleButton", Button("GemsDoubleButton", offline.transform, offline.OnDoubleForGemsClick));
            // TapToClose is stored as a GameObject whose click hides the window.
            Set(offline, "_tapToCloseGO", Button("TapToClose", offline.transform, offline.Hide).gameObject);

            var freeUpgrade = Window<FreeUpgradeWindow>(windows);
            Set(freeUpgrade, "_gemButton", Button("GemButton", freeUpgrade.transform, freeUpgrade.OnUpgradeForGemsClick));
            Set(freeUpgrade, "_adButton", Button("AdButton", freeUpgrade.transform, freeUpgrade.OnUpgradeForAdClick));

            var specialOffer = Window<SpecialOfferWindow>(windows);
            Button("BuyButton", specialOffer.transform, specialOffer.OnBuyClick);
            // There are three header variants; for example, i = 0 gives id and sprite name
            // special_offer_1.
            var headers = new HeaderVariants[3];
            for (int i = 0; i < headers.Length; i++)
            {
                var id = "special_offer_" + (i + 1);
                headers[i] = new HeaderVariants { ID = id, HeaderImage = new Sprite { name = id } };
            }

            Set(specialOffer, "_headers", headers);
            var subscription = Window<SubscriptionWindow>(windows);
            Button("BuyButton", subscription.transform, subscription.OnBuyClick);

            var dialogue = Window<DialogueWindow>(windows);
            Button("TapToClose", dialogue.transform, dialogue.Hide);
            // The unlock window gets nothing but the close button that Window adds.
            Window<AircraftUnlockWindow>(windows);
            var booster = Window<BoosterWindow>(windows);
            booster.ActivationButton = Button("ActivationButton", booster.transform, booster.OnActivationClick);

            // GamePlayWindow is built last because its buttons call Show on windows made above.
            var gamePlay = Window<GamePlayWindow>(windows);
            gamePlay.ShopButton = Button("ShopButton", gamePlay.transform, gamePlay.OnShopClick);
            // The shop button's animator shows the aircraft shop's "free" icon.
            Set(upgrades.AircraftShopWindowPanel, "_shopIconAnim", gamePlay.ShopButton.gameObject.AddComponent<Animator>());
            gamePlay.SettingsButton = Button("SettingsButton", gamePlay.transform, gamePlay.OnSettingsClick);
            gamePlay.InappsButton = Button("InappsButton", gamePlay.transform, gamePlay.OnIAPClick);
            gamePlay.TimewarpButton = Button("TimewarpButton", gamePlay.transform, timewarp.Show);
            gamePlay.DamageBoosterButton = Button("DamageBoosterButton", gamePlay.transform, damageBooster.Show);
            gamePlay.DamageBoosterIcon = Add<Image>("Icon", gamePlay.DamageBoosterButton.transform);
            gamePlay.HidehangarButton = Button("HideHangarButton", gamePlay.transform, gamePlay.OnHideMergerClick);
            gamePlay.DailyLoginButton = Button("DailyLoginButton", gamePlay.transform, dailyLogin.Show);
            Button("UpgradesButton", gamePlay.transform, gamePlay.OnUpgradesClick);
            gamePlay.GemsGroup = Add<CanvasGroup>("Currency", gamePlay.transform);
            // CurrencyPanel shares the object of the Currency CanvasGroup.
            gamePlay.GemsGroup.gameObject.AddComponent<CurrencyPanel>();
            gamePlay.ShowMergerButtonGroup = Add<CanvasGroup>("ShowMerger", gamePlay.transform);
            // The show-merger and overlay groups start fully transparent, at alpha 0.
            gamePlay.ShowMergerButtonGroup.alpha = 0f;
            Click(gamePlay.ShowMergerButtonGroup.gameObject.AddComponent<Button>(), gamePlay.OnShowMergerClick);
            gamePlay.OverlayImageGroup = Add<CanvasGroup>("Overlay", gamePlay.transform);
            gamePlay.OverlayImageGroup.alpha = 0f;

            // Added before the singletons, so that the windows' Init (on its Start) comes before theirs.
            windows.gameObject.AddComponent<WindowsManager>();
        }

        /// <summary>
        /// A window under the WindowsManager object, hidden unless shown is set; a pop-up gets a
        /// close button.
        /// </summary>
        private static T Window<T>(Transform windows, bool shown = false) where T : Window
        {
            // The object is named after its type, so Find and the hierarchy show names such as
            // SettingsWindow.
            var window = Add<T>(typeof(T).Name, windows);
            // SetActive marks the window's own state; nothing runs until Root is activated.
            window.gameObject.SetActive(shown);
            // Every hidden window gets a close button except GamePlayWindow, and the shown loading
            // window gets none.
            if (!shown && typeof(T) != typeof(GamePlayWindow))
            {
                Button("CloseButton", window.transform, window.Hide);
            }

            return window;
        }

        /// <summary>
        /// A shop window with its scroll list and its item prefab, whose children are the purchase
        /// methods.
        /// </summary>
        private static TW ShopWindow<TW, TI>(Transform windows, params Type[] purchaseMethods)
            where TW : Window where TI : Component
        {
            var window = Window<TW>(windows);
            // The item prefab is built under Prefabs before the list is attached to the window.
            ShopList(window, Item<TI>(purchaseMethods));
            return window;
        }

        private static TP Panel<TP, TI>(Component window, string name, params Type[] purchaseMethods)
            where TP : Component where TI : Component
        {
            // The panel starts inactive, and its list is attached just as a window's is.
            var panel = Inactive(Add<TP>(name, window.transform));
            ShopList(panel, Item<TI>(purchaseMethods));
            return panel;
        }

        private static void ShopList(Component owner, Component itemPrefab)
        {
            // The hierarchy is owner, then Scroll, then Items. Each owner type must declare
            // _itemPrefab, _container and _layoutGroup, itself or in a base class, or Set throws
            // MissingFieldException.
            var scroll = Add<ScrollRect>("Scroll", owner.transform);
            var list = Add<VerticalLayoutGroup>("Items", scroll.transform);
            Set(owner, "_itemPrefab", itemPrefab);
            // _container and _layoutGroup both point at the Items object.
            Set(owner, "_container", list.transform);
            Set(owner, "_layoutGroup", list);
        }

        private static TI Item<TI>(Type[] purchaseMethods) where TI : Component
        {
            var item = Add<TI>(typeof(TI).Name, Prefabs);
            // The delegate is bound by name to the item prefab. CreateDelegate throws if TI has no
            // instance method OnBuyClick matching UnityAction.
            var onBuyClick = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), item, "OnBuyClick");
            foreach (var method in purchaseMethods)
            {
                // Each method's buy button buys the item; the upgrade item's UpgradeButton is its method's.
                var purchaseMethod = Add(method, method.Name, item.transform);
                // Each purchase method child gets its own BuyButton, which is stored in that
                // method's BuyButton field.
                var buyButton = Add<Button>("BuyButton", purchaseMethod.transform);
                buyButton.targetGraphic = buyButton.gameObject.AddComponent<Image>();
                // The listener is persistent for the same reason as the star prefab's: it is kept
                // in the prefab's serialized event.
                buyButton.onClick.AddPersistentListener(onBuyClick);
                Set(purchaseMethod, "BuyButton", buyButton);
                if (item is UpgradeShopItem upgradeItem)
                {
                    // With several methods, the last method's button would win; UpgradeShopItem is
                    // given only one.
                    upgradeItem.UpgradeButton = buyButton;
                }
            }

            return item;
        }

        /// <summary>
        /// The first component T in the scene, on an inactive object or not (windows, prefabs, ...).
        /// </summary>
        public static T Find<T>() where T : Component
        {
            // The search goes depth-first below Root and returns null when nothing matches. Before
            // Build, Root is null and this throws.
            return Root.GetComponentInChildren<T>(true);
        }

        /// <summary>
        /// A button (with its image) whose click calls onClick, as a scene's button would.
        /// </summary>
        private static Button Button(string name, Transform parent, UnityAction onClick)
        {
            return Click(Add<Button>(name, parent), onClick);
        }

        /// <summary>
        /// Gives button its image and has its click call onClick.
        /// </summary>
        private static Button Click(Button button, UnityAction onClick)
        {
            // A new Image on the button's own object becomes its target graphic.
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            button.onClick.AddListener(onClick);
            return button;
        }

        private static Slider Slider(string name, Transform parent, float maxValue)
        {
            var slider = Add<Slider>(name, parent);
            slider.maxValue = maxValue;
            return slider;
        }

        private static T Inactive<T>(T component) where T : Component
        {
            // The same component is returned so the call can sit inside Set or Button.
            component.gameObject.SetActive(false);
            return component;
        }

        /// <summary>
        /// A new object named name under parent, with component T (a Transform: none added).
        /// </summary>
        public static T Add<T>(string name, Transform parent) where T : Component
        {
            return (T)Add(typeof(T), name, parent);
        }

        private static Component Add(Type type, string name, Transform parent)
        {
            // Every object is created with a RectTransform, so UI and world objects alike get one.
            var gameObject = new GameObject(name, typeof(RectTransform));
            // Passing false for worldPositionStays keeps the new object's local values, putting it
            // at its parent's origin.
            gameObject.transform.SetParent(parent, false);
            return gameObject.AddComponent(type);
        }

        /// <summary>
        /// Sets a field of target (private ones of its base classes too), as a scene file does.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            // The walk starts at the runtime type, so the most derived declaration of a name is
            // the one set. A value of the wrong type makes SetValue throw ArgumentException.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, Fields);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }

            // The exception names the runtime type, even when the field was searched for in its
            // bases.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Gives every serialized reference of behaviour to an engine piece (a component, an object,
        /// a sprite or a clip) that is still empty a blank placeholder named after the field: a
        /// child object with that component, a child object, or a blank asset.
        /// </summary>
        private static void Fill(MonoBehaviour behaviour)
        {
            // The walk stops at MonoBehaviour, so fields of MonoBehaviour and the engine classes
            // above it are never filled.
            for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(Fields))
                {
                    // TMP_Text is abstract and would be skipped, so such fields are treated as
                    // TextMeshProUGUI before the checks.
                    var fieldType = field.FieldType == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : field.FieldType;
                    // A field is skipped unless it is public or marked SerializeField. It is also
                    // skipped unless its type is a concrete UnityEngine.Object from the engine's
                    // core assembly, so game components like ProgressBar must be given by Set.
                    // Unity's == also counts a destroyed object as null.
                    if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                        || fieldType.Assembly != typeof(Object).Assembly || !typeof(Object).IsAssignableFrom(fieldType)
                        || fieldType.IsAbstract || (Object)field.GetValue(behaviour) != null)
                    {
                        continue;
                    }

                    // Leading underscores are dropped, so _goldEarnEffect names its generated
                    // child goldEarnEffect.
                    var name = field.Name.TrimStart('_');
                    if (fieldType == typeof(Sprite) || fieldType == typeof(AudioClip))
                    {
                        // Sprites and clips are built with their parameterless constructors and
                        // are not parented anywhere.
                        var asset = (Object)Activator.CreateInstance(fieldType);
                        asset.name = name;
                        field.SetValue(behaviour, asset);
                    }
                    else if (fieldType == typeof(GameObject))
                    {
                        field.SetValue(behaviour, Add<Transform>(name, behaviour.transform).gameObject);
                    }
                    else if (typeof(Selectable).IsAssignableFrom(fieldType))
                    {
                        var selectable = (Selectable)Add(fieldType, name, behaviour.transform);
                        // Selectables get an Image as their target graphic, as Click gives
                        // buttons.
                        selectable.targetGraphic = selectable.gameObject.AddComponent<Image>();
                        field.SetValue(behaviour, selectable);
                    }
                    else if (typeof(Component).IsAssignableFrom(fieldType))
                    {
                        // Other component types become a child carrying that component. Engine
                        // objects that are neither components nor GameObjects, apart from sprites
                        // and clips, get nothing.
                        field.SetValue(behaviour, Add(fieldType, name, behaviour.transform));
                    }
                }
            }
        }
    }
}
