/*
 * Runs a tutorial as a queue of steps. Prepare fills the queue from Steps and starts the first
 * step. Update polls the current step and advances when the step reports done. OnSessionFinish
 * runs once the queue is empty.
 */
using System.Collections.Generic;
using SwiftGoogleSheetParser;
using UnityEngine;

namespace GalaxyMerge.Tutorial
{
    public abstract class TutorialSession
    {
        protected List<TutorialStep> Steps = new List<TutorialStep>();
        /// <summary>
        /// A working copy of Steps, refilled on every Prepare so the session restarts from its
        /// first step.
        /// </summary>
        private readonly Queue<TutorialStep> _steps = new Queue<TutorialStep>();
        protected TutorialStep _currentStep;

        public abstract void OnSessionStart();

        public abstract void OnSessionFinish();

        public abstract void OnStepComplete();

        public void Update()
        {
            if (_currentStep != null && _currentStep.IsStepDone())
            {
                ProceedToNextStep();
            }
        }

        public void Prepare()
        {
            _steps.Clear();

            foreach (var item in Steps)
            {
                _steps.Enqueue(item);
            }

            ProceedToNextStep();
            OnPrepare();
        }

        public void OnPrepare()
        {
        }
        
        /// <summary>
        /// The finishing step runs its OnStepFinish before the next step starts. After the last
        /// step, _currentStep stays null, so Update does nothing more. If Steps is empty, Prepare
        /// finishes the session at once.
        /// </summary>
        protected void ProceedToNextStep()
        {
            if (_currentStep != null)
            {
                _currentStep.OnStepFinish();
            }

            _currentStep = null;

            if (_steps.Count == 0)
            {
                OnSessionFinish();
                return;
            }

            _currentStep = _steps.Dequeue();
            _currentStep.OnStepStart();

            Debug.Log("Step proceeded");
        }
    }
}
