/*
 * Runs a camera window that shows a live preview, takes a still, and saves it as JPEG or BMP.
 * Window_Loaded prepares the preview and a 33 ms timer whose ticks draw frames into CameraImage.
 * The timer only starts once SnapShotSizeComb's selection change has reopened the camera
 * interfaces at the chosen resolution. Taking a shot switches to the still view, loads
 * snapshot.bmp from the user's TEMP folder into StillImage, and closes the interfaces. A retake
 * reopens them and refills the size list. The same TEMP file is checked by Startup, read by the
 * save handler and deleted in Window_Closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using static System.Environment;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Interop;
using CommImportLibrary;

namespace SnapShot {
    public partial class MainWindow:Window {

        /// <summary>
        /// Largest box, in device-independent units, that CommCameraPreviewSizeClass is asked to
        /// fit both CameraImage and StillImage into.
        /// </summary>
        const int CAMERA_MAX_WIDTH = 184;//タブレット用の対応。
        const int CAMERA_MAX_HEIGHT = 128;//タブレット用の対応。
        const uint S_OK = 0x00000000;
        /// <summary>
        /// Timer interval in milliseconds between preview frames; 33 ms gives about 30 frames per
        /// second.
        /// </summary>
        const int CAMERA_FRAME = 33;
        /// <summary>
        /// Kept in a field so Window_Closed can detach the same delegate that Window_Loaded
        /// attached.
        /// </summary>
        System.EventHandler tickHandler;
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, here the UI thread, so
        /// the handler can touch WPF controls directly.
        /// </summary>
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public MainWindow() {
            InitializeComponent();
            tickHandler = new System.EventHandler(TickEventHandler);
            ShowInTaskbar = false;
        }

        /// <summary>
        /// stillVisibility drives the still-image controls and cameraVisibility the live-camera
        /// controls. Callers pass opposite values to switch modes.
        /// </summary>
        private void ControlVisibility(Visibility stillVisibility, Visibility cameraVisibility) {
            // 撮影した静止画像に関するコントロールの可視属性
            StillText.Visibility = stillVisibility;
            StillImage.Visibility = stillVisibility;
            // ボタン
            StillRetakeButton.Visibility = stillVisibility;
            StillSaveButton.Visibility = stillVisibility;

            // ライブ画像に関する表示の可視属性
            CameraText.Visibility = cameraVisibility;
            // ライブ画像への撮影コントロールに関する可視属性
            CameraTakeSnapButton.Visibility = cameraVisibility;
            CameraTakeSnapGrid.Visibility = cameraVisibility;

            CameraImage.Visibility = cameraVisibility;
            // エラーのコントロールを表示して
            CameraUsingAnotherCameraText.Visibility = cameraVisibility;
        }

        /// <summary>
        /// 再撮影をクリック時に撮影されたイメージの属性を隠し、
        /// ライブ画像を表示する
        /// </summary>
        private void StillRetakeButton_Click(object sender, RoutedEventArgs e) {
            // 撮影した静止画像に関するコントロールの可視属性: 非表示
            // ライブ画像に関する表示の可視属性: 表示
            ControlVisibility(Visibility.Hidden, Visibility.Visible);
            // Reopens the camera closed by CameraTakeSnapButton_Click and refills the size list
            // that was cleared there.
            Camera_Loaded();
        }

        /// <summary>
        /// 撮影しますボタンが押されたときのイベントハンドラ。
        /// </summary>
        private void CameraTakeSnapButton_Click(object sender, RoutedEventArgs e) {
            // 撮影した静止画像に関するイベント
            CommCameraStaticClass.TakeSnapShot(this.SnapShotSizeComb);
            // Shows the still controls and hides the live ones before the captured image is loaded
            // into StillImage.
            ControlVisibility(Visibility.Visible, Visibility.Hidden);
            //撮影したスナップのサイズを調整するために操作する
            StillSaveButton_Loaded(sender, e);
            // The timer stops before the interfaces close, so no tick calls SetCameraPreview after
            // the camera is released.
            timer.Enabled = false;
            //いったん解放
            uint result = CommDllClass.CloseInterfaces();
            if (result != S_OK) return;
            // Clearing the items drops the selection, and the SelectionChanged this raises sees
            // index -1 and does nothing. If CloseInterfaces failed, the list is kept.
            this.SnapShotSizeComb.Items.Clear();
        }

        /// <summary>
        /// 撮影をきゃんせるボタンがクリック時に呼ばれる
        /// メソッドの中で画面をクローズ。
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            // Only the timer is stopped here; Window_Closed releases the camera and the preview
            // resources.
            timer.Enabled = false;
            Close();
        }

        /// <summary>
        /// 保存ボタンクリック時に呼ばれるメソッド
        /// 保存する
        /// </summary>
        private void StillSaveButton_Click(object sender, RoutedEventArgs e) {
            // TEMP環境変数を取得
            string tempPath = GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
            // The still lives at a fixed name in the user's TEMP folder. StillSaveButton_Loaded
            // reads the same path and Window_Closed deletes it.
            string filenameTemp = tempPath + "\\snapshot.bmp";
            if (!File.Exists(filenameTemp)) {
                //アプリケーション実行中に、誰か（プロセス）がファイルを破壊した場合。
                StillSaveButton.IsEnabled = false;
                return;
            }
            using(SaveFileDialog sfd = new SaveFileDialog()) {
                // ファイル保存ダイアログを表示
                sfd.FileName = "";
                // Entry 1 is JPEG and entry 2 is BITMAP; the typed file name, not the chosen
                // entry, decides the format below.
                sfd.Filter = "JPEG(*.jpg;*.jpeg)|*.jpeg;*.jpg|BITMAP|*.bmp";
                //ファイル名の指定がない場合、元の画像の拡張子(BMP)「Bitmap ファイル」を選択したことになっている。
                if(sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {

                    string filename = sfd.FileName;
                    // tempにあるファイルをロードしてやる。
                    // 保存名＋がつけばそれに従ってイメージをファイル名を含めて操作する
                    // The image is disposed whatever the name or the save gives, so snapshot.bmp is
                    // not left open.
                    using(var image = System.Drawing.Image.FromFile(filenameTemp)) {
                        // Extensions are compared ignoring case, so photo.JPG is saved as JPEG; a
                        // name ending in anything else writes no file.
                        if(filename.EndsWith(".jpg", true, null) || filename.EndsWith(".jpeg", true, null)) {
                            image.Save(sfd.FileName, ImageFormat.Jpeg);
                        }else if(filename.EndsWith(".bmp", true, null)) {
                            image.Save(sfd.FileName, ImageFormat.Bmp);
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// windowsがロードされるときのイベントハンドラを受け取る
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Sets up preview resources that UnInitCameraPreview frees in Window_Closed; the timer
            // is configured here but not started.
            CommCameraStaticClass.InitCameraPreview();

            timer.Interval = CAMERA_FRAME;
            timer.Tick += tickHandler;
        }

        /// <summary>
        /// windowsを閉じるときのイベントハンドラを受け取る
        /// 書くのと同時にAPIをクローズしてあげないとdebuggerが出て先に進まない
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {
            string tempPath = GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
            string filenameTemp = tempPath + "\\snapshot.bmp";
            // File.Delete does not throw when the file is absent, so closing without a shot needs
            // no check.
            File.Delete(filenameTemp);
            // もしも撮影した画像が表示されていないなら
            if (StillImage.Visibility == Visibility.Hidden) {
                // Only the live view still holds open interfaces; after a shot,
                // CameraTakeSnapButton_Click has already closed them.
                timer.Enabled = false;
                CommImportLibrary.CommDllClass.CloseInterfaces();
            }
            // The handler and the preview memory from Window_Loaded are released whichever view
            // is shown.
            timer.Tick -= tickHandler;
            CommImportLibrary.CommCameraStaticClass.UnInitCameraPreview();
        }

        /// <summary>
        /// カメラの初期化メソッド
        /// </summary>
        private void Camera_Loaded() {
            //この位置でハンドルの取得。
            HwndSource source = HwndSource.FromVisual(this) as HwndSource;
            // FromVisual yields a source only once the window has a native handle, so this must
            // run after the window is shown.
            IntPtr hWnd = source.Handle;
            // カメラの初期化、初期化
            if (CommDllClass.Initialize(hWnd) != S_OK) return;
            // カメラにアクセス
            if (CommDllClass.InitializeVideo() != S_OK) return;
            // Reached only when both initialization calls returned S_OK.
            CommImportLibrary.CommCameraStaticClass.SetComboBox(this.SnapShotSizeComb);
        }

        /// <summary>
        /// ティックイベントハンドラを取得した時に呼ばれるエベントハンドラ-
        /// </summary>
        private void TickEventHandler(System.Object obj, EventArgs arg) {
            // Pausing during the draw makes the 33 ms interval count from the end of each drawn
            // frame rather than from its start.
            timer.Enabled = false;
            CommImportLibrary.CommCameraStaticClass.SetCameraPreview(CameraImage);
            timer.Enabled = true;
        }

        /// <summary>
        /// 保存ボタンがロードされた時に呼ばれる。
        /// 問答無用でサイズ調整の静的メソッドを呼ぶだけ
        /// </summary>
        private void StillSaveButton_Loaded(object sender, RoutedEventArgs e) {
            try {
                //画像ファイルを開く
                System.IO.FileStream stream = new System.IO.FileStream(GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User) + "\\snapshot.bmp", System.IO.FileMode.Open);
                // The whole file is copied into memory and the stream closed, so BitmapImage does
                // not keep snapshot.bmp open and the file can later be saved from and deleted.
                byte[] bs = new byte[stream.Length];
                stream.Read(bs, 0, (int)stream.Length);
                stream.Close();
                System.IO.MemoryStream mem = new System.IO.MemoryStream(bs);
                //画像を表示する
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.StreamSource = mem;
                bi.EndInit();
                // CommCameraPreviewSizeClassを作成して、戻り値に従ってstillimageを変更
                CommCameraPreviewSizeClass ccpsc = new CommCameraPreviewSizeClass(CAMERA_MAX_WIDTH,CAMERA_MAX_HEIGHT,(int)bi.Width,(int)bi.Height);
                ccpsc.SetDate();
                StillImage.Height = ccpsc.MaxHeight;
                StillImage.Width = ccpsc.MaxWidth;
                StillImage.Source = bi;
                StillSaveButton.IsEnabled = true;
            }catch(Exception) {
                // If reading or decoding the file throws, the save button is disabled.
                StillSaveButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Reopens the camera at the chosen CommComboBoxItemClass resolution: stop the timer, close
        /// and reinitialize the interfaces, render at that size, set up the video window, restart
        /// the timer and resize CameraImage. Any failing step returns with the timer still stopped.
        /// </summary>
        private void SnapShotSizeComb_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // -1 means no selection, as after the list is cleared in CameraTakeSnapButton_Click.
            if(this.SnapShotSizeComb.SelectedIndex != -1) {
                // preview止めて
                timer.Enabled = false;
                // いったん終了
                uint result = CommDllClass.CloseInterfaces();
                if (result != S_OK) return;
                // 設定を再度初期化して
                HwndSource source = HwndSource.FromVisual(this) as HwndSource;
                IntPtr hWnd = source.Handle;
                // カメラの初期化、初期化
                if (CommDllClass.Initialize(hWnd) != S_OK) return;
                // カメラにアクセス
                if (CommDllClass.InitializeVideo() != S_OK) return;

                // サイズを変更して、previewを再度流す

                CommComboBoxItemClass comItem = (CommComboBoxItemClass)this.SnapShotSizeComb.SelectedItem;
                //RenderWebcamを実行時に失敗していたらifの中
                if (CommDllClass.RenderWebcam((uint)comItem.Width, (uint)comItem.Height) != S_OK) {
                    // When rendering at the chosen size fails, the preview is replaced by
                    // CameraUsingAnotherCameraText and the shot button is greyed to half opacity
                    // and disabled.
                    this.CameraImage.Visibility = System.Windows.Visibility.Hidden;
                    this.CameraUsingAnotherCameraText.Visibility = System.Windows.Visibility.Visible;
                    this.CameraTakeSnapButton.IsEnabled = false;
                    this.CameraTakeSnapButton.Opacity = 0.5;
                    return;
                } else {
                    this.CameraImage.Visibility = System.Windows.Visibility.Visible;
                    this.CameraUsingAnotherCameraText.Visibility = System.Windows.Visibility.Collapsed;
                    this.CameraTakeSnapButton.IsEnabled = true;
                    this.CameraTakeSnapButton.Opacity = 1;
                }
                //SetupVideoWindow関数を実行時に失敗していたらifの内部
                if (CommDllClass.SetupVideoWindow(0, 0, 0, 0) != S_OK) {
                    this.CameraImage.Visibility = System.Windows.Visibility.Hidden;
                    this.CameraUsingAnotherCameraText.Visibility = System.Windows.Visibility.Visible;
                    this.CameraTakeSnapButton.IsEnabled = false;
                    this.CameraTakeSnapButton.Opacity = 0.5;
                    return;
                } else {
                    this.CameraImage.Visibility = System.Windows.Visibility.Visible;
                    this.CameraUsingAnotherCameraText.Visibility = System.Windows.Visibility.Collapsed;
                    this.CameraTakeSnapButton.IsEnabled = true;
                    this.CameraTakeSnapButton.Opacity = 1;
                }

                // Reached only when every call above returned S_OK.
                timer.Enabled = true;

                //この時点でコントロールの大きさを測りましょう
                CommCameraPreviewSizeClass ccpsc = new CommCameraPreviewSizeClass(CAMERA_MAX_WIDTH, CAMERA_MAX_HEIGHT, comItem.Width, comItem.Height);
                ccpsc.SetDate();
                CameraImage.Height = ccpsc.MaxHeight;
                CameraImage.Width = ccpsc.MaxWidth;
            }
        }

    }
}
