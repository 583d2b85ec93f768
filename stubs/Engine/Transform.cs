// Stand-in for UnityEngine.Transform (Unity cannot be had here): the hierarchy and world positions.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, System.Collections.IEnumerable
	{
		Transform parentValue;
		internal readonly List<Transform> Children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentValue; }
			set {
				Vector3 world = position;
				bool before = gameObject.activeInHierarchy;
				parentValue?.Children.Remove(this);
				parentValue = value;
				value?.Children.Add(this);
				position = world;
				if (before != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !before);
			}
		}

		/// <summary>
		/// The world position is only the sum of the local positions up the chain, with no parent
		/// rotation or scale applied, and rotation is never combined with the parent's, unlike
		/// Unity.
		/// </summary>
		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
			set { localPosition = parentValue == null ? value : value - parentValue.position; }
		}

		public Transform root { get { return parentValue == null ? this : parentValue.root; } }

		public int childCount { get { return Children.Count; } }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.Children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }

		public System.Collections.IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }
	}
}
