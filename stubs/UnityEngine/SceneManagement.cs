// Stand-in for Unity's scene manager (not Unity itself): a scene is built by the host, which sets
// Loader and the build order; loading one destroys the objects of the scene that was loaded.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Builds the named scene's objects; set by the host.
        /// </summary>
        public static Action<string> Loader;

        /// <summary>
        /// Scene names by build index; set by the host.
        /// </summary>
        public static string[] BuildScenes = new string[0];

        /// <summary>
        /// As in Unity, the scene is replaced at the end of the frame, so the caller's own code
        /// finishes in the scene it started in.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (pending == null)
            {
                PlayerLoop.EndOfFrame += Pending;
            }
            pending = sceneName;
        }

        static string pending;

        static void Pending()
        {
            PlayerLoop.EndOfFrame -= Pending;
            string sceneName = pending;
            pending = null;
            LoadSceneNow(sceneName);
        }

        /// <summary>
        /// Replaces the scene at once: the host's start and its scene command.
        /// </summary>
        public static void LoadSceneNow(string sceneName)
        {
            if (Loader == null)
            {
                throw new InvalidOperationException("No host loads scenes");
            }
            PlayerLoop.Clear();
            Loader(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(BuildScenes[sceneBuildIndex]);
        }

        /// <summary>
        /// The scene is read at once; while activation is held it reports 0.9, and it replaces the
        /// current scene at the end of the frame in which activation is allowed.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            string name = BuildScenes[sceneBuildIndex];
            return new AsyncOperation(() => LoadScene(name));
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly Action activate;
        bool allow = true;
        bool pending = true;

        internal AsyncOperation(Action activate)
        {
            this.activate = activate;
            PlayerLoop.EndOfFrame += Finish;
        }

        public float progress
        {
            get { return pending ? 0.9f : 1f; }
        }

        public bool allowSceneActivation
        {
            get { return allow; }
            set
            {
                allow = value;
                if (value)
                {
                    Finish();
                }
            }
        }

        void Finish()
        {
            if (pending && allow)
            {
                pending = false;
                PlayerLoop.EndOfFrame -= Finish;
                activate();
            }
        }
    }
}
