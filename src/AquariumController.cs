/*
 * Builds and tears down an aquarium scene. GenerateAquairum clears the previous fish, rebuilds the
 * environment from an asset bundle only when the aquarium code changes, then spawns each fish
 * model, scales it by length, gives it a box collider and parents it to a shuffled path transform.
 * Update sphere-casts from touches or clicks to switch a hit fish to its fast animation, and ticks
 * every fish's fast-animation timeout each frame. SetActive(false) destroys the aquarium and fish,
 * unloads their bundles and restores the lounge render setting and the music saved by
 * SetActive(true).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AquariumController : MonoBehaviour
{
   /// <summary>
   /// Only the initial capacity of fishObjs; AddRange in GenerateAquairum does not cap the list at
   /// this count.
   /// </summary>
   private const int MAXFISH = 20;

   public Camera m_camera;
   public Transform m_cameraT;
   public GameObject m_aquarium;

   /// <summary>
   /// Maximum cast distance for the touch SphereCast in Update.
   /// </summary>
   public float dist = 1000f;
   /// <summary>
   /// Sphere radius for that cast, which widens the hit area around the touch ray.
   /// </summary>
   public float radius = 5.0f;

   /// <summary>
   /// Fish records for the current aquarium: filled by GenerateAquairum, emptied by ClearFish and
   /// searched by m_id in RemoveFish and ReSizeFish.
   /// </summary>
   private List<FishObject> fishObjs = new List<FishObject>(MAXFISH);
   /// <summary>
   /// Code of the aquarium currently built; SetActive(false) resets it to 0, so the next
   /// GenerateAquairum with a nonzero code rebuilds the environment.
   /// </summary>
   private int m_aquCode = 0;

   /// <summary>
   /// Clip names looked up on each spawned fish's Animation; both are set to loop at spawn.
   /// </summary>
   private readonly string aniname = "1";
   private readonly string fastAniname = "6";

   /// <summary>
   /// Given to every spawned fish so Update can tell fish hits from other colliders.
   /// </summary>
   private readonly string fishTag = "AquariumFish";

   private Transform m_fishPathRoot = null;
   private Transform[] m_fishPathList = null;
   /// <summary>
   /// Child indices of m_fishPathRoot in shuffled order; fish i is parented to child
   /// m_indexList[i].
   /// </summary>
   private int[] m_indexList = null;

   /// <summary>
   /// BGM id saved when the aquarium opens and replayed when it closes.
   /// </summary>
   private int previousBGMID = 0;

   /// <summary>
   /// Rebuilds the path arrays from the children of m_fishPathRoot and shuffles their order, so
   /// each new aquarium assigns fish to paths differently; does nothing while no path root is set.
   /// </summary>
   void InitFishPath()
   {
      if( m_fishPathRoot == null )   return;

      int childCount = m_fishPathRoot.childCount;

      m_fishPathList = new Transform[childCount];
      m_indexList = new int[childCount];

      for( int i = 0; i < childCount; i++ )
      {
         m_fishPathList[i] = m_fishPathRoot.GetChild( i );
         m_indexList[i] = i;
      }

      Myutility.IndexShuffle( ref m_indexList );
   }

   /// <summary>
   /// Runs to completion in one step and ends with yield break. The FishObject records passed in
   /// are added to fishObjs and get their m_object set here.
   /// </summary>
   public IEnumerator GenerateAquairum( int aquCode, FishObject[] fishList )
   {
      // Destroys the previous fish and unloads their bundles before the new records are added.
      ClearFish();
      if( fishList != null )  fishObjs.AddRange( fishList );

      // With the same code the existing environment, paths and shuffled order are reused.
      if( m_aquCode != aquCode )
      {
         //어항 Making
         m_aquCode = aquCode;

         AquariumData aquData = GameMgr.Instance.Database.FindData<AquariumData>( aquCode );
         // Bundle name and asset name both come from the aquarium's SceneIndex with the "EA"
         // prefix; the asset name is built with an extra 0 argument.
         string assetbundleName = Myutility.GetResourceName( "EA", (int)aquData.GetAttribute( AquariumData.eShort.SceneIndex ) );
         string resourceName = Myutility.GetResourceName( "EA", (int)aquData.GetAttribute( AquariumData.eShort.SceneIndex ), 0 );

         GameObject resource = AssetBundleMgr.LoadResource( string.Format( "{0}/{1}", "EA", assetbundleName ), resourceName ) as GameObject;
         // Render settings are read from the loaded prefab asset and applied before the instance
         // is created.
         EnvironmentRenderSetting er = Myutility.FindChildrenByPath<EnvironmentRenderSetting>( resource, "EnvironmentRenderSetting" );

         if( er != null ) er.SetEnvirentRenderSetting();
         if( m_aquarium != null ) Destroy( m_aquarium );

         m_aquarium = Instantiate( resource ) as GameObject;
         Myutility.SetTransformByParent( m_aquarium.transform, transform, false );

         // Turns off the prefab's own Camera child, leaving m_camera to render the aquarium.
         RelaseCamera( m_aquarium );

         // Must run before InitFishPath, which reads the m_fishPathRoot this sets.
         SetFishLine( m_aquarium.transform );
         InitFishPath();
      }

      //fish generate
      for( int i = 0; i < fishObjs.Count; i++ )
      {
         float size = Define.GetFishObjectSizeWithLengthByAquarium( fishObjs[i].m_length );
         GameObject resource = AssetBundleMgr.LoadResource( fishObjs[i].ResourceName ) as GameObject;

         GameObject fishObj = Instantiate( resource, Vector3.zero, Quaternion.identity ) as GameObject;
         // Scale is set before SetFishCollider, whose fallback size divides by localScale.x.
         fishObj.transform.localScale = Vector3.one * size;

         Myutility.SetTransformByParent( fishObj.transform, transform, false );

         fishObj.tag = fishTag;

         SetFishCollider( fishObj.transform );
         Myutility.SetTransformByParent( fishObj.transform, m_fishPathList[m_indexList[i]], false );
         // A fish without this clip skips the loop setup and its record gets no m_object, which
         // Update's hit test and RemoveFish read.
         if( fishObj.animation[ aniname ] == null )   continue;
         
         fishObj.animation[ aniname ].wrapMode = WrapMode.Loop;
         fishObj.animation[ fastAniname ].wrapMode = WrapMode.Loop;
         fishObj.animation.Play( aniname );

         // Links the record to its scene object; Update matches hit colliders against this.
         fishObjs[i].m_object = fishObj;
      }

      // Playing the path root at half speed moves every fish parented under its children.
      if( m_fishPathRoot.animation != null )
      {
         //lineAnimation
         AnimationClip clip = m_fishPathRoot.animation.clip;
         m_fishPathRoot.animation[clip.name].speed = 0.5f;
         m_fishPathRoot.animation.Play();
      }

      if( m_cameraT.animation != null )
      {
         m_cameraT.animation.Play();
      }

      yield break;
   }

   /// <summary>
   /// Hides the prefab's child found at path "Camera", if any.
   /// </summary>
   void RelaseCamera( GameObject root )
   {
      Transform cameraObj = Myutility.FindChildrenByPath<Transform>( root, "Camera" );
      if( cameraObj != null ) cameraObj.gameObject.SetActive( false );
   }

   /// <summary>
   /// Adds a BoxCollider to the fish root. With a "Finn" skinned mesh the collider copies its local
   /// bounds with x and z swapped, e.g. bounds size (1,2,3) becomes (3,2,1). Without one it uses a
   /// cube of 4 divided by the x scale, e.g. scale 2 gives local size 2, about 4 units after
   /// scaling.
   /// </summary>
   void SetFishCollider( Transform root )
   {
      SkinnedMeshRenderer smr = Myutility.FindOnlyChild<SkinnedMeshRenderer>( root, "Finn" );
      BoxCollider bc = root.gameObject.AddComponent<BoxCollider>();
       
      if( smr != null )
      {
         //swap x, z
         Vector3 bounds = smr.localBounds.center;

         float temp = bounds.x;
         bounds.x = bounds.z;
         bounds.z = temp;
         bc.center = bounds;

         Vector3 size = smr.localBounds.size;
         temp = size.x;
         size.x = size.z;
         size.z = temp;
         bc.size = size;
      }
      else
      {
         float collsize = 1f / root.localScale.x;
         bc.size = 4f * Vector3.one * collsize;
      }
   }

   /// <summary>
   /// Keeps the previous m_fishPathRoot when no "FishLines" child is found.
   /// </summary>
   void SetFishLine( Transform root )
   {
      Transform t = Myutility.FindOnlyChild<Transform>( root, "FishLines" );
      if( t != null ) m_fishPathRoot = t;
   }

   void Update()
   {
      // touchCount stays positive on every frame a finger is down, while GetMouseButtonDown is
      // true only on the press frame.
      if( Input.touchCount > 0 || Input.GetMouseButtonDown( 0 ) )
      {
         // Uses NGUI's last touch position for both touch and mouse input.
         Vector2 touchPos = UICamera.lastTouchPosition;

         Ray camRay = m_camera.ScreenPointToRay( touchPos );
         RaycastHit hit;

         if( Physics.SphereCast( camRay, radius, out hit, dist ) )
         {
            // CompareTo returning 0 means the tag equals fishTag.
            if( hit.collider.gameObject.tag.CompareTo( fishTag ) == 0 )
            {
               // Every record whose object was hit switches to its fast animation.
               for( int i = 0, cnt = fishObjs.Count; i < cnt; i++ )
               {
                  if( fishObjs[i].m_object == hit.collider.gameObject ) fishObjs[i].SetFastAni();
               }
            }
         }
      }

      float dTime = Time.deltaTime;

      // Runs every frame whether or not anything was touched, so fast animations time out.
      for( int i = 0, cnt = fishObjs.Count; i < cnt; i++ )
      {
         fishObjs[i].ReleaseFastAni( dTime );
      }
   }

   /// <summary>
   /// Hides the first fish with this id; its record stays in fishObjs so ClearFish still destroys
   /// it. An unknown id does nothing.
   /// </summary>
   public void RemoveFish( long id )
   {
      for( int i = fishObjs.Count, count = 0; count < i; ++count )
      {
         if( fishObjs[count].m_id == id )
         {
            fishObjs[count].m_object.SetActive( false );
            break;
         }
      }
   }

   /// <summary>
   /// Rescales only the first fish with this id, and only if the length differs, e.g. 30 to 45
   /// recomputes scale from 45.
   /// </summary>
   public void ReSizeFish( long id, int length )
   {
      for( int i = fishObjs.Count, count = 0; count < i; ++count )
      {
         if( fishObjs[count].m_id == id )
         {
            if( length != fishObjs[count].m_length )
            {
               fishObjs[count].m_length = length;
               fishObjs[count].m_object.transform.localScale = Vector3.one * Define.GetFishObjectSizeWithLengthByAquarium( length );
            }
            break;
         }
      }
   }

   /// <summary>
   /// Destroys each spawned fish and unloads its bundle, named "CA-" plus the FishBaseData
   /// Obj_Firtst value padded to three digits, e.g. 7 gives "CA-007". Records with no object or
   /// with code 0 skip the unload; the list is emptied at the end.
   /// </summary>
   void ClearFish()
   {
       if(fishObjs.Count == 0)
           return;

      LoadAllDataScript db = GameMgr.Instance.Database;

      for( int i = 0, cnt = fishObjs.Count; i < cnt; i++ )
      {
         if( fishObjs[i].m_object != null )
         {
            Destroy( fishObjs[i].m_object );
            fishObjs[i].m_object = null;

            int code = fishObjs[i].m_code;
            if( code == 0 )   continue;

            FishBaseData basedata = db.FindData<FishBaseData>( code );

            string assetbundleName = string.Format( "CA-{0}", basedata.GetAttribute( FishBaseData.eShort.Obj_Firtst ).ToString( "D3" ) );
            AssetBundleMgr.UnLoadAssetBundle( assetbundleName );
         }
      }

      fishObjs.Clear();
   }

   /// <summary>
   /// Destroys the environment and unloads its bundle, looked up through m_aquCode, so it must run
   /// before m_aquCode is reset.
   /// </summary>
   void ClearAquarium()
   {
      if( m_aquarium != null )
      {
         Destroy( m_aquarium );

         AquariumData data = GameMgr.Instance.Database.FindData<AquariumData>( m_aquCode );

         if( data != null )
         {
            string assetbundleName = Myutility.GetResourceName( "EA", (int)data.GetAttribute( AquariumData.eShort.SceneIndex ) );
            AssetBundleMgr.UnLoadAssetBundle( assetbundleName );
         }
      }
   }

   public void SetActive( bool state )
   {
      gameObject.SetActive( state );
      if( state == false )
      {
         // Runs before m_aquCode = 0 because ClearAquarium needs the old code to find the bundle;
         // resetting the code then forces a full rebuild next time.
         ClearAquarium();
         ClearFish();

         m_aquCode = 0;

         MainLoungeSceneController.Instance.SetLoungeRenderSetting();
         // Restores a depth-only clear on the shared camera for the lounge view.
         m_camera.clearFlags = CameraClearFlags.Depth;

         SYSMgr_Audio.Instance.PlayBGMSound( this.previousBGMID, this.gameObject.GetInstanceID() );
      }
      else
      {
          m_camera.GetComponent<ThirdPersonCamera_Mode>().ChangeTarget(m_cameraT, 0f);

          // Saved before the aquarium sound starts, since starting it changes the current BGM.
          this.previousBGMID = SYSMgr_Audio.Instance.CurrentBGMID();
         SYSMgr_Audio.Instance.PlayBGMSound( AudioConstants.GetSoundID( AudioConstants.eEffect.AQUARIUM ), this.gameObject.GetInstanceID() );
      }
   }

   /// <summary>
   /// Moves the camera to m_cameraT with the smooth variant, where SetActive(true) switches
   /// immediately with 0f.
   /// </summary>
   public void SetCamera()
   {
       ThirdPersonCamera_Mode tscript = m_camera.GetComponent<ThirdPersonCamera_Mode>();
       tscript.ChangeTargetSmooth( m_cameraT, -1f );
   }
}
