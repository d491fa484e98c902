/*
 * Base for components that fill themselves from an untyped item through SetUp.
 */
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public abstract class ItemHolder : MonoBehaviour
    {
        public abstract void SetUp(object item);
    }
}
