/*
 * Prepares the load scene and hands control back to the scene loader. Start swaps the two buttons'
 * positions, waits one frame, reports initialization complete and loads character data, selecting
 * character 1 and retrying if the first load fails. ReleaseData deletes the save folder only when
 * isDeleteCharacter is set, then reports release complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LoadSceneScript : MonoBehaviour
{
    public UIButton[] button;
    public Animation ani;
    private bool isAct;
    private bool isDeleteCharacter;

    public void Awake()
    {
        isAct = false;
    }

    public IEnumerator Start()
    {
        isDeleteCharacter = false;

        SwapButtonPosition();
        // Resumes on the next frame, so initialization is reported one frame after the swap.
        yield return null;

        GameMgr.Instance.Sceneloader.CompleteInitialize();
        if( GameMgr.Instance.Player.LoadCharacterData() == false )
        {
            GameMgr.Instance.Player.SelectChatacter( 1 );
            GameMgr.Instance.Player.LoadCharacterData();
        }
    }

    public void SwapButtonPosition()
    {
        // Needs at least two entries in button; world positions are swapped, so the buttons trade
        // places even under different parents.
        Vector3 buttonPos = button[0].transform.position;
        button[0].transform.position = button[1].transform.position;
        button[1].transform.position = buttonPos;
    }
    
    public void ReleaseData()
    {
        if( isDeleteCharacter ) 
        {
            DeleteSaveFile();
        }

        GameMgr.Instance.Sceneloader.CompleteRelease(); 
    }

    public void DeleteSaveFile()
    {
        string folderPath = string.Format( "{0}/savedata", Application.persistentDataPath );

        DirectoryInfo di = new DirectoryInfo( folderPath );
         
        if( di.Exists == false ) { return; }

        // Every file under savedata, at any depth, gets Normal attributes first, because a
        // recursive Directory.Delete fails on read-only files.
        FileInfo[] files = di.GetFiles( "*.*", SearchOption.AllDirectories );
        foreach (FileInfo file in files)
        {
            file.Attributes = FileAttributes.Normal;
        }

        Directory.Delete( folderPath, true );
    }
}
