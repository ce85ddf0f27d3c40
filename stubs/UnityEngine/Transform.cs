// Stand-in for Unity's Transform and RectTransform: local position/scale/rotation, world position and
// lossy scale through the parents (rotation is kept but not applied to children), SetParent keeping world
// values, sibling order, and FindChild, which creates a missing child (the prefab held it). See shared/DESIGN.md.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}
		public Vector3 position
		{
			// Unlike Unity, the world position ignores the parent's rotation: only the parent's
			// position and lossy scale are applied, so rotated parents do not turn their children.
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale, localPosition); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		// 0 で割る成分は元の値のまま
		private static Vector3 Divide(Vector3 a, Vector3 b, Vector3 keep)
		{
			return new Vector3(b.x == 0 ? keep.x : a.x / b.x, b.y == 0 ? keep.y : a.y / b.y, b.z == 0 ? keep.z : a.z / b.z);
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			Quaternion worldRotation = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else PlayerLoop.roots.Remove(gameObject);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			else if (!gameObject.template) PlayerLoop.roots.Add(gameObject);
			if (worldPositionStays) {
				position = worldPosition;
				localScale = p == null ? worldScale : Divide(worldScale, p.lossyScale, localScale);
				rotation = worldRotation;
			}
		}

		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			List<Transform> list = parentTransform.children;
			list.Remove(this);
			list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// 子を名前（a/b/c）で探す。無ければ空の子を作る
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = t.children.Find(c => c.name == part && !c.gameObject.destroyed);
				// Unity's FindChild returns null for a missing child; this stub instead creates an
				// empty GameObject with that name, parents it here without moving it, and carries
				// on down the path.
				if (next == null) {
					GameObject go = new GameObject(part, t.gameObject.template);
					go.transform.SetParent(t, false);
					next = go.transform;
				}
				t = next;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
	}
}
