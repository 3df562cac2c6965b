/*
 * Empty subclass of SceneRoot that adds no members of its own.
 */
using UnityEngine;

public class BaseScene : SceneRoot
{
}
