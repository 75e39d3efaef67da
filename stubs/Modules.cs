// The stand-in's UnityEngine.AI and UnityEngine.SceneManagement: see UnityEngine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed;
        public Vector3 destination;

        public void SetDestination(Vector3 target) => destination = target;
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public int buildIndex;
        internal List<GameObject> objects = new();
        internal List<IEnumerator> routines = new();
    }

    public static class SceneManager
    {
        internal static Scene active = new();

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Swaps scenes at once, unlike Unity, which loads in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => active = new Scene { buildIndex = sceneBuildIndex };
    }
}
