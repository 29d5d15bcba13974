/// <summary>
/// Holds one value of type T, set only through the constructor.
/// </summary>
public class GenericData<T>
{
   private T data;
   public GenericData(T value)
   {
      data = value;
   }
}
