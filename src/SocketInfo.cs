  /// <summary>
  /// Tracks three sockets, each with an encoded state and skill text. Colour 0 stores -1; otherwise
  /// the state is (colour-1)*8+grade+1, so colour 2 grade 3 gives 12.
  /// </summary>
  public class SocketInfo
  {
    public SocketInfo()
    {
      _socketState = new int[MAX];
      _soketSkillText = new string[MAX];
    }

    public int[] _socketState { get; private set; }
    public string[] _soketSkillText { get; private set; }

    public const int MAX = 3;

    public void SetSocketColor(int index, int sokcetColor, int grade)
    {
      if (sokcetColor == 0)
      {
        _socketState[index] = -1;
      }
      else
        _socketState[index] = (sokcetColor - 1) * 8 + grade + 1;
    }

    public void SetSocketText(int index, string text)
    {
      _soketSkillText[index] = text;
    }
  }
