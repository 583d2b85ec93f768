// Stand-in for UnityEngine.ContextMenuAttribute (Unity cannot be had here): the editor's inspector
// menu entry; nothing reads it at run time.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenuAttribute : Attribute
	{
		public ContextMenuAttribute(string itemName) { }
	}
}
