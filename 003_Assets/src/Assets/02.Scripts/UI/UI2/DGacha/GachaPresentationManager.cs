using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaPresentationManager : MonoBehaviour {
    // 이벤트 종료시 보낼 오브젝트
    public delegate void OnCompleted();
    public OnCompleted OnCompletedEvent;

    // 카메라
    public Camera GachaCamera;

    /// <summary>
    /// Holds every other camera with its previous enabled flag. RestoreCameras uses it and then
    /// clears it.
    /// </summary>
    private List<KeyValuePair<Camera, bool>> Cameras = new List<KeyValuePair<Camera, bool>>();
    public Animation GachaAnimationPlayer;

    // 동적 쿠폰 오픈 애니메이션명. 
    // Unity의 애니메이션 툴에서 설정할 수 있으며, Animation 설정 버튼을 누르면 애니메이션 리스트를 볼 수 있다.
    private const string AnimName_OpenBook = "Stand_01";

    // Start의 시작을 확인 하기 위한 변수
    private bool IsStarted = false;

    // 동적 쿠폰을 오픈할 때, 쿠폰의 애니메이션 실행
    public void StartOpenBook(OnCompleted onCompletedEvent)
    {
        // Runs before Play so the gacha camera and click shield are in place when the animation
        // starts.
        StartPresentation();
        OnCompletedEvent = onCompletedEvent;

        GachaAnimationPlayer.Play(AnimName_OpenBook);
        // Completion can arrive twice, from this polling and from the animation event. IsStarted
        // lets only the first run the finish steps.
        StartCoroutine(WaitToAnimComplete(AnimName_OpenBook));
    }

    // 동적 쿠폰 오픈 연출 시작
    // 1. 교배소 연출을 위해 카메라 변경 : ChangeCameras
    // 2. 클릭 방지 : gameObject.SetActive(true);
    private void StartPresentation()
    {
        IsStarted = true;

        ChangeCameras();

        GameInstance.Instance.GlobalObjects.GachaAnimationClickShield.gameObject.SetActive(true);
    }

    // 애니메이션이 종료되면 보내지는 이벤트
    public void AnimatorCompletedEvent()
    {
        StartCoroutine(AfterCompleted());
    }

    // 애니메이션이 모두 종료됐는지 확인
    private IEnumerator WaitToAnimComplete(string animName)
    {
        while (GachaAnimationPlayer.IsPlaying(animName))
        {
            // Because of this 0.2 s poll, completion can trail the end of the animation by up to
            // 0.2 s.
            yield return new WaitForSeconds(0.2f);
        }

        yield return StartCoroutine(AfterCompleted());
    }

    // 동적 쿠폰 종료 처리
    // 1. 클릭 허용 : gameObject.SetActive(false);
    // 2. 결과 보여줌 : OnCompletedEvent
    // 3. 카메라 복구 : RestoreCameras
    private IEnumerator AfterCompleted()
    {
        // Stops the second completion path from calling OnCompletedEvent and restoring cameras
        // again.
        if(!IsStarted)
        {
            yield break;
        }

        IsStarted = false;

        if (OnCompletedEvent != null)
        {
            OnCompletedEvent();
        }

        // 클릭방지 후, 모든 행동들이 끝난 다음프레임에 꺼준다.
        yield return new WaitForEndOfFrame();
        GameInstance.Instance.GlobalObjects.GachaAnimationClickShield.gameObject.SetActive(false);

        RestoreCameras();
    }

    // 기존의 카메라를 복사해서 저장했다가 복구
    // Camera.allCameras는 씬 전체의 Camera 컴포넌트의 enable와 상관 없이 모든 카메라를 가져 온다.
    private void ChangeCameras()
    {
        foreach (Camera objCamera in Camera.allCameras)
        {            
            if (objCamera != GachaCamera)
            {
                Cameras.Add(new KeyValuePair<Camera, bool>(objCamera, objCamera.enabled));
                objCamera.enabled = false;
            }
        }
        GachaCamera.enabled = true;
    }

    private void RestoreCameras()
    {
        GachaCamera.enabled = false;
        for (int i = 0; i < Cameras.Count; ++i)
        {
            KeyValuePair<Camera, bool> pair = Cameras[i];
            pair.Key.enabled = pair.Value;
        }
        Cameras.Clear();
    }
}
