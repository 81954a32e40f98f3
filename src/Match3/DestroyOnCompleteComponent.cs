/*
 * Destroys its GameObject on the first Update after more than destroyTime seconds of real time
 * since Awake, regardless of Time.timeScale.
 */
using UnityEngine;

namespace Match3 {
    public class DestroyOnCompleteComponent : MonoBehaviour {
        public float destroyTime;

        float awakeTime;

        void Awake () {
            awakeTime = Time.realtimeSinceStartup;
        }

        void Update () {
            if (Time.realtimeSinceStartup - awakeTime > destroyTime) {
                Destroy (gameObject);
            }
        }
    }
}
