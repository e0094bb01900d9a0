/*
 * Entry point. It checks that adapter 0 reports vertex and pixel shader major version 3 or higher,
 * and if not shows an error box and exits. Otherwise it sets up WinForms rendering, shows the
 * splash form, calls the two library Unlock methods and runs PmxForm. The finally block releases
 * the Direct3D object and flushes GuidePresetS on every exit, including the early return and
 * exceptions, which the catch swallows.
 */
using System;
using System.Windows.Forms;
using PEPlugin.SDX;
using SlimDX.Direct3D9;

namespace PmxEditor
{
    static class Program
    {
        /// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                SlimDX.Direct3D9.Capabilities dCaps = SDXLib.D3DManager.Direct3DObject.GetDeviceCaps(0, SlimDX.Direct3D9.DeviceType.Hardware);

                if (dCaps.VertexShaderVersion.Major < 3 || dCaps.PixelShaderVersion.Major < 3)
                {
                    MessageBox.Show("模型阴影 3.0 以上必须要对应的显卡性能.",
                                    "错误",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation
                                    );
                    // This return still runs the finally block, so the Direct3D object is released
                    // here too.
                    return;
                }

                // These two calls must come before any form is created, so they precede the splash
                // form.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                SplashForm.ShowSplashForm();

                PmxLib.PmxLibClass.Unlock(PmxLib.PmxLibClass.RString(-167698971, "<PMXLIB_UNLOCK_KEY>"));
                PmxEditorLibClass.Unlock(PmxEditorLibClass.RString(-665399987, "<PMXEDITORLIB_UNLOCK_KEY>"));

                Application.Run(new PmxForm());
            }
            catch (Exception)
            {
            }
            finally
            {
                SDXLib.D3DManager.ReleaseDirect3DObject();
                GuidePresetS.Flush();
            }
        }
    }
}
