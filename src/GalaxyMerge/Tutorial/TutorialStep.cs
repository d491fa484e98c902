/*
 * One tutorial step, started, polled and finished by TutorialSession in that order.
 */
namespace GalaxyMerge.Tutorial
{
    public abstract class TutorialStep
    {
        public TutorialSession Session;

        public abstract void OnStepStart();

        public abstract bool IsStepDone();

        public abstract void OnStepFinish();
        
        public TutorialStep(TutorialSession session)
        {
            Session = session;
        }

        /// <summary>
        /// This constructor leaves Session null. The shown steps call Session.OnStepComplete when
        /// they finish, so Session must be set before then.
        /// </summary>
        public TutorialStep()
        {
        }
    }
}
