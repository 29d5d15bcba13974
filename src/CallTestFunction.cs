/*
 * Test harness with two OnGUI buttons: Login loads all data tables and localized text, connects to
 * the game server and requests user info, setting loginState; Call Test runs
 * SYSMgr_OtherMission.NetTest as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CallTestFunction : MonoBehaviour
{
   public PlayerMgrScript _player;
   public NetworkManager _network;
   public LoadAllDataScript _db;

   public string gameServerIP;
   public int gameServerPort;

   public int accID;
   public bool loginState;

   void Start()
   {

   }

   void Login()
   {
      _db.LoadAllData();
      _db.LoadTextData( LoadAllDataScript.GetLocalizeAssetName(SYSMgr_Localize.Instance.languageType) );

      StartCoroutine( LoginRoutine() );
   }

   IEnumerator LoginRoutine()
   {
      // The address must be set before ConnectServer uses it.
      NetworkManager.SetServerIPPort( SeverType.GAME, gameServerIP, gameServerPort);
      NetworkManager.ConnectServer( SeverType.GAME );
      _player.SetAccount( accID, "TestAcc" );

      // The using block disposes the request after its result has been read.
      using( RequestAsync reqAsync = _player.RequestUserInfo( "TST" ) )
      {
         yield return NetworkManager.WaitRequest( reqAsync );

         int reqResult = reqAsync.GetResult();

         // Only a result of 1 counts as a successful login; any other value sets loginState false.
         if( reqResult == 1 )
            loginState = true;
         else
            loginState = false;
      }
   }

   void CallTest()
   {
      StartCoroutine( CallTestRoutin() );
   }

   IEnumerator CallTestRoutin()
   {
      SYSMgr_OtherMission mission = new SYSMgr_OtherMission();

      yield return StartCoroutine( mission.NetTest( this ) );
   }

   void OnGUI()
   {
      if( GUI.Button( new Rect( 0, 0, 100, 50 ), "Login" ) )
      {
         Login();
      }

      if( GUI.Button( new Rect( 0, 100, 100, 50 ), "Call Test" ) )
      {
         CallTest();
      }
   }
}
