/*
 * Keeps a process-wide lock flag, which starts locked and is cleared only by Unlock with a
 * matching key. The expected key is built at runtime by RString, a shuffle seeded with a fixed
 * number. IsLocked reports the flag, and PEVmeGroup checks it when it is constructed.
 */
using System;

namespace PmxEditor
{
    internal static class PmxEditorLibClass
    {
        static bool m_lock;

        static PmxEditorLibClass()
        {
            m_lock = true;
        }

        public static void Unlock(string key)
        {
            // Relocks first, so any non-matching key leaves or puts the library in the locked
            // state.
            m_lock = true;
            if (key == RString(-665399987, "UnlockPmxEditorLibClass_d129670c-dfa0-42c6-9c87-175204440d8b"))
            {
                m_lock = false;
            }
        }

        public static bool IsLocked()
        {
            return m_lock;
        }

        public static string RString(int s, string str)
        {
            System.Random rand = new System.Random(s);
            var array = str.ToCharArray();

            // For each spot in the array, pick
            // a random item to swap into that spot.
            int max = array.Length;
            while (max > 1)
            {
                max--;
                // A Fisher–Yates shuffle driven by a Random seeded with s. The same seed and input
                // always give the same output with a given Random implementation.
                int i = rand.Next(max + 1);
                var value = array[i];
                array[i] = array[max];
                array[max] = value;
            }

            return new string(array);
        }

    }
}
