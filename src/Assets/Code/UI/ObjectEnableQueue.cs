/*
 * Shows a configured list of GameObjects one after another. All items start hidden; each item is
 * activated and the queue waits its SecondsToNextItem. Items marked Disable are hidden
 * DisableDelay seconds later on a separate coroutine, so the queue keeps advancing meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WandWars {
    public class ObjectEnableQueue : MonoBehaviour {

        [Serializable]
        public class QueueItem {
            public GameObject GameObject;
            public bool Disable = true;
            public float SecondsToNextItem;
            public float DisableDelay;
        }

        public List<QueueItem> Queue;

        void Awake() {
            DisableAll();
        }

        public Coroutine StartQueue() {
            // Hiding everything first lets a replayed queue start from a blank state.
            DisableAll();
            return StartCoroutine(RunQueue());
        }

        IEnumerator RunQueue() {
            for (int i = 0; i < Queue.Count; i++) {
                var item = Queue[i];
                item.GameObject.SetActive(true);

                yield return new WaitForSeconds(item.SecondsToNextItem);

                if(item.Disable) {
                    StartCoroutine(Delay(item));
                }
            }
        }

        IEnumerator Delay(QueueItem item) {
            yield return new WaitForSeconds(item.DisableDelay);
            item.GameObject.SetActive(false);
        }

        void DisableAll() {
            foreach (var item in Queue) {
                item.GameObject.SetActive(false);
            }
        }
    }
}
