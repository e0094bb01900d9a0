namespace PmxLib
{
    /// <summary>
    /// PMX version written on save. Auto writes 2.0 unless the model uses something only 2.1 holds.
    /// </summary>
    internal enum PmxSaveVersion
    {
        Auto,
        Ver2_0,
        Ver2_1,

        AutoSelect = Auto,
        Ver20 = Ver2_0,
        Ver21 = Ver2_1,
    }
}
