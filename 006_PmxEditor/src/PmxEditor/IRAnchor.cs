using SlimDX;

namespace PmxEditor {
	/// <summary>
	/// R2 sits beside R; FixR set true is meant to hold the radius.
	/// </summary>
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
	}

	enum AnchorGuideType {
		None,
		Axis,
		Distance,
	}
}
