using GalaxyMerge.Controllers;
using GalaxyMerge.Profile;
using GalaxyMerge.View.UI;

namespace GalaxyMerge.Tutorial
{
    /// <summary>
    /// The game's tutorial: the steps from the saved TutorialData.Step on (the number of steps
    /// done, so a new profile starts at the first). Each finished step is saved; the end marks the
    /// tutorial completed and hands over to the in-game hints.
    /// </summary>
    public class MainTutorialSession : TutorialSession
    {
        public MainTutorialSession(int step)
        {
            TutorialStep[] steps =
            {
                new TutorialStep1(), new TutorialStep2(), new TutorialStep3(), new TutorialStep4(),
                new TutorialStep5(), new TutorialStep6(), new TutorialStep7(), new TutorialStep8(),
                new TutorialStep9(), new TutorialStep10(), new TutorialStep11(), new TutorialStep12(),
                new TutorialStep13()
            };

            // A step of 13 or more adds no steps, so the session starts with nothing left to run.
            for (int i = step; i < steps.Length; i++)
            {
                // Each step needs Session before it runs, to report its completion.
                steps[i].Session = this;
                Steps.Add(steps[i]);
            }
        }

        public override void OnSessionStart()
        {
        }

        public override void OnSessionFinish()
        {
            TutorialData.Data.Completed = true;
            TutorialData.Save();
            Window.Get<GamePlayWindow>().EnableAllButtons(true);
            IngameAssistLogic.Instance.ActivateAssistLogic(true);
        }

        public override void OnStepComplete()
        {
            // Raised and saved before the analytics call, so a restart resumes at the next step.
            // The first finished step sends 1.
            TutorialData.Data.Step++;
            TutorialData.Save();
            AnalyticsManager.Instance.SendEventTutorialStepCompleted(TutorialData.Data.Step);
        }
    }
}
