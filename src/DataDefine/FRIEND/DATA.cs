  /*
   * Two parallel tables where each invite count matches the gift code at the same index.
   */
  namespace DataDefine.FRIEND
  {
    static class DATA
    {
      public static int[] InviteGiftCount = new int[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
      public static int[] InviteGiftCode = new int[] { 17800010, 17800020, 17800030, 17800040, 17800050, 17800060, 17800070, 17800080, 17800090, 17800100 };
    }
  }
