// The boot scene: builds in code what the game's scene and prefabs hold, then wakes it as the engine would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using GameSparks.Core;
using InControl;
using UnityEngine;
using Object = UnityEngine.Object;

public class BootScene
{
	public static GameObject root, prefabs;
	// The device the game runs on, as the start's option names it: none (this desktop), { "phone" } or
	// { "ouya", gamer name }; kept for the next Build, as a restart is on the same device.
	public static string[] device = { };

	// Fresh engine and services (optionally the GameSparks stand-in's first state), the scene built
	// under an inactive root, then the root activated so Awake, OnEnable and Start run.
	public static void Build(string gsStateJson = null)
	{
		Engine.Reset();
		// A phone and an OUYA both answer as Android handhelds.
		Application.platform = device.Length > 0 ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PhotonNetwork.Reset();
		Everyplay.Reset();
		MNPopup.shown.Clear();
		OuyaSDK.gamer = device.Length > 1 ? new OuyaSDK.GamerInfo { uuid = "ouya-" + device[1], username = device[1] } : null;
		InputManager.ActiveDevice = new InputDevice("Default");
		TouchManager.ControlsEnabled = true;
		if (gsStateJson != null)
			GSServer.Load(gsStateJson);
		else
			GSServer.Reset();
		Localization.language = "English";
		root = new GameObject("Boot");
		root.SetActive(false);
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		var gc = Managers();
		Prefabs(gc);
		Screens();
		Add<Designer>(root, "Designer");
		root.SetActive(true);
	}

	public static GameObject Go(GameObject parent, string name)
	{
		var g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Go(parent, name).AddComponent<T>();
	}

	static T[] Arr<T>(GameObject parent, params string[] names) where T : Component
	{
		return names.Select(n => Add<T>(parent, n)).ToArray();
	}

	static string[] Names(string prefix, int n)
	{
		return Enumerable.Range(1, n).Select(i => prefix + i).ToArray();
	}

	static AudioClip[] Clips(params string[] names)
	{
		return names.Select(n => Resources.Load<AudioClip>("Sounds/" + n)).ToArray();
	}

	// As a scene gives them: empty arrays, lists and strings for null ones, and each still-null public field
	// of an engine or library type a child named after the field holding that component (a blank asset for
	// sprites, textures and clips); game types are set by hand.
	public static T Fill<T>(T c) where T : Component
	{
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			var t = f.FieldType;
			if (f.GetValue(c) == null && (t.IsArray || t == typeof(string) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
				f.SetValue(c, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : t == typeof(string) ? "" : Activator.CreateInstance(t));
			if (f.GetValue(c) as Object != null || f.IsDefined(typeof(HideInInspector)) || t.IsAbstract || t.Assembly == typeof(BaseCanvas).Assembly)
				continue;
			if (t == typeof(GameObject))
				f.SetValue(c, Go(c.gameObject, f.Name));
			else if (t == typeof(Transform))
				f.SetValue(c, Go(c.gameObject, f.Name).transform);
			else if (typeof(Component).IsAssignableFrom(t))
			{
				var n = Go(c.gameObject, f.Name).AddComponent(t);
				if (n is UITweener tw)
					tw.enabled = false;
				f.SetValue(c, n);
			}
			else if (typeof(Object).IsAssignableFrom(t))
				f.SetValue(c, Resources.Load(f.Name, t));
		}
		return c;
	}

	static GameController Managers()
	{
		var app = Add<ApplicationManager>(root, "ApplicationManager");
		app.isOuya = device.Length > 1;
		app.stores.Add(app.gameObject.AddComponent<StoreAppleController>());
		foreach (var t in new[] { typeof(LeaderboardController), typeof(UserManager), typeof(NetworkManager), typeof(PushNotificationsController),
			typeof(CacheManager), typeof(GameBalance), typeof(AIController), typeof(PathController), typeof(GameObjectPool), typeof(EtceteraController), typeof(OuyaUserInfo) })
			Go(root, t.Name).AddComponent(t);
		Add<GUIManager>(root, "GUIManager");
		Add<SoundManager>(root, "SoundManager");
		Add<BattleManager>(root, "BattleManager");
		var gs = Add<GSManager>(root, "GSManager");
		gs.creditsHandler = gs.gameObject.AddComponent<CreditsHandler>();
		Add<EveryplayThumbnailPool>(root, "EveryplayController").gameObject.AddComponent<EveryplayController>();
		var share = Fill(Add<ShareController>(root, "ShareController"));
		share.defaultShareMessage = share.twitterShareMessage = share.facebookShareMessage = "My Tank Battle score: (***)";

		var gc = Add<GameController>(root, "GameController");
		gc.gameModes = new[] { typeof(GMDeathMatch), typeof(GMCaptureFlag), typeof(GMProtectBase), typeof(GMDomination), typeof(GMOneShot), typeof(GMCampaign) }
			.Select(t => (GMBase)Go(gc.gameObject, t.Name).AddComponent(t)).ToArray();
		((GMDomination)gc.gameModes[(int)GameMode.Domination]).levelTime = 120;
		((GMOneShot)gc.gameModes[(int)GameMode.OneShotOneKill]).startEnergy = 1;
		Add<DesktopInput>(gc.gameObject, "DesktopInput");
		var touch = Add<MobileInput>(gc.gameObject, "MobileInput");
		touch.touchBt = Arr<TouchControl>(touch.gameObject, "Fire Button");
		touch.touchBtPW = Arr<TouchControl>(touch.gameObject, "Powerup Button");
		touch.defaultTouchBt = Arr<TouchControl>(touch.gameObject, "Stick");
		return gc;
	}

	static T Screen<T>(string name) where T : BaseCanvas
	{
		var c = Go(root, name).AddComponent<T>();
		c.panel = c.gameObject.AddComponent<UIPanel>();
		c.panel.enabled = false;
		c._animator = c.gameObject.AddComponent<Animator>();
		return Fill(c);
	}

	static UILabel Label(GameObject parent, string name, string text = "")
	{
		var l = Add<UILabel>(parent, name);
		l.text = text;
		return l;
	}

	static void Screens()
	{
		var gui = root.GetComponentInChildren<GUIManager>(true);

		var menu = gui.MainMenu = Screen<OuyaMainMenuScreen>("MainMenu");
		menu.coins = Arr<ParticleSystem>(menu.gameObject, Names("Coin ", 5)).Select(p => p.gameObject).ToArray();
		foreach (var coin in menu.coins)
			coin.SetActive(false);
		menu.duration = new float[] { 1, 2, 2, 2, 3 };
		menu.delays = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };
		menu.creditsIncreaser = menu.creditsInfo.gameObject.AddComponent<ScoreIncreaser>();
		menu.selectedBt.AddComponent<ButtonActivator>();
		Add<UIWidget>(menu.selectedBt, "Selection Background");
		Label(menu.gameObject, "Console Button", "Console").gameObject.AddComponent<DisableConsoleBt>().offsetX = 100;
		Label(Fill(Add<BonusWidget>(menu.gameObject, "BonusWidget")).claimButton, "Label", "Claim bonus");
		var promo = Add<PromotionWidget>(menu.gameObject, "PromotionWidget");
		promo.tween = Add<TweenPosition>(promo.gameObject, "Banner");
		promo.tween.enabled = false;
		promo.tween.from = new Vector3(280, 0, 0);
		promo.texture = Add<UITexture>(promo.tween.gameObject, "Texture");
		promo.imageFileName = "promotion.png";
		Fill(promo);
		PlayWidget(menu.gameObject).recwidget = true;

		var settings = gui.Settings = Screen<SettingsScreen>("Settings");
		var mail = Add<SendFeedback>(settings.gameObject, "Email Button");
		mail.sendEmail = true;
		mail.subject = "Feedback";
		Add<SendFeedback>(settings.gameObject, "Page Button");
		gui.Credits = Screen<CreditsScreen>("Credits");
		gui.HowToPlay = Screen<HowToPlayDialog>("HowToPlay");
		gui.SafeArea = Screen<SafeAreaDialog>("SafeArea");
		Screen<ChangeNameDialog>("ChangeNameDialog");

		var reward = gui.Reward = Screen<RewardScreen>("Reward");
		reward.coinsFX = Arr<ParticleSystem>(reward.gameObject, Names("Coins FX ", 3)).Select(p => p.gameObject).ToArray();
		foreach (var g in reward.coinsFX.Concat(new[] { reward.firewoksFX, reward.cherryFX }))
			g.SetActive(false);

		var board = gui.Leaderboard = Screen<LeaderboardScreen>("Leaderboard");
		board.scrollAnimLegth = 0.3f;
		var list = board.memberItemListView = Add<BaseItemListView>(board.scrollView.gameObject, "List");
		var row = Fill(Add<LMemberItemView>(list.gameObject, "Member Row"));
		row.colors = new[] { Color.white, Color.gray, Color.green };
		row.gameObject.SetActive(false);
		list.itemView = row.gameObject;
		var refresh = Add<RefreshChecker>(board.gameObject, "RefreshChecker");
		refresh.scrollView = board.scrollView;
		Fill(refresh);

		var select = gui.PlayerSelection = Screen<PlayerSelectionScreen>("PlayerSelection");
		select.players = Slots(select.gameObject, false);
		select.ctr.width = 1200;
		var lobby = Screen<WaitingPlayerScreen>("WaitingPlayerScreen");
		lobby.players = Slots(lobby.gameObject, true);
		lobby.ctr.width = 1200;

		var tracks = gui.TrackSelection = Screen<TrackSelectionScreen>("TrackSelection");
		foreach (TrackType t in Enum.GetValues(typeof(TrackType)))
			if (t < TrackType.EndCampaign)
			{
				var w = Go(tracks.centerOnChild.gameObject, t.ToString());
				var labels = Go(Go(w, "Track Button"), "Labels");
				Arr<UILabel>(labels, "Map Name", "Game Mode", "Map Desc Label");
				var tw = w.AddComponent<TrackWidget>();
				tw.trackType = t;
				tw.gameMode = (GameMode)((int)t / 1000);
				tw.trackTxt = Add<UITexture>(w, "Track Texture");
			}
		Add<UIButton>(tracks.gameObject, "Help Button").gameObject.AddComponent<HelpOnClick>().panel = tracks;

		// The help shows the four player tanks' skills and the invincible block.
		var help = Screen<HelpScreen>("HelpScreen");
		foreach (var (n, speed, rate, energy) in new[] { ("Hyper", 3, 0.35f, 4), ("Overload", 2.5f, 0.5f, 6), ("Thunder", 2, 0.8f, 8), ("DoubleTrouble", 2.5f, 0.6f, 5), ("Block", 0, 0, -1) })
		{
			var v = Go(help.gameObject, "Help " + n);
			Arr<UILabel>(Go(v, "Grid Help Skills").AddComponent<UITable>().gameObject, "Speed", "Fire Rate", "Damage", "Energy");
			var h = v.AddComponent<HelpItemView>();
			h.speed = speed;
			h.fireRate = rate;
			h.damage = speed > 0 ? 1 : 0;
			h.energy = energy;
		}

		var store = Screen<StoreScreen>("StoreScreen");
		store.storeBts = Enumerable.Range(1, 3).Select(i =>
		{
			var b = Fill(Add<StoreButton>(store.gameObject, "Pack " + i));
			b.productId = "credits_pack_" + i;
			b.creditAmount = new[] { 5, 15, 40 }[i - 1];
			return b;
		}).ToList();

		var camp = gui.Campaign = Screen<CampaignScreen>("Campaign");
		camp.delayTime = 1;
		camp.fadeTime = 0.5f;
		camp.gameObject.AddComponent<AudioSource>();
		Fill(camp.gameObject.AddComponent<VideoWidget>());
		camp.generalAnim.gameObject.AddComponent<PlaySound>();
		camp.levels = Arr<Animator>(camp.parentMap, Names("Level ", 10));
		foreach (var l in camp.levels)
			Add<SpriteRenderer>(l.gameObject, "Flag");
		camp.winClips = Clips("Win1", "Win2");
		camp.loseClips = Clips("Lose1", "Lose2");
		camp.typeFX = Add<UILabel>(camp.gameObject, "General Text").gameObject.AddComponent<TypeWriterActivator>();
		var score = camp.scoreWidget = Add<ScoreCampaignWidget>(camp.gameObject, "Score Widget");
		score.scoreLB = Add<UILabel>(score.gameObject, "Total Score").gameObject.AddComponent<ScoreIncreaser>();
		score.scores = new[] { "Tanks", "Turrets", "Rescues", "Time" }.Select((n, i) =>
		{
			var w = Add<ScoreWidget>(score.gameObject, n);
			var ctr = Go(w.gameObject, "Ctr");
			w.amountLB = Add<UILabel>(ctr, "Amount");
			w.scoreLB = Add<UILabel>(ctr, "Score");
			w.scoreLB.gameObject.AddComponent<ScoreIncreaser>();
			w.delay = i + 1;
			return w;
		}).ToArray();
		Fill(score);

		var end = gui.EndGame = Screen<EndGameScreen>("EndGame");
		end.racers = Names("Racer ", 4).Select(n =>
		{
			var g = Go(end.gameObject, n);
			Arr<UILabel>(g, "1 Name", "2 kills", "3 deaths", "4 Rank", "5 Total Score", "6 flags", "7 Match Score");
			var p = Fill(g.AddComponent<PlayerPodium>());
			p.animationClip = "podium";
			return p;
		}).ToArray();
		end.raceSprite = Enum.GetNames(typeof(TankColor)).Select(n => Resources.Load<Sprite>("Sprites/podium " + n)).ToArray();
		end.shareCtr.AddComponent<ShareWidget>();
		PlayWidget(end.gameObject).shareWidget = true;

		Screen<PauseScreen>("PauseScreen");
		var hud = gui.HUD = Screen<HUDScreen>("HUD");
		hud.dialogLB.gameObject.SetActive(false);
		gui.Loading = Screen<LoadingScreen>("Loading");
		gui.errorDialog = Screen<ErrorDialog>("ErrorDialog");

		var panel = Add<PlayerPanelController>(root, "PlayerPanelController");
		panel.timerLB = Add<UILabel>(panel.gameObject, "Timer");
		panel.players = Enum.GetNames(typeof(TankColor)).Take(4).Select(n => Status(panel.gameObject, "Player Status " + n)).ToArray();
		// The battle status box shows its two texts.
		var status = Fill(Add<BattleStatusHUD>(root, "BattleStatusHUD"));
		status.waitTime = 0.5f;
		status.text1.transform.parent = status.text2.transform.parent = status.animator.transform;
	}

	// Four sign-up slots as PlayerSelectWidget finds its children; the lobby's also show credits and platform.
	static PlayerSelectWidget[] Slots(GameObject parent, bool online)
	{
		return Names("Player ", 4).Select((n, i) =>
		{
			var g = Go(parent, n);
			g.AddComponent<UISprite>();
			Label(g, "Label", n);
			Label(g, "Press Start", "Press start");
			Label(g, "Ready Label", "Ready");
			Add<UISprite>(g, "Grey");
			if (online)
			{
				Add<UILabel>(Go(g, "Credits Info"), "Credits Label WP");
				Add<UITexture>(g, "Platform Texture");
			}
			var w = g.AddComponent<PlayerSelectWidget>();
			w.id = i + 1;
			w.color = (TankColor)i;
			return w;
		}).ToArray();
	}

	static EveryplayWidget PlayWidget(GameObject parent)
	{
		var w = Add<EveryplayWidget>(parent, "EveryplayWidget");
		w.recBt = Add<UIButton>(w.gameObject, "Rec Button");
		Add<UISprite>(w.recBt.gameObject, "Texture");
		return Fill(w);
	}

	// A player's panel as PlayerStatus finds it: name, rank (inside its own container), lives, power-up,
	// energy bars, three flags and three bases.
	static PlayerStatus Status(GameObject parent, string name)
	{
		var g = Go(parent, name);
		var s = g.AddComponent<PlayerStatus>();
		var play = Go(g, "1 Playing Ctr");
		s.playerName = Add<TextMesh>(play, "Name");
		s.rank = Add<TextMesh>(Go(play, "Rank Ctr"), "Rank");
		s.life = Add<TextMesh>(play, "Life");
		s.powerup = Add<SpriteRenderer>(play, "Powerup");
		foreach (var e in Arr<UIPlayerEnergy>(play, Names("Energy ", 8)))
			Fill(e);
		var mode = Go(g, "3 Game Mode Ctr");
		Arr<SpriteRenderer>(Go(mode, "Flags"), Names("Flag ", 3));
		Arr<SpriteRenderer>(Go(mode, "Bases"), Names("Base ", 3));
		Go(g, "4 Died Ctr");
		Go(g, "5 NPC Ctr");
		return s;
	}

	// Prefabs live under an inactive holder (their clones wake), registered under "Prefabs/<name>" as
	// AssetsManager asks for them: Tank (GameController.tankPrefab), NPC_<TankType>, Turret_<TankType>,
	// Bullet, Item_<PWType>, Hostage, Mine, TurretDefense, FX_<effect>, and Level under every track name.
	static GameObject Prefab(string name)
	{
		var g = Go(prefabs, name);
		Resources.Register("Prefabs/" + name, g);
		return g;
	}

	static GameObject Effect(string name)
	{
		var g = Prefab(name);
		g.AddComponent<ParticleSystem>();
		g.AddComponent<AudioSource>();
		return g;
	}

	static void Prefabs(GameController gc)
	{
		var fx = new[] { "Explosion", "Reborn", "Hole", "Hit", "PreExplosion", "Propagate" }.Select(n => Effect("FX_" + n)).ToArray();

		var bullet = Prefab("Bullet");
		bullet.tag = "Bullet";
		// Bullets have their own layer, which GameBalance.NPCShotLayer leaves out.
		bullet.layer = 8;
		var bc = bullet.AddComponent<CircleCollider2D>();
		bc.isTrigger = true;
		bc.radius = 0.1f;
		bullet.AddComponent<Bullet>().fxParticle = fx[3];

		foreach (TankType t in Enum.GetValues(typeof(TankType)))
			Turret(Prefab("Turret_" + t), t == TankType.Thunder ? typeof(TripleTurret) : t == TankType.DoubleTrouble ? typeof(DoubleTurret) : t == TankType.Boss ? typeof(BossTurret) : typeof(Turret), t);

		foreach (PWType t in Enum.GetValues(typeof(PWType)))
			if (t != PWType.None)
			{
				var g = Prefab("Item_" + t);
				g.tag = "Item";
				g.AddComponent<BoxCollider2D>().isTrigger = true;
				Add<SpriteRenderer>(g, "Sprite");
				var item = g.AddComponent<PWItem>();
				item.type = t;
				item.fxParticle = fx[3];
			}

		var hostage = Prefab("Hostage");
		hostage.AddComponent<BoxCollider2D>().isTrigger = true;
		hostage.AddComponent<Animator>();
		var sh = hostage.AddComponent<SoldierHostage>();
		sh.fxParticle = fx[0];
		Fill(sh);

		// A campaign piece a level designer places: a block that frees a hostage.
		var block = Prefab("HostageBlock");
		block.AddComponent<SpriteRenderer>();
		block.AddComponent<BoxCollider2D>();
		Add<SpriteRenderer>(block, "Shadow");
		var bs = block.AddComponent<Structure>();
		bs.energy = 1;
		bs.spawnItem = sh;

		// Hazard and game mode pieces: a block, an invincible wall, an explosive block, a flag's point, a
		// headquarters, a domination point and the campaign's NPC base (bars in "Status/Bkg/Fill"), a hole and a flag.
		foreach (var (n, t) in new[] { ("Block", typeof(Structure)), ("Wall", typeof(Structure)), ("Explosive", typeof(Explosive)),
			("FlagBase", typeof(FlagStructure)), ("HQ", typeof(HQStructure)), ("DOM", typeof(DOMStructure)), ("NPCBase", typeof(NPCStructure)) })
		{
			var g = Prefab(n);
			g.AddComponent<SpriteRenderer>();
			Add<SpriteRenderer>(g, "Shadow");
			if (n != "FlagBase" && n != "DOM")
				g.AddComponent<BoxCollider2D>();
			if (n == "HQ" || n == "DOM" || n == "NPCBase")
				Add<SpriteRenderer>(Add<SpriteRenderer>(Go(g, "Status"), "Bkg").gameObject, "Fill");
			var s = (Structure)g.AddComponent(t);
			s.energy = n == "HQ" ? 5 : n == "NPCBase" ? 3 : 1;
			s.invincible = n == "Wall";
			s.fxParticle = fx[0];
			if (s is Explosive e)
			{
				e.tiles = 3;
				e.power = 1;
				e.propagateFX = fx[5];
			}
		}
		foreach (var t in new[] { typeof(Hole), typeof(Flag) })
		{
			var g = Prefab(t.Name);
			g.AddComponent<SpriteRenderer>();
			var c = g.AddComponent<CircleCollider2D>();
			c.isTrigger = true;
			c.radius = 0.2f;
			g.AddComponent(t);
		}
		// Floor tiles: ice that slides, and a road that adds speed.
		foreach (var n in new[] { "Ice", "Road" })
		{
			var g = Prefab(n);
			g.tag = "Floor";
			g.AddComponent<BoxCollider2D>().isTrigger = true;
			var f = g.AddComponent<Floor>();
			f.ice = n == "Ice";
			f.speedFactor = n == "Ice" ? 0 : 1;
		}

		var mine = Prefab("Mine");
		mine.AddComponent<Animator>();
		// Its trigger is off until it arms (Mine.Activate turns it on, as the engine's "Mine" clip did).
		var mc = mine.AddComponent<CircleCollider2D>();
		mc.isTrigger = true;
		mc.enabled = false;
		var m = mine.AddComponent<Mine>();
		m.sprite = Add<SpriteRenderer>(mine, "Sprite");
		m.activationTime = 1;
		m.attackTime = 0.3f;
		m.fxParticle = fx[0];
		m.sfxClip = Clips("Mine")[0];
		m.explosionClip = Clips("Explosion")[0];

		var def = Prefab("TurretDefense");
		var dc = def.AddComponent<CircleCollider2D>();
		dc.isTrigger = true;
		dc.radius = 2;
		var td = def.AddComponent<TurretDefense>();
		td.energy = 3;
		td.fxParticle = fx[0];
		td.sprite = Add<SpriteRenderer>(def, "Sprite");
		Add<SpriteRenderer>(td.sprite.gameObject, "Shadow");
		// It fires only when its trigger sees a tank, so its turret's own Update stays off.
		td.turret = Turret(Go(def, "Turret"), typeof(Turret), TankType.DoubleTrouble);
		td.turret.enabled = false;
		td.turret.rate = 1;
		// It aims its up at the tank, so its shots leave along its up.
		var tsp = td.turret.transform.Find("BulletSpawnPoint");
		tsp.localRotation = Quaternion.Euler(0, 0, 90);
		tsp.localPosition = new Vector3(0, 0.6f);

		gc.tankPrefab = Tank("Tank", typeof(TankPlayer), TankType.Hyper, fx, mine, def);
		foreach (TankType t in Enum.GetValues(typeof(TankType)))
			Tank("NPC_" + t, t == TankType.Boss ? typeof(TankAIBoss) : typeof(TankAI), t, fx, mine, def);

		// One blank placeholder level for every track and campaign level name.
		var level = Prefab("Level");
		level.AddComponent<PhotonView>();
		var lc = level.AddComponent<LevelController>();
		lc.ctr = Go(level, "Ctr").transform;
		lc.spawnPoints = new[] { new Vector3(2, -2), new Vector3(14, -2), new Vector3(2, -10), new Vector3(14, -10) }.Select((p, i) =>
		{
			var s = Go(level, "SpawnPoint " + (i + 1)).transform;
			s.localPosition = p;
			return s;
		}).ToArray();
		lc.levelCamera = Add<Camera>(level, "Camera");
		lc.levelCamera.tag = "MainCamera";
		lc.levelCamera.gameObject.AddComponent<Blur>().enabled = false;
		foreach (var n in Enum.GetNames(typeof(TrackType)).Concat(Enumerable.Range(0, 10).Select(TagLayerEnum.GetTrackPrefab)))
			Resources.Register("Prefabs/" + n, level);
	}

	static Turret Turret(GameObject g, Type type, TankType t)
	{
		g.AddComponent<Animator>();
		var tu = (Turret)g.AddComponent(type);
		Go(g, "BulletSpawnPoint").transform.localPosition = new Vector3(0.6f, 0);
		tu.prefabName = "Bullet";
		tu.tanktype = t;
		tu.particle = Add<ParticleSystem>(g, "Fire FX");
		if (tu is DoubleTurret d)
		{
			d._bulletSpawnPoint2 = Go(g, "BulletSpawnPoint2").transform;
			d._bulletSpawnPoint2.localPosition = new Vector3(0.6f, 0.2f);
			d.particles = new[] { tu.particle };
			d.delay = 0.1f;
			d.offset = 0.2f;
		}
		if (tu is BossTurret b)
		{
			b.particles = new[] { tu.particle };
			b.delay = 0.1f;
			b.offset = 0.3f;
		}
		if (tu is TripleTurret tr)
		{
			tr.delay = 0.1f;
			tr.playSnd = true;
		}
		return tu;
	}

	// A tank as TankControl, TankPhysics and TankAnimation find it: body, collider and sync on the root,
	// the animated sprite with its shadow, tyres, engine and status in "Tank Sprite", the shield and
	// the two placeable power-ups as children.
	static GameObject Tank(string name, Type control, TankType type, GameObject[] fx, GameObject mine, GameObject def)
	{
		var g = Prefab(name);
		g.tag = "Tank";
		g.AddComponent<PhotonView>();
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<CircleCollider2D>().radius = 0.45f;
		var ph = g.AddComponent<TankPhysics>();
		var tank = (TankControl)g.AddComponent(control);
		g.AddComponent<TankSync>();
		g.AddComponent<NetworkRigidbody>();
		var sprite = Go(g, "Tank Sprite");
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Animator>();
		Add<SpriteRenderer>(sprite, "shadowSquare");
		Add<ParticleSystem>(sprite, "Tires FX");
		Add<AudioSource>(sprite, "Engine FX");
		Add<SpriteRenderer>(sprite, "Status");
		var anim = (TankAnimation)sprite.AddComponent(type == TankType.Boss ? typeof(TankAnimBoss) : typeof(TankAnimation));
		anim.physics = ph;
		anim.tank = tank;
		anim.explosionParticleFX = fx[0];
		anim.rebornFX = fx[1];
		anim.holeParticleFX = fx[2];
		if (anim is TankAnimBoss boss)
			boss.preExplosion = fx[4];
		ph.tank = tank;
		ph.tankAnim = anim;
		ph.acc = 10;
		ph.iceDrag = 1;
		ph.iceCurve = AnimationCurve.Linear(0, 0.1f, 1, 0.5f);
		tank.physics = ph;
		tank.tankAnim = anim;
		tank.type = type;
		if (tank is TankAI ai)
		{
			anim.color = TankColor.NPC;
			ai.shotSize = 0.4f;
			if (ai is TankAIBoss b)
				b.shotOffset = 0.3f;
		}
		var shield = Add<PWShield>(g, "Shield");
		shield.type = PWType.Shield;
		shield.particle = Add<ParticleSystem>(shield.gameObject, "Shield FX");
		foreach (var (t, n, p) in new[] { (PWType.Mine, 3, mine), (PWType.Turret, 1, def) })
		{
			var pw = Add<PWActivable>(g, t.ToString());
			pw.type = t;
			pw.amount = n;
			pw.prefab = p;
		}
		return g;
	}

	// A level designer's hand for the start: "click Designer Place "NPC_Hyper 8 -2"" puts a prefab's piece at a cell of the level being played
	// (before a track is made: of the placeholder level it is made from, so the track starts with it);
	// a fourth word gives a structure the power-up it drops ("Block 8 -2 Shield").
	public class Designer : MonoBehaviour
	{
		public void Place(string piece)
		{
			var a = piece.Split(' ');
			var p = new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
			var level = LevelController.Instance ? LevelController.Instance : Resources.Load<GameObject>("Prefabs/Level").GetComponent<LevelController>();
			var g = Instantiate(Resources.Load<GameObject>("Prefabs/" + a[0]), p, Quaternion.identity);
			g.transform.parent = level.ctr;
			// Listed with the level's structures as if it had been there when the level started.
			if (g.GetComponent<Structure>() is Structure s)
			{
				level.structures.Add(s);
				level.dictStructures[s.id] = s;
				if (a.Length > 3)
					s.spawnItem = Resources.Load<GameObject>("Prefabs/Item_" + a[3]).GetComponent<PWItem>();
			}
		}

		// The ad service's side for the start: "click Designer AdReady Finished" readies an ad that ends so.
		public void AdReady(UnityEngine.Advertisements.ShowResult result)
		{
			UnityEngine.Advertisements.Advertisement.ready = true;
			UnityEngine.Advertisements.Advertisement.nextResult = result;
		}
	}

	// Looks an object up by name or path ("PlayerSelection/Player 1"): active ones anywhere first, then
	// the boot scene's inactive ones.
	public static GameObject Find(string path)
	{
		var p = path.Split(new[] { '/' }, 2);
		foreach (var t in Object.FindObjectsOfType<Transform>().Concat(root.GetComponentsInChildren<Transform>(true)))
			if (t.name == p[0] && (p.Length == 1 ? t : t.Find(p[1])) is Transform r && r)
				return r.gameObject;
		return null;
	}

	// A button press: sends the method to the object, the argument converted to the method's parameter
	// (an object name for a GameObject).
	public static void Click(string obj, string method, string arg = null)
	{
		var g = Find(obj);
		if (!g)
		{
			Debug.LogError("click: no object named " + obj);
			return;
		}
		object a = null;
		if (arg != null)
		{
			var m = g.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
			var t = m == null ? typeof(string) : m.GetParameters()[0].ParameterType;
			a = t == typeof(GameObject) ? Find(arg) : t.IsEnum ? Enum.Parse(t, arg) : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
		}
		g.SendMessage(method, a);
	}

	// The canvases whose panel is shown, each with the texts of its shown labels.
	public static string Shown()
	{
		var sb = new StringBuilder();
		foreach (var c in Object.FindObjectsOfType<BaseCanvas>())
			if (c.panel && c.panel.enabled)
			{
				sb.AppendLine("[" + c.name + "]");
				foreach (var l in c.GetComponentsInChildren<UILabel>())
					if (l.enabled && !string.IsNullOrEmpty(l.text))
						sb.AppendLine("  " + l.text);
			}
		// During a match, each player's panel and the battle status box.
		if (GUIManager.Instance.HUD.panel.enabled)
		{
			foreach (var s in Object.FindObjectsOfType<PlayerStatus>())
				if (s.playerName.gameObject.activeSelf)
					sb.AppendLine("[" + s.name + "] " + Panel(s));
			if (PlayerPanelController.Instance.timerLB.gameObject.activeSelf)
				sb.AppendLine("[Timer] " + PlayerPanelController.Instance.timerLB.text);
			var b = BattleStatusHUD.instance;
			if (b.animator.gameObject.activeSelf)
				sb.AppendLine("[BattleStatusHUD] " + b.text1.text + " " + b.text2.text);
		}
		return sb.ToString();
	}

	// A player's panel: the name, then "out" or rank, lives, lit energy and shield bars and the power-up icon;
	// flags and bases in the modes that show them.
	static string Panel(PlayerStatus s)
	{
		var state = s.diedCtr.activeSelf ? " out" : " rank " + s.rank.text + " lives " + s.life.text + " energy " + s.energyBar.Count(e => e.redBar.enabled)
			+ " shield " + s.energyBar.Count(e => e.shieldBar.enabled) + " powerup " + (s.powerup.enabled && s.powerup.sprite ? s.powerup.sprite.name : "-");
		return s.playerName.text + state + (s.flagCtr.activeSelf ? " flags " + s.flags.Count(f => f.enabled) : "") + (s.baseCtr.activeSelf ? " bases " + s.GetBase() : "");
	}
}
