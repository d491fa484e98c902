/*
 * Tracks projectiles taken from the pool and advances each of them every physics step. Destroying
 * a projectile returns it to the pool and only sets a flag. Inactive entries are then removed in
 * bulk after that step's processing loop.
 */
using System.Collections.Generic;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;

namespace GalaxyMerge.Controllers {
	public class ProjectileController : BehaviourController<ProjectileBehaviour, ProjectileConfig, ProjectileController> {
		#region Fields

		/// <summary>
		/// Starts with room for 100 entries.
		/// </summary>
		private readonly List<ProjectileBehaviour> _activeProjectiles = new List<ProjectileBehaviour>(100);

		/// <summary>
		/// Set by DestroyProjectile so the list is scanned for removals only in steps where
		/// something was destroyed.
		/// </summary>
		private bool _hasDestroyedProjectiles = false;
		#endregion

		#region Methods

		public override List<ProjectileConfig> GetConfigs() {
			return ProjectileConfigManager.Instance.Items;
		}

		public ProjectileBehaviour PickProjectile(ProjectileConfig config) {
			ProjectileBehaviour projectileBehaviour = PickFromPool(config);
			// Every picked projectile is processed each physics step until it is removed; one picked
			// again before its removal is already in the list.
			if (!_activeProjectiles.Contains(projectileBehaviour)) {
				_activeProjectiles.Add(projectileBehaviour);
			}
			return projectileBehaviour;
		}

		public void DestroyProjectile(ProjectileBehaviour projectileBehaviour) {
			// The projectile is not removed here. FixedUpdate removes it once it reports inactive.
			_hasDestroyedProjectiles = true;
			projectileBehaviour.ReturnToPool();
		}

		private void FixedUpdate() {
			foreach (ProjectileBehaviour activeProjectile in _activeProjectiles) {
				activeProjectile.Process();
			}

			// Removal runs after the foreach, so the list is never modified while it is being
			// iterated.
			if (_hasDestroyedProjectiles) {
				// Drops every inactive projectile, including any deactivated without
				// DestroyProjectile, but only in a step where the flag is set.
				_activeProjectiles.RemoveAll((p) => !p.IsActive());
				_hasDestroyedProjectiles = false;
			}
		}
		#endregion
	}
}
