/*
 * Declares an anchor radius contract and enums for anchor shape and guide kind, where several
 * shape names alias one value.
 */
using SlimDX;

namespace PmxEditor {
	interface IRAnchor {
		float R { get; }
		float R2 { get; }
		bool FixR { get; set; }
		void SetR(float r);
	}

	enum AnchorShape {
		None,
		Cube,
		Sphere,
		Cylinder,
		Capsule,
		Mesh,

		// 別名
		Box = Cube,
		Rigidbody = Capsule,
		Cube_ps = Cube,
		Sphere_ps = Sphere,
		Cylinder_ps = Cylinder,
		Capsule_ps = Capsule,
	}

	enum AnchorGuideType {
		None,
		Axis,
		Distance,
		Wheel,
		ConnectToBone,
	}
}
