/*
 * Declares a singleton type with no members of its own.
 */
using UnityEngine;

using Beltelio;

public class GoogleAnalyticsManager : Singleton<GoogleAnalyticsManager>
{
}
