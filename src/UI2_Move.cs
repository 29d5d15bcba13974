// A screen that the UI shows and hides (with its animation).
public interface UI2_Move
{
    void Show();
    void Hide();
}
