/*
 * Scene root with no members of its own; all of its behavior comes from SceneRoot.
 */
using UnityEngine;

public class RenderScene : SceneRoot
{
}
