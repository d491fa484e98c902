/*
 * Something that loads and signals completion through the callback given to Load.
 */
using System;

namespace SwiftGoogleSheetParser
{
    public interface ILoadable
    {
        void Load(Action onLoad);
    }
}
