// Stand-ins for Unity's scene, UI and ads modules and the asset-store plug-ins (scene fade, waypoint
// paths, DOTween), which are not on these machines. No fade is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    // Switches at the end of the frame; a call while a switch is pending is ignored, as during a fade.
    public static void Fade(string scene, Color col, float multiplier)
    {
        if (SceneManager.pending.Count == 0) SceneManager.LoadSceneAsync(scene);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static List<AsyncOperation> pending = new();

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            pending.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new() { name = Engine.Scene };
    }

    public struct Scene { public string name; }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
}

namespace UnityEngine.Advertisements { }

namespace DG.Tweening { }

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    // Once onStart is set, moves along the path's waypoints in order at speed units a second and
    // stops at the last.
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public bool onStart;
        public float speed;
        int next;

        void Update()
        {
            if (!onStart || next >= pathContainer.waypoints.Length) return;
            Vector3 target = pathContainer.waypoints[next].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (transform.position.Equals(target)) next++;
        }
    }
}
