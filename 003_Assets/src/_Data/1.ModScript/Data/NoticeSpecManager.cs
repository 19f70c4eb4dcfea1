/*
 * Loads notice rows from the NoticeSpec_Data spec once at creation and answers list and ID queries
 * over them.
 */
using System;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;

public class NoticeSpecManager
{
  private List<NoticeSpec> specList = new List<NoticeSpec>();

  public static NoticeSpecManager Create()
  {
    NoticeSpecManager noticeSpecManager = new NoticeSpecManager();
    noticeSpecManager.Init();
    return noticeSpecManager;
  }

  private void Init()
  {
    this.specList = new SpecLoader<NoticeSpec>("NoticeSpec_Data").GetAllSpecList();
  }

  public List<NoticeSpec> GetAllNoticeList()
  {
    // Rows with a SortNumber of zero or below are hidden. The rest come back in a new list in
    // ascending order, and List.Sort doesn't keep the order of equal numbers.
    List<NoticeSpec> noticeSpecList = this.specList.FindAll((Predicate<NoticeSpec>) (x => x.SortNumber > 0));
    noticeSpecList.Sort((Comparison<NoticeSpec>) ((a, b) => a.SortNumber.CompareTo(b.SortNumber)));
    return noticeSpecList;
  }

  public NoticeSpec FindNoticeByIndex(int uniqueID)
  {
    return this.specList.Find((Predicate<NoticeSpec>) (x => x.UniqueID == uniqueID));
  }
}
