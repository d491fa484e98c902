/*
 * Shows a floating gold counter that ticks up as gold is earned, and keeps the persistent gold
 * total. AddEarnedGold plays an effect, raises the target and total, and computes a per-refresh
 * step. DoUpdate, called by GlobalController at UpdateOrder 10, adds that step every _refreshRate
 * seconds until the target is reached and pops the text scale. After _fadeDelay seconds with no
 * new gold, the text fades and the counter resets. Prepare loads the total from TotalGoldData and
 * SaveProfile writes it back.
 */
using System.Numerics;
using Foundation;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.Controllers {
	public class GoldEarningController : SingletonBehaviour<GoldEarningController>, IGlobalControllerListener {
		#region Fields

		[SerializeField]
		private int _updateOrder = 10;
		[SerializeField]
		private float _fadeDelay = 1f;
		[SerializeField]
		private float _fadeSpeed = 2f;
		[SerializeField]
		private float _refreshRate = 0.2f;
		[Space(10f)]
		[SerializeField]
		private Effect _goldEarnEffect;
		[SerializeField]
		private TextMeshPro _goldEarnedText;
		[SerializeField]
		private float _maxScale;
		[SerializeField]
		private float _scaleSpeedIn;
		[SerializeField]
		private float _scaleSpeedOut;

		private float _baseScale;
		private float _currentScale;
		private bool _scaleUpdate;
		/// <summary>
		/// Value currently displayed. It climbs toward _targetGold by _step.
		/// </summary>
		private BigInteger _currentGold;
		private BigInteger _totalGold;
		/// <summary>
		/// Sum of gold earned since the counter last reset. Zero means no tally is in progress.
		/// </summary>
		private BigInteger _targetGold;
		private BigInteger _step;
		private float _lastGoldEarnTime;
		private float _lastRefreshTime;

		/// Update execution order
		public int UpdateOrder {
			get { return _updateOrder; }
		}

		#endregion

		public void SaveProfile() {
			// The BigInteger total is wrapped for serialization before saving.
			TotalGoldData.Data.TotalGold = new Model.SerializedBigInteger(_totalGold);
			TotalGoldData.Save();
		}

		public void Init(GlobalController controller) {
			// Both scales start at 1, so _maxScale is the pop size relative to normal.
			_baseScale = _currentScale = 1;
		}

		public void Prepare() {
			_goldEarnedText.text = "";
			_totalGold = TotalGoldData.Data.TotalGold.GetValue();
		}

		public void DoUpdate() {
			ScaleUpdate();

			// Once the fade delay has passed, alpha eases toward 0 and both counters are zeroed
			// every frame, so the next earning starts a fresh tally.
			if (Time.time - _lastGoldEarnTime >= _fadeDelay) {
				float a = _goldEarnedText.color.a;
				a = Mathf.Lerp(a, 0, Time.deltaTime * _fadeSpeed);
				_goldEarnedText.color = _goldEarnedText.color.SetAlpha(a);
				_currentGold = 0;
				_targetGold = 0;
			}
			else if (_targetGold != _currentGold && Time.time - _lastRefreshTime >= _refreshRate) {
				_currentGold += _step;
				// The step may overshoot the target, so the displayed value is clamped to it.
				if (_currentGold > _targetGold) {
					_currentGold = _targetGold;
				}
				_goldEarnedText.text = _currentGold.ToPrettyString();
				_lastRefreshTime = Time.time;
				_scaleUpdate = true;
			}
		}

		/// Gold text scale update
		private void ScaleUpdate() {
			if (_scaleUpdate) {
				// The text grows at _scaleSpeedIn up to _maxScale and then shrinks at
				// _scaleSpeedOut back to base. Each refresh restarts the growth.
				_currentScale += _scaleSpeedIn * Time.deltaTime;
				if (_currentScale > _maxScale) {
					_currentScale = _maxScale;
					_scaleUpdate = false;
				}
			}
			else if (_currentScale > _baseScale) {
				_currentScale -= _scaleSpeedOut * Time.deltaTime;
				if (_currentScale < _baseScale) {
					_currentScale = _baseScale;
				}
			}

			Vector3 scale = new Vector3(_currentScale, _currentScale);
			if (_goldEarnedText.transform.localScale != scale) {
				_goldEarnedText.transform.localScale = scale;
			}
		}

		/// Add to total gold without triggering effects
		public void AddTotalGold(BigInteger amount) {
			// Only the stored total changes. The on-screen counter is left as it is.
			_totalGold += amount;
		}

		/// Add to total gold and start effects
		public void AddEarnedGold(BigInteger amount) {
			_goldEarnEffect.Play(transform.position + Vector3.up * 0.75f);

			// When no tally is in progress, the counter starts at the full amount rather than
			// counting up from 0.
			if (_targetGold == 0) {
				_currentGold = amount;
				_goldEarnedText.text = _currentGold.ToPrettyString();
			}

			_scaleUpdate = true;
			_lastGoldEarnTime = Time.time;
			_targetGold += amount;
			// With the defaults, the divisor is 0.25 / 0.2 * 1 = 1.25, so each step is 80% of the
			// remaining gap. For example, with current 100, target 150 gives a step of 40, and the
			// display shows 140 and then 150.
			_step = (_targetGold - _currentGold).DivideByFloat(0.25f / _refreshRate * _fadeDelay);
			_goldEarnedText.color = _goldEarnedText.color.SetAlpha(1f);
			_lastRefreshTime = Time.time;
			_totalGold += amount;
		}
	}
}
