/*
 * Shared static helpers for a Windows Forms plugin UI. The two Validating handlers keep focus in a
 * TextBox until its text parses as an int or a float, marking a failure with red text on yellow. A
 * later success restores black on white. The Warn helpers only switch the text colour from a flag.
 * The accessors hand out the static string lists themselves, not copies.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel; /* 入力用 */
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;


namespace utility
{
    static class StaticUtil
    {
        private static List<String> KindDictionary = new List<String>();

        public static String kanjiRIGHT()
        {
            return "右";
        }
        public static String kanjiLEFT()
        {
            return "左";
        }

        /// <summary>
        /// Attach to a TextBox Validating event; any other sender makes the cast throw. Setting
        /// Cancel keeps focus in the box, so "12" passes while "1.5" or an empty box blocks
        /// leaving.
        /// </summary>
        public static void tbInt_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int temp;
            if (!int.TryParse(tb.Text, out temp))
            {
                e.Cancel = true;
                tb.ForeColor = Color.Red;
                tb.BackColor = Color.Yellow;
                // Selecting all of the text lets the user overwrite the bad value at once.
                tb.Select(0, tb.Text.Length);
            }
            else
            {
                // Reset the colours here to clear the error styling left by an earlier failed
                // attempt.
                e.Cancel = false;
                tb.ForeColor = Color.Black;
                tb.BackColor = Color.White;
            }
        }
        /// <summary>
        /// Same flow as the int handler, but float.TryParse reads the text with the current
        /// culture's number format.
        /// </summary>
        public static void tbFloat_Validating(object sender, CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            float temp;
            if (!float.TryParse(tb.Text, out temp))
            {
                e.Cancel = true;
                tb.ForeColor = Color.Red;
                tb.BackColor = Color.Yellow;
                tb.Select(0, tb.Text.Length);
            }
            else
            {
                e.Cancel = false;
                tb.ForeColor = Color.Black;
                tb.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Only the foreground changes; the background and focus are left as they are, and a true
        /// flag shows red.
        /// </summary>
        public static void tbFloatWarn(object sender, bool f)
        {
            TextBox tb = (TextBox)sender;
            if (f) tb.ForeColor = Color.Red;
            else tb.ForeColor = Color.Black;
        }
        public static void tbIntWarn(object sender, bool f)
        {
            TextBox tb = (TextBox)sender;
            if (f) tb.ForeColor = Color.Red;
            else tb.ForeColor = Color.Black;
        }

        // ボーン名一覧
        private static List<String> boneDictionary = new List<String>
        {
            "センター","上半身","首","頭","左目","右目","ﾈｸﾀｲ１","ﾈｸﾀｲ２","ﾈｸﾀｲ３","下半身","腰飾り","左髪１","左髪２","左髪３","左髪４","左髪５","左髪６",
            "左肩","左腕","左ひじ","左手首","左袖","左親指１","左親指２","左人指１","左人指２","左人指３","左中指１","左中指２","左中指３","左薬指１","左薬指２","左薬指３",
            "左小指１","左小指２","左小指３","左ｽｶｰﾄ前","左ｽｶｰﾄ後","左足","左ひざ","左足首","右髪１","右髪２","右髪３","右髪４","右髪５","右髪６","右肩","右腕",
            "右ひじ","右手首","右袖","右親指１","右親指２","右人指１","右人指２","右人指３","右中指１","右中指２","右中指３","右薬指１","右薬指２","右薬指３","右小指１","右小指２","右小指３",
            "右ｽｶｰﾄ前","右ｽｶｰﾄ後","右足","右ひざ","右足首","両目","前髪１","前髪２","前髪３","ﾈｸﾀｲ４","左髪７","右髪７","左つま先","右つま先","ﾈｸﾀｲＩＫ","左髪ＩＫ","右髪ＩＫ","左足ＩＫ","右足ＩＫ","左つま先ＩＫ","右つま先ＩＫ",
            "下半身先","頭先","左目先","右目先","腰飾り先","左袖先","左手先","左親指先","左人差指先","左中指先","左薬指先","左小指先","左スカート前先","左スカート後先","右袖先","右手先","右親指先","右人差指先",
            "右中指先","右薬指先","右小指先","右スカート前先","右スカート後先","センター先","両目先","ﾈｸﾀｲＩＫ先","左髪ＩＫ先","右髪ＩＫ先","左足ＩＫ先","右足ＩＫ先","左つま先ＩＫ先","右つま先ＩＫ先","前髪１先","前髪２先","前髪３先"
        };
        private static List<String> bonekindList = new List<String> 
        {
            "回転のみ", "回転と移動", "IK", "不明(選択不可？)", "IK影響下", "回転影響下", "IK接続先", "非表示", "捩り", "回転連動"
        };
        /// <summary>
        /// Returns the shared list, so a caller that edits it changes what every later call
        /// returns.
        /// </summary>
        public static List<String> Bones()
        {
            return boneDictionary;
        }
        public static List<String> boneKindJpn()
        {
            return bonekindList;
        }
    }

}
