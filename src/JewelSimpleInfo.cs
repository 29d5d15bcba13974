// What the battle shows of a marble (jewel) whose active skill fired: its name, colour (1-based) and grade.
public class JewelSimpleInfo
{
    public string _name;
    public int _color;
    public int _grade;

    /// <summary>
    /// Stores the values as given, with no range check on colour or grade.
    /// </summary>
    public JewelSimpleInfo(string name, int color, int grade)
    {
        _name = name;
        _color = color;
        _grade = grade;
    }
}
