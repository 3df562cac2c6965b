// Stand-in for DOTween (outside code that can't be had here): the getter and setter delegates of its generic tweens.

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}
