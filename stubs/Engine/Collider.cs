// Stand-in for UnityEngine.Collider (Unity cannot be had here): a unit box around the object's position.
// Once a frame (Engine.FrameTasks) every pair of active colliders of which one is a trigger is checked,
// and when a pair begins to overlap both objects get OnTriggerEnter(other), as physics would report it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		static HashSet<long> touching = new HashSet<long>();

		public Collider()
		{
			Engine.FrameTasks -= CheckTriggers;
			Engine.FrameTasks += CheckTriggers;
		}

		bool Overlaps(Collider other)
		{
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) < 1 && Math.Abs(d.y) < 1 && Math.Abs(d.z) < 1;
		}

		static void CheckTriggers()
		{
			Collider[] all = Engine.SceneObjects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents(typeof(Collider))).Cast<Collider>().ToArray();
			var now = new HashSet<long>();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
					long pair = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			}
			touching = now;
		}
	}
}
