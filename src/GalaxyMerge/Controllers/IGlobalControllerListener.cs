namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// A scene object driven by GlobalController: Init and Prepare once after loading, DoUpdate
    /// every frame and SaveProfile on every save, all in ascending UpdateOrder.
    /// </summary>
    public interface IGlobalControllerListener
    {
        /// <summary>
        /// Ascending order; AircraftController uses 50 and BoosterController 60.
        /// </summary>
        int UpdateOrder { get; }

        void Init(GlobalController controller);

        void Prepare();

        void DoUpdate();

        void SaveProfile();
    }
}
