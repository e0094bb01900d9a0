/*
 * Supplies the colors used to paint list items in several editor panels, each as a fixed-size
 * palette of built-in defaults that a color file on disk may override. BaseListItemColor builds a
 * palette in two passes: it copies the defaults, then, if the given path names an existing file,
 * overwrites the leading entries with what ColorLoader.LoadColors returns. Each static wrapper
 * class builds one palette in its static constructor, so its file is read once, on first use of
 * that class, and the result is shared by every later caller. GetColor on a wrapper forwards to
 * the palette, which falls back to entry 0 for an index that PmxLib.CP.InRange rejects.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;

namespace PmxEditor
{
    class BaseListItemColor
    {
        /// <summary>
        /// Its length is set once from the constructor's count, so Count reports the requested
        /// number of slots even when the defaults or the file supply fewer colors.
        /// </summary>
        Color[] m_cols;
        /// <summary>
        /// Returns the live array rather than a copy, so a caller that writes into it changes what
        /// every later GetColor returns.
        /// </summary>
        public Color[] Col { get { return this.m_cols; } }
        public int Count { get { return this.m_cols.Length; } }

        /// <summary>
        /// Defaults go in first and file colors on top. For example, count 10 with 10 defaults and
        /// a file of 4 colors gives file colors in slots 0–3 and defaults in 4–9. A file of 12
        /// colors has its last 2 ignored. Slots with neither a default nor a file color keep
        /// default(Color), which is Color.Empty.
        /// </summary>
        public BaseListItemColor(int count, Color[] def, string initPath = null)
        {
            this.m_cols = new Color[count];//色付きの項目の数

            // Clamping to the shorter length lets def be shorter or longer than count without an
            // index error; extra defaults are dropped.
            int min = Math.Min(count, def.Length);
            for (int i = 0; i < min; i++)
            {
                this.m_cols[i] = def[i];
            }

            // A null or empty path skips file loading, leaving only the defaults.
            if (!string.IsNullOrEmpty(initPath))
            {
                // An exception from the existence check or the loader is swallowed, so a bad color
                // file leaves the defaults in place and construction still succeeds.
                try
                {
                    string colPath = initPath;
                    if (System.IO.File.Exists(colPath))//色設定ファイルが存在するなら
                    {
                        Color[] cols = ColorLoader.LoadColors(colPath);
                        // A null result from the loader is treated like a missing file.
                        if (cols != null)
                        {
                            // Same clamp as for the defaults: only the first min(file length,
                            // count) slots are replaced, in file order.
                            int max = Math.Min(cols.Length, this.m_cols.Length);
                            for (int i = 0; i < max; i++)
                                this.m_cols[i] = cols[i];
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// An index that PmxLib.CP.InRange rejects for this array is replaced by 0, so the caller
        /// gets the first color instead of an exception.
        /// </summary>
        public Color GetColor(int ix)
        {
            if (!PmxLib.CP.InRange(this.m_cols, ix))
                ix = 0;
            return this.m_cols[ix];
        }
    }

    /// <summary>
    /// リストボックスアイテム色（ボーン）
    /// </summary>
    static class ListItemColor_Bone
    {
        /// <summary>
        /// Created once by the static constructor; every member of this class forwards to it.
        /// </summary>
        static BaseListItemColor m_col;//書き込み禁止。要素数10

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }

        static ListItemColor_Bone()
        {
            // The ten defaults are positional: slot i of a loaded color file replaces cols[i], so
            // a file must list its colors in this same order.
            int ct = 10;
            Color[] cols = new Color[ct];

            cols[0] = Color.FromArgb(145, 200, 255);
            cols[1] = Color.FromArgb(180, 255, 140);
            cols[2] = Color.FromArgb(255, 97, 0);
            cols[3] = Color.FromArgb(255, 255, 255);
            cols[4] = Color.FromArgb(255, 212, 127);
            cols[5] = Color.FromArgb(50, 105, 255);
            cols[6] = Color.FromArgb(255, 147, 156);
            cols[7] = Color.FromArgb(211, 211, 211);
            cols[8] = Color.FromArgb(186, 84, 255);
            cols[9] = Color.FromArgb(174, 165, 255);

            m_col = new BaseListItemColor(ct, cols, CommonDataPath.ListItemColorPath_Bone);
        }
        //参照渡し禁止
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// リストボックスアイテム色（モーフパネル）
    /// </summary>
    static class ListItemColor_MorphPanel
    {
        /// <summary>
        /// Five slots indexed by the morph-panel states labeled in the constructor; all members
        /// forward to this one instance.
        /// </summary>
        static BaseListItemColor m_col;//書き込み禁止。要素数5

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }

        static ListItemColor_MorphPanel()
        {
            // Slot 4 is the combined state from the labels, so a caller must choose index 4 itself
            // when both conditions hold; the palette does not combine slots 1 and 3.
            int ct = 5;
            Color[] cols = new Color[ct];

            cols[0] = Color.White;	//表情なし（0）
            cols[1] = Color.GreenYellow;	//表情あり（1）
            cols[2] = Color.SkyBlue;	//編集中（2）
            cols[3] = Color.Pink;        //影響ボーンあり（３）
            cols[4] = Color.LightGray;  //影響ボーンあり かつ 表情なし

            m_col = new BaseListItemColor(ct, cols, CommonDataPath.ListItemColorPath_MorphPanel);
        }
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// リストボックスアイテム色（モーフ種類）
    /// </summary>
    static class ListItemColor_MorphKind
    {
        /// <summary>
        /// Eleven slots, one per morph-kind entry labeled in the constructor.
        /// </summary>
        static BaseListItemColor m_col;//書き込み禁止。要素数11

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }

        static ListItemColor_MorphKind()
        {
            // Slots 4 to 7 share one default color and differ from slot 3, so they look alike
            // unless a color file gives them distinct values.
            int ct = 11;
            Color[] cols = new Color[ct];

            cols[0] = Color.FromArgb(64, 64, 64);	//未使用表示モーフ
            cols[1] = Color.FromArgb(0, 0, 255);	//頂点モーフ
            cols[2] = Color.FromArgb(255, 128, 0);  //UV, 追加UV1, 追加UV2, 追加UV3, 追加UV4

            cols[3] = Color.FromArgb(100, 255, 255);  //有効
            cols[4] = Color.FromArgb(64, 200, 255);  //有効
            cols[5] = Color.FromArgb(64, 200, 255);  //有効
            cols[6] = Color.FromArgb(64, 200, 255);  //有効
            cols[7] = Color.FromArgb(64, 200, 255);  //有効


            cols[8] = Color.FromArgb(64, 255, 0);//材質モーフ
            cols[9] = Color.FromArgb(255, 255, 128);//ボーンモーフ
            cols[10] = Color.FromArgb(170, 130, 255);// グループモーフ

            m_col = new BaseListItemColor(ct, cols, CommonDataPath.ListItemColorPath_MorphKind);
        }
        //参照渡し禁止
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// リストボックスアイテム色（物理演算）
    /// </summary>
    static class ListItemColor_BodyMode
    {
        /// <summary>
        /// Three slots, one per physics mode labeled in the constructor.
        /// </summary>
        static BaseListItemColor m_col;//書き込み禁止。要素数３

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }

        static ListItemColor_BodyMode()
        {
            int ct = 3;
            Color[] cols = new Color[ct];

            cols[0] = Color.FromArgb(200, 255, 150);//ボーン追跡
            cols[1] = Color.FromArgb(255, 200, 150); //物理演算
            cols[2] = Color.FromArgb(255, 255, 150);//　物理演算（ボーン位置合わせ )

            m_col = new BaseListItemColor(ct, cols, CommonDataPath.ListItemColorPath_BodyMode);
        }
        //参照渡し禁止
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// リストボックスアイテム色（剛体グループ）
    /// Pmxではsbyteで16個
    /// </summary>
    static class ListItemColor_BodyGroup
    {
        /// <summary>
        /// Sixteen slots, one per rigid-body group.
        /// </summary>
        static BaseListItemColor m_col;//書き込み禁止。要素数１６

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }

        static ListItemColor_BodyGroup()
        {
            // Slot k is for group k+1 by the inline numbering: slot 0 is labeled 1, and slot 15 is
            // labeled 16.
            int ct = 16;
            Color[] cols = new Color[ct];

            cols[0] = Color.FromArgb(255, 212, 127);//1
            cols[1] = Color.FromArgb(212, 255, 127);//2
            cols[2] = Color.FromArgb(127, 255, 127);

            cols[3] = Color.FromArgb(127, 255, 122);
            cols[4] = Color.FromArgb(127, 212, 255);
            cols[5] = Color.FromArgb(127, 127, 255);//5

            cols[6] = Color.FromArgb(212, 127, 255);
            cols[7] = Color.FromArgb(255, 84, 0);
            cols[8] = Color.FromArgb(255, 255, 0);

            cols[9] = Color.FromArgb(0, 255, 85);
            cols[10] = Color.FromArgb(0, 255, 255);//10

            cols[11] = Color.FromArgb(0, 85, 255);
            cols[12] = Color.FromArgb(84, 0, 255);
            cols[13] = Color.FromArgb(255, 0, 255);

            cols[14] = Color.FromArgb(255, 0, 84);
            cols[15] = Color.FromArgb(127, 127, 0);//16

            m_col = new BaseListItemColor(ct, cols, CommonDataPath.ListItemColorPath_BodyGroup);
        }
        //参照渡し禁止
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// リストボックスアイテム色（ジョイント種類）
    /// </summary>
    static class ListItemColor_JointKind
    {
        /// <summary>
        /// Six slots, one per joint kind in the labeled order.
        /// </summary>
        static BaseListItemColor m_col;//書き込み禁止。要素数6

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }

        static ListItemColor_JointKind()
        {
            int ct = 6;
            Color[] cols = new Color[ct];

            cols[0] = Color.FromArgb(255, 255, 70);//バネ付６DOF
            cols[1] = Color.FromArgb(255, 114, 131);//６DOF
            cols[2] = Color.FromArgb(233, 211, 255);//P2P
            cols[3] = Color.FromArgb(174, 255, 112);//ConeTwist
            cols[4] = Color.FromArgb(109, 162, 255);//Slider
            cols[5] = Color.FromArgb(255, 155, 230);//Hinge

            m_col = new BaseListItemColor(ct, cols, CommonDataPath.ListItemColorPath_JointKind);
        }
        //参照渡し禁止
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }

    /// <summary>
    /// ボーンエディタ：拘束条件：拘束先ボーン色
    /// </summary>
    static class ItemColor_Anchor
    {
        /// <summary>
        /// Twelve slots of anchor-bone colors for the bone editor.
        /// </summary>
        static BaseListItemColor m_col;//書き込み禁止。要素数１2

        public static Color[] Col { get { return m_col.Col; } }
        public static int Count { get { return m_col.Count; } }

        static ItemColor_Anchor()
        {
            // Slots 4 and 5 share the same red default, so those two cases look alike unless a
            // color file separates them.
            int ct = 12;
            Color[] cols = new Color[ct];

            cols[0] = Color.FromArgb(10, 0, 0); //黒
            cols[1] = Color.FromArgb(77, 0, 0);
            cols[2] = Color.FromArgb(153, 0, 0);
            cols[3] = Color.FromArgb(0, 120, 120);
            cols[4] = Color.FromArgb(255, 0, 0);//赤
            cols[5] = Color.FromArgb(255, 0, 0);//赤
            cols[6] = Color.FromArgb(200, 255, 100);//黄緑
            cols[7] = Color.FromArgb(38, 153, 255);

            cols[8] = Color.FromArgb(50, 130, 122);
            cols[9] = Color.FromArgb(157, 122, 255);
            cols[10] = Color.FromArgb(255, 128, 128);  //桃色
            cols[11] = Color.FromArgb(100, 100, 255);

            m_col = new BaseListItemColor(ct, cols, CommonDataPath.ItemColorPath_Anchor);
        }
        //参照渡し禁止
        public static Color GetColor(int ix) { return m_col.GetColor(ix); }
    }
}
