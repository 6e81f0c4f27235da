// Stand-in for the Unity engine: Transform (a real parent/child hierarchy with local position, rotation and scale)
// and RectTransform. RectTransform simplification: there are no anchors and the pivot is fixed at (0.5, 0.5), so
// anchoredPosition is localPosition's x and y, rect is centred on the pivot with size sizeDelta, and the world
// corners are those of that rect put through the transform (position, rotation, lossy scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 _pos;
		internal Quaternion _rot = Quaternion.identity;
		internal Vector3 _scale = Vector3.one;
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return _pos; } set { _pos = value; } }
		public Quaternion localRotation { get { return _rot; } set { _rot = value; } }
		public Vector3 localScale { get { return _scale; } set { _scale = value; } }
		public Vector3 localEulerAngles { get { return _rot.eulerAngles; } set { _rot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return _parent == null ? _pos : _parent.TransformPoint(_pos); }
			set { _pos = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _rot : _parent.rotation * _rot; }
			set { _rot = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => _parent == null ? _scale : Vector3.Scale(_parent.lossyScale, _scale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = _pos + _rot * Vector3.Scale(_scale, p);
			return _parent == null ? q : _parent.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(_rot) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - _pos);
			return new Vector3(Div(q.x, _scale.x), Div(q.y, _scale.y), Div(q.z, _scale.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		public void Rotate(float xAngle, float yAngle, float zAngle) => _rot = _rot * Quaternion.Euler(xAngle, yAngle, zAngle);
		public Transform parent { get { return _parent; } set { SetParent(value, true); } }


		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = _go.activeInHierarchy;
			_parent?._children.Remove(this);
			_parent = p;
			p?._children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_scale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (_go.activeInHierarchy != was) _go.Activate(!was);
		}

		public int childCount => _children.Count;
		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException in this stub; Unity
		/// throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) => _children[index];
		public void SetAsLastSibling()
		{
			// A Transform with no parent is left as it is in this stub; Unity moves a root object
			// to the end of its scene's root objects.
			_parent?._children.Remove(this);
			_parent?._children.Add(this);
		}

		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot => new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition
		{
			get { return new Vector2(_pos.x, _pos.y); }
			set { _pos = new Vector3(value.x, value.y, _pos.z); }
		}
		public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);

		// Bottom-left, top-left, top-right, bottom-right, in world space.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
		}
	}
}
