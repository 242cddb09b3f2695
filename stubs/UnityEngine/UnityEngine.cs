// A stand-in for the Unity engine: only the members that the scripts, the start and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z);

    public record WaitForSeconds(float seconds);

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class Object
    {
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject();
            copy.transform.position = source.transform.position;
            copy.transform.parent = parent;
            parent.children.Add(copy.transform);
            foreach (var component in source.components)
            {
                // This stub copies only the source object's own components, and copies them
                // shallowly; Unity also clones its child objects.
                copy.Add((Component)component.MemberwiseClone());
            }
            return copy as T ?? copy.components[source.components.IndexOf(original as Component)] as T;
        }

        /// <summary>
        /// This stub removes the object at once and leaves its coroutines running, whereas Unity
        /// stops them.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent?.children.Remove(obj.transform);
            PlayerLoop.behaviours.RemoveAll(behaviour => behaviour.gameObject == obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();

        public Transform transform { get; }

        public GameObject()
        {
            transform = new Transform { gameObject = this };
        }

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.behaviours.Add(behaviour);
                // In this stub Awake waits for the next RunFrame, whereas Unity calls it within
                // AddComponent or Instantiate.
                PlayerLoop.awaking.Add(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
    }

    public class Transform : Component
    {
        public Vector3 position;

        internal Transform parent;

        internal readonly List<Transform> children = new();

        // Walks the children as they were when the walk began, as Unity defers a destroy to the frame's end.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(string methodName) => PlayerLoop.Resume((IEnumerator)Call(methodName));

        internal object Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    // Runs one frame as Unity's player loop does: Awake on new behaviours, Update on all, then the coroutines whose wait is over.
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new(), awaking = new();
        static readonly List<(IEnumerator routine, float wake)> coroutines = new();
        static float time;

        public static void RunFrame(float deltaTime)
        {
            time += deltaTime;
            Time.deltaTime = deltaTime;
            var awoken = awaking.ToArray();
            awaking.Clear();
            foreach (var behaviour in awoken)
            {
                behaviour.Call("Awake");
            }
            foreach (var behaviour in behaviours.ToArray())
            {
                behaviour.Call("Update");
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.wake <= time)
                {
                    coroutines.Remove(coroutine);
                    Resume(coroutine.routine);
                }
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((routine, time + ((WaitForSeconds)routine.Current).seconds));
            }
        }
    }
}
