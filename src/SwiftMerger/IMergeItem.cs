/*
 * A draggable merge item with a level, a slot, an activation flag and a ghost transform, plus
 * hooks for merge animation and drag start, progress and stop.
 */
using UnityEngine;

namespace SwiftMerger
{
    public interface IMergeItem
    {
        int Level { get; }

        bool IsActivated { get; set; }

        void StartMergeAnimation();
        void FinishMergeAnimation();

        bool ReadyToBeMerged();

        void OnStartDragging();
        void OnStopDragging();

        Transform Ghost { get; }
        SlotInfo Slot { get; set; }
        Transform Transform { get; }

        void ProcessDragging(Vector3 pos, Transform container);
    }
}
