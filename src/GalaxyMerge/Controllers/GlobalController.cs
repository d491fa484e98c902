/*
 * Drives the game's startup and lifecycle as a singleton. Awake can clear PlayerPrefs (in the
 * editor only) and wipe profile data. StartLoad loads configs and assets and then calls Init. Init
 * gathers every scene component that implements IGlobalControllerListener, sorts them by
 * UpdateOrder, and calls Init and then Prepare on each. It then shows the gameplay window and
 * handles purchases, ads, offline earnings, offers and subscription rewards. Each frame, Update
 * forwards DoUpdate to the listeners in that order, and pause or destroy saves through
 * SaveProfile.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using AircraftEnums;
using Foundation;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.View.UI;
using Newtonsoft.Json;
using Swift.Ads;
using Swift.Purchaser;
using TMPro;
using UnityEngine;

namespace GalaxyMerge.Controllers {
	public class GlobalController : SingletonBehaviour<GlobalController> {
		#region Fields

		/// Reference to all global controller listeners
		private readonly List<IGlobalControllerListener> _listeners = new List<IGlobalControllerListener>();

		/// Profile save event
		public event Action OnProfileSaved;

		/// Initialization complete event
		public event Action OnInitDone;

		/// Initialization complete property
		public bool Initialized { get; private set; }

		/// Flag for profile wiping
		[SerializeField]
		private bool _wipeProfileData;
		[SerializeField]
		private bool _deleteAllPlayerPrefs;

		#endregion

		#region Properties

		/// Development environment flag
		public bool UseDev {
			// Stored as 1 or 0 under "Dev". A missing key reads as 0, so it defaults to false.
			get { return PlayerPrefs.GetInt("Dev") == 1; }
			set { PlayerPrefs.SetInt("Dev", value ? 1 : 0); }
		}

		#endregion

		#region Unity Lifecycle

		/// Handles wipeing of all profile data, if the flag is set
		protected override void Awake() {
			base.Awake();

			// PlayerPrefs are cleared only when running in the editor, even if the flag is set in
			// a build.
			if (_deleteAllPlayerPrefs && Application.isEditor) {
				PlayerPrefs.DeleteAll();
				PlayerPrefs.Save();
			}

			// A wipe can come from the inspector flag or from a stored "wipe" value of 1. The
			// value is reset to 0 and saved so a stored request wipes the profile only once.
			if (_wipeProfileData || PlayerPrefs.GetInt("wipe") == 1) {
				ProfileManager.DeleteAll();
				PlayerPrefs.SetInt("wipe", 0);
				PlayerPrefs.Save();
			}
		}

		/// Delayed initialization, shows loading screen and freezes game momentarily
		private void Start() {
			StartCoroutine(Window.Get<LoadingWindow>().FakeLoad());
		}

		public void StartLoad() {
			AssetManager.LoadConfigsAndAssets(Init);
		}

		/// Startup tasks: Find and Initialize global controller listeners and start general purposed controllers, show gameplay window
		public void Init() {
			// A completed tutorial is pinned to step 100 on every start.
			if (TutorialData.Data.Completed) {
				TutorialData.Data.Step = 100;
				TutorialData.Save();
			}

			Application.targetFrameRate = 60;

			// The order matters: every listener gets Init(this) before any listener's Prepare
			// runs, so Prepare can rely on all Inits being done.
			FindListeners();
			InitializeListeners();
			Prepare();

			// Raised after listeners are prepared, but before the gameplay window is shown and
			// before Initialized becomes true.
			OnInitDone?.Invoke();
			
			Window.Show<GamePlayWindow>();
			Window.OnWindowShownGlobal += OnWindowShown;
			Window.OnWindowHiddenGlobal += OnWindowHidden;

			// OnApplicationPause does nothing until this is true.
			Initialized = true;

			// The purchaser is started only on Android or in the editor, with an empty completion
			// callback.
			if (Application.platform == RuntimePlatform.Android || Application.isEditor) {
				SwiftPurchaser.Instance.Init(() => { });
			}

			// The pro version forces the stored ads-disabled flag on and saves it.
			if (GlobalConfigManager.Main.ProVersion) {
				ProfileNode<AdsData.AdsDataContainer, AdsData>.Data.adsDisabled = true;
				ProfileNode<AdsData.AdsDataContainer, AdsData>.Save();
			}

			CalculateOfflineEarnings();

			SpecialOfferController.Instance.TryToShowOnStart();
			// The subscription prompt is offered only when the window queued to show is not the
			// special offer.
			if (Window.GetWindowToShow() != typeof(SpecialOfferWindow)) {
				SubscriptionController.Instance.TryToShow();
			}

			// The subscription reward is granted when the player is subscribed and the stored date
			// is missing or unparseable, or at least one full day old. For example, last reward at
			// 10:00 yesterday and now 09:00 gives 0.96 days, so no reward. The date is written
			// back with DateTime.ToString and read with TryParse.
			bool timeParsed = DateTime.TryParse(ProfileNode<DailyLoginData.DailyLoginContainer, DailyLoginData>.Data.LastLoginSubscriptionDate, out var lastLogin);
			DateTime currentTime = DateTime.Now;
			if (GlobalData.IsSubscribed() && (!timeParsed || (currentTime - lastLogin).TotalDays >= 1.0)) {
				// The reward amount always comes from the first subscription config item.
				int subscriptionReward = SubscriptionConfigManager.Instance.Items[0].Gems;
				Window.Get<DailyRewardWindow>().ShowRewardQueue("Your reward for subscription", subscriptionReward + " gems", null);
				ShopManager.Instance.Gems += subscriptionReward;
				ProfileNode<DailyLoginData.DailyLoginContainer, DailyLoginData>.Data.LastLoginSubscriptionDate = currentTime.ToString();
				ProfileNode<DailyLoginData.DailyLoginContainer, DailyLoginData>.Save();
			}
		}

		//++++++++++++++++++++ CHECK VERSION ++++++++++++++++++++//

		private void CheckForForceUpdate() {
			GoogleRemoteSettings.IsNeedToForceUpdate(res => {
				if (res) {
					// A version string that doesn't parse as a float, such as one with two dots,
					// counts as 0.
					if (!float.TryParse(Application.version, out float ver)) {
						ver = 0;
					}

					if (ver >= GlobalConfigManager.Main.ApplicationVersion) {
						// If the stored "version" is at least the config Version and dev mode is
						// off, assets load normally. Otherwise the config Version is stored first
						// and the load runs with the extra true argument, so the next start takes
						// the plain branch.
						if (PlayerPrefs.HasKey("version") && !UseDev && PlayerPrefs.GetInt("version") >= GlobalConfigManager.Main.Version) {
							AssetManager.LoadConfigsAndAssets(Init);
						}
						else {
							PlayerPrefs.SetInt("version", GlobalConfigManager.Main.Version);
							AssetManager.LoadConfigsAndAssets(Init, true);
						}
					}
					else {
						AssetManager.LoadConfigsAndAssets(Init);
					}
				}
				else {
					AssetManager.LoadConfigsAndAssets(Init);
				}
			});
		}

		public bool AdsAreReady() {
			return Ad.IsAdReady(AdType.Rewarded);
		}

		//++++++++++++++++++++ WINDOWS ++++++++++++++++++++//

		private void OnWindowShown(Window window) {
			// Dragging in the merger is enabled only when the window just shown is the gameplay
			// window. Showing any other window disables it.
			if (!(window is GamePlayWindow)) {
				AircraftController.Instance.Merger.CanDrag = false;
				return;
			}
			AircraftController.Instance.Merger.CanDrag = true;
		}

		private void OnWindowHidden(Window window) {


		}

		//++++++++++++++++++++ EARNINGS ++++++++++++++++++++//

		private void CalculateOfflineEarnings() {
			// A missing or unparseable last session time yields no offline earnings.
			if (DateTime.TryParse(ShopData.Data.LastSessionTime, out var lastSessionTime)) {
				TimeSpan deltaSinceLastEarning = DateTime.Now - lastSessionTime;
				int maxHours = GlobalConfigManager.Main.OfflineEarningsMaxHours;
				// A subscription replaces the configured cap with 5 hours.
				if (GlobalData.IsSubscribed()) maxHours = 5;
				TimeSpan maxOfflineEarningPeriod = new TimeSpan(maxHours, 0, 0);
				// Elapsed time is clamped to the cap. For example, with a 5-hour cap and a 7-hour
				// absence, the delta becomes 18000 seconds.
				if (deltaSinceLastEarning.TotalHours >= maxHours) deltaSinceLastEarning = maxOfflineEarningPeriod;

				// Absences shorter than the configured delay in minutes earn nothing.
				if (deltaSinceLastEarning.TotalMinutes >= GlobalConfigManager.Main.OfflineEarningsDelayMinutes) {
					BigInteger minEarned = 0;
					BigInteger maxEarned = 0;
					int aircraftAmount = 0;
					foreach (AircraftState aircraftState in AircraftData.Data.AircraftStates) {
						// Only aircraft marked as fighting contribute. Min uses the actual clamped
						// time and max uses the full cap, so the two are equal whenever the cap
						// was reached. For example, DPS 10 over 18000 s gives 180000 for both.
						if (aircraftState.IsFighting) {
							aircraftAmount++;
							AircraftConfig aircraftConfig = AircraftConfigManager.Instance.GetByLevel(aircraftState.Level);

							minEarned += AircraftBehaviour.GetDPS(aircraftConfig.DPS.GetValue())
								.MultiplyByFloat((float)deltaSinceLastEarning.TotalSeconds);
							maxEarned += AircraftBehaviour.GetDPS(aircraftConfig.DPS.GetValue())
								.MultiplyByFloat((float)maxOfflineEarningPeriod.TotalSeconds);
						}
					}

					// Both values are scaled by the config multiplier, and the window is shown
					// only if something was earned.
					if (minEarned > 0) {
						minEarned = minEarned.MultiplyByFloat(GlobalConfigManager.Main.OfflineEarningsMultiplier);
						maxEarned = maxEarned.MultiplyByFloat(GlobalConfigManager.Main.OfflineEarningsMultiplier);
						Window.Get<OfflineEarningsWindow>().Show(minEarned, maxEarned);
					}
				}
			}
		}

		public BigInteger CalculateEarnings(DateTime calculatedTime) {
			BigInteger earned = 0;
			// The span runs from now to calculatedTime. A time 10 minutes ahead gives each active
			// aircraft its DPS times 600 seconds.
			TimeSpan delta = calculatedTime - DateTime.Now;
			foreach (AircraftBehaviour aircraft in AircraftController.Instance.ActiveAircrafts)  {
				AircraftConfig aircraftConfig = AircraftConfigManager.Instance.GetByLevel(aircraft.Level);
				earned += AircraftBehaviour.GetDPS(aircraftConfig.DPS.GetValue()).MultiplyByFloat((float)delta.TotalSeconds);
			}
			return earned;
		}

		//++++++++++++++++++++ GENERAL STUFF ++++++++++++++++++++//

		private void Update() {
			// The D key opens the daily login panel and the R key opens the rate-us window.
			if (Input.GetKeyDown(KeyCode.D)) {
				Window.Get<DailyLoginWindowPanel>().Show();
			}
			if (Input.GetKeyDown(KeyCode.R)) {
				Window.Get<RateUsWindow>().Show();
			}
			
			// Listeners update in ascending UpdateOrder. Before Init the list is empty, so nothing
			// runs.
			foreach (IGlobalControllerListener listener in _listeners) {
				listener.DoUpdate();
			}
		}

		private void FindListeners() {
			// GetComponent returns the first listener on each behaviour's game object. Every
			// behaviour on that object yields the same listener, which AddListener drops as a
			// duplicate.
			foreach (var behaviour in FindObjectsOfType<MonoBehaviour>()) {
				var listener = behaviour.GetComponent<IGlobalControllerListener>();
				if (listener != null) {
					AddListener(listener);
				}
			}

			// Ascending sort, so a listener with order 10 updates before one with order 60.
			_listeners.Sort((i1, i2) => i1.UpdateOrder.CompareTo(i2.UpdateOrder));
		}

		/// Prepares all listeners through Prepare method
		public void Prepare() {
			foreach (IGlobalControllerListener listener in _listeners) {
				listener.Prepare();
			}
		}

		/// Initialize all listeners through Init method
		private void InitializeListeners() {
			foreach (IGlobalControllerListener listener in _listeners) {
				listener.Init(this);
			}
		}

		/// Adds new global controller listener
		public void AddListener(IGlobalControllerListener listener) {
			if (!_listeners.Contains(listener)) {
				_listeners.Add(listener);
			}
		}

		private void OnApplicationPause(bool pauseStatus) {
			if (!Initialized) {
				return;
			}

			// Pausing schedules notifications. Resuming recalculates offline earnings and clears
			// notifications. Both paths then save.
			if (pauseStatus) {
				NotificationController.Instance.SetAllNotifications();
			}
			else {
				CalculateOfflineEarnings();
				NotificationController.Instance.DeleteAllNotifications();
			}

			TotalGoldData.Save();
			BoosterData.Save();
			ShopData.Save();
			SaveProfile();
		}

		private void OnDestroy() {
			SaveProfile();
		}

		private void OnApplicationPause() {
			SaveProfile();
		}

		/// Calls all global controller listeners to save profile, then saves profile
		public void SaveProfile() {
			// Listeners write their data into profile nodes first, so OnProfileSaved and
			// ProfileManager.Save see the current state.
			foreach (IGlobalControllerListener listener in _listeners) {
				listener.SaveProfile();
			}

			OnProfileSaved?.Invoke();
			ProfileManager.Save();
		}

		#endregion
	}
}
