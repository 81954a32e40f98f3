// Stand-in for Unity's UnityEngine.MonoBehaviour (headless engine stand-in).
using System.Collections;
using UnityEngine.Headless;

namespace UnityEngine
{
    /// <summary>
    /// A game script: receives Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by
    /// name from the Engine, and runs coroutines and delayed invokes.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object result = Engine.Call(this, methodName, value);
            return result is IEnumerator routine ? StartCoroutine(routine) : null;
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }

        public static void print(object message) { Debug.Log(message); }
    }
}
