// Stand-in for UnityEngine.SceneManagement: scenes numbered by build index, built from the host's scene table.
using System.Linq;
using UnityEngine;
using UnityPlayer;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public int buildIndex => handle;
        public string name => SceneTable.NameOf(handle);
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        internal static int activeHandle;
        static int? pending;
        static AsyncOperation pendingOp;

        public static Scene GetActiveScene() => new Scene(activeHandle);

        public static void LoadScene(int sceneBuildIndex) { if (Check(sceneBuildIndex)) pending = sceneBuildIndex; }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Check(sceneBuildIndex)) return null;
            pending = sceneBuildIndex;
            return pendingOp = new AsyncOperation();
        }

        static bool Check(int index)
        {
            if (SceneTable.Has(index)) return true;
            Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        internal static void EndOfFrame()
        {
            if (pending == null) return;
            if (pendingOp != null)
            {
                // Progress is not real loading: it steps to 0.45 and then 0.9 on successive
                // frames. While allowSceneActivation is false it stays at 0.9, as in Unity.
                if (pendingOp.progress < 0.9f) { pendingOp.progress = pendingOp.progress < 0.45f ? 0.45f : 0.9f; return; }
                if (!pendingOp.allowSceneActivation) return;
            }
            int index = pending.Value;
            var op = pendingOp;
            pending = null; pendingOp = null;
            LoadNow(index);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        internal static void LoadNow(int index)
        {
            foreach (var r in Engine.Roots().Where(r => r.sceneHandle != DontDestroyHandle)) Engine.DestroyNow(r);
            activeHandle = index;
            var before = Engine.Roots();
            Engine.suspend++;
            try { SceneTable.Build(index); }
            finally { Engine.suspend--; }
            foreach (var r in Engine.Roots().Except(before)) Engine.WakeTree(r);
        }
    }
}
