// Stand-in for UnityEngine.SceneManagement's SceneManager (the host engine is not rebuilt; there are no
// scene files: the host registers, for each build index, the code that builds that scene).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();

        // Stand-in only: build creates the scene's objects when the scene with this index is loaded.
        public static void RegisterScene(int sceneBuildIndex, Action build)
        {
            _builders[sceneBuildIndex] = build;
        }

        // At the start of the next frame: destroys every scene object that DontDestroyOnLoad did not
        // keep, runs the scene's builder, then the operation is done.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation operation = new AsyncOperation();
            Scene.PendingLoads.Add(() =>
            {
                Scene.DestroyRoots(true);
                Action build;
                if (_builders.TryGetValue(sceneBuildIndex, out build))
                {
                    try
                    {
                        build();
                    }
                    catch (Exception e)
                    {
                        PlayerLoop.Report(e);
                    }
                }
                else
                {
                    Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded: no scene is registered for it.");
                }
                operation._isDone = true;
            });
            // Always returns an operation here; Unity returns null for an index not in the build.
            return operation;
        }
    }
}
