  /*
   * Defines a fixed table of jewel sprite file names, and a read-only pairing of a licence name
   * with a UI number.
   */
  using UnityEngine;
  using DataDefine.FRIEND;
  /**********************
   * 
   * UIDefineClass
   **********************/
 
  static class UIDefine
  {
   /// <summary>
   /// Three rows of seven sprite names, indexed as [row, column].
   /// </summary>
   public static readonly string[,] JEWEL_SPRITENAME = new string[,]
    {
                				{"002.psd","016.psd","017.psd","018.psd","019.psd","020.psd","021.psd"},
                				{"001.psd","004.psd","005.psd","006.psd","007.psd","008.psd","009.psd"},
    							{"003.psd","010.psd","011.psd","012.psd","013.psd","014.psd","015.psd"} 
    };
  
  }
  namespace DefineStruct
  {
      /// <summary>
      /// Both values are set only by the constructor and exposed read-only.
      /// </summary>
      public struct LicenceResouce
      {
          private string m_name;
          private int m_uiNo;
          public LicenceResouce(string p_name, int p_uiNo)
          {
              m_name = p_name;
              m_uiNo = p_uiNo;
          }

          public string Name { get { return m_name; } }
          public int UiNo { get { return m_uiNo; } }
      }
  }
