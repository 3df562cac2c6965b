/*
 * Empty SceneRoot subclass that stands for the profile background scene.
 */
using UnityEngine;

public class ProfileBackgroundScene : SceneRoot {}
