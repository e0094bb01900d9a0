/*
 * Creates key collections, key descriptions and keys for the VMX types. The instance methods build
 * descriptions from a name and pass user delegates on to user descriptions and keys. The static
 * SystemKeyDescription and SystemKey map a VmxSystemKeyType to a fresh description or key.
 * VmxKeyCollection.Add uses SystemKey and SystemStructKey to create the key for a new frame.
 */
using System;

namespace PmxLib
{
	// VMX記述子とキーの製造工場.

	class VmxBuilder : MarshalByRefObject, IVmxBuilder
	{
		public VmxBuilder()
		{
		}

		// キーフレーム集合.
		public IVmxKeyCollection KeyCollection( IVmxKeyDescription desc )
		{
			// The inner collection goes to the copy constructor, which clones desc, so the
			// returned collection holds a clone rather than desc itself; desc must not be null.
			return new VmxKeyCollection( new VmxKeyCollection( desc ) );
		}
		
		// システム記述子.
		public IVmxBoneDescription BoneDescription( string boneName )
		{
			return new VmxBoneDescription() { BoneName = boneName };
		}

		public IVmxMorphDescription MorphDescription( string morphName )
		{
			return new VmxMorphDescription() { MorphName = morphName };
		}

		public IVmxIKDescription IKDescription( string ikName )
		{
			return new VmxIKDescription() { IKName = ikName };
		}

		public IVmxCameraDescription CameraDescription()
		{
			return new VmxCameraDescription();
		}

		public IVmxLightDescription LightDescription()
		{
			return new VmxLightDescription();
		}

		public IVmxMaterialDescription MaterialDescription( string materialName )
		{
			return new VmxMaterialDescription() { MaterialName = materialName };
		}

		public IVmxVisibleDescription VisibleDescription()
		{
			return new VmxVisibleDescription();
		}

		public IVmxSceneChangeDescription SceneChangeDescription()
		{
			return new VmxSceneChangeDescription();
		}

		public IVmxValueDescription ValueDescription( string valueName, VmxValueType valueType )
		{
			return new VmxValueDescription( valueType );
		}

		public IVmxStructDescription StructDescription( string structName, params VmxValueType[] valueTypes )
		{
			return new VmxStructDescription( valueTypes ) { StructName = structName };
		}

		public IVmxKeyDescription
		UserDescription( string keyName, Func<IVmxHeader, byte[]> toBytes, Action<byte[], IVmxHeader> fromBytes )
		{
			VmxUserKeyDescription user_desc = new VmxUserKeyDescription() { KeyName = keyName };
			// The delegates are kept and called later by ToBytes and FromBytes with the header; a
			// null delegate gives an empty array or no read.
			user_desc.SetFunc( toBytes, fromBytes );

			return user_desc;
		}
		
		// ユーザーキー
		public IVmxKey
		UserKey( Func<IVmxKeyDescription, byte[]> toBytes, Action<byte[], IVmxKeyDescription> fromBytes )
		{
			VmxUserKey user_key = new VmxUserKey();
			// Here the delegates receive the key description rather than a header; the new key
			// starts at frame 0.
			user_key.SetFunc( toBytes, fromBytes );

			return user_key;
		}

		public static IVmxKeyDescription
		SystemKeyDescription( VmxSystemKeyType type )
		{
			// Null, RigitBody, SoftBody, Physics, CC and any value not listed give null, so
			// callers must check the result.
			switch ( type ) {
			case VmxSystemKeyType.Null:
				return null;

			case VmxSystemKeyType.Bone:
				return new VmxBoneDescription();

			case VmxSystemKeyType.Morph:
				return new VmxMorphDescription();

			case VmxSystemKeyType.Camera:
				return new VmxCameraDescription();

			case VmxSystemKeyType.Light:
				return new VmxLightDescription();

			case VmxSystemKeyType.IK:
				return new VmxIKDescription();

			case VmxSystemKeyType.Material:
				return new VmxMaterialDescription();

			case VmxSystemKeyType.RigitBody:
				return null;

			case VmxSystemKeyType.SoftBody:
				return null;

			case VmxSystemKeyType.Physics:
				return null;

			case VmxSystemKeyType.Visible:
				return new VmxVisibleDescription();

			case VmxSystemKeyType.SceneChange:
				return new VmxSceneChangeDescription();

			case VmxSystemKeyType.CC:
				return null;

			case VmxSystemKeyType.Value:
				return new VmxValueDescription();

			case VmxSystemKeyType.Struct:
				return new VmxStructDescription();
			}

			return null;
		}

		public static IVmxKey
		SystemKey( VmxSystemKeyType type )
		{
			// Follows the same mapping as SystemKeyDescription, including the same null cases;
			// VmxKeyCollection.Add throws when it receives null from here.
			switch ( type ) {
			case VmxSystemKeyType.Null:
				return null;

			case VmxSystemKeyType.Bone:
				return new VmxBoneKey();

			case VmxSystemKeyType.Morph:
				return new VmxMorphKey();

			case VmxSystemKeyType.Camera:
				return new VmxCameraKey();

			case VmxSystemKeyType.Light:
				return new VmxLightKey();

			case VmxSystemKeyType.IK:
				return new VmxIKKey();

			case VmxSystemKeyType.Material:
				return new VmxMaterialKey();

			case VmxSystemKeyType.RigitBody:
				return null;

			case VmxSystemKeyType.SoftBody:
				return null;

			case VmxSystemKeyType.Physics:
				return null;

			case VmxSystemKeyType.Visible:
				return new VmxVisibleKey();

			case VmxSystemKeyType.SceneChange:
				return new VmxSceneChangeKey();

			case VmxSystemKeyType.CC:
				return null;

			case VmxSystemKeyType.Value:
				return new VmxValueKey();

			case VmxSystemKeyType.Struct:
				return new VmxStructKey();
			}

			return null;
		}

		public static IVmxKey
		SystemStructKey( IVmxStructDescription desc )
		{
			// Struct keys are built from their description, so VmxKeyCollection.Add calls this
			// rather than SystemKey for the Struct type.
			return new VmxStructKey( desc );
		}

	}

}
