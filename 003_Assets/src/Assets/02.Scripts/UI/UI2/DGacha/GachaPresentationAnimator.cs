using UnityEngine;

// 교배소(GachaPresentationManager)의 동적 쿠폰에 이벤트를 전달하기 위한 인터페이스
public class GachaPresentationAnimator : MonoBehaviour {
    // 교배소 이벤트 처리
    public GachaPresentationManager GachaPresentationManager;

    // 애니메이션이 종료됐을 때, 불림
    // GachaPresentationManager.AnimatorCompletedEvent를 불러줌
    private void AnimCompletedEvent()
    {
        // Invoked by an animation event, so the method name must match the event set on the clip.
        GachaPresentationManager.AnimatorCompletedEvent();
    }
}
