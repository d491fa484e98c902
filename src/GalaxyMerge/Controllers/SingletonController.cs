using GalaxyMerge.Utils;

namespace GalaxyMerge.Controllers {
	/// Singleton for controllers
	public abstract class SingletonController<T> : SingletonBehaviour<T> where T : SingletonController<T> {
	}
}
