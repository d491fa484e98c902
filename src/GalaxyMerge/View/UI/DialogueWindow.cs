/*
 * Shows a localized line of dialogue in a speech bubble and, once the window's fade time has
 * passed, slides the character image in from the right. Hiding the window invokes OnDialogueEnd.
 */
using System;
using System.Collections.Generic;
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class DialogueWindow : Window
    {
        private float _startX, _targetX;
        
        [SerializeField] private TMP_Text _speechBubble;
        [SerializeField] private Image _character;
        private Vector3 _charPos;
        
        public Action OnDialogueEnd;

        protected override Type GetWindowType() => typeof(DialogueWindow);

        protected override void Init()
        {
            base.Init();
            _charPos = Vector3.zero;
        }

        protected override void OnShow()
        {
            base.OnShow();
            Rect.position = _originalPos;
            _startX = _character.transform.position.x;
            // The slide starts at 1.2 times the viewport width reported by Cam and ends at the
            // character's x recorded just above.
            _targetX = Cam.GetViewportSize().x * 1.2f;
            SwiftRoutine.Start(CharacterSlideIn());
        }

        private System.Collections.IEnumerator CharacterSlideIn()
        {
            yield return new WaitForSeconds(_fadeTime);
            
            
            Vector3 pos = _character.transform.position;
            pos.x = _targetX;
            _character.transform.position = Rect.position + _charPos;
            float time = 0;
            
            while (time < _fadeTime)
            {
                pos = Rect.position + _charPos;
                // A curve value of 0 puts the character at _targetX and 1 at _startX; y and z
                // follow Rect.position because _charPos is zero.
                float ratio = _hideCurve.Evaluate(time / _fadeTime);
                pos.x = Mathf.Lerp(_targetX, _startX, ratio);
                
                _character.transform.position = pos;
                
                time += Time.deltaTime;
                yield return null;
            }
            
            // When the slide ends, the character and the window are both snapped to local position
            // zero.
            _character.transform.localPosition = Vector3.zero;
            transform.localPosition = Vector3.zero;
            
            yield return null;
        }

        public void ShowDialogue(string dialogueKey)
        {
            _speechBubble.text = Localization.Local.Translate(dialogueKey);
            Show();
        }

        protected override void OnHide()
        {
            base.OnHide();
            OnDialogueEnd?.Invoke();
        }
        
        
    }
}
