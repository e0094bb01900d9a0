/*
 * Pairs a transform kind, Self or Transform, with an Action to run.
 */
using System;
using PEPlugin;
using PEPlugin.Pmx;

namespace PEPlugin.Vme {
	interface IPEVmeTransformType {
		PEVmeTransformType TransformType { get; set; }
		Action TransformProc { get; set; }
	}

	enum PEVmeTransformType {
		Self,
		Transform
	}
}
