using System;
using PEPlugin.View;

namespace PEPlugin
{
    /// <summary>
    /// ビューの補助ウィンドウをまとめて渡すクラス。PMX 用と PMD 用のどちらの窓口としても働く。
    /// </summary>
    public class PXPmxViewHelper : IPXPmxViewHelper, IPEPMDViewHelper
    {
        public PXPmxViewHelper(IPEVertexEditConnector vertexEdit, IPEPartsSelectConnector partsSelect,
            IPESubViewConnector subView, IPEViewSettingConnector subViewSetting, IPEVertexGuideConnector vertexGuide,
            IPEWeightEditConnector weightEdit, IPEObjectSelectConnector objectSelect, IPEExtensionEditConnector extensionEdit)
        {
            VertexEdit = vertexEdit;
            PartsSelect = partsSelect;
            SubView = subView;
            SubViewSetting = subViewSetting;
            VertexGuide = vertexGuide;
            WeightEdit = weightEdit;
            ObjectSelect = objectSelect;
            ExtensionEdit = extensionEdit;
        }

        /// <summary>
        /// Returns this, so the PMD helper hands out the very connectors passed to the constructor.
        /// </summary>
        public IPEPMDViewHelper PMDHelper
        {
            get { return this; }
        }

        public IPEVertexEditConnector VertexEdit { get; private set; }
        public IPEPartsSelectConnector PartsSelect { get; private set; }
        public IPESubViewConnector SubView { get; private set; }
        public IPEViewSettingConnector SubViewSetting { get; private set; }
        public IPEVertexGuideConnector VertexGuide { get; private set; }
        public IPEWeightEditConnector WeightEdit { get; private set; }
        public IPEObjectSelectConnector ObjectSelect { get; private set; }
        public IPEExtensionEditConnector ExtensionEdit { get; private set; }
    }

    /// <summary>
    /// IPEViewConnector の実装クラス。PMD 用の窓口は PMX 用と同じウィンドウを指す。
    /// </summary>
    public class PEViewConnector : IPEViewConnector
    {
        /// <summary>
        /// pmxViewSetting and transformViewSetting share one type, so swapping these two arguments
        /// still compiles; only their order tells the two windows apart.
        /// </summary>
        public PEViewConnector(IPXPmxViewConnector pmxView, IPEViewSettingConnector pmxViewSetting, IPXPmxViewHelper pmxViewHelper,
            IPETransformViewConnector transformView, IPEViewSettingConnector transformViewSetting)
        {
            PmxView = pmxView;
            PmxViewSetting = pmxViewSetting;
            PmxViewHelper = pmxViewHelper;
            TransformView = transformView;
            TransformViewSetting = transformViewSetting;
        }

        public IPXPmxViewConnector PmxView { get; private set; }
        public IPEViewSettingConnector PmxViewSetting { get; private set; }
        public IPXPmxViewHelper PmxViewHelper { get; private set; }

        public IPETransformViewConnector TransformView { get; private set; }
        public IPEViewSettingConnector TransformViewSetting { get; private set; }

        /// <summary>
        /// This works because IPXPmxViewConnector derives from IPEPMDViewConnector, so PMD callers
        /// drive the PMX window itself.
        /// </summary>
        public IPEPMDViewConnector PMDView
        {
            get { return PmxView; }
        }

        /// <summary>
        /// Same object as PmxViewSetting; a change made through either name shows in both.
        /// </summary>
        public IPEViewSettingConnector PMDViewSetting
        {
            get { return PmxViewSetting; }
        }

        public IPEPMDViewHelper PMDViewHelper
        {
            // Reads through PMDHelper rather than casting, so it follows whatever the helper
            // returns there; for PXPmxViewHelper that is the helper itself.
            get { return PmxViewHelper.PMDHelper; }
        }
    }
}
