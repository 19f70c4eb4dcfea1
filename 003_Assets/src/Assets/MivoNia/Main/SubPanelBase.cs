using UnityEngine;

/// <summary>
/// 메인 화면 우측에 항상 떠 있는 패널
/// SubPanelBase를 상속한 UI행 프리팹을 SubPanelContainer에 추가하면 자동으로 배열됨.
/// 깔끔한 구현은 모름. 머리 아프니 건드리지 말 것.
/// 하지만 조심해서 다룬다면 다른 UI에도 퍼블릭 이름들만 맞춰준 다음 써먹어도 됨. 아마도
/// </summary>
public class SubPanelBase : MonoBehaviour
{
    /// <summary>
    /// Vertical space the container advances after placing this panel.
    /// </summary>
    public int Height;

    public virtual void UpdateRepresentation()
    {
    }
}
