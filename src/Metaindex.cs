  /// <summary>
  /// Pairs a value of any type with an integer index.
  /// </summary>
  public struct MetaIndex<T>
  {
    public MetaIndex(int index, T t)
    {
      this.index = index;
      this.t = t;
    }

    public int index;
    public T t;
  }
