using System;
using PEPlugin.SDX;

namespace PEPlugin
{
    /// <summary>
    /// あるフレームでのボーンの姿勢（移動量と回転）
    /// </summary>
    public class PEVmdBonePose
    {
        /// <summary>
        /// Both parts start non-null, so a new pose can be read without null checks.
        /// </summary>
        public PEVmdBonePose()
        {
            Translation = new V3();
            Rotation = new Q();
        }

        public V3 Translation { get; set; }
        public Q Rotation { get; set; }
    }
}
