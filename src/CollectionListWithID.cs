/*
 * Keeps items in a list that can be reached by their ID, through the indexer, Remove and NextID,
 * or by position, through GetItem and Count.
 */
using System.Collections.Generic;

public class CollectionListWithID<T> where T : IF_GetID{
    #region 클라스변수
    List<T> _list;
    #endregion
    public CollectionListWithID() {
        _list = new List<T>();
    }
    public T this[long ID]{
        get {
            return Myutility.FindID<T>(_list, ID);
        }
        set {
            // Null entries are skipped and only the first match is replaced; if no item has this
            // ID, the assignment does nothing, so new items must go through Add.
            int index = _list.FindIndex(x => x != null && x.ID == ID);
            if(index >= 0) {
                _list[index] = value;
            }
        }
    }
    public int Count {
        get {
            return _list.Count;
        }
    }
    public void Add(T item) {
        _list.Add(item);
    }
    public void Remove(long ID) {
        Myutility.RemoveID<T>(_list, ID);
    }
    public T GetItem(int index) {
        return _list[index];
    }
    /// <summary>
    /// 현재 리스트속의 마지막 차례 바로 위의 ID값을 돌려준다
    /// ex)
    /// 200, 300, 400들어있으면 401을 보내준다
    /// </summary>
    public long NextID() {
        return Myutility.GetNextID<T>(_list);
    }
    public void Clear() {
        _list.Clear();
    }
}
