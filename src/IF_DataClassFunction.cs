// A typed view of one table row (BaseData), as LoadAllDataScript.FindData<T> hands it out.
public interface IF_DataClassFunction<T>
{
    void InitBaseData(BaseData p_data);
    T GetThis();
}
