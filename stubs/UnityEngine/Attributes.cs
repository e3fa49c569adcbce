// Stand-in of the Unity engine: the attributes the scripts use.
using System;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	/// <summary>
	/// This stub derives directly from Attribute, unlike Unity, where RangeAttribute derives from
	/// PropertyAttribute so that the Inspector draws a slider.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute {
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) {
			this.min = min;
			this.max = max;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type[] types;

		public RequireComponent(Type requiredComponent) { types = new Type[] { requiredComponent }; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { types = new Type[] { requiredComponent, requiredComponent2 }; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) {
			types = new Type[] { requiredComponent, requiredComponent2, requiredComponent3 };
		}
	}
}
