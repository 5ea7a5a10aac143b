// Stands in for UnityEngine.Space: whether Transform.Rotate/Translate work in world or local axes.
namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }
}
