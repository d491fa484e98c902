using System;

namespace GalaxyMerge.Profile
{
    /// <summary>
    /// The tutorial step reached; a new profile starts at step 0.
    /// </summary>
    public class TutorialData : ProfileNode<TutorialData.TutorialDataContainer, TutorialData>
    {
        [Serializable]
        public class TutorialDataContainer
        {
            /// <summary>
            /// The number of finished steps; MainTutorialSession skips that many.
            /// </summary>
            public int Step;
            /// <summary>
            /// Set once the last step finishes.
            /// </summary>
            public bool Completed;
        }

        public override TutorialDataContainer GetDefaultData()
        {
            return new TutorialDataContainer
            {
                Step = 0,
                Completed = false
            };
        }
    }
}
