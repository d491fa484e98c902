using System;

namespace GalaxyMerge.Visuals
{
    /// <summary>
    /// The scrolling background; after a boss it flies planets by and reports when they appear
    /// and when they are gone.
    /// </summary>
    public class Parallax : SingletonBehaviour<Parallax>
    {
        public event Action OnPlanetsAppear;
        public event Action OnPlanetsDisappear;
    }
}
