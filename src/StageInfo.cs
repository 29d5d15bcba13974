  /*
   * Loads a stage's minimap prefab, minimap texture and step-map texture through Resources when
   * constructed, and keeps the offset and size used to place world positions on the step map.
   * GetStepIndex converts a world x/z point into step-map pixel coordinates and turns that pixel's
   * red channel into a step index. Release unloads the three assets and clears the fields.
   */
  using UnityEngine;

  public class StageInfo
  {
    Vector2 m_offset;
    Vector2 m_size;
    
    Texture2D miniMapTex;
    Texture2D stepMapTex;
    
    GameObject minimapUI;
    
    public StageInfo(int stageNumber, int subCode, float offset_X, float offset_Y, float size_X, float size_Y)
    {
      m_offset = new Vector2(offset_X, offset_Y);
      m_size = new Vector2(size_X, size_Y);
      LoadMapData(stageNumber, subCode);
    }

    //- Texture. Get Properties ---------------------------------------------------------
    public Texture2D MiniMapTex { get { return miniMapTex; } }
    public Texture2D StepMapTex { get { return stepMapTex; } }

    public GameObject MinimapUI { get { return minimapUI; } }
    public Vector2 Offset { get { return m_offset; } }
    public Vector2 Size { get { return m_size; } }

    //- Textrue. data load -------------------------------------------------------------------
    void LoadMapData(int first, int second)
    {
      // With a nonzero subCode, the prefab and minimap texture paths gain a "-subCode" suffix
      // (subCode 2 appends "-2"); the step-map path below never does.
      if (second == 0)
      {
        minimapUI = Resources.Load(string.Format("{0}/{1}", "M-Minimap", Myutility.GetResourceName("M", (short)first, 0))) as GameObject;
        miniMapTex = Resources.Load(string.Format("{0}/{1}", "M-Minimap", Myutility.GetResourceName("M", (short)first, 1))) as Texture2D;
      }
      else
      {
        minimapUI = Resources.Load(string.Format("{0}/{1}-{2}", "M-Minimap", Myutility.GetResourceName("M", (short)first, 0), second)) as GameObject;
        miniMapTex = Resources.Load(string.Format("{0}/{1}-{2}", "M-Minimap", Myutility.GetResourceName("M", (short)first, 1), second)) as Texture2D;
      }
      stepMapTex = Resources.Load(string.Format("{0}/{1}", "M-Minimap", Myutility.GetResourceName("M", (short)first, 2))) as Texture2D;
    }
    public int GetStepIndex(float x, float z)
    {
      Vector2 srcPos = new Vector2(x, z);
      Vector2 destPos = Myutility.ConvertSourcePositionToDestPosition(srcPos, m_offset, m_size, new Vector2(64f, 64f), new Vector2(128f, 128f));

      int result = 0;
      // The Color from GetPixel converts to Color32, so red is a byte from 0 to 255.
      Color32 returnedColor = StepMapTex.GetPixel((int)destPos.x, (int)destPos.y);
      // Every 50 red steps lower the index by one: red 1 gives 4, red 76 gives 4 - (int)1.5 = 3.
      result = 4 - (int)((returnedColor.r - 1) * .02f);
      if (result == 5)
      {
        DebugMsg.ErrorLog("mapDataError");
        return 0;
      }

      return result;
    }
    void Release()
    {
      Resources.UnloadAsset(minimapUI);
      Resources.UnloadAsset(miniMapTex);
      Resources.UnloadAsset(stepMapTex);

      minimapUI = null;
      miniMapTex = null;
      stepMapTex = null;
    }
  }
