/*
 * Declares a scene root that adds nothing to SceneRoot.
 */
using UnityEngine;

public class BaseSample : SceneRoot {
}
