/*
 * Serializable snapshot of a transform, kept as three float arrays (position, Euler rotation,
 * scale) so it can be stored and compared by value. The Vector3 properties copy element by element
 * into the existing arrays. The *Value properties return or replace the arrays themselves.
 * Equality compares all nine floats exactly, and the hash mixes the first element of each array.
 */
using System;
using UnityEngine;

[Serializable]
public class TransformValue
{
		private float[] position;
		private float[] rotation;
		private float[] scale;

		public TransformValue()
		{
				position = new float[3];
				rotation = new float[3];
				scale = new float[3] { 1f, 1f, 1f };
		}

		/// <summary>
		/// Takes the world position but the local rotation and local scale.
		/// </summary>
		public TransformValue(Transform transform)
				: this(transform.position, transform.localRotation, transform.localScale)
		{
		}

		public TransformValue(Vector3 position, Quaternion rotation, Vector3 scale)
				: this()
		{
				Position = position;
				// Rotation is kept as eulerAngles, so it is compared as stored angle values, not
				// as orientations.
				Rotation = rotation.eulerAngles;
				Scale = scale;
		}

		public Vector3 Position {
				get {
						return new Vector3(position[0], position[1], position[2]);
				}
				set {
						// Expects the array to hold at least three elements, which matters after
						// PositionValue has replaced it.
						for (int i = 0; i < 3; i++) {
								position[i] = value[i];
						}
				}
		}

		public Vector3 Rotation {
				get {
						return new Vector3(rotation[0], rotation[1], rotation[2]);
				}
				set {
						for (int i = 0; i < 3; i++) {
								rotation[i] = value[i];
						}
				}
		}

		public Vector3 Scale {
				get {
						return new Vector3(scale[0], scale[1], scale[2]);
				}
				set {
						for (int i = 0; i < 3; i++) {
								scale[i] = value[i];
						}
				}
		}

		public float[] PositionValue {
				get {
						return position;
				}
				set {
						position = value;
				}
		}

		public float[] RotationValue {
				get {
						return rotation;
				}
				set {
						rotation = value;
				}
		}

		public float[] ScaleValue {
				get {
						return scale;
				}
				set {
						scale = value;
				}
		}

		private static bool FloatArraysEqual(float[] a, float[] b)
		{
				// Arrays of different lengths are unequal, and elements must match exactly, with
				// no tolerance.
				if (a.Length == b.Length) {
						for (int i = 0; i < a.Length; i++) {
								if (a[i] != b[i]) {
										return false;
								}
						}
						return true;
				}
				return false;
		}

		public static bool operator ==(TransformValue a, TransformValue b)
		{
				if (ReferenceEquals(a, b)) {
						return true;
				}
				// Casting to object keeps the null checks from calling this operator again.
				if ((object)a != null && (object)b != null && FloatArraysEqual(a.position, b.position) && FloatArraysEqual(a.rotation, b.rotation)) {
						return FloatArraysEqual(a.scale, b.scale);
				}
				return false;
		}

		public static bool operator !=(TransformValue a, TransformValue b)
		{
				return !(a == b);
		}

		public override bool Equals(object obj)
		{
				if (obj is TransformValue) {
						return this == (TransformValue)obj;
				}
				return false;
		}

		public override int GetHashCode()
		{
				// Values that compare equal share these first elements, so they always get equal
				// hashes.
				return position[0].GetHashCode() ^ rotation[0].GetHashCode() ^ scale[0].GetHashCode();
		}
}
