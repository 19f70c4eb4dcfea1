/*
 * Shows a blocking error popup and then shuts the application down. Create(title, message) acts
 * only while GameInstance.Instance.IsExit is false. It picks a prefab by whether UI atlas loading
 * has finished, pushes and fills the window, freezes game time and sets IsExit. It then starts a
 * coroutine that terminates the app five seconds later. Because IsExit is set on the first call,
 * every later Create returns null, so only the first error gets a popup.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 에러 공지 팝업
/// </summary>
public class UiWinErrorNotification : UiWindow
{
    /// <summary> 타이틀 </summary>
    public UILabel TitleLabel;

    /// <summary> 메시지 </summary>
    public UILabel MessageLabel;

    public delegate void CallbackDelegate();

    public static UiWinErrorNotification Create(string message)
    {
        // Checked here as well as in the two-argument overload; once an exit is under way this
        // returns null without touching the window stack.
        if(!GameInstance.Instance.IsExit)
        {
            return Create(string.Empty, message);
        }
        return null;
    }


    public static UiWinErrorNotification Create(string title, string message)
    {
        if (!GameInstance.Instance.IsExit)
        {
            var basePrefabPath = "UI2/Window/PopUp/WinErrorNotification";
            // Before UI atlases are loaded, the title-scene variant of the prefab is used instead.
            if(!GameInstance.Instance.ResourceManager.AtlasLoader.UIAssetLoadDone)
            {
                basePrefabPath = "UI2/Window/PopUp/TitleScene/WinErrorNotificationForTitle";
            }

            var window = MainUiConnector.Instance.WindowStack.PushWindow(basePrefabPath) as UiWinErrorNotification;
            window.transform.localScale = Vector3.one;
            window.transform.localPosition = Vector3.zero;

            if (title == null || title == string.Empty)
            {
                window.TitleLabel.text = ConstString.Confirm;
            }
            else
            {
                window.TitleLabel.text = title;
            }

            window.MessageLabel.text = message;
            window.ShowWithoutAnim();

            // Scaled-time gameplay stops behind the popup from here on.
            Time.timeScale = 0;
            GameInstance.Instance.IsExit = true;

            window.StartCoroutine(window.ApplicationExitCoroutine());

            return window;
        }
        return null;
    }
    
    /// <summary>
    /// 애플리케이션 강제 종료 코루틴
    /// </summary>
    private IEnumerator ApplicationExitCoroutine()
    {
        // A scaled-time WaitForSeconds would never finish once timeScale is 0, so this delay has
        // to stay on real time before the app terminates.
        yield return CoroutineUtil.WaitForRealSeconds(5f);

        GameInstance.TerminateApplication();
    }
}
