using System;
using System.Drawing;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin
{
    // CPlugin（ホストとは別の AppDomain で動くプラグイン）
    public interface IPXCPlugin
    {
        string Name { get; }
        string Version { get; }
        string Description { get; }
        /// <summary>
        /// メニュー登録名（空ならプラグイン名）
        /// </summary>
        string MenuText { get; }
        /// <summary>
        /// args supplies the module path and the connector through which every host request goes.
        /// </summary>
        void Run(IPXCPluginRunArgs args);
    }

    // CPlugin 実行時引数
    public interface IPXCPluginRunArgs
    {
        string ModulePath { get; }
        IPXCPluginConnector Connector { get; }
    }

    // CPlugin からホストへの窓口。要求は番号とデータで渡し、返答を受け取る
    public interface IPXCPluginConnector
    {
        /// <summary>
        /// n is a PXCPluginConnectorID value, such as 1024 for GetCurrentPmx, and the types of d
        /// and of the result depend on it. PXCBridge casts the result, so a reply of the wrong type
        /// throws.
        /// </summary>
        object Connect(int n, object d);

        int[] GetSelectedVertexIndices();
        void SetSelectedVertexIndices(int[] indices);
        int[] GetSelectedFaceIndices();
        void SetSelectedFaceIndices(int[] indices);
        int[] GetSelectedBoneIndices();
        void SetSelectedBoneIndices(int[] indices);
        int[] GetSelectedBodyIndices();
        void SetSelectedBodyIndices(int[] indices);
        int[] GetSelectedJointIndices();
        void SetSelectedJointIndices(int[] indices);
        int[] GetVisibleMaterialIndices();
    }

    // CPlugin 用プリミティブビルダー
    public interface IPXCPrimitiveBuilder
    {
        void AddPlane(IPXPmx pmx, int material, V3 pos, float width, float height, int uc, int vc, int dir, bool uv, IPXBone bone);
        void AddBox(IPXPmx pmx, int material, V3 pos, float width, float height, float depth, IPXBone bone);
        void AddSphere(IPXPmx pmx, int material, V3 pos, float r, int slices, int stacks, IPXBone bone);
        void AddCylinder(IPXPmx pmx, int material, V3 pos, float r1, float r2, float length, int slices, int stacks, IPXBone bone);
        void AddTorus(IPXPmx pmx, int material, V3 pos, float r1, float r2, int sides, int rings, IPXBone bone);
        void AddText(IPXPmx pmx, int material, V3 pos, Font font, string text, float d, float ex, IPXBone bone);
    }
}
