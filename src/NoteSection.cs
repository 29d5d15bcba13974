/*
 * Reads a note section from a binary reader: an Int32 code, an Int32 delay, then exactly 16
 * NoteData records of four bytes and two Int16 each. That is 8 + 16 * 8 = 136 bytes per section.
 * NotePostion reads two Int32s.
 */
using System.IO;

public struct NotePostion
{
	public int mPosX;
	public int mPosY;
	
	public void LoadPosition (BinaryReader br)
	{
		mPosX = br.ReadInt32();
		mPosY = br.ReadInt32();
	}
}


public struct NoteSection
{
	public const int MAXDATACOUNT = 16;
	
	public int mCode;
	int mDelay;
	public NoteData[] mListSet;
	NoteData mNoteSet;



	public void Loadnote(BinaryReader br)
	{
		mListSet = new NoteData[MAXDATACOUNT];
		
		mCode = br.ReadInt32();
		mDelay = br.ReadInt32();
		
		for (int i = 0; i < MAXDATACOUNT; ++i)
		{
			NoteData note;
			note = new NoteData();
			note.mNote = br.ReadByte();
			note.mNorPos = br.ReadByte();
			note.mTwnPos = br.ReadByte();
			note.mCount = br.ReadByte();
			note.mDelay = br.ReadInt16();
			note.mSpeed = br.ReadInt16();
			mListSet[i] = note;
		}
	}
	
	public float GetDelay()
	{
		return mDelay;
	}
	
	// 노트 설정의 해당 Index를 반환한다.
	public NoteData GetIndexNoteSet( int nIndex)
	{
		// An index outside 0..15 matches nothing, so the last stored mNoteSet is returned, which
		// is the default value on a fresh section.
		for ( int i = 0; i < mListSet.Length; i ++ )
		{
			if ( nIndex == i )
			{
				mNoteSet = mListSet[i];
				break;
			}
		}

		return mNoteSet;
	}
}
