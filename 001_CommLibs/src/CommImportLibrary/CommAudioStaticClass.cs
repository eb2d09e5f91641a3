/*
 * Reads the microphone mode through an AudioController and shows it on two radio buttons at load.
 * It also writes the user's radio choice back through a new controller after a click.
 * LoadVoiceRadioButton checks the value GetExitcode returns for " bf" first, then falls back to
 * the " ff" value. If neither settles a choice, it collapses the mode controls. SetVoiceRadio
 * switches the "bf" and "ff" functions on or off to match the checked button. Both methods ask the
 * controller for its support value only when CommOSVersionClass reports 61 or more; otherwise that
 * value stays 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace CommImportLibrary
{
    /// <summary>
    /// 音频类
    /// </summary>
    public static class CommAudioStaticClass
    {
        /// <summary>
        /// 如果不支持麦克风模式，把麦克风模式目前的几个变量隐藏起来
        /// </summary>
        /// <param name="text">麦克风模式单选选择文本</param>
        /// <param name="multVoiceRadio">麦克风模式多选按钮</param>
        /// <param name="onlyMyVoiceRadio">麦克风模式单选按钮</param>
        /// <param name="multVoiceImage">麦克风模式多选声音图片</param>
        /// <param name="onlyMyVoiceImage">麦克风模式单选声音图片</param>
        private static void IsFalseRadio(TextBlock text, RadioButton multVoiceRadio, RadioButton onlyMyVoiceRadio,
            Rectangle multVoiceImage, Rectangle onlyMyVoiceImage)
        {
            // Collapsed rather than Hidden, so the five controls also give up their layout space.
            text.Visibility = Visibility.Collapsed;
            multVoiceRadio.Visibility = Visibility.Collapsed;
            onlyMyVoiceRadio.Visibility = Visibility.Collapsed;
            multVoiceImage.Visibility = Visibility.Collapsed;
            onlyMyVoiceImage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 重载麦克风模式是否添加属性
        /// </summary>
        /// <param name="multVoiceRadio">麦克风模式多选按钮</param>
        /// <param name="onlyMyVoiceRadio">麦克风模式单选按钮</param>
        /// <param name="multVoiceImage">麦克风模式多选声音图片</param>
        /// <param name="onlyMyVoiceImage">麦克风模式单选声音图片</param>
        private static void IsFalseRadio(RadioButton multVoiceRadio, RadioButton onlyMyVoiceRadio,
            Rectangle multVoiceImage, Rectangle onlyMyVoiceImage)
        {
            // Same as the five-control overload but without the TextBlock; SetVoiceRadio uses this
            // one because it is not given the text.
            multVoiceRadio.Visibility = Visibility.Collapsed;
            onlyMyVoiceRadio.Visibility = Visibility.Collapsed;
            multVoiceImage.Visibility = Visibility.Collapsed;
            onlyMyVoiceImage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 初始化加载麦克风模式是被选中的单选按钮
        /// </summary>
        /// <param name="text">麦克风模式单选选择文本</param>
        /// <param name="multVoiceRadio">麦克风模式多选按钮</param>
        /// <param name="onlyMyVoiceRadio">麦克风模式单选按钮</param>
        /// <param name="multVoiceImage">麦克风模式多选声音图片</param>
        /// <param name="onlyMyVoiceImage">麦克风模式单选声音图片</param>
        public static void LoadVoiceRadioButton(TextBlock text, RadioButton multVoiceRadio, RadioButton onlyMyVoiceRadio,
            Rectangle multVoiceImage, Rectangle onlyMyVoiceImage)
        {
            // A fresh controller is made on every call, so nothing is kept between loading and
            // clicking.
            AudioController ai = new AudioController();
            Int32 GetFortemediaSupportVal = 0;
            // Below 61 the support query is skipped and the value stays 0, which rules out the "
            // ff" branch below.
            if (CommOSVersionClass.GetOSVersion() >= 61)
            {
                GetFortemediaSupportVal = ai.GetFortemediaSupport();
            }

            Int32 mute_bfvalue = ai.GetExitcode(" bf");
            Int32 statusff = ai.GetExitcode(" ff");

            // The " bf" value wins whenever it is 0 or 1: 0 checks the multi-voice button and 1
            // checks the only-my-voice button. Any other value falls through to the support check.
            if (mute_bfvalue == 0)
            {
                multVoiceRadio.IsChecked = true;
            }
            else if (mute_bfvalue == 1)
            {
                onlyMyVoiceRadio.IsChecked = true;
            }
            else if (GetFortemediaSupportVal == 1)
            {
                // Here the mapping runs the other way: " ff" = 1 checks multi-voice and 0 checks
                // only-my-voice. Any other value checks neither button but leaves the controls
                // visible.
                if (statusff == 1)
                {
                    multVoiceRadio.IsChecked = true;
                }
                else if (statusff == 0)
                {
                    onlyMyVoiceRadio.IsChecked = true;
                }
            }
            else
            {
                // Reached when " bf" is neither 0 nor 1 and the support value is not 1, for
                // example bf = -1 on a system below 61.
                IsFalseRadio(text, multVoiceRadio, onlyMyVoiceRadio,
                    multVoiceImage, onlyMyVoiceImage);
            }
        }

        /// <summary>
        /// 点击麦克风模式单选按钮后再切换系统麦克风模式
        /// </summary>
        /// <param name="multVoiceRadio">麦克风模式多选按钮</param>
        /// <param name="onlyMyVoiceRadio">麦克风模式单选按钮</param>
        /// <param name="multVoiceImage">麦克风模式多选声音图片</param>
        /// <param name="onlyMyVoiceImage">麦克风模式单选声音图片</param>
        public static void SetVoiceRadio(RadioButton multVoiceRadio, RadioButton onlyMyVoiceRadio,
            Rectangle multVoiceImage, Rectangle onlyMyVoiceImage)
        {
            AudioController ai = new AudioController();
            Int32 GetFortemediaSupportVal = 0;
            if (CommOSVersionClass.GetOSVersion() >= 61)
            {
                            GetFortemediaSupportVal = ai.GetFortemediaSupport();
            }
            if (GetFortemediaSupportVal == 1)
            {
                // When supported, "ff" is switched off first, so the only-my-voice branch leaves
                // it off and the multi-voice branch can turn it back on.
                ai.SetFortemediaFunction(false, "ff");
            }
            // IsChecked is a nullable bool, so comparing with true treats null the same as
            // unchecked.
            if (onlyMyVoiceRadio.IsChecked == true)
            {
                ai.SetFortemediaFunction(true, "bf");
            }
            else if (multVoiceRadio.IsChecked == true)
            {
                // With support 1, the multi-voice path ends with bf false and ff true. Without
                // support, only bf is changed.
                ai.SetFortemediaFunction(false, "bf");
                if (GetFortemediaSupportVal == 1)
                {
                    ai.SetFortemediaFunction(true, "ff");
                }
            }
            else
            {
                // With neither button checked, the four controls are collapsed and the controller
                // is not called to change "bf".
                IsFalseRadio(multVoiceRadio, onlyMyVoiceRadio,
                    multVoiceImage, onlyMyVoiceImage);
            }
        }
    }
}
