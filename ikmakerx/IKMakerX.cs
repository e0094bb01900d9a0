/*
 * A PMX Editor plugin whose constructor sets its run options: not edit mode, with a confirmation
 * popup showing Name. Each Run takes a snapshot of the current model and opens a new modal form on
 * it. Unless that form is cancelled, Run writes the same object back to the host and refreshes the
 * bone and material lists and the views. The main window's TopMost flag is cleared while the
 * dialog is open and restored afterwards. Any exception is shown in a message box instead of
 * reaching the host.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;

namespace ikmakerx
{
    public class IKMakerX : PEPlugin.PEPluginClass
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IKMakerX()
            : base()
        {
            // オプション初期化
            m_option = new PEPluginOption(
                false,  // Editモードで実行するか？（テキスト編集、物理シミュレーション等でのみ利用可能な場合はtrue)
                true,   // Runを実行するときにポップアップによる確認を行うか？（メッセージボックスを表示する場合はtrue）
                Name    // ポップアップによる実行確認の際に表示される文字
            );
        }

        /// <summary>
        /// 説明文（メインウィンドウ上に表示される説明文）
        /// </summary>
        public override string Description
        {
            get { return "IKMakerX"; }
        }

        /// <summary>
        /// プラグイン名（メインウィンドウ上に表示される名称）
        /// </summary>
        public override string Name
        {
            get { return "IKMakerX"; }
        }

        /// <summary>
        /// バージョン情報
        /// </summary>
        public override string Version
        {
            get { return "0.0.0.8"; }
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="iPERunArgs">引数</param>
        /// <remarks>
        /// 注意！
        /// ここに記述された処理は、PEの終了時まで再度メニューから呼び出されることはない
        /// そのため、プラグインが呼び出されるたびに動きが異なるような作りを実装する場合は
        /// フォームを開く際等に新規インスタンスを作成するように実装する必要がある。
        /// GCがフォーム内の変数を拾わなくなるため不具合が発生する可能性がある。
        /// </remarks>
        public override void Run(IPERunArgs iPERunArgs)
        {
            //フォーム初期化
            try
            {
                // The snapshot given to the form is the same object later passed to Update, so any
                // change the form makes reaches the host only when the dialog is not cancelled.
                mPmx = iPERunArgs.Host.Connector.Pmx.GetCurrentState();
                mVeiwConnector = iPERunArgs.Host.Connector.View.PMDView;

                // A new form is built on every Run and gets the plugin's Version string through
                // initialize before it is shown.
                mForm1 = new IKXForm1(mPmx);
                mForm1.initialize(Version);

                //実行時にメインウィンドウを前面
                IPEFormConnector fc = iPERunArgs.Host.Connector.Form;
                // The host's setting is saved here so that it can be put back once the modal
                // dialog has closed.
                bool topmostflash = fc.TopMost;
                fc.TopMost = false; //topmostを消去しないと子フォームが動かない。

                //必要なら実行、不必要ならキャンセル
                DialogResult result = mForm1.ShowDialog();
                // Every result except Cancel commits, so OK, Abort or any other return value all
                // write the model back.
                if (result != DialogResult.Cancel)
                {
                    // The model is written first so that the refreshes of the model, lists and
                    // views that follow all read the committed data.
                    iPERunArgs.Host.Connector.Pmx.Update(mPmx);
                    iPERunArgs.Host.Connector.View.PMDView.UpdateModel();

                    iPERunArgs.Host.Connector.Form.UpdateList(PEPlugin.Pmd.UpdateObject.Bone);
                    iPERunArgs.Host.Connector.Form.UpdateList(PEPlugin.Pmd.UpdateObject.Material);
                    // The material selection is reset to the first entry after the material list
                    // is rebuilt.
                    iPERunArgs.Host.Connector.Form.SelectedMaterialIndex = 0;

                    iPERunArgs.Host.Connector.View.PMDView.UpdateView();
                    iPERunArgs.Host.Connector.View.PMDViewHelper.SubView.UpdateView();
                    iPERunArgs.Host.Connector.View.TransformView.UpdateView();
                }

                //topmost復帰
                fc.TopMost = topmostflash;
            }
            //例外発生時
            catch (Exception e)
            {
                // The exception text becomes the message body, under a fixed caption.
                MessageBox.Show(e.Message, "IKMakerX1");
            }
        }
        private IKXForm1 mForm1;
        private PEPlugin.Pmx.IPXPmx mPmx;
        private PEPlugin.View.IPEPMDViewConnector mVeiwConnector;

    }
}
