// Stand-in for NGUI (outside code that can't be had here): the spring that pulls a scroll view's content; nothing starts one here, callers only switch it off.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
}
