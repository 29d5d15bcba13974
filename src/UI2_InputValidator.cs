/*
 * Reads character codes from a font description text and lets Validate keep only characters whose
 * code is in that list. The first instance to wake keeps the singleton, and later components
 * destroy themselves. The list is static, so every caller of Validate shares it.
 */
using UnityEngine;
using System;
using System.IO;

public class UI2_InputValidator : MonoBehaviour
{
	public TextAsset fontText;
	
	//for check
	static string checkText = "char ";//TextLine is begin this text "char ", e.g char id=0020     x=29     y=140    width=12     height=1     xoffset=-1    yoffset=31   xadvance=9    page=0  chnl=0"
	static string checkCountText = "chars count";

	//for removeString
	static string RemoveText = "id=";
	static string RemoveCountText = "chars count=";

	//result
	static int[] UnicodeList;

	int totalCount;
	private static UI2_InputValidator _instant;

	private void Awake()
	{
		if(_instant == null)
		{
			_instant = this;
		}
		else
		{
			Destroy(this);
		}
	}

	private void Start()
	{
		Init();
	}

	/// <summary>
	/// Lines before the "chars count=" line are skipped. That line sizes the array, for example
	/// "chars count=95" gives 95. After it, each line starting with "char " adds one code to the
	/// array, in file order.
	/// </summary>
	public void Init()
	{
		if(fontText == null)
		{
			return;
		}

		using(MemoryStream stream = new MemoryStream(fontText.bytes))
		{
			StreamReader reader =  new StreamReader(stream);
			bool find = false;
			int i=0;
			while (reader.Peek() != -1)
			{
				string line = reader.ReadLine();

				if(!find && CheckCountLine(line))
				{
					totalCount = Convert.ToInt32(line.Replace(RemoveCountText, string.Empty));
					UnicodeList = new int[totalCount];
					find = true;
				}

				if(!find)
				{
					continue;
				}

				if(!CheckUnicodeLine(line))
				{
					continue;
				}
				
				// The second space-separated token has "id=" removed and is parsed as decimal, so
				// "id=0020" gives 20.
				string lineFixed = line.Split(' ')[1].Replace(RemoveText, string.Empty);
				
				
				int unicode =  Convert.ToInt32(lineFixed);
				
				UnicodeList[i++] = unicode;
			}
			reader.Close();
		}
	}


	
	static bool CheckUnicodeLine(string line)
	{
		// Compares exactly the five characters of "char ", so the "chars count" line does not
		// match, because its fifth character is 's'.
		if(string.Compare(line, 0, checkText, 0, 5) == 0)
		{
			return true;
		}
		
		return false;
	}
	
	static bool CheckCountLine(string line)
	{
		if(string.Compare(line, 0, checkCountText, 0, checkCountText.Length) == 0)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Keeps ch when no list has been loaded or its code is in the list; any other character
	/// becomes '\0'. The lookup is a linear scan.
	/// </summary>
	public static char Validate(string text, char ch)
	{
		if(UnicodeList == null)
		{
			return ch;
		}
		int cacheChar = ch;
		for(int i=0, imax=UnicodeList.Length; i< imax ; i++)
		{
			if(UnicodeList[i] == cacheChar)
			{
				return ch;
			}
		}

		return '\0';
	}
}
