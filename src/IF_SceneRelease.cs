// A scene's controller that lets its resources go before the scene loader moves to the next scene.
public interface IF_SceneRelease
{
    void SceneRelease();
}
