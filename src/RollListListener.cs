// The callbacks of a RollList's users: a drag starts, moves, ends; a cell shows another entry.
public class RollListListener
{
    /// <summary>
    /// Multicast delegates: each Add appends a callback and each Remove takes out its last matching
    /// entry, so a callback added twice runs twice.
    /// </summary>
    private System.Action onStartDrag;
    private System.Action<float> onUpdateDrag;
    private System.Action onEndDrag;
    private System.Action<RollListCell> onRefreshCell;

    public void AddStartDrag(System.Action callback) { onStartDrag += callback; }
    public void AddUpdateDrag(System.Action<float> callback) { onUpdateDrag += callback; }
    public void AddEndDrag(System.Action callback) { onEndDrag += callback; }
    public void AddRefreshCell(System.Action<RollListCell> callback) { onRefreshCell += callback; }

    public void RemoveStartDrag(System.Action callback) { onStartDrag -= callback; }
    public void RemoveUpdateDrag(System.Action<float> callback) { onUpdateDrag -= callback; }
    public void RemoveEndDrag(System.Action callback) { onEndDrag -= callback; }
    public void RemoveRefreshCell(System.Action<RollListCell> callback) { onRefreshCell -= callback; }

    /// <summary>
    /// With no callbacks registered, nothing happens.
    /// </summary>
    public void StartDrag()
    {
        if (onStartDrag != null) onStartDrag();
    }

    public void UpdateDrag(float distance)
    {
        if (onUpdateDrag != null) onUpdateDrag(distance);
    }

    public void EndDrag()
    {
        if (onEndDrag != null) onEndDrag();
    }

    /// <summary>
    /// Every registered callback receives the same cell, in the order they were added.
    /// </summary>
    public void RefreshCell(RollListCell cell)
    {
        if (onRefreshCell != null) onRefreshCell(cell);
    }
}
