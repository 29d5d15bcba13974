/*
 * Letterboxes or pillarboxes the given cameras to the widthRate:heightRate aspect and adds two bar
 * cameras from m_objBackScissor to cover the unused edges.
 */
using UnityEngine;

public class Setting3DResolutionCS : MonoBehaviour
{
    /// <summary>
    /// Static, so the bar cameras are created once per run across all instances and scene loads.
    /// </summary>
    private static bool makeScissor = false;

    public float widthRate;
    public float heightRate;
    public Camera[] allCamera;
    public GameObject m_objBackScissor;

    public void Start()
    {
        // With a single level in the build the update is delayed half a second.
        if( Application.levelCount == 1 )
            Invoke( "UpdateResolution", 0.5f );
        else
        {
            UpdateResolution();
        }
    }

    public void UpdateResolution()
    {
        // Screen size in aspect units; whichever is larger tells which sides get bars.
        float newWidth = (float)Screen.width / widthRate;
        float newHeight = (float)Screen.height / heightRate;

        if( newWidth > newHeight )
        {
            // Fraction of screen width for each side bar. E.g. rates 16:9 on 2400x1080: newWidth
            // 150, newHeight 120, newX = 15 / 150 = 0.1.
            float newX = ( newWidth - newHeight ) * 0.5f;

            newX /= newWidth;

            for( int i = 0; i < allCamera.Length; i++ )
            {
                // Squeezes each camera's rect into the middle band, so with newX 0.1 a full-screen
                // rect becomes x 0.1, width 0.8.
                allCamera[i].rect = new Rect( Screen.width * newX / Screen.width + allCamera[i].rect.x * ( 1 - 2f * newX ), allCamera[i].rect.y, allCamera[i].rect.width * ( 1 - 2f * newX ), allCamera[i].rect.height );
            }

            if( !makeScissor )
            {
                GameObject g = (GameObject)GameObject.Instantiate( m_objBackScissor );
                g.camera.rect = new Rect( 0, 0, Screen.width * newX / Screen.width, 1 );
                g.transform.parent = this.transform;

                GameObject h = (GameObject)GameObject.Instantiate( m_objBackScissor );
                // Right bar starts at 1 - newX, e.g. 0.9 with a width of 0.1.
                h.camera.rect = new Rect( ( Screen.width - Screen.width * newX ) / Screen.width, 0, Screen.width * newX / Screen.width, 1 );
                h.transform.parent = this.transform;
                makeScissor = true;
            }
        }
        else if( newWidth < newHeight ) //세로 길 때.
        {
            // Same split for a screen taller than the target aspect, giving top and bottom bars.
            float newY = ( newHeight - newWidth ) * 0.5f;
            newY /= newHeight;

            for( int i = 0; i < allCamera.Length; i++ )
            {
                allCamera[i].rect = new Rect( allCamera[i].rect.x, Screen.height * newY / Screen.height + allCamera[i].rect.y * ( 1 - 2f * newY ), allCamera[i].rect.width, allCamera[i].rect.height * ( 1 - 2f * newY ) );
            }

            if( !makeScissor )
            {
                GameObject g = (GameObject)GameObject.Instantiate( m_objBackScissor );
                // Bar heights and the top bar's start are passed through FloatCellingby3Point and
                // FloatTruncastby3Point.
                g.camera.rect = new Rect( 0, 0, 1, Myutility.FloatCellingby3Point( Screen.height * newY / Screen.height ) );
                g.transform.parent = this.transform;

                GameObject h = (GameObject)GameObject.Instantiate( m_objBackScissor );
                h.camera.rect = new Rect( 0, Myutility.FloatTruncastby3Point( ( Screen.height - Screen.height * newY ) / Screen.height ), 1, Myutility.FloatCellingby3Point( Screen.height * newY / Screen.height ) );
                h.transform.parent = this.transform;
                makeScissor = true;
            }
        }
    }
}
