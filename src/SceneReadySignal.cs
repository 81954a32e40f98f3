/*
 * Zenject signal that LoadingManager listens to in order to open the loading curtain.
 */
using UnityEngine;

public class SceneReadySignal : Zenject.Signal<SceneReadySignal> { }
