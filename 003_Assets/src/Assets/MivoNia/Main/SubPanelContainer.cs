using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 메인 화면 우측에 항상 떠 있는 패널
/// SubPanelBase를 상속한 UI행 프리팹을 SubPanelContainer에 추가하면 자동으로 배열됨.
/// 깔끔한 구현은 모름. 머리 아프니 건드리지 말 것.
/// 하지만 조심해서 다룬다면 다른 UI에도 퍼블릭 이름들만 맞춰준 다음 써먹어도 됨. 아마도
/// </summary>
public class SubPanelContainer : MonoBehaviour
{
    public GameObject ContentsBase;
    public int CurrentSubPanelHeight;
    public int InitialOffset = 0;
    public List<SubPanelBase> SubPanelList = new List<SubPanelBase>();

    public void ClearSubPanels()
    {
        // Resets before the null check, so the stacking cursor restarts even with no list.
        CurrentSubPanelHeight = InitialOffset;

        // 이걸 최적화하려고 듣칸에 만들어두면, 그걸 갱신하는 호출이 많아지는 단점이 있음.
        if (SubPanelList == null)
            return;

        foreach (var subPanel in SubPanelList)
            DestroyObject(subPanel.gameObject);
            
        SubPanelList.Clear();
    }

    /// <summary>
    /// Panels stack downward. With heights 40 and 60 from offset 0, they land at y = 0 and -40, and
    /// the next one at -100. Before the first ClearSubPanels, stacking starts from
    /// CurrentSubPanelHeight, not InitialOffset.
    /// </summary>
    public void AppendSubPanel(SubPanelBase infoBase)
    {
        SubPanelList.Add(infoBase);
        CommonProcedure.SetParent(ContentsBase, infoBase.gameObject);
        infoBase.transform.localPosition = new Vector3(0, -CurrentSubPanelHeight, 0);
        CurrentSubPanelHeight += infoBase.Height;
    }
}
