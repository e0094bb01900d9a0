using System;
using System.Collections.Generic;

using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// The model's weight skeleton: the anchors of the weight editing, kept beside the model
    /// (PmxS.Skeleton) and saved to a file of their own.
    /// </summary>
    internal class PmxSkeleton : ICloneable
    {
        public PmxS Pmx { get; private set; }

        public WeightAnchorManager AnchorManager { get; private set; }

        public PmxSkeleton(PmxS pmx)
        {
            this.Pmx = pmx;
            this.AnchorManager = new WeightAnchorManager(pmx);
        }

        public PmxSkeleton(PmxSkeleton skeleton)
        {
            this.FromPmxSkeleton(skeleton);
        }

        /// <summary>
        /// Takes a copy of the other skeleton's anchors, so the source (an undo buffer, say)
        /// stays as it is.
        /// </summary>
        public void FromPmxSkeleton(PmxSkeleton skeleton)
        {
            this.Pmx = skeleton.Pmx;
            this.AnchorManager = skeleton.AnchorManager.Clone();
        }

        /// <summary>
        /// Saves the anchors (all: every anchor's settings as well) to path.
        /// </summary>
        public bool ToFile(string path, bool all)
        {
            return this.AnchorManager.ToFile(path, all);
        }

        /// <summary>
        /// Loads anchors from path; select picks what to load from the file's data.
        /// </summary>
        public bool FromFile(string path, bool onlyAnchor, Func<SkeletonData, SkeletonLoadParameter> select)
        {
            return this.AnchorManager.FromFile(path, onlyAnchor, select);
        }

        object ICloneable.Clone()
        {
            return new PmxSkeleton(this);
        }

        public PmxSkeleton Clone()
        {
            return new PmxSkeleton(this);
        }
    }
}
