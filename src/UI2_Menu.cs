// A menu that opens over a screen: it is told which screen called it.
public interface UI2_Menu
{
    UI2_ViewCode CallViewCode { set; }
}
