/*
 * Fits NGUI orthographic cameras to a widthRae:heightRate design aspect on screens narrower than
 * it, leaving other screens unchanged.
 */
using UnityEngine;

public class SettingUIResolutionCS : MonoBehaviour
{
   public Camera[] m_cameras;
   public float widthRae;
   public float heightRate;

   public void Awake()
   {
      if( m_cameras == null ) return;
      DebugMsg.Log( Application.levelCount );

      // With zero levels reported the resize is delayed half a second.
      if( Application.levelCount == 0 )
         Invoke( "SetNGUIResolution", 0.5f );
      else
      {
         SetNGUIResolution();
      }
   }

   public void SetNGUIResolution()
   {
      float defaultHeight = Screen.height;
      float defaultWidth = Screen.width;

      // True when the screen is narrower than the design aspect. E.g. 16:9 on 1200x900: 14400 >
      // 10800, size = 100 * (16 / 1200) ≈ 1.333.
      if( ( widthRae * defaultHeight ) > ( heightRate * defaultWidth ) )
      {
         float newHeight = ( defaultHeight / heightRate ) * ( widthRae / defaultWidth );

         for( int i = 0; i < m_cameras.Length; i++ )
         {
            if( m_cameras[i] == null ) continue;

            m_cameras[i].orthographicSize = newHeight;
         }
      }
   }
}
