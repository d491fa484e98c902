/*
 * Singleton component with no members of its own beyond its base.
 */
using GalaxyMerge.Utils;

namespace GalaxyMerge.Controllers {
    public class SlotController : SingletonBehaviour<SlotController> {
	}
}
