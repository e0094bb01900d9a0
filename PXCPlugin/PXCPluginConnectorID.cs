/*
 * Gives connector operations fixed numeric IDs for builder setup, model access, primitive
 * creation, and getting or setting selections.
 */
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;

namespace PXCPlugin
{
	enum PXCPluginConnectorID {
		BuilderInitialize = 963,
		GetCurrentPmx = 1024,
		UpdatePmx,
		GetViewAxis,

		Primitive_CreateBox = 1200,
		Primitive_CreateSphere,
		Primitive_CreateCylinder,
		Primitive_CreateTorus,
		Primitive_CreateText,

		/// <summary>
		/// This member follows Primitive_CreateText, so it is 1205 and SetSelectedJointIndices is
		/// 1214; inserting a member above it shifts every later value.
		/// </summary>
		GetSelectedVertexIndices,
		SetSelectedVertexIndices,
		GetSelectedFaceIndices,
		SetSelectedFaceIndices,
		GetSelectedBoneIndices,
		SetSelectedBoneIndices,
		GetSelectedBodyIndices,
		SetSelectedBodyIndices,
		GetSelectedJointIndices,
		SetSelectedJointIndices,

		GetVisibleMaterialIndices,
	}
}
