using System.Collections.Generic;

// The views of the main scene in their left-to-right order; the last one's right is the first.
public class ViewListManager
{
    private readonly List<ViewBase> views = new List<ViewBase>();

    public void AddView(ViewBase view)
    {
        views.Add(view);
    }

    public int GetIndexOfView(ViewBase view)
    {
        return views.IndexOf(view);
    }

    public ViewBase GetView(int index)
    {
        return views[index];
    }

    public ViewBase GetRightNextView(ViewBase view, bool toRight)
    {
        int index = GetIndexOfView(view);
        int next = toRight ? index + 1 : index - 1;
        next = (next + views.Count) % views.Count;
        return views[next];
    }
}
