/*
 * Direction a wheel scrolls: horizontal or vertical.
 */
using UnityEngine;

namespace InfiniteWheel
{
	public enum TypeScroll{
		horizontal,
		vertical
	}
}
