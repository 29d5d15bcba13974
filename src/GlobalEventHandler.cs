// Settings shared by every moving object of a scene.
public static class GlobalEventHandler
{
    // How fast the ambient objects move (1 = normal speed, 0 = stopped).
    public static float timeScale = 1f;
}
