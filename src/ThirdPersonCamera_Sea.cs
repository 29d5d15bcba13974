using UnityEngine;

// The fishing scene's camera: besides following its target it knows the sea surface and the
// undersea (or a raid's stage), and draws with the environment of the one it is in.
public class ThirdPersonCamera_Sea : ThirdPersonCamera_Mode
{
    public const int SURFACE = 0;
    public const int UNDERSEA = 1;

    private GameObject[] m_stages = new GameObject[2];
    private EnvironmentRenderSetting[] m_envs = new EnvironmentRenderSetting[2];
    private int m_current = -1;

    public void SetSea(GameObject surface, EnvironmentRenderSetting surfaceEnv, GameObject underSea, EnvironmentRenderSetting underSeaEnv)
    {
        ChangeSetting(SURFACE, surface, surfaceEnv);
        ChangeSetting(UNDERSEA, underSea, underSeaEnv);
    }

    public void ChangeSetting(int index, GameObject stage, EnvironmentRenderSetting env)
    {
        m_stages[index] = stage;
        m_envs[index] = env;
        if (env != null)
            env._cam = camera;
        if (m_current == index)
            m_current = -1;
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        int index = (m_stages[UNDERSEA] != null && m_stages[UNDERSEA].activeInHierarchy) ? UNDERSEA : SURFACE;
        if (index != m_current && m_envs[index] != null)
        {
            m_current = index;
            m_envs[index].SetEnvirentRenderSetting();
        }
    }
}
