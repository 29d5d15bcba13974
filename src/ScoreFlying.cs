/*
 * Keeps up to three label popups per kind in a shared static table, filled as instances wake, and
 * plays them in turn for two seconds each; instances past three are destroyed.
 */
using UnityEngine;

public class ScoreFlying : MonoBehaviour
{
   public enum eType
   {
      SCORE,
      BIGSCORE,
      END,
   }

   private const int MAXCOUNT = 3;

   /// <summary>
   /// One row per kind, sized by END, with three slots per row.
   /// </summary>
   private static ScoreFlying[ , ] totalFlying = new ScoreFlying[ (int)eType.END, MAXCOUNT ];
   private static int[] lastPlayIndex = new int[(int)eType.END];

   public eType m_type;
   public UILabel m_labelScore;

   bool m_isPlay = false;

   public void Awake()
   {
      AddEffect( this );
   }

   public void PlayScore( string text )
   {
      m_labelScore.text = text;

      // Cancelling the pending hide lets the new two-second timer start fresh.
      if( m_isPlay )
      {
         Clear();
         CancelInvoke( "Clear" );
      }
      gameObject.SetActive( true );
      Invoke( "Clear", 2f );
      m_isPlay = true;
   }

   public void Clear()
   {
      m_isPlay = false;
      gameObject.SetActive( false );
   }

   static void AddEffect( ScoreFlying script )
   {
      int typeIndex = (int)script.m_type;
      for( int i = 0, cnt = MAXCOUNT; i < cnt; i++ )
      {
         if( totalFlying[typeIndex, i] == null )
         {
            totalFlying[typeIndex, i] = script;

            script.Clear();
            return;
         }
      }

      Destroy( script.gameObject );
   }

   public static void ShowEffect( eType type, string text )
   {
      int typeIndex = (int)type;

      // Rotates through slots: starting from 0, calls play slots 1, 2, 0, 1.
      int index = lastPlayIndex[typeIndex] + 1;
      if( index >= MAXCOUNT ) index = 0;

      totalFlying[typeIndex, index].PlayScore( text );
      lastPlayIndex[typeIndex] = index;
   }
}
