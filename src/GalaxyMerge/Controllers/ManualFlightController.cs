/*
 * Animates the merge area between a visible and a hidden layout. Prepare, called as a listener at
 * order 60, caches the merger's CameraAnchor and the gameplay window and marks the area visible.
 * SetMergeAreaVisible starts a coroutine that interpolates between two AreaSetups using the
 * target's curve and duration. It moves the merger margin, the window's y position, the gems and
 * back-button alphas, the progress wheel's height and the aircraft arrangement margin. When it
 * finishes, it raises OnVisibilityChanged and has AircraftController reassign aircraft slots. The
 * O key toggles the area.
 */
using System;
using System.Collections;
using GalaxyMerge.Utils;
using GalaxyMerge.View.UI;
using UnityEngine;

namespace GalaxyMerge.Controllers {
	public class ManualFlightController : SingletonController<ManualFlightController>, IGlobalControllerListener {
		#region Fields

		[SerializeField]
		private int _updateOrder = 60;
		[Space(10f)]
		[SerializeField]
		private AreaSetup _visibleSetUp;
		[SerializeField]
		private AreaSetup _hiddenSetup;
		[SerializeField]
		private RectTransform _progressWheel;

		private GamePlayWindow _gamePlayWindow;
		private CameraAnchor _mergerAnchor;
		private Coroutine _mergeAnim;
		private bool _isAnimating;

		/// <summary>
		/// One layout state. Every field is a value reached at the animation's end point.
		/// </summary>
		[Serializable]
		public class AreaSetup {
			public float MergerMargin;
			public float GamePlayWindowPosY;
			public float GoBackButtonAlpha;
			public float GemsAlpha;
			public float AnimDuration;
			public float AircraftArrangementMargin;
			public float WaveProgressWheel;
			public AnimationCurve Curve;
		}

		public event Action<bool> OnVisibilityChanged;
		#endregion

		#region Properties

		/// Flag for merge area visibility
		public bool IsMergeAreaVisible { get; set; }

		public bool IsAnimating {
			get { return _isAnimating; }
		}

		/// Update execution order
		public int UpdateOrder {
			get { return _updateOrder; }
		}
		#endregion

		#region IGlobalControllerListener implementation

		public void SaveProfile() {
		}

		public void Init(GlobalController controller) {
			
		}
		
		public void Prepare() {
			_mergerAnchor = AircraftController.Instance.Merger.GetComponentInParent<CameraAnchor>();
			_gamePlayWindow = Window.Get<GamePlayWindow>();
			IsMergeAreaVisible = true;
		}

		public void DoUpdate() {
			if (Input.GetKeyDown(KeyCode.O)) {
				SetMergeAreaVisible(!IsMergeAreaVisible);
			}
		}
		#endregion

		public void SetMergeAreaVisible(bool isVisible) {
			// Requests for the current state are ignored. IsMergeAreaVisible flips as soon as the
			// animation starts, and an animation already running is never interrupted.
			if (isVisible == IsMergeAreaVisible) {
				return;
			}
			if (_isAnimating) {
				return;
			}
			if (_mergeAnim != null) {
				StopCoroutine(_mergeAnim);
			}
			_mergeAnim = StartCoroutine(MergeAreaAnimation(isVisible));
		}

		private void MoveItems(float v, AreaSetup current, AreaSetup target) {

			Vector2 position = _gamePlayWindow.Rect.anchoredPosition;

			// Only the margin's y changes. The x margin is kept.
			Vector2 margin = _mergerAnchor.Margin;
			margin.y = Mathf.Lerp(current.MergerMargin, target.MergerMargin, v);
			_mergerAnchor.Margin = margin;
			_mergerAnchor.Process();

			position.y = Mathf.Lerp(current.GamePlayWindowPosY, target.GamePlayWindowPosY, v);
			_gamePlayWindow.Rect.anchoredPosition = position;

			_gamePlayWindow.GemsGroup.alpha = Mathf.Lerp(current.GemsAlpha, target.GemsAlpha, v);
			_gamePlayWindow.ShowMergerButtonGroup.alpha = Mathf.Lerp(current.GoBackButtonAlpha, target.GoBackButtonAlpha, v);
			// The overlay fades together with the back button.
			_gamePlayWindow.OverlayImageGroup.alpha = _gamePlayWindow.ShowMergerButtonGroup.alpha;

			// Moves the wheel in world space, keeping its x and z.
			_progressWheel.position = new Vector3(_progressWheel.position.x, Mathf.Lerp(current.WaveProgressWheel, target.WaveProgressWheel, v), _progressWheel.position.z);

			float arrangementMargin = Mathf.Lerp(current.AircraftArrangementMargin, target.AircraftArrangementMargin, v);

			// The arrangement margin replaces the whole vector, so its x is always 0.
			AircraftController.Instance.CameraAnchor.Margin = new Vector2(0, arrangementMargin);
			AircraftController.Instance.CameraAnchor.Process();
		}

		private IEnumerator MergeAreaAnimation(bool show) {
			_isAnimating = true;
			IsMergeAreaVisible = show;
			// The animation runs from the opposite setup. Curve and duration come from the target.
			AreaSetup current = show ? _hiddenSetup : _visibleSetUp;
			AreaSetup target = show ? _visibleSetUp : _hiddenSetup;
			// The back button is clickable only when the area is hidden, and the gems only when it
			// is shown. Both are set before the animation starts.
			_gamePlayWindow.ShowMergerButtonGroup.blocksRaycasts = !show;
			_gamePlayWindow.GemsGroup.blocksRaycasts = show;

			float t = 0;
			// t advances by deltaTime / AnimDuration. A 0.5 s duration at 60 fps takes about 30
			// frames. The loop exits once t is past 1.
			while (t <= 1) {
				float v = target.Curve.Evaluate(t);

				MoveItems(v, current, target);
				t += Time.deltaTime / target.AnimDuration;
				yield return null;
			}

			// Passing 1 directly, rather than a curve value, puts every item exactly at the target
			// values.
			MoveItems(1, current, target);

			_isAnimating = false;
			OnVisibilityChanged?.Invoke(show);
			// Slots are reassigned only after the margins have reached their final values.
			AircraftController.Instance.AssignAircraftSlots();
		}
	}
}
