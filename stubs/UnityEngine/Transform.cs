// Stand-in for UnityEngine.Transform: position, rotation, scale and the object hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Multiplies scales per axis and ignores parent rotations, so a rotated, non-uniformly
			// scaled parent can give other values than Unity's matrix-based lossyScale.
			get { return (object)parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(rotation) * (point - position);
			var scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		static float Divide(float value, float by)
		{
			return by == 0f ? 0f : value / by;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return (object)parentTransform == null ? this : parentTransform.root; }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			var worldPos = position;
			var worldRot = rotation;
			var worldScale = lossyScale;
			Engine.ChangeActive(gameObject, () => Attach(parent));
			if (!worldPositionStays)
				return;
			position = worldPos;
			rotation = worldRot;
			var parentScale = (object)parentTransform == null ? Vector3.one : parentTransform.lossyScale;
			localScl = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
		}

		internal void Attach(Transform parent)
		{
			if ((object)parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = parent;
			if ((object)parent != null)
				parent.children.Add(this);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string n)
		{
			var current = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				foreach (var child in current.children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if ((object)next == null)
					return null;
				current = next;
			}
			return current;
		}

		internal Transform BecomeRect(Type type)
		{
			if (type == GetType() || !GetType().IsAssignableFrom(type))
				return this;
			var rect = (Transform)Activator.CreateInstance(type, true);
			rect.owner = owner;
			rect.localPos = localPos;
			rect.localRot = localRot;
			rect.localScl = localScl;
			rect.parentTransform = parentTransform;
			if ((object)parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
			foreach (var child in children)
			{
				child.parentTransform = rect;
				rect.children.Add(child);
			}
			owner.components[0] = rect;
			return rect;
		}
	}
}
