/*
 * Common helpers shared by the plugin's forms. Two fixed string lists hold PMX bone kind labels
 * and standard bone names, and the accessors return those lists themselves rather than copies. Two
 * methods return the kanji for right and left. Two Validating handlers check a TextBox's text as
 * int or float, block leaving the box on failure and recolour it. Two warn helpers change only the
 * text colour.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.View;
using PEPlugin.SDX;
using System.ComponentModel;
using System.Drawing;

namespace ikmakerx
{
    /// <summary>
    /// 各所共通処理
    /// </summary>
    internal static class StaticUtil
    {

        static private List<string> KindDictionary = new List<string>();

        // PMXのボーンの種類
        static private List<string> bonekindList = new List<string>
        {
            "回転のみ",
            "回転と移動",
            "IK",
            "不明(選択不可？)",
            "IK影響下",
            "回転影響下",
            "IK接続先",
            "非表示",
            "捩り",
            "回転連動"
        };

        // 標準ボーン名
        static private List<string> boneDictionary = new List<string>
        {
            "センター",
            "上半身",
            "首",
            "頭",
            "左目",
            "右目",
            "ﾈｸﾀｲ１",
            "ﾈｸﾀｲ２",
            "ﾈｸﾀｲ３",            
            "下半身",
            "腰飾り",
            "左髪１",
            "左髪２",
            "左髪３",
            "左髪４",
            "左髪５",
            "左髪６",
            "左肩",
            "左腕",
            "左ひじ",
            "左手首",
            "左袖",
            "左親指１",
            "左親指２",
            "左人指１",
            "左人指２",
            "左人指３",
            "左中指１",
            "左中指２",
            "左中指３",
            "左薬指１",
            "左薬指２",
            "左薬指３",
            "左小指１",
            "左小指２",
            "左小指３",
            "左ｽｶｰﾄ前",
            "左ｽｶｰﾄ後",
            "左足",
            "左ひざ",
            "左足首",
            "右髪１",
            "右髪２",
            "右髪３",
            "右髪４",
            "右髪５",
            "右髪６",
            "右肩",
            "右腕",
            "右ひじ",
            "右手首",
            "右袖",
            "右親指１",
            "右親指２",
            "右人指１",
            "右人指２",
            "右人指３",
            "右中指１",
            "右中指２",
            "右中指３",
            "右薬指１",
            "右薬指２",
            "右薬指３",
            "右小指１",
            "右小指２",
            "右小指３",
            "右ｽｶｰﾄ前",
            "右ｽｶｰﾄ後",
            "右足",
            "右ひざ",
            "右足首",
            "両目",
            "前髪１",
            "前髪２",
            "前髪３",
            "ﾈｸﾀｲ４",
            "左髪７",
            "右髪７",
            "左つま先",
            "右つま先",
            "ﾈｸﾀｲＩＫ",
            "左髪ＩＫ",
            "右髪ＩＫ",
            "左足ＩＫ",
            "右足ＩＫ",
            "左つま先ＩＫ",
            "右つま先ＩＫ",
            "下半身先",
            "頭先",
            "左目先",
            "右目先",
            "腰飾り先",
            "左袖先",
            "左手先",
            "左親指先",
            "左人差指先",
            "左中指先",
            "左薬指先",
            "左小指先",
            "左スカート前先",
            "左スカート後先",
            "右袖先",
            "右手先",
            "右親指先",
            "右人差指先",
            "右中指先",
            "右薬指先",
            "右小指先",
            "右スカート前先",
            "右スカート後先",
            "センター先",
            "両目先",
            "ﾈｸﾀｲＩＫ先",
            "左髪ＩＫ先",
            "右髪ＩＫ先",
            "左足ＩＫ先",
            "右足ＩＫ先",
            "左つま先ＩＫ先",
            "右つま先ＩＫ先",
            "前髪１先",
            "前髪２先",
            "前髪３先"
        };

        /// <summary>
        /// 漢字、右
        /// </summary>
        static public string kanjiRIGHT()
        {
            // This is the same character that begins every right-side entry in the bone list, for
            // example 右腕.
            return "右";
        }

        /// <summary>
        /// 漢字、左
        /// </summary>
        static public string kanjiLEFT()
        {
            // This is the same character that begins every left-side entry in the bone list, for
            // example 左腕.
            return "左";
        }


        /// <summary>
        /// txBox共通Validatng
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static public void tbInt_Validating(object sender, CancelEventArgs e)
        {
            //数値型Validateの設定
            TextBox txBox = (TextBox)sender;
            int test;
            // The default integer style allows a sign and surrounding whitespace, so " -42 "
            // passes, while "3.0", an empty string, or a value outside the Int32 range fails.
            if (!Int32.TryParse(txBox.Text, out test))
            {
                // Setting Cancel keeps focus in the box until the text parses, and the
                // red-on-yellow colours flag it.
                e.Cancel = true;
                txBox.ForeColor = Color.Red;
                txBox.BackColor = Color.Yellow;
            }
            else
            {
                // Success restores black on white, which clears any marking left by an earlier
                // failed check.
                e.Cancel = false;
                txBox.ForeColor = Color.Black;
                txBox.BackColor = Color.White;
            }
        }

        /// <summary>
        /// txBox共通Validatng
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static public void tbFloat_Validating(object sender, CancelEventArgs e)
        {
            //数値型Validateの設定
            TextBox txBox = (TextBox)sender;
            float test;
            // Parsing uses the current culture with the default float style, so "1e3" is accepted,
            // and whether "1.5" or "1,5" parses depends on the locale's decimal separator.
            if (!float.TryParse(txBox.Text, out test))
            {
                e.Cancel = true;
                txBox.ForeColor = Color.Red;
                txBox.BackColor = Color.Yellow;
            }
            else
            {
                e.Cancel = false;
                txBox.ForeColor = Color.Black;
                txBox.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Only the text colour changes: red when f is true, black otherwise. Background and
        /// validation state are left alone, so a yellow background set by a failed Validating
        /// stays.
        /// </summary>
        static public void tbFloatWarn(object sender,bool f)
        {
            TextBox txBox = (TextBox)sender;
            if (f)
            {
                txBox.ForeColor = Color.Red;
            }
            else
            {
                txBox.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Works the same way as tbFloatWarn: sender must be a TextBox, or the cast throws.
        /// </summary>
        static public void tbIntWarn(object sender, bool f)
        {
            TextBox txBox = (TextBox)sender;
            if (f)
            {
                txBox.ForeColor = Color.Red;
            }
            else
            {
                txBox.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Returns the shared static list, so an Add or Remove by one caller is seen by every later
        /// caller.
        /// </summary>
        static public List<string> Bones()
        {
            return boneDictionary;
        }


        /// <summary>
        /// Also returns the shared list itself, so callers must not modify it.
        /// </summary>
        static public List<string> boneKindJpn()
        { 
            return bonekindList;
        }



    }
}
