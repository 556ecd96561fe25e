/*
 * Builds the game's screen-space UI and decides which panels are visible. Init creates every panel
 * under this object, subscribes handlers to their buttons, and ends on the black screen. The
 * screen is described by three values: a main state, a menu state and a game state, plus a pause
 * flag. The menu and game setters write those values and then call UpdateState, which recomputes
 * the visibility of most panels from scratch. Back navigation in UpdateBack maps the current menu
 * screen to its parent screen, and changes to the main or menu state raise events with the old and
 * new values.
 */
using System;
using Assets.Battle_Royale.Scripts.Offers;
using Assets.Battle_Royale.Scripts.UI.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	/// <summary>
	/// Call Init once before any setter or UpdateState, because they dereference the panel fields
	/// that Init fills.
	/// </summary>
	public class UIRoot : BaseObj
	{
		/// <summary>
		/// Black is the blank screen shown by SetBlack. Menu and Game each gate their own set of
		/// panels in UpdateState. No method here sets Lobby.
		/// </summary>
		public enum MainState
		{
			Unknown,
			Black,
			Menu,
			Game,
			Lobby
		}

		public enum MenuState
		{
			Unknown,
			Main,
			Skins,
			Slots,
			Scene,
			Shop,
			CashShop,
			Settings,
			Radio,
			UpgardeWeapons,
			Leadeboard,
			Achievements,
			GameMode,
			Emodji,
			WeaponSkins
		}

		/// <summary>
		/// Phase of a match while mainState is Game. SetBlack and the menu setters reset it to
		/// Unknown, which turns off panels that depend only on gameState, such as damageDirection.
		/// </summary>
		public enum GameState
		{
			Unknown,
			Wait,
			Chopper,
			Drop,
			Parachute,
			Battle,
			Car,
			Observer
		}

		private Canvas canvas;

		private UIRotate rotate;

		private UIHangarRotator hangarRotator;

		private UIStick stick;

		private UIMain main;

		private UISkins skins;

		private UIEmodji emodjis;

		private UIWeaponSkins weaponSkins;

		private UISlots slots;

		private UIMenuMoney menuMoney;

		private UIMenuBack menuBack;

		private UIIndicators indicators;

		private UIMatch match;

		private UIPlayer player;

		private UIEquipment equipment;

		private UIBattle battle;

		private UIPause pause;

		private UIMessageBox messageBox;
		private UIMessageConfirmBuy messageConfirmBuy;

		private UIFreeCashMessage messageFreeCash;

		private UIDefeat defeat;

		private UIVictory victory;

		private UIReady ready;

		private UIStats stats;

		private UIBlack black;

		private UIShopTab shopTab;

		private UICashShop cashShop;

		private UIRadio radioShop;

		private UISettings settings;

		private UIDamageDirection damageDirection;

		private UIUpgradeWeapons upgradeWeapons;

		private UILeaderboard leaderBoard;

		private UIMenuHack _menuHack;

		private UISniperAim _sniperAim;

		private UIGameModes _gameModes;

		private UIAchievementMenu achievements;

		private UIOperationLoader _operationLoader;

		private UIDamageNumbers _damageNumbers;

		private UIAdVideo adVideo;

		private UIDaily _daily;

		/// <summary>
		/// Set only by the pause handlers and Init; the state setters leave it alone, so a pause
		/// survives a phase change until it is cleared. UpdateState reads it to disable rotate and
		/// stick.
		/// </summary>
		private bool paused;

		private MainState _mainState;

		/// <summary>
		/// Assigned only by ShowSpecialOffer, each time it creates a new offer instance.
		/// </summary>
		public UIBaseOffer currentOffer;

		public event Action<MainState, MainState> OnMainStateChanged;

		/// <summary>
		/// Raises OnMainStateChanged on every assignment, even when the value is unchanged, so
		/// moving between two menu screens reports (Menu, Menu).
		/// </summary>
		private MainState mainState
		{
			get
			{
				return _mainState;
			}
			set
			{
				MainState oldState = _mainState;
				_mainState = value;
				if (this.OnMainStateChanged != null)
				{
					this.OnMainStateChanged(oldState, _mainState);
				}
			}
		}

		public MainState GetMainState
		{
			get
			{
				return mainState;
			}
		}

		public UIRotate Rotate
		{
			get
			{
				return rotate;
			}
		}

		public UIMain Main
		{
			get
			{
				return main;
			}
		}

		public UIHangarRotator HangarRotator
		{
			get
			{
				return hangarRotator;
			}
		}

		public UIStick Stick
		{
			get
			{
				return stick;
			}
		}

		public UIIndicators Indicators
		{
			get
			{
				return indicators;
			}
		}

		public UIMatch Match
		{
			get
			{
				return match;
			}
		}

		public UIPlayer Player
		{
			get
			{
				return player;
			}
		}

		public UIEquipment Equipment
		{
			get
			{
				return equipment;
			}
		}

		public UIBattle Battle
		{
			get
			{
				return battle;
			}
		}

		public UIDefeat Defeat
		{
			get
			{
				return defeat;
			}
		}

		public UIVictory Victory
		{
			get
			{
				return victory;
			}
		}

		public UIReady Ready
		{
			get
			{
				return ready;
			}
		}

		public UIStats Stats
		{
			get
			{
				return stats;
			}
		}

		public UISkins Skins
		{
			get
			{
				return skins;
			}
		}

		public UIEmodji Emodji
		{
			get
			{
				return emodjis;
			}
		}

		public UIPause Pause
		{
			get
			{
				return pause;
			}
		}

		public UIMessageBox MessageBox
		{
			get
			{
				return messageBox;
			}
		}

		public UIAchievementMenu AchievementsMenu
		{
			get { return achievements; }
		}

		public UIMessageConfirmBuy MessageConfirmBuy
		{
			get
			{
				return messageConfirmBuy;
			}
		}

		public UIFreeCashMessage MessageFreeCash
		{
			get { return messageFreeCash; }
		}

		public UIDamageDirection DamageDirection
		{
			get
			{
				return damageDirection;
			}
		}

		public UIMenuHack MenuHack
		{
			get
			{
				return _menuHack;
			}
		}

		public UIGameModes GameModes
		{
			get
			{
				return _gameModes;
			}
		}

		public UISniperAim SniperAim
		{
			get { return _sniperAim; }
		}

		public UIUpgradeWeapons UpgradeWeapons
		{
			get
			{
				return upgradeWeapons;
			}
		}

		public UIOperationLoader OperationLoader
		{
			get { return _operationLoader; }
		}

		public UIAdVideo AdVideo
		{
			get { return adVideo; }
		}

		public UIDamageNumbers DamageNumbers
		{
			get { return _damageNumbers; }
		}

		public bool Paused
		{
			get { return paused; }
		}

		public Canvas Canvas
		{
			get { return canvas; }
		}

		/// <summary>
		/// Like mainState, it raises its event on every write. This private setter does not refresh
		/// panels, so writes through it alone, as in OnBtnPlay, leave the visible panels as they
		/// were.
		/// </summary>
		private MenuState menuState
		{
			get
			{
				return _menuState;
			}
			set
			{
				MenuState oldState = _menuState;
				_menuState = value;
				if (this.OnMenuStateChanged != null)
				{
					this.OnMenuStateChanged(oldState, _menuState);
				}
			}
		}

		/// <summary>
		/// Unlike the private setter, this also runs UpdateState. mainState and gameState are left
		/// as they are.
		/// </summary>
		public MenuState UIMenuState {
			get {
				return menuState;
			}
			set {
				menuState = value;
				UpdateState();
			}
		}

		public event Action<MenuState, MenuState> OnMenuStateChanged;

		private MenuState _menuState;

		private GameState gameState;

		public GameState GetGameState
		{
			get
			{
				return gameState;
			}
		}

		private bool inited = false;

		private bool _isFirstPerson;

		/// <summary>
		/// Time of the last Skip click, used by OnBtnSkip for its 0.5 s debounce.
		/// </summary>
		private float timeLastSkip;

		public void AssignParent(Transform obj)
		{
			// worldPositionStays is false, so the child keeps its local layout values and is
			// positioned relative to this canvas.
			obj.SetParent(transform, false);
		}

		/// <summary>
		/// Panels are created under this transform in a fixed order. Sibling order decides draw
		/// order in Unity UI, so moving a line here can change which panel covers another. SetBlack
		/// must stay at the end, because its UpdateState touches panels created just before it,
		/// such as menuBack.
		/// </summary>
		public void Init()
		{
			canvas = GetComponent<Canvas>();
			rotate = Boot.Create<UIRotate>(transform);
			hangarRotator = Boot.Create<UIHangarRotator>(transform);
			menuMoney = Boot.Create<UIMenuMoney>(transform);
			stick = Boot.Create<UIStick>(transform);
			main = Boot.Create<UIMain>(transform);
			shopTab = Boot.Create<UIShopTab>(transform);
			cashShop = Boot.Create<UICashShop>(transform);
			skins = Boot.Create<UISkins>(transform);
			emodjis = Boot.Create<UIEmodji>(transform);
			weaponSkins = Boot.Create<UIWeaponSkins>(transform);
			slots = Boot.Create<UISlots>(transform);
			radioShop = Boot.Create<UIRadio>(transform);
			settings = Boot.Create<UISettings>(transform);
			_sniperAim = Boot.Create<UISniperAim>(transform);
			// The sniper aim, menuHack and gameModes start hidden, and UpdateState never toggles
			// them. ShowShiperAim and OnBtnPlay activate them directly.
			_sniperAim.gameObject.SetActive(false);
			indicators = Boot.Create<UIIndicators>(transform);
			Boot.PreSpawn<UIGetIn>();
			player = Boot.Create<UIPlayer>(transform);
			equipment = Boot.Create<UIEquipment>(transform);
			battle = Boot.Create<UIBattle>(transform);
			match = Boot.Create<UIMatch>(transform);
			pause = Boot.Create<UIPause>(transform);
			defeat = Boot.Create<UIDefeat>(transform);
			victory = Boot.Create<UIVictory>(transform);
			ready = Boot.Create<UIReady>(transform);
			stats = Boot.Create<UIStats>(transform);
			_damageNumbers = Boot.Create<UIDamageNumbers>(transform);
			_operationLoader = Boot.Create<UIOperationLoader>(transform);
			_daily = Boot.Create<UIDaily>(transform);
			// Stats is hidden here and is not handled by UpdateState.
			stats.gameObject.SetActive(false);
			black = Boot.Create<UIBlack>(transform);
			upgradeWeapons = Boot.Create<UIUpgradeWeapons>(transform);
			leaderBoard = Boot.Create<UILeaderboard>(transform);
			_menuHack = Boot.Create<UIMenuHack>(transform);
			_menuHack.gameObject.SetActive(false);
			_gameModes = Boot.Create<UIGameModes>(transform);
			_gameModes.gameObject.SetActive(false);
			_gameModes.BtnBattleGround.OnClick += BtnBattleGroundClick;
			_gameModes.BtnSquad.OnClick += BtnSquadClick;
			_gameModes.BtnZombies.OnClick += BtnZombiesClick;
			achievements = Boot.Create<UIAchievementMenu>(transform);

			paused = false;
			messageConfirmBuy = Boot.Create<UIMessageConfirmBuy>(transform);
			messageFreeCash = Boot.Create<UIFreeCashMessage>(transform);
			messageBox = Boot.Create<UIMessageBox>(transform);
			damageDirection = Boot.Create<UIDamageDirection>(transform);
			main.BtnPlay.OnClick += OnBtnPlay;
			main.BtnSkip.OnClick += OnBtnSkip;
			main.BtnShop.OnClick += OnBtnShop;
			main.BtnSettings.OnClick += OnBtnSettings;
			main.BtnUpgrade.OnClick += OnBtnUpgrade;
			main.BtnBuyRadio.OnClick += delegate (ButtonAdvanced ButtonAdvanced)
			{
				SetMenuRadio();
			};
			// Restores purchases, stores "Restored" = 1 in PlayerPrefs and hides the button.
			main.BtnRestorePurchasing.OnClick += delegate (ButtonAdvanced ButtonAdvanced)
			{
				Boot.Purchaser.RestorePurchases();
				PlayerPrefs.SetInt("Restored", 1);
				main.btnRestorePurchasing.gameObject.SetActive(false);
			};
			main.BtnLeaderBoard.OnClick += OnOnBtnLeaderboard;
			main.BtnAchievements.OnClick += OnBtnAchievements;
			main.BtnDaily.OnClick += OnBtnDaily;
			// If an ad is ready, it plays at once. Otherwise the operation loader retries with a
			// nextTryTime of 1, checking IsReady each time, and plays the ad once the check
			// passes.
			radioShop.BtnWatchAd.OnClick += delegate(ButtonAdvanced ButtonAdvanced)
                {
	                if (Boot.AdsManager.IsReady())
	                {
		                ShowRadioAds();
	                }
	                else
	                {
		                UIOperationLoader.UIOperationLoaderSettings loaderSettings =
			                new UIOperationLoader.UIOperationLoaderSettings();
		                loaderSettings.nextTryActionCondition = () => Boot.AdsManager.IsReady();
		                loaderSettings.succesAction = () =>
		                {
			                ShowRadioAds();
		                };
		                loaderSettings.nextTryTime = 1f;

		                Boot.UIRoot.OperationLoader.StartTrier(loaderSettings);
	                }
                };

			battle.BtnRadio.OnClick += delegate (ButtonAdvanced ButtonAdvanced)
			{
				Boot.Game.RadioSpawn();
			};
			pause.BtnPause.OnClick += OnBtnPause;
			pause.BtnUnpause.OnClick += OnBtnUnpause;
			pause.BtnQuit.OnClick += OnBtnQuit;
			menuMoney.ButtonOpenShop.OnClick += OnClickOpenShop;
			menuMoney.ButtonShop.OnClick += OnBtnShop;
			// Picking a skin or emodji acts like Back, so UpdateBack moves Skins to Shop, and
			// moves Emodji to Shop and calls SelectedEmodji.
			skins.OnSkinSelected += delegate
			{
				OnBtnBack(null);
			};
			emodjis.OnEmodjiSelected += delegate
			{
				OnBtnBack(null);
			};
			menuBack = Boot.Create<UIMenuBack>(transform);
			menuBack.BtnBack.OnClick += OnBtnBack;
			adVideo = Boot.Create<UIAdVideo>(transform);
			SetBlack();
			inited = true;
		}

		/// <summary>
		/// The first callback grants the radio and returns to the main menu. The second callback
		/// returns to the main menu without granting it.
		/// </summary>
		private void ShowRadioAds()
		{
			Boot.AdsManager.ShowRewarded(() =>
			{
				Boot.Game.TakeRadio();
				SetMenuMain();
			}, () =>
			{
				SetMenuMain();
			});
		}

		private void OnClickOpenShop(ButtonAdvanced btn)
		{
			SetMenuCashShop();
		}

		/// <summary>
		/// True forces the main menu before passing the flag on to main. False only passes the flag
		/// on.
		/// </summary>
		public void SetOffline(bool val)
		{
			if (val)
			{
				SetMenuMain();
			}

			main.SetOffline(val);
		}

		/// <summary>
		/// Clears the menu and game states as well, so no menu or battle panel stays visible over
		/// the black screen. Hints are shown only when requested.
		/// </summary>
		public void SetBlack(bool hints = false)
		{
			mainState = MainState.Black;
			menuState = MenuState.Unknown;
			gameState = GameState.Unknown;
			if (hints)
			{
				black.ShowHint();
			}

			UpdateState();
		}

		public void BlackHideGints()
		{
			black.HideHints();
		}

		/// <summary>
		/// Refreshes the lobby character with the profile's skin before the screen is shown.
		/// </summary>
		public void SetMenuMain()
		{
			Boot.MapMenu.UpdateSkin(Boot.Data.Profile.skin);
			mainState = MainState.Menu;
			menuState = MenuState.Main;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetUpgradeWeapons()
		{
			mainState = MainState.Menu;
			menuState = MenuState.UpgardeWeapons;
			gameState = GameState.Unknown;
			UpdateState();
		}

		/// <summary>
		/// UpdateState initializes the leaderboard panel, and messages are requested after that.
		/// </summary>
		public void SetLeaderBoard()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Leadeboard;
			gameState = GameState.Unknown;
			UpdateState();
			Boot.Data.GetMessages();
		}

		public void SetAchievemnets()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Achievements;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetMenuShop()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Shop;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetMenuCashShop()
		{
			mainState = MainState.Menu;
			menuState = MenuState.CashShop;
			gameState = GameState.Unknown;
			UpdateState();
		}

		/// <summary>
		/// The current camera mode is recorded only outside a car, then first person is forced.
		/// This method does not call UpdateState, which reads the aim's active flag to hide the
		/// reticle, so the reticle changes on the next UpdateState.
		/// </summary>
		public void ShowShiperAim(bool isCar = false, bool isOptic = true)
		{
			_sniperAim.Activate();
			_sniperAim.UpdateZoom (true, isOptic);
			battle.SetModeSniper(true);
			if (!isCar) {
				_isFirstPerson = Boot.NetGame.SelfPlayer.IsFirstPersonMode;
			}
			Boot.NetGame.SelfPlayer.SetFirstPerson ();
		}

		/// <summary>
		/// The zoom is always reset. The remaining steps run only while the aim object is active,
		/// so hiding an aim that is already hidden does not switch the camera. Inside a car the
		/// camera mode is left unchanged.
		/// </summary>
		public void HideShiperAim (bool isCar = false)
		{
			_sniperAim.UpdateZoom (false, true);
			if (_sniperAim.gameObject.activeSelf) {
				_sniperAim.Deactivate ();
				battle.SetModeSniper(false);

				if (!isCar)
					Boot.NetGame.SelfPlayer.SetThirdPerson();
			}
		}

		public void SetMenuSettings()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Settings;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetMenuSkins()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Skins;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetMenuWeaponSkins()
		{
			mainState = MainState.Menu;
			menuState = MenuState.WeaponSkins;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetMenuEmodji()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Emodji;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetMenuSlosts()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Slots;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetMenuRadio()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Radio;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetMenuScene()
		{
			mainState = MainState.Menu;
			menuState = MenuState.Scene;
			gameState = GameState.Unknown;
			UpdateState();
		}

		public void SetWait()
		{
			mainState = MainState.Game;
			menuState = MenuState.Unknown;
			gameState = GameState.Wait;
			UpdateState();
		}

		public void SetChopper()
		{
			mainState = MainState.Game;
			menuState = MenuState.Unknown;
			gameState = GameState.Chopper;
			UpdateState();
		}

		public void SetDrop()
		{
			mainState = MainState.Game;
			menuState = MenuState.Unknown;
			gameState = GameState.Drop;
			UpdateState();
		}

		public void SetParachute()
		{
			mainState = MainState.Game;
			menuState = MenuState.Unknown;
			gameState = GameState.Parachute;
			UpdateState();
		}

		public void SetBattle()
		{
			mainState = MainState.Game;
			menuState = MenuState.Unknown;
			gameState = GameState.Battle;
			UpdateState();
		}

		public void SetCar()
		{
			mainState = MainState.Game;
			menuState = MenuState.Unknown;
			gameState = GameState.Car;
			UpdateState();
		}

		public void SetObserver()
		{
			mainState = MainState.Game;
			menuState = MenuState.Unknown;
			gameState = GameState.Observer;
			UpdateState();
		}

		/// <summary>
		/// SetPaused and SetUnpaused do the same as the pause and unpause button handlers.
		/// </summary>
		private void SetPaused()
		{
			paused = true;
			UpdateState();
		}

		private void SetUnpaused()
		{
			paused = false;
			UpdateState();
		}

		private void OnBtnPause(ButtonAdvanced btn)
		{
			paused = true;
			UpdateState();
		}

		private void OnBtnUnpause(ButtonAdvanced btn)
		{
			paused = false;
			UpdateState();
		}

		/// <summary>
		/// On confirmation, the game is unpaused before leaving, so the paused flag does not carry
		/// into the next UpdateState.
		/// </summary>
		private void OnBtnQuit(ButtonAdvanced btn)
		{
			messageBox.ShowQuestion(Boot.Localization.Get("quitMessage"), string.Empty, delegate
			{
				OnBtnUnpause(null);
				LeaveGame();
			});
		}

		/// <summary>
		/// Pseudo-fog is turned off only if the common camera exists. The black screen and the
		/// network leave run only when there is no map, or the map's name does not contain
		/// "Map_Lobby". The leave is delayed by 10 frames after switching to black.
		/// </summary>
		public void LeaveGame()
		{
			if (Boot.CommonCamera != null)
				Boot.CommonCamera.DeactivatePseudoFog();

			Boot.UIRoot.Rotate.StopAiming();

			if (Boot.Map == null || !Boot.Map.name.Contains("Map_Lobby"))
			{
				Boot.UIRoot.SetBlack();
				Boot.WaitFrames(10, delegate
				{
					Boot.NetGame.Leave();
				});
			}
		}

		private void OnBtnSkins(ButtonAdvanced btn)
		{
			SetMenuSkins();
		}

		private void OnBtnSlots(ButtonAdvanced btn)
		{
			SetMenuSlosts();
		}

		private void OnBtnShop(ButtonAdvanced btn)
		{
			SetMenuShop();
		}

		private void OnBtnOpenRace(ButtonAdvanced btn)
		{
		}

		private void OnBtnCashShop(ButtonAdvanced btn)
		{
			SetMenuCashShop();
		}

		private void OnBtnSettings(ButtonAdvanced btn)
		{
			SetMenuSettings();
		}

		private void OnBtnRadioShop(ButtonAdvanced btn)
		{
			SetMenuSettings();
		}

		private void OnBtnUpgrade(ButtonAdvanced btn)
		{
			SetUpgradeWeapons();
		}

		private void OnOnBtnLeaderboard(ButtonAdvanced btn)
		{
			SetLeaderBoard();
		}

		private void OnBtnAchievements(ButtonAdvanced btn)
		{
			SetAchievemnets();
		}


		/// <summary>
		/// Enables the daily panel directly without changing any state, so UpdateState neither
		/// shows nor hides it.
		/// </summary>
		private void OnBtnDaily(ButtonAdvanced btn)
		{
			_daily.SetEnabled(true);
		}
		
		
		private void OnBtnBack(ButtonAdvanced btn)
		{
			UpdateBack();
		}

		/// <summary>
		/// Open dialogs close first. Skins, Emodji and CashShop go back to Shop, and the other
		/// listed screens go back to Main. Main, Scene and Unknown only close the dialogs. GameMode
		/// also deactivates its panel, because UpdateState does not manage that panel.
		/// </summary>
		private void UpdateBack()
		{
			messageBox.Close();
			messageConfirmBuy.Close();
			switch (menuState)
			{
			case MenuState.Skins:
				SetMenuShop();
				break;
			case MenuState.WeaponSkins:
				SetMenuMain();
				break;
			case MenuState.Emodji:
				SetMenuShop();
				Boot.MapMenu.SelectedEmodji();
				break;
			case MenuState.Slots:
				SetMenuMain();
				break;
			case MenuState.Shop:
				SetMenuMain();
				break;
			case MenuState.CashShop:
				SetMenuShop();
				break;
			case MenuState.Settings:
				SetMenuMain();
				break;
			case MenuState.Radio:
				SetMenuMain();
				break;
			case MenuState.UpgardeWeapons:
				SetMenuMain();
				break;
			case MenuState.Leadeboard:
				SetMenuMain();
				break;
			case MenuState.Achievements:
				SetMenuMain();
				break;
			case MenuState.GameMode:
				_gameModes.Deactivate();
				SetMenuMain();
				break;
			}
		}

		/// <summary>
		/// The three game-mode buttons differ only in the GameMode they create before calling
		/// PlayGame.
		/// </summary>
		private void BtnBattleGroundClick(ButtonAdvanced btn)
		{
			Boot.CreateGameMode(GameMode.PlayAlone);
			PlayGame();
		}

		private void BtnSquadClick(ButtonAdvanced btn)
		{
			Boot.CreateGameMode(GameMode.Group);
			PlayGame();
		}

		private void BtnZombiesClick(ButtonAdvanced btn)
		{
			Boot.CreateGameMode(GameMode.Zombies);
			PlayGame();
		}

		/// <summary>
		/// Exceptions are logged with a "## " prefix and not rethrown, so a failing step leaves the
		/// UI as the earlier steps left it. menuState stays GameMode.
		/// </summary>
		private void PlayGame()
		{
			try
			{
				if (Boot.AdsManager != null)
				{
					Boot.AdsManager.HideBanner();
				}

				menuBack.SetEnabled(false);
				_gameModes.Deactivate();
				Boot.NetGame.StartGame();
			}
			catch (Exception ex)
			{
				Debug.LogError("## " + ex.Message);
			}
		}

		/// <summary>
		/// Uses the private setter, so UpdateState does not run: the main panel stays visible under
		/// the game-mode panel, and the back button has to be enabled by hand.
		/// </summary>
		private void OnBtnPlay(ButtonAdvanced btn)
		{
			menuState = MenuState.GameMode;
			_gameModes.Activate();
			menuBack.SetEnabled(true);
		}

		/// <summary>
		/// A click starts the game only if more than 0.5 s have passed since the previous click,
		/// and the timestamp updates on every click. For example, with clicks at 10.0, 10.3 and
		/// 10.6, the last two are each 0.3 s after the one before, so both are ignored.
		/// </summary>
		private void OnBtnSkip(ButtonAdvanced btn)
		{
			if (Time.time - timeLastSkip > 0.5f)
			{
				Boot.NetGame.StartGame();
			}
			timeLastSkip = Time.time;
		}

		/// <summary>
		/// Every panel it touches is switched from the current state values alone, so calling it
		/// twice in a row gives the same result.
		/// </summary>
		private void UpdateState()
		{
			rotate.SetEnabled(mainState == MainState.Game && !paused);
			stick.SetEnabled(mainState == MainState.Game && !paused);
			main.SetEnabled(mainState == MainState.Menu && menuState == MenuState.Main || menuState == MenuState.Scene);
			main.SetSkip(mainState == MainState.Menu && menuState == MenuState.Scene);
			shopTab.SetEnabled(mainState == MainState.Menu && menuState == MenuState.Shop);
			skins.SetEnabled (mainState == MainState.Menu && menuState == MenuState.Skins);
			emodjis.SetEnabled (mainState == MainState.Menu && menuState == MenuState.Emodji);
			weaponSkins.SetEnabled(mainState == MainState.Menu && menuState == MenuState.WeaponSkins);
			slots.SetEnabled(mainState == MainState.Menu && menuState == MenuState.Slots);
			// The money bar appears on every menu screen except Scene. The back button appears on
			// every menu screen except Main and Scene.
			menuMoney.SetEnabled(mainState == MainState.Menu && menuState != MenuState.Scene);
			menuBack.SetEnabled(mainState == MainState.Menu && menuState != MenuState.Main && menuState != MenuState.Scene);
			indicators.SetEnabled(mainState == MainState.Game);
			match.SetEnabled(mainState == MainState.Game);
			player.SetEnabled(mainState == MainState.Game && gameState != GameState.Observer);
			// Enabled only on the menu screens listed here.
			hangarRotator.SetEnabled(
				mainState == MainState.Menu &&
				(menuState == MenuState.Main 
				 || menuState == MenuState.Emodji
				 || menuState == MenuState.Skins
				 || menuState == MenuState.Shop
				 || menuState == MenuState.WeaponSkins
				));

			// Equipment is hidden when the player's character is a zombie. It defaults to visible
			// when no player or character exists.
			bool isCanShowEquipment = true;
			if (Boot.NetGame != null
			    && Boot.NetGame.SelfPlayer != null
			    && Boot.NetGame.SelfPlayer.Character != null)
			{
				isCanShowEquipment = !Boot.NetGame.SelfPlayer.Character.IsZombi;
			}

			equipment.SetEnabled(mainState == MainState.Game 
			                     && gameState == GameState.Battle 
			                     && isCanShowEquipment);
			damageDirection.SetEnabled(gameState == GameState.Battle);
			battle.SetEnabled(mainState == MainState.Game);
			battle.SetBattle(gameState == GameState.Battle);
			battle.SetParachute(gameState == GameState.Parachute);
			battle.SetCar(gameState == GameState.Car);
			battle.SetEmodji(gameState == GameState.Wait || gameState == GameState.Battle);
			// In a vehicle, the vehicle's IsShowReticle decides, whatever the gameState. On foot,
			// the reticle shows only in Battle while the sniper aim is inactive. With no character
			// it stays hidden.
			bool visibleReticle = false;
			if(Boot.NetGame != null 
			   && Boot.NetGame.SelfPlayer != null
			   && Boot.NetGame.SelfPlayer.Character != null
			   && Boot.NetGame.SelfPlayer.Character.ActiveVehicle != null)
			{
				visibleReticle = Boot.NetGame.SelfPlayer.Character.ActiveVehicle.IsShowReticle;
			}

			if(Boot.NetGame != null 
			   && Boot.NetGame.SelfPlayer != null
			   && Boot.NetGame.SelfPlayer.Character != null
			   && Boot.NetGame.SelfPlayer.Character.ActiveVehicle == null)
			{
				visibleReticle = gameState == GameState.Battle && !_sniperAim.gameObject.activeSelf;
			}
			
			battle.ShowReticle(visibleReticle);

			pause.SetEnabled(mainState == MainState.Game);
			pause.SetPaused(paused);
			cashShop.SetEnabled(mainState == MainState.Menu && menuState == MenuState.CashShop);
			black.SetEnabled(mainState == MainState.Black);
			settings.SetEnabled(mainState == MainState.Menu && menuState == MenuState.Settings);
			radioShop.SetEnabled(mainState == MainState.Menu && menuState == MenuState.Radio);
			upgradeWeapons.SetEnabled(mainState == MainState.Menu && menuState == MenuState.UpgardeWeapons);
			bool isLeaderboard = mainState == MainState.Menu && menuState == MenuState.Leadeboard;
			leaderBoard.SetEnabled(isLeaderboard);
			achievements.SetEnabled(mainState == MainState.Menu && menuState == MenuState.Achievements);
			// Initialize runs on every UpdateState call while the leaderboard is the current
			// screen, not only when the screen is first entered.
			if (isLeaderboard)
				leaderBoard.Initialize();

			if (Boot.QualityManager != null)
				Boot.QualityManager.UpdateQuality();

			// The exact-type check means subclasses of MapLobby do not match. The weapon-skins
			// screen gets the weapon view, any other menu screen gets the character view, and
			// Black or Game leave the view unchanged.
			if (Boot.Map != null && Boot.Map.GetType() == typeof(MapLobby))
			{
				if (mainState == MainState.Menu && menuState == MenuState.WeaponSkins)
					((MapLobby)Boot.Map).SetWeaponView();
				else if (mainState == MainState.Menu)
					((MapLobby)Boot.Map).SetCharacterView();
			}
		}

		/// <summary>
		/// The early return needs both conditions, so an offer can appear on any Menu screen, or
		/// whenever menuState is GameMode.
		/// </summary>
		public void ShowSpecialOffer()
		{
			if (_mainState != MainState.Menu && _menuState != MenuState.GameMode)
			{
				return;
			}
			
			Debug.Log("<color=green>ShowSpecialOffer</color>");
			// The offer is chosen from the profile and the in-app config, and a null result means
			// nothing is shown.
			Assets.Battle_Royale.Scripts.GameData.OfferData offerToShow = Boot.Data.Game.OffersConfig.GetOfferToShow(Boot.Data.Profile, Boot.InappConfig);
			if (offerToShow == null)
			{
				return;
			}

			// The prefab is instantiated under Boot.UIRoot's transform and initialized with its
			// offer data.
			currentOffer = Instantiate(offerToShow.prefab, Boot.UIRoot.transform);
			currentOffer.Init(offerToShow);
		}
	}
}
